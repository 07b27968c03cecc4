/*
 * Fades a sprite's alpha from 1 to 0 at half the game speed, then destroys it; at speed 1 this
 * takes two seconds.
 */
using UnityEngine;

public class TX_毁灭菇光芒 : MonoBehaviour
{
    public SpriteRenderer Data;
    private float 透明度 = 1;

    void Start()
    {
       
    }

    void Update()
    {
        透明度 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * 0.5f;

        Data.color = new Color(Data.color.r, Data.color.g, Data.color.b, 透明度);

        if (透明度 <= 0)
        {
            Destroy(gameObject);
        }
    }
}
