/*
 * Drives a ranged lobbing unit that picks the nearest enemy in its own row and fires a projectile
 * at it. A repeating timer runs the target scan, and Update runs four steps each frame: health,
 * state machine, animation and draw order. When the state is "stand", the target is set and the
 * attack interval is full, the state machine switches to "attack". The animation's ATTACK frame
 * event spawns and configures the bullet, and ATTACK_END returns the unit to "stand".
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_榴莲投手ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    public GameObject 物体_子弹;
    public string 状态机_当前动画;
    void Start()
    {
        var temp_mannger = Mannger_游戏管理器.GetMannger;
        // Each instance starts its repeating scan at the manager's current 检测_时间点, then advances
        // that shared offset by one frame's delta, wrapping to 0 past 检测_时间上限. This spreads the
        // scans of successive units across different moments.
        InvokeRepeating("行动_目标集判断", temp_mannger.检测_时间点, temp_mannger.检测_时间间隔);
        temp_mannger.检测_时间点 += Time.deltaTime;
        if (temp_mannger.检测_时间点 > temp_mannger.检测_时间上限)
            temp_mannger.检测_时间点 = 0;

        Data_主属性.状态机_状态 = "stand";

        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // Calling Update once here sets scale, animation and sorting order before the first
        // rendered frame.
        Update();
    }
    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    void 行动_生命值检测()
    {
        // This unit is destroyed outright at zero health and has no death animation.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);
        }
    }
    void 行动_层更新()
    {
        // Sorting order falls as y rises: y = 2.5 gives -250 and y = -1 gives 100, so units lower
        // on screen draw in front.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        //状态更新
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        // The x scale carries the facing sign, so a direction of -1 mirrors the armature.
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0,  Data_主属性.判断_高度);
        
        //动作播放
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            var _temp = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + _temp.ToString(), -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        //速度更新
        if(Data_主属性.状态机_状态 == "stand")
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度*  Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,  1.2f);

        if (Data_主属性.状态机_状态 == "attack")
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
    }
    void 行动_状态机()
    {
        //——————目标超出射击范围
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标) && !判断_目标判断_障碍物(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        // The state is captured before 状态改变_攻击 may change it, so the switch below acts on this
        // frame's starting state.
        var temp_zt = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        //阶段变更
        if (!Data_主属性.特征_无法攻击 && temp_zt == "stand")
        {
            状态改变_攻击();
        }
        //阶段持续
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

        switch (temp_zt)
        {
            case "stand":
                break;
            case "attack":
                if (Data_主属性.特征_无法攻击)
                {//直接中断攻击
                    // Clearing the cached animation makes the "stand" clip fade in even if it was
                    // the last one played.
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "death":
                break;
        }
    }
    void 行动_目标集判断()
    {
        // A scan happens only when an attack is ready. Row 0 is skipped entirely.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> temp_dzj = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

            for (int i = 0; i < temp_dzj.Count; i++)
            {
                if (temp_dzj[i] != null)
                {
                    // A non-obstacle that passes 判断_目标判断 always replaces the target. That check
                    // already rejects candidates farther than a current non-obstacle target, so
                    // the last one assigned is the nearest.
                    if (判断_目标判断(temp_dzj[i]))
                    {
                        Data_主属性.判断_当前目标 = temp_dzj[i];
                    }
                    // Obstacles are considered only when there is no target or the target is
                    // itself an obstacle, so non-obstacle enemies take priority.
                    if (Data_主属性.判断_当前目标 == null)
                    {
                        if (判断_目标判断_障碍物(temp_dzj[i]))
                            Data_主属性.判断_当前目标 = temp_dzj[i];
                    }
                    else
                    {
                        if (Data_主属性.判断_当前目标.判断_障碍物)
                        {
                            if (判断_目标判断_障碍物(temp_dzj[i]))
                            {
                                Data_主属性.判断_当前目标 = temp_dzj[i];
                            }
                        }
                    }
                }
            }
        }
    }
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack")
        {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }

    /// <summary>
    /// Accepts living, detectable enemy obstacles of the four listed collision types. They must be
    /// in front of the facing direction, within 攻击_范围 × 属性修正_尺寸, in the same row, and nearer than
    /// any different current target.
    /// </summary>
    bool 判断_目标判断_障碍物(Data_单位主属性 data)
    {
        //——————单位为死亡状态
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }

        if (data.特性_无法被单位检测)
            return false;


        if (!data.判断_障碍物)
            return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {//——————单位为空中
            return false;
        }

        if (Data_主属性.判断_当前方向 > 0)
        {
            if (!(data.transform.position.x >= transform.position.x))
            {
                return false;
            }
        }
        else
        {
            if (!(data.transform.position.x <= transform.position.x))
            {
                return false;
            }
        }

        if (!(Vector2.Distance(transform.position, data.transform.position) <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }

        // Nearness subtracts thickness from distance. A candidate 5 away with thickness 1 scores 4
        // and beats a target 6 away with thickness 0.5, which scores 5.5.
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 &&
            !(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 <
            Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Mirrors the obstacle check but accepts only non-obstacles.
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
    {
        //——————单位为死亡状态
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }

        if (data.特性_无法被单位检测)
            return false;


        if (data.判断_障碍物)
            return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {//——————单位为空中
            return false;
        }

        if (Data_主属性.判断_当前方向 > 0)
        {
            if (!(data.transform.position.x >= transform.position.x))
            {
                return false;
            }
        }
        else
        {
            if (!(data.transform.position.x <= transform.position.x))
            {
                return false;
            }
        }
        if (!(Vector2.Distance(transform.position, data.transform.position) <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }

        // The nearness test applies only against a non-obstacle target, so any qualifying
        // non-obstacle displaces an obstacle target.
        if (Data_主属性.判断_当前目标 != null && !Data_主属性.判断_当前目标.判断_障碍物
            && data != Data_主属性.判断_当前目标
            && !(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 < 
            Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
        {
            return false;
        }
        return true;
    }




    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // The default landing x is 10 units ahead in the facing direction, used when there
                // is no target.
                float _temp_pos = transform.position.x + Data_主属性.判断_当前方向 * 10;
                // Resetting to a value in ±0.2 rather than 0 jitters the time until the next
                // attack.
                Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.2f, 0.2f);
                // Range with int bounds excludes the upper bound, so the index stays within the
                // list when it is non-empty.
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                Data_子弹主属性 temp_fire = Instantiate(物体_子弹, new Vector3(transform.position.x, transform.position.y, transform.position.z) + new Vector3(0, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();

                temp_fire.判断_阵营 = Data_主属性.判断_阵营;
                temp_fire.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                temp_fire.生命值_上限值 = 1;
                temp_fire.生命值_当前值 = 1;
                temp_fire.判断_当前方向 = Data_主属性.判断_当前方向;
                temp_fire.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);

                if (Data_主属性.判断_当前目标 != null)
                {
                    // With a target, the landing x is the target's x and the bullet is given the
                    // target as well.
                    _temp_pos = Data_主属性.判断_当前目标.transform.position.x;
                    float height = Data_主属性.判断_当前目标.判断_身高;
                    temp_fire.判断_当前目标 = Data_主属性.判断_当前目标;
                };

                temp_fire.判断_行 = Data_主属性.判断_行;
                temp_fire.判断_速度倍率 = UnityEngine.Random.Range(0.8f, 1.2f);
                temp_fire.判断_高度 = 2.2f * Data_主属性.属性修正_尺寸;
                // With 尺寸 1, height is 2.2 and the vertical speed is 27.8.
                temp_fire.移动_高度速度 = 30 - temp_fire.判断_高度;
                // Horizontal speed scales with the gap to the landing x. A gap of 8 with 倍率 1
                // gives 8 × 0.95 = 7.6.
                temp_fire.移动_移动速度 = Mathf.Abs(temp_fire.transform.position.x - _temp_pos) * 0.95f * temp_fire.判断_速度倍率;
                temp_fire.碰撞_碰撞箱上位置 = temp_fire.transform.position.x;
                temp_fire.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);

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
