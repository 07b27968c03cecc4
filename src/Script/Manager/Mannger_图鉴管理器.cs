/*
 * Shows the selected entry: each frame while 当前选择图鉴 is set, its picture and four texts are copied
 * into the linked UI, which keeps its last contents once cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mannger_图鉴管理器 : MonoBehaviour
{
    public static Mannger_图鉴管理器 GetMannger;

    public Data_图鉴主属性 当前选择图鉴;
    public Image 显示图片;
    public Text 显示文字属性;
    public Text 显示文字简介;
    public Text 显示文字抗性;
    public Text 显示文字描述;

    void Awake()
    {
        GetMannger = this;
    }

    void Update()
    {
        if (当前选择图鉴 != null)
        {
            显示图片.sprite = 当前选择图鉴.资源_图片;
            显示文字属性.text = 当前选择图鉴.资源_文字属性;
            显示文字简介.text = 当前选择图鉴.资源_文字简介;
            显示文字抗性.text = 当前选择图鉴.资源_文字抗性;
            显示文字描述.text = 当前选择图鉴.资源_文字描述;
        }
    }
}
