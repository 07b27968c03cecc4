using UnityEngine;

public class Data_子弹动画结束: MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Relays the animation event to the parent, which must handle 动画结束.
    /// </summary>
    public void 动画结束()
    {
        this.transform.parent.SendMessage("动画结束");
    }

    public void 动画开始()
    {
        this.transform.parent.SendMessage("动画开始");
    }
}
