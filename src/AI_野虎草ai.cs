/*
 * Runs a stationary melee unit that always faces its forward direction. It looks for enemies in
 * its own row and the rows directly above and below. The per-frame order and string states
 * ("stand", "attack") are the same as in the hunter unit, but the repeating scan takes the first
 * qualifying enemy as the trigger target. The same scan sets 状态_野虎草BUFF to 1 when nearby same-side
 * females outnumber males. When a DragonBones "ATTACK" event fires, every enemy in front within
 * range across the three rows takes damage, not just the trigger target. The attack timer resets
 * to 0 when a swing begins.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using UnityEngine.Rendering;

public class AI_野虎草ai : MonoBehaviour
{
    //主属性数据
    public Data_单位主属性 Data_主属性;
    //音效
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    //状态机_状态_动画
    public string 状态机_当前动画;

    // Start is called before the first frame update
    void Start()
    {
        // The start offset is staggered through the manager's shared counter, which wraps at
        // 检测_时间上限. The scan method is named by a string, so it must keep its exact name.
        var manager = Mannger_游戏管理器.GetMannger;
        //单位集判断
        //搜索数据需等待其他单位全部游戏加载
        InvokeRepeating("行动_目标集判断", manager.检测_时间点, manager.检测_时间间隔);
        manager.检测_时间点 += UnityEngine.Time.deltaTime;
        if (manager.检测_时间点 > manager.检测_时间上限)
        {
            manager.检测_时间点 = 0;
        }

        //默认需求参数设置
        Data_主属性.状态机_状态 = "stand";

        //注册龙骨动画回调
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        //优先触发参数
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

    //***行为函数***
    //生命值判断
    void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);
        }
    }
    //层更新
    void 行动_层更新()
    {
        // Only the armature is sorted here: y = 2 gives order -200, so lower units draw in front.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(-100 * this.transform.position.y);
    }
    //动画更新
    void 行动_动画更新()
    {
        //32271009 野虎草固定默认朝向
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // A clip is played only on a state change, as state plus "0". Setting 状态机_当前动画 to ""
        // forces the same state to restart.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int t = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + t, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        //动画节奏调整
        if (Data_主属性.状态机_状态 == "stand")
        {
            // The random factor gives 0.8 to 1.2 times the scaled speed and is rolled again each
            // frame.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }
    //状态机的切换调整及对应实现
    void 行动_状态机()
    {
        // The target is re-validated against range, row and the front-only rule before any
        // transition is decided.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        //判断基础状态下可以转入的状态,如有需求可以进行多次判断
        //32271009 野虎草固定向前攻击
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        // Facing has just been forced to the forward direction, so the front-only test in 判断_目标判断
        // always looks forward and the body never turns toward a target.
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                if (!Data_主属性.特征_无法攻击)
                {
                    状态改变_攻击();
                }
                break;
        }
        //***攻击节奏常规更新***
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The timer grows by deltaTime scaled by global speed, attack speed and game speed
            // until it reaches the cap. With a cap of 2 and every factor at 1, a swing can start 2
            // seconds after the last one began.
            Data_主属性.攻击_间隔 = Data_主属性.攻击_间隔 + UnityEngine.Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        //***判断状态下的执行动作***
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                //***在stand状态***
                //32271004 状态当前持有目标不为空的情况下的方向判定
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (判断_目标判断(Data_主属性.判断_当前目标) == false)
                    {
                        Data_主属性.判断_当前目标 = null;
                    }
                }
                break;
            // Losing the ability to attack mid-swing drops to stand and clears the played name so
            // the stand clip restarts.
            case "attack":
                //***在攻击状态***
                if (Data_主属性.特征_无法攻击)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "death":
                //***在死亡状态***
                break;
        }
    }
    //单位集判断
    void 行动_目标集判断()
    {
        //获取检索数据
        if (Data_主属性.判断_行 != 0)
        {
            //目标单位拥有者
            List<Data_单位主属性> list = new List<Data_单位主属性>();
            // The own row and both neighbours are gathered, and any row the manager returns as
            // null is skipped. From row 1, rows 1, 2 and 0 are requested.
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
            {
                list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
            {
                list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
            {
                list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
            }
            //范围内的单位
            if (list.Count > 0)
            {
                // The loop stops at the first unit that qualifies, in list order (own row first),
                // so there is no nearest-target choice here. The target only triggers the swing;
                // damage goes to all qualifying units.
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null && 判断_目标判断(list[i]))
                    {
                        Data_主属性.判断_当前目标 = list[i];
                        break;
                    }
                }
            }

            //目标为雄性或雌性
            list = new List<Data_单位主属性>();
            // The same three rows are gathered again for the sex count.
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
            {
                list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
            {
                list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
            {
                list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
            }
            //范围内的野虎草雄性等级
            int male = 0;
            int female = 0;
            // Only units passing 判断_目标判断_雄性 are counted. A unit flagged both male and female adds
            // to both counts.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && 判断_目标判断_雄性(list[i]))
                {
                    if(list[i].判断_雄性)
                    {
                        male++;
                    }
                    if(list[i].判断_雌性)
                    {
                        female++;
                    }
                }
            }

            // With 2 females and 1 male the buff is 1. A tie, or more males, gives 0.
            if(female > male)
            {
                Data_主属性.状态_野虎草BUFF = 1;
            }
            else
            {
                Data_主属性.状态_野虎草BUFF = 0;
            }
        }
    }
    //攻击状态切换实现
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            return;
        }
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            return;
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            return;
        }
        状态机_当前动画 = "";
        // The timer is reset when the swing starts, so the next wait is measured from the start of
        // this swing.
        Data_主属性.攻击_间隔 = 0;
        Data_主属性.状态机_状态 = "attack";
    }
    //刷新类内攻击获取目标情况
    bool 判断_目标判断(Data_单位主属性 data)
    {
        //32271004 死亡判断去除,生命值判断归入判断对象
        if (data.生命值_当前值 <= data.生命值_临界值)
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

        //32271009 野虎草禁止向后搜索行为
        if (Data_主属性.判断_当前方向 > 0)
        {
            // Facing right, anything left of own x minus the target's thickness is rejected. At
            // own x 5 with thickness 0.4, a unit at 4.7 passes and one at 4.5 does not. Facing
            // left mirrors this.
            if (data.transform.position.x < this.transform.position.x - data.判断_厚度)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > this.transform.position.x + data.判断_厚度)
            {
                return false;
            }
        }

        //***检测距离内的目标***
        if (Vector2.Distance(this.transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            // The edge distance (centre distance minus thickness) must not exceed the range times
            // size.
            return false;
        }
        //***检测行内的目标***
        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)
        {
            // The row difference may be at most 1, matching the three rows searched.
            return false;
        }
        return true;
    }
    //刷新类内攻击获取目标情况
    bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        //32271004 死亡判断去除,生命值判断归入判断对象
        if (data.生命值_当前值 <= data.生命值_临界值)
        {
            // Apart from a range 10% longer, the checks match 判断_目标判断. With range 2 and size 1,
            // the limit is 2.2 instead of 2.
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

        //32271009 野虎草禁止向后搜索行为
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < this.transform.position.x - data.判断_厚度)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > this.transform.position.x + data.判断_厚度)
            {
                return false;
            }
        }

        //***检测距离内的目标***
        if (Vector2.Distance(this.transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * 1.10f * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        //***检测行内的目标***
        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)
        {
            return false;
        }
        return true;
    }

    //用于野虎草检索附近雄性雌性数量
    bool 判断_目标判断_雄性(Data_单位主属性 data)
    {
        //32271004 死亡判断去除,生命值判断归入判断对象
        if (data.生命值_当前值 <= 0)
        {
            // This test is for allies only: same side, not this unit itself, and health above 0.
            return false;
        }
        if (Data_主属性.判断_阵营 != data.判断_阵营)
        {
            return false;
        }
        if (data == Data_主属性)
        {
            return false;
        }
        //***检测非允许检测的单位***
        if (data.特性_无法被单位检测 || data.特性_非实体单位 || data.种植判断_底座)
        {
            // Units that are undetectable, not physical, or flagged 种植判断_底座 are left out of the
            // sex count.
            return false;
        }
        //***检测横向距离内的单位***
        if (Mathf.Abs(this.transform.position.x - data.transform.position.x) > 4 * Data_主属性.属性修正_尺寸)
        {
            // Only the horizontal distance is limited, to 4 times size; with size 1.5 that is 6
            // units.
            return false;
        }

        //***检测行内的目标***
        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)
        {
            // Neighbour rows count as nearby, as in the enemy search.
            return false;
        }
        return true;
    }

    //响应龙骨事件
    void 响应_事件响应(string type, EventObject obj)
    {
        string express = obj.name;
        switch (express)
        {
            case "ATTACK":
                // The sound plays on every ATTACK event, even if no enemy is hit.
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                //获取检索数据
                //目标单位拥有者
                List<Data_单位主属性> list = new List<Data_单位主属性>();
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                {
                    list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                {
                    list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                }

                //范围内的单位
                if (list.Count > 0)
                {
                    // Every qualifying unit is hit, using the same front, range and row tests as
                    // targeting, so one swing can damage several enemies across three rows.
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] != null && 判断_目标判断(list[i]))
                        {
                            //攻击
                            bool 判断_防具忽略伤害 = false;
                            //32271009 野虎草多段伤害判断
                            if (list[i].防具_特性_仅前端保护)
                            {
                                // A target with front-only armour takes a separate armour hit of
                                // the same amount. The main hit is then flagged to ignore armour;
                                // all other targets get the flag as false.
                                判断_防具忽略伤害 = true;
                                输出.输出_防具伤害(this.gameObject, list[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.常规近战);
                            }
                            输出.输出_伤害(this.gameObject, list[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.常规近战, 判断_防具忽略伤害);
                            输出.输出_状态(list[i].gameObject, "受伤", 0.1f);
                        }
                    }
                }
                break;
            case "ATTACK_END":
                // Returning to stand lets the stand clip fade in next frame and lets 状态改变_攻击 start
                // a new swing once the timer is full.
                Data_主属性.状态机_状态 = "stand";
                break;

        }
    }
}
