/*
 * Pulls every unit in Obj toward this effect while its animation runs. Start removes each unit
 * from the manager's row set and zeroes its 判断_行. Each frame, every live unit gets 状态_电磁 = 1 and,
 * unless 特性_金属绑定物 is set, is moved toward this object. A DEATH frame event destroys the effect and
 * resets 状态_电磁 and the layer of units still alive.
 */
using System.Collections.Generic;
using UnityEngine;

public class TX_磁暴红莓电磁 : MonoBehaviour
{
    public DragonBones.UnityArmatureComponent Data_Arm;

    public string 动画;

    /// <summary>
    /// Must be filled before Start runs; units added later are still pulled but stay in their row
    /// set.
    /// </summary>
    public List<Data_单位主属性> Obj = new List<Data_单位主属性>();


    void Start()
    {
        Data_Arm.animation.Play(动画, -1);
        this.Data_Arm.AddEventListener(DragonBones.EventObject.FRAME_EVENT, this.响应_事件响应);

        if(Obj.Count > 0)
        {
            for(int i = 0; i < Obj.Count; i++)
            {
                // The unit's current row is passed before 判断_行 is overwritten, so these two lines
                // must keep this order.
                Mannger_游戏管理器.GetMannger.单位集_删除(Obj[i].判断_行, Obj[i]);
                Obj[i].判断_行 = 0;
            }
        }

        Update();
    }

    void Update()
    {
        Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 1000;

        // At game speed 2 the animation plays at 1.5.
        Data_Arm.animation.timeScale = Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * 0.75f;

        if (Obj.Count > 0)
        {
            for (int i = 0; i < Obj.Count; i++)
            {
                if (Obj[i] != null)
                {
                    Obj[i].状态_电磁 = 1;

                    if (!Obj[i].特性_金属绑定物)
                    {
                        //移动
                        Obj[i].transform.Translate((transform.position - Obj[i].transform.position).normalized * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Time.deltaTime * 10, Space.World);

                        //上下解决方案

                        if (Mathf.Abs(transform.position.y - Obj[i].transform.position.y) < 5 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Time.deltaTime)
                        {
                            // Snapping y once within one frame's vertical step stops jitter around
                            // the target; at speed 1 and 0.02 s that step is 0.1.
                            Obj[i].transform.position = new Vector2(Obj[i].transform.position.x, transform.position.y);
                        }
                        else
                        {
                            float float_Up = 0;

                            if (transform.position.y > Obj[i].transform.position.y)
                            {
                                float_Up = 5;
                            }

                            if (transform.position.y < Obj[i].transform.position.y)
                            {
                                float_Up = -5;
                            }

                            Obj[i].transform.Translate(new Vector3(0, float_Up, 0) * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Time.deltaTime, Space.World);
                        }

                        // Within one frame's pull distance, 0.2 at speed 1 and 0.02 s, the unit
                        // snaps onto this object instead of overshooting.
                        if (Vector2.Distance(Obj[i].transform.position, transform.position) < 10 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Time.deltaTime)
                        {
                            Obj[i].transform.position = transform.position;
                        }
                    }
                }
            }
        }
    }

    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        if (obj.name == "DEATH")
        {
            // Destroy is deferred to the end of the frame, so the reset loop below still runs.
            Destroy(gameObject);

            if (Obj.Count > 0)
            {
                for (int i = 0; i < Obj.Count; i++)
                {
                    if (Obj[i] != null)
                    {
                        Obj[i].状态_电磁 = 0;

                        Obj[i].gameObject.layer = 11;
                    }
                }
            }
        }
    }
}
