/*
 * Controls a non-moving melee unit with an attack cooldown. A staggered repeating scan picks the
 * nearest enemy in its row and counts allied units flagged 种族_向日葵 behind it within one row,
 * storing the count in 状态_骑士向日葵BUFF and showing it on 盾牌数字. Each frame, Update swaps armour
 * sprites by health band, destroys the object at zero health, runs the stand/attack state machine,
 * plays animations and sets the draw order for both the body and the shield canvas. An attack
 * starts only once 攻击_间隔 has reached its limit, and every ATTACK frame event resets it.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class AI_骑士向日葵ai : MonoBehaviour
{
    #region 初始化

    public Data_单位主属性 Data_主属性;//此角色的主属性

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    public Text 盾牌数字;

    public Canvas 盾牌标识;

    public string 状态机_当前动画;

    void Start()
    {
        #region 读取游戏速度
        Mannger_游戏管理器 游戏主体 = Mannger_游戏管理器.GetMannger;

        // Each spawn moves the shared 检测_时间点 forward by one frame's time, wrapping at 检测_时间上限, so
        // the first scans of units spawned together fall on different frames.
        this.InvokeRepeating("行动_目标集判断", 游戏主体.检测_时间点, 游戏主体.检测_时间间隔);

        游戏主体.检测_时间点 += Time.deltaTime;

        if (游戏主体.检测_时间点 > 游戏主体.检测_时间上限)
        {
            游戏主体.检测_时间点 = 0;
        }
        #endregion

        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        // One manual pass sets scale, animation and sorting before the first rendered frame.
        Update();
    }



    #endregion

    #region 轮询

    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    #endregion

    #region 行动
    /// <summary>
    /// Health bands between 生命值_临界值 and 生命值_上限值 pick the body and helmet sprites; with a limit of
    /// 1000 and a 临界值 of 100, the cut points are 694 and 397. 生命值_临界状态 caches the band, so slots
    /// change only when health crosses a cut point, and healing above one restores the better
    /// sprite.
    /// </summary>
    void 行动_生命值检测()
    {
        //生命值判定
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("头盔").displayIndex = 0;
            Data_主属性.生命值_临界状态 = 0;
        }
        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("头盔").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }
        if (Data_主属性.生命值_临界状态 != 2 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 2;
            Data_主属性.Data_Arm.armature.GetSlot("头盔").displayIndex = 2;
            Data_主属性.生命值_临界状态 = 2;
        }
        //死亡判定
        if (Data_主属性.生命值_当前值 <= 0)
        {
             
            // Destroyed at once, with no death animation.
            Destroy(this.gameObject);
        }
    }

    void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
        // The shield canvas takes the same order as the body, so its counter stays layered with
        // its unit.
        盾牌标识.sortingOrder = (int)(transform.position.y * -100);
    }

    /// <summary>
    /// Facing comes from 判断_当前方向, which the state machine copied from 判断_前进方向 earlier in the same
    /// frame.
    /// </summary>
    void 行动_动画更新()
    {

        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        //动画状态更新
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int k = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + k, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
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
    void 行动_状态机()
    {
        //判断目标是否失效
        if (Data_主属性.判断_当前目标 != null)
        {
            // An invalid target is dropped even mid-attack, and the ATTACK event then deals no
            // damage.
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                {
                    Data_主属性.判断_当前目标 = null;
                }
            }
        }
        string 主_状态 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        if (Data_主属性.特征_无法攻击 == false)
        {
            // Attacks start only from stand, so a running attack is never restarted.
            if (主_状态 == "stand")
            {
                状态改变_攻击();
            }
        }
        // The cooldown grows with scaled time and stops once it reaches 攻击_间隔上限; with a limit of 1
        // and all speeds at 1, it is ready about one second after the last ATTACK event.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "attack":
                if (Data_主属性.特征_无法攻击)
                {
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
        //检测目标范围
        if (Data_主属性.判断_行 != 0)
        {
            // Each accepted candidate becomes the bar the next must beat, so the loop ends on the
            // nearest valid enemy.
            List<Data_单位主属性> 数据_检测集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < 数据_检测集.Count; i++)
            {
                if (数据_检测集[i] != null)
                {
                    if (判断_目标判断(数据_检测集[i]))
                    {
                        Data_主属性.判断_当前目标 = 数据_检测集[i];
                    }
                }
            }

            // The ally search covers this row and its two neighbours, and each row's list is added
            // only when 单位集_获取 returns one.
            List<Data_单位主属性> 数据_检测集_向日葵 = new List<Data_单位主属性>();
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
            {
                数据_检测集_向日葵.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
            {
                数据_检测集_向日葵.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
            {
                数据_检测集_向日葵.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
            }
            // The count is rebuilt from zero on each scan, so it drops as soon as a counted unit
            // dies or leaves range.
            Data_主属性.状态_骑士向日葵BUFF = 0;
            for (int i = 0; i < 数据_检测集_向日葵.Count; i++)
            {
                if (数据_检测集_向日葵[i] != null)
                {
                    if (判断_目标判断_向日葵(数据_检测集_向日葵[i]))
                    {
                        Data_主属性.状态_骑士向日葵BUFF += 1;
                    }
                }
            }
            盾牌数字.text = Data_主属性.状态_骑士向日葵BUFF.ToString();
            // The label's x scale takes the sign of 判断_当前方向.
            盾牌数字.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * 0.02f, 0.02f, 0.02f);
        }


    }

    /// <summary>
    /// Needs a target and a full cooldown; clearing the recorded animation name makes the attack
    /// animation fade in from its start.
    /// </summary>
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
            {
                if (Data_主属性.状态机_状态 != "attack")
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "attack";
                }
            }
        }
    }

    #endregion

    #region 判断
    /// <summary>
    /// The target must be level with or ahead of this unit's x, with no thickness slack, and range
    /// uses only horizontal distance; as in the scan, only a candidate nearer than the current
    /// target passes.
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
    {
        //是否存活
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        //对面是友方单位
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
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
            if (data.transform.position.x < transform.position.x)
            {
                return false;
            }
        }
        else if (data.transform.position.x > transform.position.x)
        {
            return false;
        }
        //目标的距离检测
        if(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            // Example: with range 2, size 1 and thickness 0.5, a target 2.4 units ahead gives 1.9
            // and is in range.
            return false;   
        }
        //目标的行距判断
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 >= Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_厚度)
            {
                return false;
            }
        }
        
        return true;
    }


    /// <summary>
    /// Counts an ally flagged 种族_向日葵, other than this unit, that stands level with or behind it
    /// relative to its facing, within 7 horizontal units after thickness and at most one row away;
    /// facing right at x = 10, an ally at x = 4 with thickness 0.5 gives 5.5 and counts.
    /// </summary>
    bool 判断_目标判断_向日葵(Data_单位主属性 data)
    {
        //是否存活
        if (data.生命值_当前值 <= 0 || data == Data_主属性)
        {
            return false;
        }
        //对面是友方单位
        if (Data_主属性.判断_阵营 != data.判断_阵营)
        {
            return false;
        }
        //是不是向日葵
        if(data.种族_向日葵 == false)
        {
            return false;
        }
        //目标的方向
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x > transform.position.x)
            {
                return false;
            }
        }
        else if (data.transform.position.x < transform.position.x)
        {
            return false;
        }
        //目标是否存在
        if (data.特性_无法被单位检测)
        {
            return false;
        }
       
        //目标的距离检测
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 > 7)
        {
            return false;
        }
        //目标的行距判断
        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1 )
        {
            return false;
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

                // The cooldown restarts near zero with a small random offset on every ATTACK
                // event, with or without a target, so units' attack timings vary.
                Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
                if (Data_主属性.判断_当前目标 != null)
                {
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                    输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.常规近战);
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤");
                }
                break;
            case "ATTACK_END":
                // Only an attack still in progress returns to stand.
                if (Data_主属性.状态机_状态 == "attack")
                {
                    Data_主属性.状态机_状态 = "stand";
                }

                break;
            case "DEATH":
                Destroy(this.gameObject);
                break;
            default:
                break;
        }
    }

    #endregion  
}
