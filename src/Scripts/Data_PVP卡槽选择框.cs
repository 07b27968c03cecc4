/*
 * Moves one player's card-slot cursor in PVP. Side 1 steps with Q/E and any other side with Y/I,
 * keeping 位置 between 0 and 卡牌框数 - 1. Each step clears that side's global slot selection and every
 * child slot's 选中 flag. The cursor then snaps to the child of 卡槽框 at 位置, and Data_PVP选择地块 reads 位置
 * to decide which card slot to click.
 */
using UnityEngine;

public class Data_PVP卡槽选择框 : MonoBehaviour
{
    //玩家阵营
    public int 阵营 = 1;

    public Transform 卡槽框;

    /// <summary>
    /// Index of the child of 卡槽框 the cursor sits on; with 卡牌框数 = 8 the keys keep it between 0 and
    /// 7.
    /// </summary>
    public int 位置;

    void Start ()
    {
	
	}

	void Update ()
    {
        if (阵营==1)
        {
            if (Input.GetKeyUp(KeyCode.Q) && 位置>0)
            {
                位置--;

                // Moving the cursor drops any card picked earlier, so the global selection and
                // each slot's 选中 flag are cleared together.
                Mannger_UI管理器.GetMannger.全局_当前选择卡槽 = null;

                for (int i = 0; i < 卡槽框.childCount; i++)
                {
                    卡槽框.GetChild(i).GetComponent<Data_卡槽>().选中 = false;
                }
            }
            if (Input.GetKeyUp(KeyCode.E) && 位置 < Mannger_UI管理器.GetMannger.卡牌框数 - 1)
            {
                位置++;

                Mannger_UI管理器.GetMannger.全局_当前选择卡槽 = null;

                for (int i = 0; i < 卡槽框.childCount; i++)
                {
                    卡槽框.GetChild(i).GetComponent<Data_卡槽>().选中 = false;
                }
            }

            // This runs every frame, not only after a key press, so the cursor follows its slot if
            // the slot moves.
            var kcj = 卡槽框.GetChild(位置);
            if (kcj != null)
            {
                transform.position = kcj.transform.position;
            }
        }
        else
        {
            if (Input.GetKeyUp(KeyCode.Y) && 位置 > 0)
            {
                位置--;

                if (阵营 == 1)
                {
                    Mannger_UI管理器.GetMannger.全局_当前选择卡槽 = null;
                }
                else
                {
                    Mannger_UI管理器.GetMannger.全局_当前选择卡槽2 = null;
                }

                for (int i = 0; i < 卡槽框.childCount; i++)
                {
                    卡槽框.GetChild(i).GetComponent<Data_卡槽>().选中 = false;
                }
            }
            if (Input.GetKeyUp(KeyCode.I) && 位置 < Mannger_UI管理器.GetMannger.卡牌框数 - 1)
            {
                位置++;

                if (阵营 == 1)
                {
                    Mannger_UI管理器.GetMannger.全局_当前选择卡槽 = null;
                }
                else
                {
                    Mannger_UI管理器.GetMannger.全局_当前选择卡槽2 = null;
                }

                for (int i = 0; i < 卡槽框.childCount; i++)
                {
                    卡槽框.GetChild(i).GetComponent<Data_卡槽>().选中 = false;
                }
            }

            var kcj = 卡槽框.GetChild(位置);
            if (kcj != null)
            {
                transform.position = kcj.transform.position;
            }
        }
    }
}
