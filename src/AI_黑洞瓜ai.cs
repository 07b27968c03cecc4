/*
 * Drives a unit that starts in "attack" and switches to "attack_cx" on the ATTACK_END frame event
 * or when its health reaches zero. In "attack_cx" it spends 存活时间 seconds of game time pulling
 * qualifying enemy units in its row toward its own x. A unit that reaches it has its health
 * zeroed, and a unit already at zero is destroyed. When the timer runs out this unit shrinks and
 * destroys itself. Each Update runs health check, state machine, animation and sorting in that
 * order, so a state change made earlier in a frame is drawn in the same frame.
 */
using Character;
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class AI_黑洞瓜ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    public string 状态机_当前动画;

    /// <summary>
    /// Counts down in game-time seconds only while in "attack_cx". At zero or below, the pulling
    /// stops and the shrink phase begins.
    /// </summary>
    public float 存活时间 = 5;

    // 初始化
    private void Start()
    {
        Data_主属性.状态机_状态 = "attack";
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        // Calling Update here sets scale, animation and sorting order before the first rendered
        // frame.
        Update();
    }

    // 状态
    private void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    private void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            // Zero health sends the unit to "attack_cx" rather than to a death state, the same
            // result as the ATTACK_END event.
            Data_主属性.状态机_状态 = "attack_cx";
        }
    }

    private void 行动_层更新()
    {
        if (Data_主属性.状态机_状态 == "attack_cx")
        {
            // Sorting order comes from y, so lower units draw in front. For example, y = 1.5 gives
            // -150, and in "attack_cx" it gives -250, which puts this unit behind others at the
            // same height.
            Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100f) - 100;
        }
        else
        {
            Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100f);
        }
    }

    private void 行动_动画更新()
    {
        // The x scale carries the facing sign times size, so the size shrink in 行动_状态机 also
        // shrinks the visuals.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // FadeIn runs only when the state differs from the last played name. The int 0 is appended
        // to the name, so "attack" plays the animation "attack0".
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 0, -1, -1);
        }

        if (Data_主属性.状态机_状态 == "stand")
        {
            // The random factor varies the playback speed by up to ±20% and is re-rolled every
            // frame.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "attack_cx")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(1.3f, 1.4f);
        }
    }

    private void 行动_状态机()
    {
        string 条件状态 = Data_主属性.状态机_状态;

        // Facing is reset to the forward direction every frame.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        switch (条件状态)
        {
            case "stand": break;
            case "attack": break;
            case "attack_cx":
                if (存活时间 <= 0)
                {
                    // Size drops by 3 per game-second. From 1 down to the 0.2 cut-off this takes
                    // about 0.27 s at game speed 1.
                    Data_主属性.属性修正_尺寸 -= 3 * UnityEngine.Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
                    if (Data_主属性.属性修正_尺寸 <= 0.2f)
                    {
                        Destroy(gameObject);
                    }
                }
                else
                {
                    存活时间 -= UnityEngine.Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
                    List<Data_单位主属性> 该列单位 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                    for (int i = 0; i < 该列单位.Count; i++)
                    {
                        if (该列单位[i] != null && 判断_目标判断(该列单位[i]) == true)
                        {
                            float 推动 = 1;
                            // 推动 points toward this unit: a target with a smaller x gets +1 and is
                            // moved right.
                            if (transform.position.x > 该列单位[i].transform.position.x)
                            {
                                推动 = 1f;
                            }
                            else
                            {
                                推动 = -1f;
                            }

                            // A target within one frame's pull step is consumed instead of moved,
                            // which keeps it from overshooting. For example, at deltaTime 0.02 and
                            // speed 1 the step is 0.16.
                            if (Mathf.Abs(transform.position.x - 该列单位[i].transform.position.x) <= 8 * UnityEngine.Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度)
                            {
                                // The first frame within reach only zeroes health. A target whose
                                // health is already zero is destroyed on that frame.
                                if (该列单位[i].生命值_当前值 > 0)
                                {
                                    该列单位[i].生命值_当前值 = 0;
                                }
                                else
                                {
                                    Destroy(该列单位[i].gameObject);
                                }
                            }
                            else
                            {
                                该列单位[i].transform.Translate(new Vector3(推动 * 8 * UnityEngine.Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, 0, 0), Space.World);
                            }
                        }
                    }
                }
                break;
            case "death": break;
        }
    }

    /// <summary>
    /// Accepts only enemies that are detectable, have positive speed, don't occupy a grid cell,
    /// aren't a boss and have one of five collision types. The x gap minus the target's thickness
    /// must also fit 攻击_范围 times size. For example, a range of 3, size 1 and a gap of 3.5 with
    /// thickness 0.6 gives 2.9 ≤ 3, so the target is accepted.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (Data_主属性.判断_阵营 == data.判断_阵营) //阵营
        {
            return false;
        }
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        // Rejects any speed that is zero or negative.
        if (data.移动_移动速度 > 0 == false)//移动
        {
            return false;
        }
        if (data.判断_占据格子)
        {
            return false;
        }
        if (data.判断_Boss)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)//碰撞类型
        {
            return false;
        }
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)//距离
        {
            return true;
        }
        return false;
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // 音效_攻击 needs at least one clip, because the random index is taken from 0 up to
                // Count - 1.
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                break;

            case "ATTACK_END":
                // ATTACK_END starts the pull phase.
                Data_主属性.状态机_状态 = "attack_cx";
                break;
        }
    }
}
