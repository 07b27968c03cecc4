/*
 * Ends the match when a unit of 阵营 2 crosses this trigger line while the game is running (speed
 * above 0) and its health is above its 临界值. In PVP the crossing counts as a zombie win; otherwise
 * it is a normal defeat.
 */
using UnityEngine;

public class Data_失败底线: MonoBehaviour
{
    #region // 初始化变量。

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region // 检测进入底线的单位。
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 > 0)
        {
            Data_单位主属性 data = collision.GetComponent<Data_单位主属性>();
            if(data != null && data.判断_阵营 == 2)
            {
                // Units at or below their critical health do not count, so a near-dead unit
                // drifting in does not end the game.
                if(data.生命值_当前值 > data.生命值_临界值)
                {
                    if (Mannger_UI管理器.GetMannger.模式_PVP)
                    {
                        Mannger_UI管理器.GetMannger.游戏结束 = true;
                        Mannger_UI管理器.GetMannger.PVP僵尸胜利();
                    }
                    else
                    {
                        Mannger_UI管理器.GetMannger.游戏结束 = true;
                        Mannger_UI管理器.GetMannger.游戏失败();
                    }
                }
            }
        }
    }
    #endregion
}
