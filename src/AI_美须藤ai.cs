/*
 * Drives one unit that melee-attacks enemies in its row and, on a spell frame, links same-row
 * allies to itself through their 替受伤害 field. Each frame Update runs, in order, the health check,
 * the state machine, the animation sync and the sort order. A repeating timer started in Start
 * picks targets, and DragonBones frame events deliver hits, end attacks and create the ally links.
 * The links live on other units' Data_单位主属性 and are undone by scanning rows 1 to 6 when the unit
 * is destroyed or when its armor breaks during spell. Armor regenerates only after the 受伤
 * countdown runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;
//这是美须藤（美味果）的AI类
public class AI_美须藤ai : MonoBehaviour
{

    public GameObject 物体_BUFF;//buff预制体

    public Data_单位主属性 Data_主属性;

    public Image 护盾值;//护盾值显示图片
    public Canvas 护盾框;//护盾显示框

    /// <summary>
    /// Countdown set to 5 by 事件响应_伤害 and lowered each frame in 行动_状态机; armor regenerates only while
    /// it is at or below zero.
    /// </summary>
    public float 受伤;

    /// <summary>
    /// Name of the state whose animation was last started; setting it to an empty string makes
    /// 行动_动画更新 restart the animation even when the state name is unchanged.
    /// </summary>
    public string 状态机_当前动画;

    //音效部分
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    private void Start()
    {
        Mannger_游戏管理器 mannger = Mannger_游戏管理器.GetMannger;//获取游戏管理器脚本
        //启动行动计时器
        InvokeRepeating("行动_目标集判断", mannger.检测_时间点, mannger.检测_时间间隔);
        //更新检测时间点
        mannger.检测_时间点 += Time.deltaTime;
        // The shared 检测_时间点 grows by one frame time for each unit that starts, so units created
        // together begin scanning at staggered offsets; once past 检测_时间上限 it wraps back to 0.
        if (mannger.检测_时间点 > mannger.检测_时间上限)
        {
            mannger.检测_时间点 = 0;
        }

        Data_主属性.状态机_状态 = "stand";//状态初始化为站立

        //龙骨的帧事件初始化
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);

        //立即调度一次
        Update();
    }
    /// <summary>
    /// Releases linked allies on every destruction path; if 行动_生命值检测 already released them, this
    /// second scan finds no links left and changes nothing.
    /// </summary>
    private void OnDestroy()
    {
        取消护盾();
    }
    private void Update()
    {
        //生命值检测
        行动_生命值检测();

        //状态机
        行动_状态机();

        //动画更新
        行动_动画更新();

        //层更新
        行动_层更新();
    }
    private void 行动_生命值检测()
    {
        if(Data_主属性.生命值_当前值 <= 0)
        {
            // Links are cleared before Destroy so that no ally still references this unit through
            // 替受伤害.
            取消护盾();
            Destroy(gameObject);
        }
    }
    private void 行动_层更新()
    {
        // The sort order is y times -100, truncated toward zero: y = 1.5 gives -150 and y = -2
        // gives 200, so units lower on screen draw on top.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);//控制龙骨默认层，决定其层间的层覆盖关系
        护盾框.sortingOrder = (int)(this.transform.position.y * -100);//控制护盾框的层，与单位保持一致
    }
    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);//控制单位左右方向和大小
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);//控制单位的高度位置

        if (Data_主属性.状态机_状态 != this.状态机_当前动画)//如果更换动作，则切换ARM动作
        {
            this.状态机_当前动画 = Data_主属性.状态机_状态;//状态对应
            int index = 0;//获取单位的当前攻击模式
            // The animation name is the state followed by the index, so the state attack plays
            // attack0.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + index, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);//播放指定动画
        }

        // Stand uses the movement multiplier, while attack and spell use the attack multiplier;
        // the random 0.8 to 1.2 factor is drawn again every frame.
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);//控制动画速度
        }
        if (Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "spell")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);//控制动画速度
        }

    }

    /// <summary>
    /// Acts only while the last started animation is spell. It gathers the unit lists of rows 1 to
    /// 6, skipping rows that return null, and clears the link and the guard flag on every unit
    /// whose 替受伤害 is this unit's data.
    /// </summary>
    public void 取消护盾()
    {
        if (状态机_当前动画 == "spell")
        {
            List<Data_单位主属性> list1 = new List<Data_单位主属性>();

            if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
            {
                list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
            {
                list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
            {
                list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
            {
                list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
            {
                list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
            {
                list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
            }

            for (int i = 0; i < list1.Count; i++)
            {
                if (list1[i] != null)
                {
                    if (list1[i].替受伤害 == Data_主属性)
                    {
                        list1[i].替受伤害 = null;
                        list1[i].状态_美须藤守护 = 0;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Runs every frame. status is read before any change below, so a switch to attack made by
    /// 状态改变_攻击 reaches the switch only on the next frame.
    /// </summary>
    private void 行动_状态机()
    {
        //判断当前目标是否适用

        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        string status = Data_主属性.状态机_状态;

        // Facing is reset to the forward direction each frame, and 判断_目标判断 uses it to reject
        // targets behind the unit.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;//方向修正

        //状态改变条件检测
        if (Data_主属性.特征_无法攻击 == false && status == "stand")//能攻击 且 当前为站立状态
        {
            状态改变_攻击();
        }

        // The interval climbs at a rate scaled by the global, attack-speed and game-speed
        // multipliers until it reaches the cap that 状态改变_攻击 requires.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        // While 受伤 is positive it counts down at that same scaled rate; with every multiplier at
        // 1, the 5 set on damage lasts 5 seconds.
        if(受伤 > 0)
        {
            受伤 -= Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        else
        {
            if (Data_主属性.防具_当前值 < Data_主属性.防具_上限值)
            {
                // Regeneration is 3 percent of maximum armor per second times game speed, clamped
                // to the maximum; a maximum of 1000 restores 30 per second.
                Data_主属性.防具_当前值 += Data_主属性.防具_上限值 * 0.03f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
                if (Data_主属性.防具_当前值 > Data_主属性.防具_上限值)
                {
                    Data_主属性.防具_当前值 = Data_主属性.防具_上限值;
                }
            }
        }

        if (护盾值 != null)
        {
            护盾值.fillAmount = Data_主属性.防具_当前值 / Data_主属性.防具_上限值;
        }

        //状态转换检测分支
        switch (status)
        {
            case "stand":
                break;
            // Clearing 状态机_当前动画 makes the stand animation start at once when attacking becomes
            // forbidden in the middle of an attack.
            case "attack":
                if (Data_主属性.特征_无法攻击 == true)
                {
                    状态机_当前动画 = "";//转换回站立状态
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "death":
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Called by the repeating timer from Start. Each valid unit in the row overwrites the target.
    /// Because 判断_目标判断 rejects any candidate no larger in 判断_体型 than the held target, the target
    /// only changes to a strictly larger unit.
    /// </summary>
    private void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> list1 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

            for (int i = 0; i < list1.Count; i++)
            {
                if (list1[i] != null)
                {
                    if (判断_目标判断(list1[i]))
                    {
                        Data_主属性.判断_当前目标 = list1[i];
                    }
                }
            }
        }
    }
    private void 状态改变_攻击()//执行攻击需要的状态判断
    {
        // Needs a target, a full attack interval and a state other than attack; clearing 状态机_当前动画
        // makes the attack animation play from its start.
        if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack")
        {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }
    /// <summary>
    /// Returns true only if every check passes: alive, other camp, detectable, ground, low or
    /// low-air collision, in front of the facing, within range and in the same row.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        //目标是否有效判断
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)//目标与自己阵营相同
        {
            return false;
        }
        if (data.特性_无法被单位检测 == true)//目标无法被单位检测
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)//单位无法被检测
        {
            return false;
        }
        if (Data_主属性.判断_当前方向 > 0)//方向判断
        {
            if (data.transform.position.x < this.transform.position.x)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > this.transform.position.x)
            {
                return false;
            }
        }
        // The horizontal gap minus the target's thickness is compared with range times size; a gap
        // of 3 with thickness 0.5 gives 2.5, which passes against range 2 at size 1.25.
        if (Mathf.Abs(this.transform.position.x - data.transform.position.x) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)//范围判断
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)//目标不在同一行
        {
            return false;
        }
        // A different candidate replaces the held target only if its 判断_体型 is strictly larger.
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            if (data.判断_体型 <= Data_主属性.判断_当前目标.判断_体型)
            {
                //判断当前目标自己更适合攻击
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Chooses allies for the spell: alive, same camp and same row, not tagged 美须藤, not already
    /// linked or flagged, detectable, and with 种植判断_普通 set.
    /// </summary>
    private bool 判断_守护(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (data.标签 == "美须藤")
        {
            return false;
        }
        if (data.替受伤害 != null)
        {
            return false;
        }
        if (data.状态_美须藤守护 != 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 != data.判断_阵营)//目标与自己阵营不同
        {
            return false;
        }
        if (data.特性_无法被单位检测 == true)//目标无法被单位检测
        {
            return false;
        }
        if (!data.种植判断_普通)//非战斗单位不检测
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)//目标不在同一行
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Receives DragonBones frame events registered in Start and branches on the event name.
    /// </summary>
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":

                // The interval restarts at a random value between -0.1 and 0.1, so the timing of
                // the next attack varies slightly.
                Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                if (Data_主属性.判断_当前目标 != null)
                {
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战, false);
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);

                    //击退效果处理
                    if (Data_主属性.判断_当前目标.判断_体型 <= 4 && Data_主属性.判断_当前目标.移动_移动速度 > 0 && !Data_主属性.判断_当前目标.特性_免疫负面效果)
                    {
                        // Knockback applies only to targets with 判断_体型 at most 4, positive
                        // movement speed and no immunity. It raises the knockback distance to 5
                        // but never lowers a larger one, and it pushes in this unit's facing.
                        float bb = 5;
                        if (Data_主属性.判断_当前目标.击退_击退距离 < bb)
                        {
                            Data_主属性.判断_当前目标.击退_击退距离 = bb;
                            Data_主属性.判断_当前目标.击退_击退方向 = Data_主属性.判断_当前方向;
                        }
                    }
                }
                break;
            case "ATTACK_END":
                if (Data_主属性.状态机_状态 == "attack")
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "SPELL":

                // Every eligible ally in this unit's row gets 替受伤害 pointed at this unit's data,
                // the guard flag set to 1, and a buff effect attached.
                List<Data_单位主属性> list1 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

                for (int i = 0; i < list1.Count; i++)
                {
                    if (list1[i] != null)
                    {
                        if (判断_守护(list1[i]))
                        {
                            list1[i].替受伤害 = Data_主属性;
                            list1[i].状态_美须藤守护 = 1;

                            TX_美须藤Buff tx = Instantiate(物体_BUFF).GetComponent<TX_美须藤Buff>();
                            tx.Data_主属性 = list1[i];
                            tx.高度 = list1[i].判断_高度;
                            // The effect scale grows with body size: 判断_体型 2 gives 0.5 + 0.5 =
                            // 1.0.
                            float bs = 0.5f + 0.25f * list1[i].判断_体型;
                            tx.transform.localScale = new Vector3(bs,bs,bs);
                        }
                    }
                }
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Restarts the 受伤 countdown on each call. If the unit is in spell and its armor is at or below
    /// zero, it returns to stand and clears every link pointing at it across rows 1 to 6, as 取消护盾
    /// does.
    /// </summary>
    private void 事件响应_伤害(object[] A)
    {
        受伤 = 5;//5秒不回护盾

        if (Data_主属性.状态机_状态 == "spell" && Data_主属性.防具_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "stand";

            List<Data_单位主属性> list1 = new List<Data_单位主属性>();

            if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
            {
                list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
            {
                list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
            {
                list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
            {
                list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
            {
                list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
            {
                list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
            }

            for (int i = 0; i < list1.Count; i++)
            {
                if (list1[i] != null)
                {
                    if (list1[i].替受伤害 == Data_主属性)
                    {
                        list1[i].替受伤害 = null;
                        list1[i].状态_美须藤守护 = 0;
                    }
                }
            }

        }
    }
}
