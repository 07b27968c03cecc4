/*
 * Drives a walking melee unit. A staggered repeating scan picks the nearest valid enemy in its
 * row, and while walking it sets the health of small ground enemies it runs into to zero. Each
 * frame, Update runs the health check, the state machine, the animation update and the draw order,
 * in that order. State lives in the shared Data_主属性 as the strings "stand", "walk", "attack" and
 * "death". Animation frame events sent to 响应_事件响应 end attacks, deal damage, destroy the object and
 * set the step factor 移动速率 that scales walking, and the unit turns back at either map bound.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class AI_霸王蕉ai : MonoBehaviour
{
    #region 初始化

    public Data_单位主属性 Data_主属性;//此角色的主属性

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_脚步 = new List<AudioClip>();

    /// <summary>
    /// Name of the state whose animation was last started; comparing it with 状态机_状态 makes an
    /// animation fade in only once per state change, and clearing it forces the next state's
    /// animation to start.
    /// </summary>
    public string 状态机_当前动画;

    /// <summary>
    /// Step-speed factor set by the WALK0, WALK1 and WALK2 frame events to 0, 1 and 0.5, so forward
    /// motion follows the walk animation; it is reset to 0 whenever the frame began outside "walk".
    /// </summary>
    public float 移动速率;

    void Start()
    {
        #region 读取游戏速度
        Mannger_游戏管理器 游戏主体 = Mannger_游戏管理器.GetMannger;

        // The first scan is delayed by the shared 检测_时间点, which each new unit then moves forward
        // by one frame's time and wraps to 0 past 检测_时间上限, so units spawned together scan on
        // different frames.
        this.InvokeRepeating("行动_目标集判断", 游戏主体.检测_时间点, 游戏主体.检测_时间间隔);

        游戏主体.检测_时间点 += Time.deltaTime;

        if (游戏主体.检测_时间点 > 游戏主体.检测_时间上限)
        {
            游戏主体.检测_时间点 = 0;
        }
        #endregion

        Data_主属性.状态机_状态 = "stand";
        // Frame events from the armature's animations drive damage, attack end, death and step
        // speed through 响应_事件响应.
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        // One manual pass applies facing, scale, the stand animation and the sorting order before
        // the first rendered frame.
        Update();
    }



    #endregion

    #region 轮询

    /// <summary>
    /// Death is set before the state machine runs, and the animation step then sees the state the
    /// state machine just chose.
    /// </summary>
    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    #endregion

    #region 行动
    void 行动_生命值检测()
    {
        // This only switches the state; the object is destroyed later by the DEATH frame event of
        // the death animation.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
        }
    }
    void 行动_层更新()
    {
        // Lower units draw in front: y = 1.5 gives order -150, and y = -2 gives 200.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {

        // Crossing either map bound turns the unit back inward; for example, x below 地图左边界 sets
        // direction 1, and it walks right.
        if (transform.position.x < Mannger_游戏管理器.GetMannger.地图左边界)
        {
            Data_主属性.判断_前进方向 = 1; 
        }
        if (transform.position.x > Mannger_游戏管理器.GetMannger.地图右边界)
        {
            Data_主属性.判断_前进方向 = -1;
        }
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        // A negative x scale mirrors the whole unit so it faces its direction.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        //动画状态更新
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int k = 0;
            // Animations are looked up by state name plus 0, so "walk" plays "walk0".
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + k, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            // Walk speed is divided by the size factor, so at size 2 the walk cycle plays at half
            // speed; the random factors here and in the other states keep units from moving in
            // lockstep.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * UnityEngine.Random.Range(1, 1.1f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }
    void 行动_状态机()
    {
        //判断目标是否失效
        if (Data_主属性.判断_当前目标 != null)
        {
            // A target that has become invalid is kept while attacking, so the running attack can
            // finish; in any other state it is dropped.
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                if (Data_主属性.状态机_状态 != "attack")
                {
                    Data_主属性.判断_当前目标 = null;
                }
            }
        }
        // Both transitions below test this snapshot, so from "stand" a unit with a target switches
        // to attack and one without starts walking, never both.
        string 主_状态 = Data_主属性.状态机_状态;
        if(Data_主属性.特征_无法攻击 == false)
        {
            if (主_状态 == "stand")
            {
                状态改变_攻击();
            }
            if (主_状态 == "walk")
            {
                状态改变_攻击();
            }
        }
        
        if (Data_主属性.特征_无法移动 == false)
        {
            if (主_状态 == "stand")
            {
                状态改变_移动();
            }
        }
        // Clearing the step factor outside walking means a new walk starts motionless until its
        // first WALK frame event.
        if (主_状态 != "walk")
        {
            移动速率 = 0;
        }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "walk":
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                // A unit that cannot attack stops and stands while it holds a target.
                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                // Movement per frame is direction × 移动_移动速度 × 移动速率 × both speed modifiers ×
                // deltaTime × game speed; while 移动速率 is 0, the unit stays in place.
                transform.Translate((new Vector2(Data_主属性.判断_当前方向, 0)) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                break;
            case "attack":
                if (Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "death":
                break;
        }
    }

    /// <summary>
    /// Runs on the InvokeRepeating timer, not every frame, and does nothing for row 0.
    /// </summary>
    void 行动_目标集判断()
    {
        //检测目标范围
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 数据_检测集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < 数据_检测集.Count; i++)
            {
                if (数据_检测集[i] != null)
                {
                    //特殊碾压攻击
                    if (判断_目标判断_碰撞(数据_检测集[i]) && Data_主属性.状态机_状态 == "walk")
                    {
                        // The crush applies only while walking and uses the collision test, which
                        // rejects large, immune and airborne units.
                        数据_检测集[i].生命值_当前值 = 0;
                    }
                    // Each accepted candidate becomes the target before the next one is tested,
                    // and 判断_目标判断 rejects any unit not nearer than the current target, so the loop
                    // ends on the nearest valid unit.
                    if (判断_目标判断(数据_检测集[i]))
                    {
                        Data_主属性.判断_当前目标 = 数据_检测集[i];
                    }
                }
            }
        }
    }

    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            if (Data_主属性.状态机_状态 != "attack")
            {
                状态机_当前动画 = "";
                Data_主属性.状态机_状态 = "attack";
            }
        }
    }
    void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }
    #endregion
    #region 判断

    /// <summary>
    /// Decides whether a unit may be attacked. Its last check rejects any unit not strictly nearer
    /// than the current target, so it serves both to validate the current target and to find a
    /// closer one.
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
    {
        //是否存活
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        //对面是友方单位
        if ((Data_主属性.判断_阵营 == data.判断_阵营) || ((data.判断_体型 <= 1) && (data.判断_碰撞类型 != 单位_碰撞类型.低空) && data.特性_免疫碾压秒杀 == false && data.状态_免疫碾压秒杀 == false && Data_主属性.特征_无法移动 == false))
        {
            // While this unit can move, small non-airborne enemies without crush immunity are
            // excluded from targeting and are left to the crush in 行动_目标集判断; airborne, large or
            // immune enemies remain attackable.
            return false;
        }
        //目标是否存在
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        //目标的种类
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        //目标的方向
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x - data.判断_厚度)
            {
                return false;
            }
        }
        else if (data.transform.position.x > transform.position.x + data.判断_厚度)
        {
            return false;
        }
        //目标的距离检测
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * 1.5f * Data_主属性.属性修正_尺寸)
        {
            // Targeting reaches 1.5 times the size-scaled attack range, wider than the crush
            // range.
            return false;
        }
        //目标的行距判断
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度)
            {
                return false;
            }
        }
        return true;
    }


    /// <summary>
    /// Crush test: like 判断_目标判断, but only for small ground or low units without immunity, within
    /// the size-scaled attack range without the 1.5 factor, and nearer than any current target.
    /// </summary>
    bool 判断_目标判断_碰撞(Data_单位主属性 data)
    {
        //是否存活
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        //对面是友方单位
        if (Data_主属性.判断_阵营 == data.判断_阵营 || data.判断_体型 > 1 || data.特性_免疫碾压秒杀 || data.状态_免疫碾压秒杀)
        {
            return false;
        }
        //目标是否存在
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        //目标的种类
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
        {
            return false;
        }
        //目标的方向
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x - data.判断_厚度)
            {
                return false;
            }
        }
        else if (data.transform.position.x > transform.position.x + data.判断_厚度)
        {
            return false;
        }

        //目标的距离检测
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        //目标的行距判断
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度)
            {
                return false;
            }
        }
        return true;
    }
    #endregion

    #region 动画回调
    private void 响应_事件响应(string type, EventObject obj)
    {
        string 名字 = obj.name;
        switch (名字)
        {
            case "ATTACK":
                // 音效_攻击 must hold at least one clip; the sound plays even when no target is held.
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                if (Data_主属性.判断_当前目标 != null)
                {
                    // Damage is 攻击_伤害值 × 属性修正_伤害值; for example, 50 × 1.2 = 60.
                    输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战);
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤");
                }

                break;
            case "ATTACK_END":
                // Returning to stand lets the next frame's state machine start another attack or
                // resume walking.
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                // Ends the sequence that began when 行动_生命值检测 set "death".
                Destroy(this.gameObject);
                break;

            case "DEATH_SOUND":
                输出.输出_音效(音效_脚步[UnityEngine.Random.Range(0, 音效_脚步.Count)]);
                break;

            // These three events set the step factor used by the walking movement.
            case "WALK0":
                移动速率 = 0;
                break;
            case "WALK1":
                移动速率 = 1;
                break;
            case "WALK2":
                移动速率 = 0.5f;
                break;
            case "B":
                输出.输出_音效(音效_脚步[UnityEngine.Random.Range(0, 音效_脚步.Count)]);
                break;
            default:
                break;
        }
    }
    #endregion  
}
