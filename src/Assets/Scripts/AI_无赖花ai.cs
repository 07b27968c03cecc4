/*
 * Drives one melee unit that, each frame, checks its health, runs a small state machine, plays the
 * matching DragonBones animation and sets its draw order from its screen height. A repeating timer
 * started in Start scans the unit's row for the nearest valid enemy ahead and stores it on the
 * shared Data_单位主属性 record. The state machine reads that target to switch from "stand" to "attack"
 * or to one of three spells. Damage, statuses and knockback are applied only when the animation
 * fires frame events, and end events return the unit to "stand". Two cooldowns, one for attacks
 * and one for spells, fill every frame and are emptied by those events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;
public class AI_无赖花ai: MonoBehaviour
{
    #region 全局属性
    [SerializeField]
    public Data_单位主属性 Data_主属性;

    /// <summary>
    /// Spell cooldown: grows each frame in 行动_状态机 up to 技能_间隔上限 and is reset to 0 by the SPELL
    /// events; a spell is chosen only once it has reached the cap.
    /// </summary>
    public float 技能_间隔;
    public float 技能_间隔上限;
    /// <summary>
    /// Name of the state whose animation was last faded in; setting it to "" forces 行动_动画更新 to fade
    /// in the current state again.
    /// </summary>
    public string 状态机_当前动画;

    [Space(10)]
    [SerializeField]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    [SerializeField]
    public List<AudioClip> 音效_沙子 = new List<AudioClip>();
    [SerializeField]
    public List<AudioClip> 音效_音波 = new List<AudioClip>();

    #endregion
    // Start is called before the first frame update
    void Start()
    {
        Mannger_游戏管理器 mannger_ = Mannger_游戏管理器.GetMannger;
        // The scan's first call is delayed by a shared manager counter, which then advances by one
        // frame's time and wraps to 0 past 检测_时间上限, so units created one after another start their
        // scans at different points in that window.
        InvokeRepeating("行动_目标集判断", mannger_.检测_时间点, mannger_.检测_时间间隔);
        mannger_.检测_时间点 += Time.deltaTime;
        if (mannger_.检测_时间点 > mannger_.检测_时间上限)
        {
            mannger_.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        // Hits, spells and returns to "stand" are driven by the armature's frame events, handled
        // in 响应_事件响应.
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        // Runs one pass of the per-frame logic immediately, so state, animation, scale and sorting
        // are already set during Start.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // The state machine may change 状态机_状态, and 行动_动画更新 picks that change up in the same frame.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    #region 行动类
    void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);
        }
    }
    void 行动_层更新()
    {
        // Lower units get higher sorting orders and draw in front: y = 1.5 gives -150 and y = -2
        // gives 200.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        // The x scale carries the facing sign, which mirrors the armature when 判断_当前方向 is
        // negative.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 权重_ = 0;
            // Clip names are the state plus "0", so "attack" plays "attack0"; the fade-out mode
            // replaces the clip playing on the same layer and group.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 权重_.ToString(), -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        if (Data_主属性.状态机_状态 == "stand")
        {
            // Playback speed is re-rolled every frame by a factor from 0.8 to 1.2; idle uses the
            // movement speed modifier, while attacks and spells use the attack speed modifier.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "spell1" || Data_主属性.状态机_状态 == "spell2" || Data_主属性.状态机_状态 == "spell3")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }

    void 行动_状态机()
    {
        // A held target is re-checked each frame against itself, so the nearness rule in 判断_目标判断
        // is skipped and only the other checks can drop it.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        string 状态_当前_ = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        if (Data_主属性.特征_无法攻击 == false && 状态_当前_ == "stand")
        {
            // Only reached from "stand", so a running attack or spell is never interrupted to
            // start another.
            状态改变_攻击();
        }

        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // With every modifier at 1 and a cap of 2, an attack becomes ready 2 seconds after the
            // last ATTACK or SPELL event reset it.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        if (技能_间隔 < 技能_间隔上限)
        {
            技能_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        switch (状态_当前_)
        {
            case "stand":
                break;
            case "attack":
                // Only "attack" is cancelled when the unit becomes unable to attack; spell states
                // play on until their end event.
                if (Data_主属性.特征_无法攻击 == true)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "death":
                break;
            default:
                break;
        }
    }
    void 行动_目标集判断()
    {
        // The row is scanned only while the attack cooldown is full, so no new target is picked
        // during a cooldown.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            if (Data_主属性.判断_行 != 0)
            {
                List<Data_单位主属性> list_ = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                for (int i = 0; i < list_.Count; i++)
                {
                    if (list_[i] != null)
                    {
                        // Each accepted unit becomes the target, and later candidates must be
                        // strictly nearer to pass, so the loop ends holding the nearest valid
                        // enemy; on a tie the earlier one stays.
                        if (判断_目标判断(list_[i]))
                        {
                            Data_主属性.判断_当前目标 = list_[i];
                        }
                    }
                }
            }
        }
    }
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
            {
                if (技能_间隔 >= 技能_间隔上限)
                {
                    // With int arguments the upper bound is excluded, giving spell 1, 2 or 3.
                    int 技能_ = Random.Range(1, 4);
                    if (Data_主属性.状态机_状态 != "attack" && Data_主属性.状态机_状态 != "spell1" && Data_主属性.状态机_状态 != "spell2" && Data_主属性.状态机_状态 != "spell3")
                    {
                        状态机_当前动画 = "";
                        Data_主属性.状态机_状态 = "spell" + 技能_.ToString();
                    }
                }
                // After a spell has been chosen this check fails, so "attack" is set only while
                // the spell cooldown is not full.
                if (Data_主属性.状态机_状态 != "attack" && Data_主属性.状态机_状态 != "spell1" && Data_主属性.状态机_状态 != "spell2" && Data_主属性.状态机_状态 != "spell3")
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "attack";
                }
            }
        }
    }
    /// <summary>
    /// A unit may be the single target only if it is alive, of another faction, detectable, on the
    /// ground, low or low-flying, in front of the facing direction, within attack range times size,
    /// and in the same row.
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
            if (data.transform.position.x < transform.position.x)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > transform.position.x)
            {
                return false;
            }
        }
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                // Nearness is the x gap minus the unit's thickness: against a target at gap 3 and
                // thickness 0.5 (2.5), a candidate at gap 2.8 and thickness 0.2 (2.6) is rejected.
                if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 >= Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_厚度)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Used for the SPELL2 area effect: it also rejects units with 判断_体型 above 2, reaches 1.2 times
    /// as far, and has no nearness rule, so every qualifying unit in the row passes.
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
        if (data.判断_体型 > 2)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > transform.position.x)
            {
                return false;
            }
        }
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * 1.2 * Data_主属性.属性修正_尺寸)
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
        string 事件名 = obj.name;
        switch (事件名)
        {
            case "ATTACK":
                // The hit event empties the attack cooldown even when no target is left to hit.
                Data_主属性.攻击_间隔 = 0;
                if (Data_主属性.判断_当前目标 != null)
                {
                    // A clip is picked by a random index from 0 to Count - 1, so each sound list
                    // needs at least one clip.
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战);
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                }
                break;
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "SPELL1":
                Data_主属性.攻击_间隔 = 0;
                技能_间隔 = 0;
                if (Data_主属性.判断_当前目标 != null)
                {
                    输出.输出_音效(音效_沙子[Random.Range(0, 音效_沙子.Count)]);
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                    // The sand spell deals no damage; it applies "沙子" for 5 plus a short "受伤" to
                    // the single target.
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "沙子", 5);
                }
                break;
            case "SPELL2":
                Data_主属性.攻击_间隔 = 0;
                技能_间隔 = 0;
                输出.输出_音效(音效_音波[Random.Range(0, 音效_音波.Count)]);
                // Needs no current target: every unit in the row that passes 判断_目标判断_范围, has
                // positive move speed and is not immune to negative effects is stunned for 2 and
                // pushed.
                List<Data_单位主属性> list_ = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                for (int i = 0; i < list_.Count; i++)
                {
                    if (list_[i] != null)
                    {
                        if (判断_目标判断_范围(list_[i]) && list_[i].移动_移动速度 > 0 && !list_[i].特性_免疫负面效果)
                        {
                            float 击退_ = 3;
                            // Knockback is only raised, never shortened: a unit already pushed 4
                            // keeps 4, while one at 1 is set to 3 in the caster's facing
                            // direction.
                            if (list_[i].击退_击退距离 < 击退_)
                            {
                                list_[i].击退_击退距离 = 击退_;
                                list_[i].击退_击退方向 = Data_主属性.判断_当前方向;
                            }
                            输出.输出_状态(list_[i].gameObject, "眩晕", 2);
                            输出.输出_状态(list_[i].gameObject, "受伤", 0.1f);
                        }
                    }
                }
                break;
            case "SPELL3":
                Data_主属性.攻击_间隔 = 0;
                技能_间隔 = 0;
                if (Data_主属性.判断_当前目标 != null)
                {
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    // Deals 1.5 times the normal damage, plus a knockback of 5 on targets of size
                    // 2 or less that move and are not immune.
                    输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值 * 1.5f, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战);
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                    if (Data_主属性.判断_当前目标.判断_体型 <= 2 && Data_主属性.判断_当前目标.移动_移动速度 > 0 && !Data_主属性.判断_当前目标.特性_免疫负面效果)
                    {
                        float 击退_ = 5;
                        if (Data_主属性.判断_当前目标.击退_击退距离 < 击退_)
                        {
                            Data_主属性.判断_当前目标.击退_击退距离 = 击退_;
                            Data_主属性.判断_当前目标.击退_击退方向 = Data_主属性.判断_当前方向;
                        }
                    }
                }
                break;
            case "SPELL_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "XL_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
            default:
                break;
        }
    }
    #endregion
}
