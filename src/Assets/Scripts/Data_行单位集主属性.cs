/*
 * Row trigger: each collider entering it is registered with the manager under 序号 and gets that row
 * number.
 */
using UnityEngine;

public class Data_行单位集主属性 : MonoBehaviour
{
    public int 序号 = 1;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Mannger_游戏管理器.GetMannger.单位集_添加(序号, collision.GetComponent<Data_单位主属性>());
        collision.gameObject.GetComponent<Data_单位主属性>().判断_行 = 序号;
    }
}
