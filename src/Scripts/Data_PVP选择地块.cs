/*
 * Drives one player's tile cursor in PVP. Each frame the cursor snaps to 地块; while game speed is
 * above zero it reads that side's keys. A released direction key probes the point 3 units away
 * with Physics2D and moves 地块 to the first collider tagged 地图格子 that has the same 阵营. The place
 * key clicks the card slot at the matching Data_PVP卡槽选择框's 位置, then the tile, then clears the
 * selection. Side 1 uses WASD, Space and UI_卡牌框; any other side uses UHJK, Return and UI_卡牌框2.
 */
using UnityEngine;
using UnityEngine.UI;

public class Data_PVP选择地块 : MonoBehaviour
{
    /// <summary>
    /// Must be set before the first Update, because the position is copied from it every frame and
    /// the place key clicks it.
    /// </summary>
    public Transform 地块;

    //玩家阵营
    public int 阵营;

    void Start ()
    {
		
	}

	void Update ()
    {
        // This comes before the speed check, so the cursor stays on its tile even while speed is 0
        // and input is ignored.
        transform.position = 地块.transform.position;

        if (Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 > 0)
        {
            if (阵营 == 1)
            {
                Vector3 x = new Vector3(0, 0, 0);

                if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D))
                {
                    // If several keys are released in the same frame, the later check wins (order
                    // W, S, D, A), e.g. W and D together give (3,0,0).
                    if (Input.GetKeyUp(KeyCode.W))
                    {
                        x = new Vector3(0, 3, 0);
                    }
                    if (Input.GetKeyUp(KeyCode.S))
                    {
                        x = new Vector3(0, -3, 0);
                    }
                    if (Input.GetKeyUp(KeyCode.D))
                    {
                        x = new Vector3(3, 0, 0);
                    }
                    if (Input.GetKeyUp(KeyCode.A))
                    {
                        x = new Vector3(-3, 0, 0);
                    }

                    // If no tile of this side lies at the probed point, 地块 is left as it was, so
                    // the cursor cannot step onto the other side's tiles or off the grid.
                    Collider2D[] xd = Physics2D.OverlapPointAll(transform.position + x);

                    if (xd.Length != 0)
                    {
                        for (int i = 0; i < xd.Length; i++)
                        {
                            if (xd[i].gameObject.tag == "地图格子")
                            {
                                if (xd[i].gameObject.GetComponent<Data_地图格子>().阵营 == 阵营)
                                {
                                    // The first matching collider wins; any others at the same
                                    // point are ignored.
                                    地块 = xd[i].transform;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Placing uses GetKeyDown while movement uses GetKeyUp, so the two are read on
                // different edges of a key press.
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    // The slot's 点击 runs before the tile's 点击, so the tile sees whatever the slot
                    // click left set.
                    Mannger_UI管理器.GetMannger.UI_卡牌框.GetChild(Mannger_UI管理器.GetMannger.UI_PVP卡槽选择框1.GetComponent<Data_PVP卡槽选择框>().位置)
                        .GetComponent<Data_卡槽>().点击();

                    地块.GetComponent<Data_地图格子>().点击();

                    Transform ozw = Mannger_UI管理器.GetMannger.UI_卡牌框;

                    // After placing, this side's selection and every slot's 选中 flag are cleared,
                    // so each press is one slot-then-tile action.
                    Mannger_UI管理器.GetMannger.全局_当前选择卡槽 = null;

                    for (int i = 0; i < ozw.childCount; i++)
                    {
                        ozw.GetChild(i).GetComponent<Data_卡槽>().选中 = false;
                    }
                }
            }
            else
            {
                Vector3 x = new Vector3(0, 0, 0);

                if (Input.GetKeyUp(KeyCode.U) || Input.GetKeyUp(KeyCode.J) || Input.GetKeyUp(KeyCode.H) || Input.GetKeyUp(KeyCode.K))
                {
                    if (Input.GetKeyUp(KeyCode.U))
                    {
                        x = new Vector3(0, 3, 0);
                    }
                    if (Input.GetKeyUp(KeyCode.J))
                    {
                        x = new Vector3(0, -3, 0);
                    }
                    if (Input.GetKeyUp(KeyCode.K))
                    {
                        x = new Vector3(3, 0, 0);
                    }
                    if (Input.GetKeyUp(KeyCode.H))
                    {
                        x = new Vector3(-3, 0, 0);
                    }

                    Collider2D[] xd = Physics2D.OverlapPointAll(transform.position + x);

                    if (xd.Length != 0)
                    {
                        for (int i = 0; i < xd.Length; i++)
                        {
                            if (xd[i].gameObject.tag == "地图格子" )
                            {
                                if(xd[i].gameObject.GetComponent<Data_地图格子>().阵营 == 阵营)
                                {
                                    地块 = xd[i].transform;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Second side's equivalent: UI_卡牌框2, UI_PVP卡槽选择框2 and 全局_当前选择卡槽2 replace the first
                // side's objects.
                if (Input.GetKeyDown(KeyCode.Return))
                {
                    Mannger_UI管理器.GetMannger.UI_卡牌框2.GetChild(Mannger_UI管理器.GetMannger.UI_PVP卡槽选择框2.GetComponent<Data_PVP卡槽选择框>().位置)
                        .GetComponent<Data_卡槽>().点击();

                    地块.GetComponent<Data_地图格子>().点击();

                    Transform ozw = Mannger_UI管理器.GetMannger.UI_卡牌框2;

                    Mannger_UI管理器.GetMannger.全局_当前选择卡槽2 = null;

                    for (int i = 0; i < ozw.childCount; i++)
                    {
                        ozw.GetChild(i).GetComponent<Data_卡槽>().选中 = false;
                    }
                }
            }
        }
    }
}
