/*
 * Drives one unit that fires bullets at enemies in its row and hides when enemies come close.
 * Update runs, in order, the health check, the state machine, the animation sync and the sort
 * order each frame. A repeating timer from Start picks targets and decides when to hide, and
 * DragonBones frame events spawn bullets and finish each transition. Hiding runs stand, then st,
 * then stand_st, then ql, then back to stand, and the ST and QL frames switch the unit's collision
 * type between 低矮 and 地面. Attacks start only from stand, so the unit does not fire while hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
//这是胆小菇的AI类
public class AI_胆小菇ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public GameObject 物体_子弹;//生成子弹预制体

    //音效部分
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    private void Start()
    {
        Mannger_游戏管理器 mannger = Mannger_游戏管理器.GetMannger;//获取游戏管理器脚本

        //启动行动计时器
        InvokeRepeating("行动_目标集判断", mannger.检测_时间点, mannger.检测_时间间隔);

        //更新检测时间点
        mannger.检测_时间点 += Time.deltaTime;
        // Each starting unit advances the shared time point by one frame, so the scan timers of
        // units created together are staggered; past the limit the point wraps to 0.
        if (mannger.检测_时间点 > mannger.检测_时间上限)
        {
            mannger.检测_时间点 = 0;
        }

        // In daytime without 特性_使用咖啡豆 the unit starts in sj. Neither the scan nor the attack check
        // acts in sj, because both need a stand state.
        if(Mannger_游戏管理器.GetMannger.游戏属性_白天 && !Data_主属性.特性_使用咖啡豆)
        {
            Data_主属性.状态机_状态 = "sj";
        }
        else
        {
            Data_主属性.状态机_状态 = "stand";
        }


        //龙骨的帧事件初始化
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);

        //立即调度一次
        Update();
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
            Destroy(gameObject);
        }
    }
    private void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);//控制龙骨默认层，决定其层间的层覆盖关系
    }
    /// <summary>
    /// Last state whose animation was started; setting it to an empty string forces a restart.
    /// </summary>
    public string 状态机_当前动画;
    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);//控制单位左右方向和大小
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);//控制单位的高度位置

        if (Data_主属性.状态机_状态 != 状态机_当前动画)//如果更换动作，则切换ARM动作
        {
            状态机_当前动画 = Data_主属性.状态机_状态;//状态对应
            int index = 0;//获取单位的当前攻击模式
            // Plays the animation named after the state followed by 0, for example st0 or
            // stand_st0.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + index, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);//播放指定动画
        }

        // All idle and hiding states use the movement multiplier and attack uses the attack
        // multiplier; the 0.8 to 1.2 factor is drawn again every frame.
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_st"
            || Data_主属性.状态机_状态 == "st" || Data_主属性.状态机_状态 == "ql" || Data_主属性.状态机_状态 == "sj"
            || Data_主属性.状态机_状态 == "xl")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);//控制动画速度
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);//控制动画速度
        }

    }
    private void 行动_状态机()
    {
        //判断当前目标是否适用

        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        // Read before 状态改变_攻击 can change the state, so a new attack reaches the switch only on the
        // next frame.
        string status = Data_主属性.状态机_状态;

        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;//方向修正

        //状态改变条件检测
        if(Data_主属性.特征_无法攻击 == false && status == "stand")//能攻击 且 当前为站立状态
        {
            状态改变_攻击();
        }

        if(Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        //状态转换检测分支
        switch (status)
        {
            case "stand":
                break;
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
    /// Acts only in stand or stand_st. When the attack interval is full, it takes the first valid
    /// unit in its row and stops searching; it then looks in its own row and the rows above and
    /// below for any close enemy.
    /// </summary>
    private void 行动_目标集判断()//更新自身目标
    {
        if(Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_st")
        {
            //攻击逻辑
            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 0)
            {
                List<Data_单位主属性> list1 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

                for (int i = 0; i < list1.Count; i++)
                {
                    if (list1[i] != null)
                    {
                        if (判断_目标判断(list1[i]))
                        {
                            Data_主属性.判断_当前目标 = list1[i];
                            break;
                        }
                    }
                }
            }

            //转换状态逻辑
            if (Data_主属性.判断_行 != 0)
            {
                bool bb = false;

                List<Data_单位主属性> list1 = new List<Data_单位主属性>();
                // Rows for which the manager returns null are skipped, so the combined list may
                // hold fewer than three rows.
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                {
                    list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                {
                    list1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                }

                for (int i = 0; i < list1.Count; i++)
                {
                    if (list1[i] != null)
                    {
                        if (判断_目标判断_敌人(list1[i]))
                        {
                            bb = true;
                            break;
                        }
                    }
                }
                // A close enemy moves stand into st; stand_st is left unchanged because the unit
                // is already hidden.
                if (Data_主属性.状态机_状态 != "stand_st")
                {
                    if (bb == true)
                    {
                        Data_主属性.状态机_状态 = "st";
                    }
                }
                // With no close enemy, stand_st moves into ql, whose animation ends with QL_END
                // and returns to stand.
                if (Data_主属性.状态机_状态 == "stand_st" && bb == false)
                {
                    Data_主属性.状态机_状态 = "ql";
                }
            }

        }
    }
    private void 状态改变_攻击()//执行攻击需要的状态判断
    {
        if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack")
        {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }
    /// <summary>
    /// Unlike the hiding check, this uses straight-line distance on both axes and ignores
    /// thickness: a target 3 across and 4 up is 5 away.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)//判断目标是否合法，能否攻击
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
        if (Vector2.Distance(this.transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)//范围判断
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
    /// Finds enemies close enough to cause hiding: alive, other camp, detectable, not occupying a
    /// grid cell, in front of the facing, within 4 horizontal units after subtracting thickness,
    /// and at most one row away. A gap of 4.3 with thickness 0.5 gives 3.8, which counts.
    /// </summary>
    private bool 判断_目标判断_敌人(Data_单位主属性 data)
    {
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
        if (data.判断_占据格子)//一般占据格子的目标，不算攻击目标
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
        if (Mathf.Abs(this.transform.position.x - data.transform.position.x) - data.判断_厚度 > 4 || Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)//范围判断
        {
            return false;
        }

        return true;
    }


    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":

                // The interval restarts near zero with a random offset, and the sound plays
                // whether or not a target is held.
                Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);


                // The bullet spawns one unit ahead along the facing and copies the camp, the row
                // and the scaled damage; it starts with 1 health and flies straight at speed 12
                // and height 1.1.
                Data_子弹主属性 sc = Instantiate(物体_子弹, transform.position + new Vector3( Data_主属性.判断_当前方向 * 1f,0,0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                sc.判断_阵营 = Data_主属性.判断_阵营;
                sc.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                sc.判断_行 = Data_主属性.判断_行;
                sc.生命值_上限值 = 1;
                sc.生命值_当前值 = 1;

                sc.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
                sc.移动_移动速度 = 12;
                sc.判断_高度 = 1.1f;
                // 碰撞_碰撞箱上位置 starts at the bullet's spawn x.
                sc.碰撞_碰撞箱上位置 = sc.transform.position.x;

                // A negative facing flips the bullet sprite, the same way the unit itself is
                // flipped.
                sc.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);

                break;
            case "ATTACK_END":
                // ATTACK_END returns to stand whatever the current state is.
                Data_主属性.状态机_状态 = "stand";
                break;
            // ST_END enters the hidden idle state, while QL_END and XL_END both return to stand.
            case "ST_END":
                Data_主属性.状态机_状态 = "stand_st";
                break;
            case "QL_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "XL_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "ST":
                // The collision type changes at the ST and QL frames rather than at the state
                // change, so it follows the animation's timing.
                Data_主属性.判断_碰撞类型 = 单位_碰撞类型.低矮;
                break;
            case "QL":
                Data_主属性.判断_碰撞类型 = 单位_碰撞类型.地面;
                break;

            case "DEATH":
                Destroy(gameObject);
                break;
            default:
                break;
        }
    }

}
