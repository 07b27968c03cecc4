/*
 * Runs a melee enemy that walks along its row, stops to attack the nearest valid opponent ahead of
 * it, and breaks apart as armor and health drop. A repeating timer started in Start refreshes
 * 判断_当前目标. Each frame, Update checks armor and health stages, advances the stand/walk/attack/death
 * state machine, applies animation speed and sets draw order. DragonBones frame events drive the
 * timing: ATTACK deals the hit, ATTACK_END returns to stand, WALK1 and WALK2 pulse forward speed,
 * and DEATH destroys the object. Losing all armor leads to death directly; reaching the critical
 * health value leads to death after health drains away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using UnityEngine.Rendering;


public class AI_乌龟骑手僵尸ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();

    public GameObject 掉落物_帽子;
    public GameObject 掉落物_头部;

    /// <summary>
    /// Name of the state whose clip was last faded in; it is compared each frame with 状态机_状态 so a
    /// clip restarts only on a state change.
    /// </summary>
    public string 状态机_当前动画;
    /// <summary>
    /// Forward speed multiplier. It is set by the WALK1 and WALK2 frame events (1 or 0.2) and reset
    /// to 0 whenever the state is not walk, so movement follows the walk clip's pulses.
    /// </summary>
    public float 移动速率;

    // Start is called before the first frame update
    void Start()
    {
        Mannger_游戏管理器 mannger = Mannger_游戏管理器.GetMannger;
        
        // Each new unit takes the manager's shared start offset, then pushes it forward by one
        // frame's time and wraps it to 0 past 检测_时间上限. Units created in different frames therefore
        // begin their target scans at staggered times with the same interval.
        InvokeRepeating("行动_目标集判断", mannger.检测_时间点, mannger.检测_时间间隔);
        mannger.检测_时间点 += Time.deltaTime;
        if (mannger.检测_时间点 > mannger.检测_时间上限)
        {
            mannger.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, this.响应_事件响应);
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    void 行动_生命值检测()
    {
        // The stages are tested in order within one call, and each test raises the stage before
        // the next one runs. A single large hit can therefore move armor from stage 0 straight to
        // 3 in one frame. The thresholds are 66% and 33% of 防具_上限值, then zero.
        if (Data_主属性.防具_临界状态 == 0)
        {
            if (Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.66f)
            {
                Data_主属性.Data_Arm.armature.GetSlot("龟头部").displayIndex = 1;
                Data_主属性.防具_临界状态 = 1;
            }
        }
        if (Data_主属性.防具_临界状态 == 1)
        {
            if (Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.33f)
            {
                Data_主属性.Data_Arm.armature.GetSlot("龟头部").displayIndex = 2;
                Data_主属性.防具_临界状态 = 2;
            }
        }
        if (Data_主属性.防具_临界状态 == 2)
        {
            if (Data_主属性.防具_当前值 <= 0)
            {
                Data_主属性.Data_Arm.armature.GetSlot("龟头部").displayIndex = -1;
                Data_主属性.防具_临界状态 = 3;

                // Breaking the armor kills the unit through the death_wg clip, unless a death
                // state is already running.
                if (Data_主属性.状态机_状态 != "death" && Data_主属性.状态机_状态 != "death_wg")
                {
                    Data_主属性.状态机_状态 = "death_wg";
                }                
            }
        }

        if (Data_主属性.生命值_临界状态 == 0)
        {
            // The threshold is half the span above the critical value: with maximum 200 and
            // critical 40, the hat comes off at 120 health or less.
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
            {
                Slot dwj = Data_主属性.Data_Arm.armature.GetSlot("帽子");
                dwj.displayIndex = 1;
                // Assigning a displayController name stops the animation timelines from driving
                // this slot's display, so the broken image set here stays.
                dwj.displayController = "null";
                Data_主属性.生命值_临界状态 = 1;

                输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
                if (Data_主属性.无尽创建 == false)
                {
                    Data_掉落物主属性 dwj_1 = Instantiate(掉落物_帽子, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    dwj_1.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    dwj_1.图像.transform.localPosition = new Vector2(-0.75f * Data_主属性.判断_前进方向, Data_主属性.判断_高度 + 2.6f * Data_主属性.属性修正_尺寸);
                    dwj_1.Y落点 = transform.position.y;
                    dwj_1.尺寸 = Data_主属性.属性修正_尺寸;
                }
            }
        }
        if (Data_主属性.生命值_临界状态 == 1)
        {
            // The factor 0 makes this threshold exactly 生命值_临界值, so the head and beard come off
            // once health falls to the critical value.
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
            {                
                Slot dwj_T = Data_主属性.Data_Arm.armature.GetSlot("头部");
                dwj_T.displayIndex = -1;
                dwj_T.displayController = "null";
                Slot dwj_H = Data_主属性.Data_Arm.armature.GetSlot("胡子");
                dwj_H.displayIndex = -1;
                dwj_H.displayController = "null";
                Data_主属性.生命值_临界状态 = 2;

                输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
                if (Data_主属性.无尽创建 == false)
                {
                    Data_掉落物主属性 dwj_2 = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    dwj_2.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    dwj_2.图像.transform.localPosition = new Vector2(-0.75f * Data_主属性.判断_前进方向, Data_主属性.判断_高度 + 2.4f * Data_主属性.属性修正_尺寸);
                    dwj_2.Y落点 = transform.position.y;
                    dwj_2.尺寸 = Data_主属性.属性修正_尺寸;
                }
            }
        }
        if (Data_主属性.生命值_临界状态 == 2)
        {
            // After losing its head the unit loses 30 health per second, scaled by game speed. For
            // example, 60 remaining health lasts 2 seconds at speed 1.
            Data_主属性.生命值_当前值 -= 30f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        if (Data_主属性.生命值_当前值 <= 0)
        {
            if (Data_主属性.状态机_状态 != "death" && Data_主属性.状态机_状态 != "death_wg")
            {
                Data_主属性.状态机_状态 = "death";
            }
            // Stage 3 is set every frame once health is at or below 0. It also keeps the ATTACK
            // event from dealing damage, since that needs a stage below 2.
            Data_主属性.生命值_临界状态 = 3;
        }
    }

    void 行动_层更新()
    {
        // Sorting order is -100 times y, so units lower on screen draw in front.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0,Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int i = 0;
            // The clip name is the state name with a 0 suffix, for example attack0.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + i, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            // Walking also divides by size, so a unit at size 2 plays its walk clip at half the
            // rate of a unit at size 1.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death" || Data_主属性.状态机_状态 == "death_wg")
        {
            // Death clips ignore the movement and attack modifiers and use only global speed and
            // game speed.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }

    void 行动_状态机()
    {
        // A target that died, changed rows, left range or is now behind is dropped before any
        // transition is chosen, so no attack starts on it.
        if (Data_主属性.判断_当前目标 != null && 判断_目标判断(Data_主属性.判断_当前目标) == false)
        {
            Data_主属性.判断_当前目标 = null;
        }

        string 判断_当前状态 = Data_主属性.状态机_状态;

        if (Data_主属性.特征_无法攻击 == false)
        {
            if (判断_当前状态 == "stand" || 判断_当前状态 == "walk")
            {
                状态改变_攻击();
            }
        }


        if (Data_主属性.特征_无法移动 == false)
        {
            if (判断_当前状态 == "stand")
            {
                状态改变_移动();
            }
        }
        // This uses the state read before the transitions above. On the frame that stand turns
        // into walk, the speed is still cleared, and it stays 0 until a WALK event sets it.
        if (判断_当前状态 != "walk")
        {
            移动速率 = 0;
        }

        // Read again because the transitions above may have changed the state.
        判断_当前状态 = Data_主属性.状态机_状态;

        if (判断_当前状态 == "stand")
        {
        }
        else if (判断_当前状态 == "walk")
        {
            if (Data_主属性.特征_无法移动)
            {
                Data_主属性.状态机_状态 = "stand";
            }
            else
            {
                // A unit that cannot attack halts in front of a target instead of walking on.
                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                else
                {
                    transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                }
            }
        }
        else if (判断_当前状态 == "attack")
        {
            if (Data_主属性.特征_无法攻击)
            {
                Data_主属性.状态机_状态 = "stand";
            }
        }
        else if (判断_当前状态 == "death")
        {

        }
    }

    void 行动_目标集判断()
    {
        // A unit on row 0 does not scan. The last test in 判断_目标判断 rejects any candidate not
        // strictly closer than the current target, so after the loop 判断_当前目标 holds the nearest
        // valid unit. On equal distance the earlier choice stays.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> DWJ = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < DWJ.Count; i++)
            {
                if (DWJ[i] != null && 判断_目标判断(DWJ[i]))
                {
                    Data_主属性.判断_当前目标 = DWJ[i];
                }
            }
        }
    }

    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null && Data_主属性.状态机_状态 != "attack")
        {
            // Clearing the remembered clip forces a new FadeIn. Without it, if ATTACK_END set
            // stand and the state machine went back to attack before the next animation update,
            // 状态机_当前动画 would still read attack and the clip would not restart.
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }
    void 状态改变_移动()
    {
        // Walks only when there is no target. A stand with a target is left to 状态改变_攻击, or to the
        // halt for units that cannot attack.
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }

    /// <summary>
    /// Distance is measured to the target's near edge. Facing right at x = 0, a target at x = -0.4
    /// with 判断_厚度 0.5 still counts as in front. With 攻击_范围 1 and size 1, a target 1.4 away with
    /// thickness 0.5 is in range, since 1.4 - 0.5 = 0.9.
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }

        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x - data.判断_厚度)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > transform.position.x + data.判断_厚度)
            {
                return false;
            }
        }

        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }

        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }

        // Keeps the current target unless the candidate is strictly nearer, measured the same
        // edge-adjusted way.
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 &&
            Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度)
        {
            return false;
        }
        
        return true;
    }
    /// <summary>
    /// Uses the same checks as 判断_目标判断, except the reach is 25% longer and there is no
    /// nearest-target test. One ATTACK event can therefore hit every qualifying unit in the row, up
    /// to 1.25 away when 攻击_范围 and size are both 1.
    /// </summary>
    bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.特性_无法被单位检测)
        {
            return false;
        }

        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }

        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x - data.判断_厚度)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > transform.position.x + data.判断_厚度)
            {
                return false;
            }
        }

        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * 1.25f * Data_主属性.属性修正_尺寸)
        {
            return false;
        }

        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }

        return true;
    }

    void 响应_事件响应(string type, EventObject obj)
    {
        string str = obj.name;
        switch (str)
        {
            case "ATTACK":

                // A unit at health stage 2 or higher deals no damage and plays no sound, even if
                // its attack clip is still playing.
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2)
                {
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                    // The hit loops over a new local list filled from the row's units. A null row
                    // leaves it empty, so nothing is hit.
                    List<Data_单位主属性> DWJ = new List<Data_单位主属性>();
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                    {
                        DWJ.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                    }                    

                    for (int i = 0; i < DWJ.Count; i++)
                    {
                        if (DWJ[i] != null && 判断_目标判断_范围(DWJ[i]))
                        {
                            //判断护甲
                            bool 临时_护甲穿透 = false;
                            // For units whose armor protects only the front, the hit goes to the
                            // armor and also to the body, with penetration set.
                            if (DWJ[i].防具_特性_仅前端保护)
                            {
                                临时_护甲穿透 = true;
                                输出.输出_防具伤害(gameObject, DWJ[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.刺穿, 伤害_属性类型.物理,伤害_弹药类型.常规近战);
                            }

                            输出.输出_伤害(gameObject, DWJ[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.常规近战, 临时_护甲穿透);
                            输出.输出_状态(DWJ[i].gameObject, "受伤", 0.1f);
                        }
                    }
                }

                break;
            case "ATTACK_END":

                Data_主属性.状态机_状态 = "stand";

                break;
            case "DEATH_QS":

                // Zeroing health lets the next health check set the death state (unless death_wg
                // already runs) and stage 3.
                Data_主属性.生命值_当前值 = 0;

                break;
            case "DEATH_SOUND":

                输出.输出_音效(音效_倒地[UnityEngine.Random.Range(0, 音效_倒地.Count)]);

                break;
            case "DEATH":

                // Removes the object once the death clip reaches this frame.
                Destroy(gameObject);

                break;
            case "WALK1":

                // WALK1 and WALK2 make the walk alternate between full speed and 20% speed,
                // following the clip's frames.
                移动速率 = 1;

                break;
            case "WALK2":

                移动速率 = 0.2f;

                break;
        }
    }
}
