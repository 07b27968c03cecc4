using UnityEngine;

/// <summary>
/// 系统/道具-铲子
/// </summary>
public class BAI_铲子ai : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void 动画结束()
    {
        // Removes the whole GameObject, not only this component, after this frame.
        Destroy(this.gameObject);
    }
}
