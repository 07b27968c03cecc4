/*
 * Drives a stationary unit that attacks in an area. A repeating scan picks a target from its own
 * row and the two rows beside it. Update runs the health check, state machine, animation and draw
 * order each frame. DragonBones frame events deal the hit and move the state on. States cycle
 * stand → attack → stand_tz → sz → stand, and attack starts only when there is a target and 攻击_间隔
 * has reached 攻击_间隔上限. Once the ATTACK frame fires, every valid unit within 1.1 times the range is
 * hit, so the chosen target only decides when an attack begins.
 */
using System.Collections.Generic;
using DragonBones;   //UnityArmatureComponent类型变量需要Dragonbone插件
using UnityEngine;

public class AI_蒲公英ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 物体_子弹;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public string 状态机_当前动画;
    // Start is called before the first frame update
    void Start()
    {
        Mannger_游戏管理器 Mannger_ = Mannger_游戏管理器.GetMannger;
        // The first scan waits for the manager's current 检测_时间点. The next lines then advance that
        // shared value by one frame and wrap it to 0 past 检测_时间上限, so units started one after
        // another scan at staggered offsets instead of on the same frame.
        InvokeRepeating("行动_目标集判断", Mannger_.检测_时间点, Mannger_.检测_时间间隔);
        Mannger_.检测_时间点 += Time.deltaTime;
        if (Mannger_.检测_时间点 > Mannger_.检测_时间上限)
        {
            Mannger_.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        // Armature frame events named ATTACK, ATTACK_END, SZ_END and DEATH drive all the
        // transitions that 行动_状态机 does not make itself.
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        // Calling Update once here applies scale, height, the stand animation and sorting before
        // the first rendered frame.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // Order matters: the state machine may change 状态机_状态 before 行动_动画更新 reads it, so a new
        // state's animation starts in the same frame. Destroy is deferred until after the current
        // update, so the later steps still run after a lethal check.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    private void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);
        }
    }

    //----------------------------------------行动-------------------------

    void 行动_层更新()
    {
        // Lower units draw in front: y = 1.5 gives order -150 and y = -2 gives 200. The int cast
        // truncates toward zero, so y values closer than 0.01 can share an order.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    void 行动_动画更新()
    {
        // The sign of the x scale mirrors the armature by facing, e.g. direction -1 and size 1.2
        // give (-1.2, 1.2, 1.2).
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        //完成动画状态切换
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int i = 0;
            // Animations are looked up as the state name plus "0", so "attack" plays "attack0".
            // Clearing 状态机_当前动画 elsewhere forces the same state to fade in again.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + i, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        //完成动画速度切换
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_tz" || Data_主属性.状态机_状态 == "sz")
        {
            // The random factor is re-rolled every frame, jittering playback between 0.8 and 1.2
            // times the scaled speed. States not listed here, such as death, keep the last time
            // scale set.
            Data_主属性.Data_Arm.animation.timeScale = 1 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = 1 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }
    /// <summary>
    /// 根据状态机当前状态，自动执行各行动代码
    /// </summary>
    void 行动_状态机()
    {
        // A target that died, left range or moved more than one row away since the last scan is
        // dropped before any state change can use it.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }
        // The state is copied first, so the switch below acts on the state this frame started in
        // rather than one set a few lines above.
        string 行动_状态机 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        //--------------------------静止
        if (!Data_主属性.特征_无法攻击 && 行动_状态机 == "stand")
        {
            状态改变_攻击();
        }
        // Cooldown grows in scaled game time. Once it is full, a unit waiting in stand_tz moves to
        // sz, and the SZ_END event then returns it to stand.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        else if (Data_主属性.状态机_状态 == "stand_tz")
        {
            Data_主属性.状态机_状态 = "sz";
        }
        switch (行动_状态机)
        {
            case "stand":
                break;
            case "attack":
                if (Data_主属性.特征_无法攻击)
                {
                    // Clearing the cached animation makes stand fade in again even if it matches
                    // what was last played.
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
    /// <summary>
    /// 判断目标集的单位合法性
    /// </summary>
    void 行动_目标集判断()
    {
        // The scan is skipped while the cooldown is running and when 判断_行 is 0. Rows are read in
        // the order r, r+1, r-1, null row lists are skipped, and the first valid unit wins. If
        // none is found, the old target stays until 行动_状态机 clears it.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 目标集 = new();
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));

            for (int i = 0; i < 目标集.Count; i++)
            {
                if (目标集[i] != null)
                {
                    if (判断_目标判断(目标集[i]))
                    {
                        Data_主属性.判断_当前目标 = 目标集[i];
                        break;
                    }
                }
            }
        }
    }

    //--------------------------运行程序

    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null && (Data_主属性.状态机_状态 == "stand") && (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限) && Data_主属性.状态机_状态 != "attack")
        {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }

    /// <summary>
    /// 判断目标类中的单位是否满足当前类可攻击条件
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0))
            return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营)             // 阵营合法性
            return false;
        if (data.特性_无法被单位检测)      // 隐身单位
            return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) //是否识别其他碰撞类型单位
            return false;
        // Reach is a straight-line distance scaled by size: 攻击_范围 2 and size 1.5 accept units up
        // to 3 away, in the own row or a row next to it.
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
            return false;
        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)       //同一行判断
            return false;
        return true;
    }
    /// <summary>
    /// 判断目标类中的单位是否满足当前类可攻击条件
    /// </summary>
    bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0))
            return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营)             // 阵营合法性
            return false;
        if (data.特性_无法被单位检测)      // 隐身单位
            return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) //是否识别其他碰撞类型单位
            return false;
        // Same checks as 判断_目标判断 but with 10% more reach (3.3 in that example), so units that
        // moved slightly during the attack animation are still hit.
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * 1.1f * Data_主属性.属性修正_尺寸)
            return false;
        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)       //同一行判断
            return false;
        return true;
    }

    //--------------------------响应,只允许修改数据，不允许修改类内任何方法

    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // The next cooldown starts from a random value between -0.1 and 0.1, which spreads
                // out repeated attacks slightly.
                Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                // 音效_攻击 needs at least one clip; the integer Random.Range excludes its upper
                // bound, so any index it returns is valid.
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                List<Data_单位主属性> 目标集 = new();
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                    目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                    目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                    目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));

                for (int i = 0; i < 目标集.Count; i++)
                {
                    if (目标集[i] != null)
                    {
                        // Every valid unit in the three rows takes explosion-type area damage, not
                        // only 判断_当前目标. Bosses and units immune to negative effects skip the
                        // 4-second 蒲公英花粉 status.
                        if (判断_目标判断_范围(目标集[i]))
                        {
                            输出.输出_伤害(gameObject, 目标集[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.爆炸, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, false);
                            输出.输出_状态(目标集[i].gameObject, "受伤", 0.1f);
                            if (!目标集[i].判断_Boss && !目标集[i].特性_免疫负面效果)
                            {
                                输出.输出_状态(目标集[i].gameObject, "蒲公英花粉", 4);
                            }
                        }
                    }
                }
                break;
            case "ATTACK_END":
                // stand_tz holds the unit until the cooldown refills, and 行动_状态机 then switches it
                // to sz.
                Data_主属性.状态机_状态 = "stand_tz";
                break;
            case "SZ_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
}
