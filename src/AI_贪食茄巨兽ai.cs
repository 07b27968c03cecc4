/*
 * Drives a large melee unit that walks forward along its row, stops to attack enemies ahead of it,
 * and heals when it kills. Start staggers a periodic target scan, picks the opening state and
 * subscribes to DragonBones frame events. Each frame, Update runs the health check, the state
 * machine, the animation sync and the draw-order update, in that order, all through the state
 * string 状态机_状态 on Data_主属性. Damage, healing, returning to "stand" and self-destruction happen
 * only in 响应_事件响应, when the animation reaches named frame events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;

/// <summary>
/// 控制对象移动的AI
/// </summary>
public class AI_贪食茄巨兽ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    /// <summary>
    /// Name of the animation last faded in; it is compared with 状态机_状态 every frame so FadeIn runs
    /// only on a change, and setting it to "" forces the next change to replay.
    /// </summary>
    public string 状态机_当前动画;

    private void Start()
    {
        //开启检测
        Mannger_游戏管理器 gain = Mannger_游戏管理器.GetMannger;
        // Each new unit starts its repeating scan at the shared 检测_时间点 offset, which then advances
        // by one frame's deltaTime and wraps to 0 past 检测_时间上限, so units spawned on different
        // frames scan on different frames.
        InvokeRepeating("行动_目标集判断", gain.检测_时间点, gain.检测_时间间隔);
        gain.检测_时间点 += Time.deltaTime;
        if (gain.检测_时间点 > gain.检测_时间上限)
        {
            gain.检测_时间点 = 0;
        }
        //移动模式
        if (Data_主属性.无尽创建)
        {
            // Endless-mode units skip the "redy" intro and can act at once.
            Data_主属性.状态机_状态 = "stand";
        }
        else
        {
            // "redy" plays an entry animation; its REDY_END frame event moves the unit on to
            // "stand".
            Data_主属性.状态机_状态 = "redy";
        }
        //监听事件
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        //开局刷新状态机
        Update();
    }

    private void Update()
    {
        // The health check runs first so a unit that reached 0 HP is already in "death" before the
        // state machine and the animation sync look at it.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    // 行动 ///////////////////////////////////

    /// <summary>
    /// 生命值监控
    /// </summary>
    private void 行动_生命值检测()
    {
        //死亡监控
        if (Data_主属性.生命值_当前值 <= 0)
        {
            // The object is not destroyed here; the death animation runs and its DEATH frame event
            // calls Destroy.
            Data_主属性.状态机_状态 = "death";
        }
    }

    /// <summary>
    /// 层级更新
    /// </summary>
    private void 行动_层更新()
    {
        // Lower units draw in front: y = -2 gives order 200 and y = 1 gives -100.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    /// <summary>
    /// 动画更新
    /// </summary>
    private void 行动_动画更新()
    {
        //自动换向
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        // A negative x scale mirrors the whole unit when 判断_当前方向 is -1.
        transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        //状态刷新
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            const int layer = 0;
            // The clip name is the state with the layer appended, so state "walk" fades in
            // "walk0".
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + layer, -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        //攻速转化
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "redy")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            // Walk playback slows with size so steps match ground speed: at 尺寸 2 and all other
            // factors 1, timeScale lands between 0.5 and 0.55.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 / Data_主属性.属性修正_尺寸 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(1f, 1.1f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            // Death playback ignores the movement and attack modifiers and uses only the global
            // and game speed.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }

    /// <summary>
    /// 状态机检测
    /// </summary>
    private void 行动_状态机()
    {
        //目标状态检测
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标) && Data_主属性.状态机_状态 != "attack")
        {
            // A target that becomes invalid is kept while attacking so the swing finishes; it is
            // dropped once the state leaves "attack".
            Data_主属性.判断_当前目标 = null;
        }

        //换攻击模式
        string state = Data_主属性.状态机_状态;
        // Both transitions read the same snapshot state; attack needs a target and movement needs
        // none, so at most one of them fires per frame.
        if (!Data_主属性.特征_无法攻击)
        {
            if (state == "stand" || state == "walk")
            {
                状态改变_攻击();
            }
        }

        //换移动模式
        if (!Data_主属性.特征_无法移动)
        {
            if (state == "stand")
            {
                状态改变_移动();
            }
        }


        //移动状态检测
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "walk":
                //锁定时停止移动
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }

                //停止攻击后 继续前行
                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }

                // Movement runs only in "walk", along x in the facing direction, scaled by base
                // speed, both speed modifiers, frame time and game speed.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                break;
            case "attack":
                
                // Attack is left early only when attacking becomes disabled; otherwise the
                // ATTACK_END frame event returns to "stand".
                if (Data_主属性.特征_无法攻击)
                {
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
    /// 周期性目标集筛选
    /// </summary>
    private void 行动_目标集判断()
    {
        // A unit whose row is still 0 does not scan.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && 判断_目标判断(list[i]))
                {
                    // Every valid unit overwrites the previous pick, so the last match in the row
                    // list becomes the target.
                    Data_主属性.判断_当前目标 = list[i];
                }
            }
        }
    }

    // 状态改变 /////////////////////////////

    /// <summary>
    /// 尝试改成攻击状态
    /// </summary>
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null && Data_主属性.状态机_状态 != "attack")
        {
            // Clearing the cached name makes the next animation sync fade in "attack0" from the
            // start.
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }

    /// <summary>
    /// 尝试改成移动状态
    /// </summary>
    private void 状态改变_移动()
    {
        // A unit standing with a target stays put and waits for the attack transition.
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }

    // 判断 /////////////////////////////

    /// <summary>
    /// 目标判断筛选
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        //判断生命值
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        //判断极性
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        //判断目标类型
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        // Only ground, low and low-air collision types can be hit.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        //等于单位我方向
        if (Data_主属性.判断_当前方向 > 0)
        {
            // The target must not be behind this unit: facing right, its x must be at least this x
            // minus the target's thickness.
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
        //两坐标距离足够小
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * 1.5f * Data_主属性.属性修正_尺寸)
        {
            // Example: 攻击_范围 2 and 尺寸 1 give reach 3; a target 3.4 away with thickness 0.5 counts
            // as 2.9 and passes.
            return false;
        }
        //或判断行差大于1
        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)
        {
            // Targets up to one row above or below count.
            return false;
        }

        return true;
    }

    // 监听事件 //////////////////////////////////////
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_脚步 = new List<AudioClip>();
    public List<AudioClip> 音效_治疗 = new List<AudioClip>();
    public GameObject 特效_治疗;

    /// <summary>
    /// 龙骨动画事件响应
    /// </summary>
    private void 响应_事件响应(string type, EventObject obj)
    {
        // Frame event names from the animation data select the action.
        switch (obj.name)
        {
            case "ATTACK":
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                {
                    // ATTACK hits every valid unit in this row and both neighbouring rows, not
                    // just the current target; rows with no list are skipped.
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
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] != null)
                        {
                            if (判断_目标判断(list[i]))
                            {
                                // Damage is base damage times the damage modifier.
                                输出.输出_伤害(gameObject, list[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
                                输出.输出_状态(list[i].gameObject, "受伤", 0.1f);
                                if (list[i].生命值_当前值 <= 0)
                                {
                                    // Each victim killed by this hit is flagged as devoured and
                                    // heals this unit by 500, capped at the maximum: 1800 of 2000
                                    // becomes 2300, then 2000.
                                    list[i].状态_被吞噬 = 1;
                                    Data_主属性.生命值_当前值 += 500;
                                    if (Data_主属性.生命值_当前值 > Data_主属性.生命值_上限值)
                                    {
                                        Data_主属性.生命值_当前值 = Data_主属性.生命值_上限值;
                                    }
                                    输出.输出_音效(音效_治疗[Random.Range(0, 音效_治疗.Count)]);
                                    Instantiate(特效_治疗,transform.position + new Vector3(0,Data_主属性.判断_高度,0),Quaternion.identity);
                                }
                            }
                        }
                    }
                }
                break;
            case "ATTACK_END":
                // The end of the swing releases the attack so the state machine can choose again.
                Data_主属性.状态机_状态 = "stand";
                break;
            case "REDY_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "REDY":
                // Each intro step shakes the camera for 0.2 and plays a random footstep.
                Mannger_镜头管理器.GetMannger.震动(0.2f);
                输出.输出_音效(音效_脚步[Random.Range(0, 音效_脚步.Count)]);
                break;
            case "DEATH":
                // Destruction waits for this event so the death animation plays out.
                Destroy(gameObject);
                break;
            default:
                break;
        }
    }

}
