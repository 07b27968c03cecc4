/*
 * Controls a stationary attacker. A timed scan stores a target in its row once the attack cooldown
 * is full, and Update then moves it from "stand" to "attack". Armature frame events reset the
 * cooldown, damage every qualifying enemy in the row, and return the unit to "stand". The stored
 * target is checked again every frame and dropped when it no longer qualifies. The unit destroys
 * itself when health reaches zero or on the DEATH event.
 */
using Character;
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class AI_鼓风草ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    public string 状态机_当前动画;

    // 初始化
    private void Start()
    {
        Mannger_游戏管理器 游戏管理 = Mannger_游戏管理器.GetMannger;

        // Scans start after the shared 检测_时间点 delay and then repeat every 检测_时间间隔. InvokeRepeating
        // finds the method by this string, so the string must match the method name exactly.
        InvokeRepeating("行动_目标集判断", 游戏管理.检测_时间点, 游戏管理.检测_时间间隔);//设置目标

        // Advancing the shared value spreads the first scans of later units over time. It wraps to
        // 0 past 检测_时间上限, so the delays stay bounded. For example, units started 0.02 s apart get
        // delays 0, 0.02, 0.04 and so on.
        游戏管理.检测_时间点 += Time.deltaTime; if (游戏管理.检测_时间点 > 游戏管理.检测_时间上限) 游戏管理.检测_时间点 = 0;

        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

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
            //  逝去
            Destroy(gameObject);
        }
    }

    private void 行动_层更新()
    {
        // Unlike other units, no state offset is added to the y-based order.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100f);
    }

    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 0, -1, -1);
        }

        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }

    private void 行动_状态机()
    {
        // A stored target is cleared once it dies or leaves range or row, which blocks a new
        // attack until the scan finds another target.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        string 条件状态 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        // While 特征_无法攻击 is set, no attack starts, and a running attack is cancelled in the switch
        // below.
        if (Data_主属性.特征_无法攻击==false)
        {
            if (条件状态 == "stand")
            {
                状态改变_攻击();
            }
        }
        // The cooldown fills at the scaled attack rate and may overshoot the limit by one frame's
        // step. For example, with a limit of 2 and all factors at 1, it fills in 2 game-seconds.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += UnityEngine.Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        switch (条件状态)
        {
            case "stand":
                break;

            case "attack":
                if (Data_主属性.特征_无法攻击)
                {
                    // Clearing the stored name makes the next FadeIn play even if the state name
                    // would otherwise match.
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }
                break;

            case "death":
                break;
        }
    }

    private void 行动_目标集判断()
    {
        // The scan runs only with a full cooldown. A 判断_行 of 0 skips it.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            if (Data_主属性.判断_行!=0)
            {
                List<Data_单位主属性> 该列单位 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                for (int i = 0; i < 该列单位.Count; i++)
                {
                    if (该列单位[i] != null && 判断_目标判断(该列单位[i]) == true)
                    {
                        // The first qualifying unit in list order becomes the target.
                        Data_主属性.判断_当前目标 = 该列单位[i];
                        break;
                    }
                }
            }

        }
    }

    private void 状态改变_攻击()
    {
        // An attack needs a target, a full cooldown, and a state that isn't already "attack". The
        // third condition keeps a running attack from restarting.
        if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack")
        {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // Rejects zero or negative health.
        if (data.生命值_当前值>0 == false)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营) //阵营
        {
            return false;
        }
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)//碰撞类型
        {
            return false;
        }
        // Range is measured as a straight-line distance, not only along x, and the unit must also
        // share the row.
        if (Vector2.Distance(transform.position, data.transform.position) <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 && data.判断_行 == Data_主属性.判断_行)//距离
        {
            return true;
        }
        return false;
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK_PLAY":
                // The cooldown restarts near zero with a small random offset. A value of -0.1 adds
                // 0.1 game-seconds before the next attack, so the timing of several units drifts
                // apart.
                Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                break;

            case "ATTACK":
                // This unit's own 状态_冰冻 is cleared on every hit frame.
                Data_主属性.状态_冰冻 = 0;
                // The row list is copied, so the loop walks a snapshot of the row taken at this
                // frame. A null row leaves the snapshot empty.
                List<Data_单位主属性> 该列单位 = new List<Data_单位主属性>();
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    该列单位.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                for (int i = 0; i < 该列单位.Count; i++)
                {
                    if (该列单位[i] != null && 判断_目标判断(该列单位[i]) == true)
                    {
                        bool 仅前端为空 = false;
                        // Armour with 仅前端保护 or 仅局部保护 takes separate armour damage, and true is
                        // then passed to the main damage call.
                        if (该列单位[i].防具_特性_仅前端保护 || 该列单位[i].防具_特性_仅局部保护)
                        {
                            仅前端为空 = true;
                            输出.输出_防具伤害(gameObject, 该列单位[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.火焰, 伤害_弹药类型.范围伤害);
                        }
                        输出.输出_伤害(gameObject, 该列单位[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.火焰, 伤害_弹药类型.范围伤害, 仅前端为空);
                        输出.输出_状态(该列单位[i].gameObject, "受伤", 0.1f);
                    }
                }
                break;

            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";
                break;

            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
}
