/*
 * Runs one melee unit that keeps its state on the shared Data_单位主属性 record. Each frame, Update
 * checks health, steps the state machine, refreshes the animation and sets the draw order, in that
 * order. A repeating scan picks the nearest valid enemy in the unit's row and counts nearby living
 * allies tagged "胡萝卜角龙" into a buff counter, which is shown on a text label. The state goes from
 * "stand" to "attack" once the cooldown is full, and DragonBones frame events then deal the
 * damage, reset the cooldown and return the unit to "stand".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class AI_胡萝卜角龙ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_状态切换 = new List<AudioClip>();

    public Text 盾牌数字;
    public Canvas 盾牌标识;
    public GameObject 物体_BUFF;
    public GameObject 物体_状态切换;

    public string 状态机_当前动画;

    private void Start()
    {
        // 系统初始化计时
        Mannger_游戏管理器 g = Mannger_游戏管理器.GetMannger;
        // The first scan waits for the manager's shared offset. Each Start then pushes that offset
        // on by one frame's deltaTime and wraps it to 0 past the limit, so units created one after
        // another start their scans at different moments.
        InvokeRepeating("行动_目标集判断", g.检测_时间点, g.检测_时间间隔);
        g.检测_时间点 += Time.deltaTime;
        if (g.检测_时间点 > g.检测_时间上限) g.检测_时间点 = 0;

        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);

        // Running Update once here puts the "stand" animation, scale and draw order in place
        // before the first frame.
        Update();
    }

    private void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    private void 行动_生命值检测()
    {
        // The stages are measured across the span from 生命值_临界值 to 生命值_上限值. With a cap of 100 and a
        // critical value of 10, the span is 90, so the thresholds are 69.4 and 39.7. Health above
        // 69.4 shows slot display 0, health from 39.7 to 69.4 shows display 1, and health at 39.7
        // or below shows display 2. The 生命值_临界状态 guard changes the slots only when the stage
        // changes.
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66F + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 0;
            Data_主属性.生命值_临界状态 = 0;
        }
        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66F + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33F + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }
        if (Data_主属性.生命值_临界状态 != 2 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33F + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 2;
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 2;
            Data_主属性.生命值_临界状态 = 2;
        }
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(transform.gameObject);
        }
    }

    private void 行动_层更新()
    {
        // Units lower on screen draw on top. For example, y = 1.5 gives order -150 and y = -0.5
        // gives order 50. The int cast truncates toward zero.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)((float)transform.position.y * -100);
        盾牌标识.sortingOrder = (int)((float)transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        // The sign of the x scale mirrors the armature so it faces 判断_当前方向.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // 动画变化判断
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int i = 0;
            // The clip name is the state plus "0", so the state "attack" plays "attack0". Other
            // code sets 状态机_当前动画 to "" so that this branch runs again and restarts the clip even
            // when the state name has not changed.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + i.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        // 动画倍速判断
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "df")
        {
            // The random factor between 0.8 and 1.2 is drawn again every frame, so the playback
            // speed jitters around the product of the speed modifiers.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8F, 1.2F);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8F, 1.2F);
        }
    }

    private void 行动_状态机()
    {

        // A target that later fails the checks is dropped, for example once it dies, moves out of
        // range or ends up behind the unit. Because the target is compared only with itself here,
        // the distance-priority rule does not reject it.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        string state = Data_主属性.状态机_状态;
        // Facing resets to the forward direction every frame, so the "behind" test in 判断_目标判断
        // always uses that direction.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        if (!Data_主属性.特征_无法攻击 && state == "stand")
        {
            状态改变_攻击();
        }

        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The cooldown grows until it reaches 攻击_间隔上限 and can pass that limit by one frame's
            // step. 状态改变_攻击 reads it, and the ATTACK frame event sets it back to 0.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        string state_early = Data_主属性.状态机_状态;
        switch (state_early)
        {
            case "stand":
                break;
            case "attack":
                // If the unit loses the ability to attack mid-swing, it goes back to "stand", and
                // clearing 状态机_当前动画 makes the stand clip fade in.
                if(Data_主属性.特征_无法攻击)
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

    private void 行动_目标集判断()
    {
        // Row 0 turns off both scans, so the target and the buff counter stay as they were.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> DiTeamers = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            // 判断_目标判断 rejects any candidate that is not strictly closer than the current target,
            // so after the loop the nearest valid enemy is held.
            for (int m = 0; m < DiTeamers.Count; m++)
            {
                if (DiTeamers[m] != null)
                {
                    if (判断_目标判断(DiTeamers[m]))
                    {
                        Data_主属性.判断_当前目标 = DiTeamers[m];
                    }
                }
            }

            // Allies are gathered from rows 1 to 6, whatever row this unit is in. Rows that return
            // null are skipped.
            List<Data_单位主属性> Teamer = new List<Data_单位主属性>();
            if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
            {
                Teamer.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
            {
                Teamer.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
            {
                Teamer.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
            {
                Teamer.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
            {
                Teamer.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
            {
                Teamer.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
            }
            // The counter is reset before counting, so allies that have moved away or died stop
            // adding to it.
            Data_主属性.状态_胡萝卜角龙BUFF = 0;
            for (int m = 0; m < Teamer.Count; m++)
            {
                if (Teamer[m] != null)
                {
                    if (判断_目标判断_同类(Teamer[m]))
                    {
                        Data_主属性.状态_胡萝卜角龙BUFF += 1;
                    }
                }
            }
            盾牌数字.text = Data_主属性.状态_胡萝卜角龙BUFF.ToString();
            // The label's x scale takes the sign of the facing direction, at a fixed size of 0.02.
            盾牌数字.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * 0.02f, 0.02f, 0.02f);
        }
    }

    private void 状态改变_攻击()
    {
        // An attack needs a target, a full cooldown, and a state that is not already "attack".
        if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack")
        {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // 跳过死亡targetd
        if (data.生命值_当前值 <= 0) return false;

        // 跳过友军target
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;

        // 跳过无法被单位检测target
        if (data.特性_无法被单位检测) return false;

        // 跳过不同层target
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) return false;

        // 跳过背后target
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x) return false;
        }
        else
        {
            if (data.transform.position.x > transform.position.x) return false;
        }

        // 跳过距离超出target
        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)) return false;

        // 跳过不同目标集target
        if (data.判断_行 != Data_主属性.判断_行) return false;

        // 距离优先原则
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            // A different unit replaces the current target only if it is strictly closer by the
            // same thickness-adjusted gap. On a tie, the current target stays.
            if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 < Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_厚度)) return false;
        }

        return true;
    }

    /// <summary>
    /// Allies count here with no facing or row check. Only the thickness-adjusted horizontal gap of
    /// at most 1 limits them.
    /// </summary>
    private bool 判断_目标判断_同类(Data_单位主属性 data)
    {
        // 跳过死亡targetd
        if (data.生命值_当前值 <= 0) return false;

        // 跳过本体target
        if (data == Data_主属性) return false;

        // 跳过敌军target
        if (Data_主属性.判断_阵营 != data.判断_阵营) return false;

        // 跳过非胡萝卜角龙target
        if (data.标签 != "胡萝卜角龙") return false;

        // 跳过无法被单位检测target
        if (data.特性_无法被单位检测) return false;

        // 跳过距离超出target
        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 <= 1)) return false;

        return true;
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            // 执行攻击
            case "ATTACK":
                // The cooldown resets on the ATTACK frame even when there is no target.
                Data_主属性.攻击_间隔 = 0;
                if (Data_主属性.判断_当前目标 != null)
                {
                    int a = Random.Range(0, 音效_攻击.Count);
                    输出.输出_音效(音效_攻击[a]);

                    输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.常规近战, false);
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);

                    // The buff object is spawned only for a living, solid target whose 状态_伤残 is
                    // not already set. The 伤残 status itself is applied to every hit target.
                    if (Data_主属性.判断_当前目标.状态_伤残 <= 0 && !Data_主属性.判断_当前目标.特性_非实体单位 && Data_主属性.判断_当前目标.判断_生物)
                    {
                        // 产生BUFF
                        GameObject game = Instantiate(物体_BUFF);
                        TX_伤残Buff a1 = (TX_伤残Buff)game.GetComponent(typeof(TX_伤残Buff));
                        a1.Data_主属性 = Data_主属性.判断_当前目标;
                        a1.高度 = Data_主属性.判断_当前目标.判断_身高 * Data_主属性.判断_当前目标.属性修正_尺寸;
                    }
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "伤残", 5f);
                }
                break;

            // 攻击结束
            case "ATTACK_END":
                // The unit returns to "stand" only while it is still attacking, so a state set
                // elsewhere is not overwritten.
                if (Data_主属性.状态机_状态 == "attack")
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;

            // 死亡结束
            case "DEATH":
                Destroy(gameObject);
                break;

            default:
                break;
        }
    }


}
