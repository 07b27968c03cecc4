using UnityEngine;
using UnityEngine.UI;

public class Data_图鉴主属性 : MonoBehaviour
{
    public Image 显示图片;
    public Sprite 资源_图片;
	public string 资源_文字属性;
	public string 资源_文字简介;
	public string 资源_文字抗性;
	public string 资源_文字描述;

	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Reassigned every frame, so a new 资源_图片 shows on the next frame.
        显示图片.sprite = 资源_图片;
    }

    public void 按下()
    {
        // Makes this entry the current selection.
        Mannger_图鉴管理器.GetMannger.当前选择图鉴 = this;
    }
}
