/*
 * Drives one enemy unit from per-frame Update and from DragonBones frame events, with the state
 * string Data_主属性.状态机_状态 as the hub that both sides read and write. A repeating invoke searches
 * the unit's row and keeps the closest valid opponent in 判断_当前目标, measured as distance minus
 * 判断_厚度. Each frame, health thresholds run first, then the state machine, animation sync and sort
 * order. The state machine picks stand, walk and attack variants from that target and from 下水状态.
 * Frame events set 移动速率, end the water transitions, deal area damage to units in the same and
 * adjacent rows, and destroy the unit at the end of its death animation.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_电鱼僵尸ai : MonoBehaviour
{
    //全局
    public Data_单位主属性 Data_主属性;

    //单位特有
    public GameObject 掉落物_胳膊;   //	断肢
    public GameObject 掉落物_头部;   // 断肢
    public GameObject 掉落物_帽子;

    public GameObject 特效_电流;


    //行动
    public string 状态机_当前动画;  //walk,attack,stand,

    /// <summary>
    /// The walk cases multiply translation by this value. WALK frame events set it to 0, 1, 0.2 or
    /// 0.4, any state other than walk or walk_xs forces it to 0, and walk_xs decays it toward 0.
    /// </summary>
    public float 移动速率; // 0= 停 ,1 = 正常

    //状态
    public bool 下水状态;

    /// <summary>
    /// Each list is indexed with Random.Range(0, Count), so a list must hold at least one clip
    /// before the code path that plays it runs.
    /// </summary>
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_电流 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_下水 = new List<AudioClip>();


    void Start()
    {
        Mannger_游戏管理器 manager = Mannger_游戏管理器.GetMannger;

        // The first scan is delayed by the manager's shared 检测_时间点. That offset then grows by
        // Time.deltaTime for each unit that starts and wraps to 0 past 检测_时间上限, so units created
        // in the same frames scan at different moments. For example, an offset of 0.02 with a
        // 0.016 frame gives the next unit a 0.036 delay.
        InvokeRepeating(nameof(行动_目标集判断), manager.检测_时间点, manager.检测_时间间隔); //开始进行检测

        manager.检测_时间点 += Time.deltaTime;
        if (manager.检测_时间点 > manager.检测_时间上限)
        {
            manager.检测_时间点 = 0;
        }

        Data_主属性.状态机_状态 = "stand";

        // Without this listener the attack, walk-speed, water-transition and DEATH events never
        // reach 响应_事件响应.
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        // Running Update directly applies the initial state, facing, animation and sort order in
        // the same call as Start, before the first regular frame.
        Update();
    }

    /// <summary>
    /// The order matters: a death state set by the health check is what the state machine and the
    /// animation fade see in the same frame.
    /// </summary>
    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    /// <summary>
    /// The stage thresholds lie between 生命值_临界值 and 生命值_上限值. With 上限 1000 and 临界值 200, stage 1
    /// fires at 840, stage 2 at 520 and stage 3 at 200. The checks are sequential, so one large hit
    /// can pass through several stages in a single call. Each stage advances 生命值_临界状态 by one, so
    /// each fires only once.
    /// </summary>
    void 行动_生命值检测()
    {
        //身体掉落
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.8f + Data_主属性.生命值_临界值)
        {
            var 盆 = Data_主属性.Data_Arm.armature.GetSlot("盆");
            盆.displayIndex = 1;
            盆.displayController = "null";

            Data_主属性.生命值_临界状态 = 1;

            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

            if (!Data_主属性.无尽创建)
            {
                // The drop copies the unit's facing sign and size into its image scale, raises the
                // image by 判断_高度 plus a size-scaled offset, and stores the unit's current y in
                // Y落点.
                var 掉落物 = Instantiate(掉落物_帽子, transform.position, Quaternion.identity);
                var 掉落物主属性 = 掉落物.GetComponent<Data_掉落物主属性>();
                掉落物主属性.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                掉落物主属性.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.3f * Data_主属性.属性修正_尺寸);
                掉落物主属性.Y落点 = transform.position.y;
                掉落物主属性.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }

        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.4f + Data_主属性.生命值_临界值)
        {
            var 右手 = Data_主属性.Data_Arm.armature.GetSlot("右手");
            右手.displayIndex = 1;
            右手.displayController = "death0";

            Data_主属性.生命值_临界状态 = 2;

            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

            if (!Data_主属性.无尽创建)
            {
                var 掉落物 = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity);
                var 掉落物主属性 = 掉落物.GetComponent<Data_掉落物主属性>();
                掉落物主属性.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                掉落物主属性.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
                掉落物主属性.Y落点 = transform.position.y;
                掉落物主属性.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }

        // The factor 0 puts this threshold exactly at 生命值_临界值. The head and mouth slots get
        // display index -1, which hides them in DragonBones, and 防具_当前值 is zeroed.
        if (Data_主属性.生命值_临界状态 == 2 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0f + Data_主属性.生命值_临界值)
        {
            var 头部 = Data_主属性.Data_Arm.armature.GetSlot("头部");
            头部.displayIndex = -1;
            头部.displayController = "null";

            var 嘴 = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            嘴.displayIndex = -1;
            嘴.displayController = "null";

            var 右手 = Data_主属性.Data_Arm.armature.GetSlot("右手");
            右手.displayIndex = 1;
            右手.displayController = null;

            Data_主属性.生命值_临界状态 = 3;

            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

            Data_主属性.防具_当前值 = 0;

            if (!Data_主属性.无尽创建)
            {
                var 掉落物 = Instantiate(掉落物_头部, transform.position, Quaternion.identity);
                var 掉落物主属性 = 掉落物.GetComponent<Data_掉落物主属性>();
                掉落物主属性.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                掉落物主属性.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2f * Data_主属性.属性修正_尺寸);
                掉落物主属性.Y落点 = transform.position.y;
                掉落物主属性.尺寸 = Data_主属性.属性修正_尺寸;
            }

        }

        //死亡渐变
        if (Data_主属性.生命值_临界状态 == 3)
        {
            // In stage 3 health drains 30 per second scaled by game speed. With 临界值 200 and speed
            // 1, the unit reaches 0 after about 6.7 seconds even without further damage.
            Data_主属性.生命值_当前值 -= 30 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        // This rewrites the death state every frame once health is at or below 0. The state
        // machine has no death case, so nothing else moves the unit until the DEATH frame event
        // destroys it. Forcing 临界状态 to 3 stops attack damage and the ATTACK and ATTACK_D effects.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            if (下水状态)
            {
                Data_主属性.状态机_状态 = "death_xs";
            }
            else
            {
                Data_主属性.状态机_状态 = "death";
            }
            Data_主属性.生命值_临界状态 = 3;
        }
    }

    void 行动_层更新()
    {
        // A lower y gives a higher sortingOrder. For example, y 1.5 gives -150 and y -2 gives 200,
        // so the lower unit is drawn in front; the int cast truncates toward zero.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100); //动态层级
    }

    void 行动_动画更新()
    {
        // Entering water switches to xs, and leaving switches to ql. The XS_END and QL_END frame
        // events later settle the state on stand_xs or stand.
        if (!下水状态 && Data_主属性.判断_在水中)
        {
            Data_主属性.状态机_状态 = "xs";
            下水状态 = true;
            输出.输出_音效(音效_下水[Random.Range(0, 音效_下水.Count)]);
        }
        if (下水状态 && !Data_主属性.判断_在水中)
        {
            Data_主属性.状态机_状态 = "ql";
            下水状态 = false;
        }

        // Facing follows 判断_前进方向 every frame, and its sign mirrors the whole unit through the x
        // scale.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // A fade happens only when the state string differs from the last one faded in. The clip
        // name is the state plus "0", so "walk" plays "walk0". ATTACK_END clears 状态机_当前动画 so the
        // next frame fades in again.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int Seg = 0; ;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + Seg.ToString(), -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        // timeScale is re-rolled every frame within 0.8 to 1.2 of its base. Walk speed is also
        // divided by size, so a larger unit's walk cycle plays slower.
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_xs" || Data_主属性.状态机_状态 == "xs" || Data_主属性.状态机_状态 == "ql")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk" || Data_主属性.状态机_状态 == "walk_xs")
        {
            Data_主属性.Data_Arm.animation.timeScale = (Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度) * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "attack_xs")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death" || Data_主属性.状态机_状态 == "death_xs")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }

    /// <summary>
    /// A target that no longer passes 判断_目标判断 is dropped first. Both transition checks then use the
    /// state captured in 状态: attack needs a target while walk needs none, so they never both apply.
    /// </summary>
    void 行动_状态机()
    {
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        string 状态 = Data_主属性.状态机_状态;

        if (!Data_主属性.特征_无法攻击)
        {
            if (状态 == "stand" || 状态 == "walk" || 状态 == "stand_xs" || 状态 == "walk_xs")
            {
                状态改变_攻击();
            }
        }

        if (!Data_主属性.特征_无法移动)
        {
            if (状态 == "stand" || 状态 == "stand_xs")
            {
                状态改变_移动();
            }
        }

        // Zeroing 移动速率 here means a newly started walk stays still until a WALK frame event sets a
        // speed.
        if (状态 != "walk" && 状态 != "walk_xs")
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
                    if (下水状态)
                    {
                        Data_主属性.状态机_状态 = "stand_xs";
                    }
                    else
                    {
                        Data_主属性.状态机_状态 = "stand";
                    }
                    return;
                }
                // A unit that cannot attack stops to stand in front of its target instead of
                // walking through it.
                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    if (下水状态)
                    {
                        Data_主属性.状态机_状态 = "stand_xs";
                    }
                    else
                    {
                        Data_主属性.状态机_状态 = "stand";
                    }
                    return;
                }
                // The displacement is facing times 移动_移动速度, 移动速率, both speed modifiers, deltaTime
                // and game speed. With all factors at 1 and 60 fps, that is about 0.0167 units per
                // frame.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                break;

            case "walk_xs":
                if (Data_主属性.特征_无法移动)
                {
                    if (下水状态)
                    {
                        Data_主属性.状态机_状态 = "stand_xs";
                    }
                    else
                    {
                        Data_主属性.状态机_状态 = "stand";
                    }
                    return;
                }
                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    if (下水状态)
                    {
                        Data_主属性.状态机_状态 = "stand_xs";
                    }
                    else
                    {
                        Data_主属性.状态机_状态 = "stand";
                    }
                    return;
                }
                // Walking in water is 3.5 times faster, but 移动速率 decays by 1.5 per second scaled
                // by speed. At speeds of 1, a rate of 1 reaches 0 after about 0.67 seconds unless
                // a WALK event refills it.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * 3.5f * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);

                if (移动速率 > 0)
                {
                    移动速率 -= Time.deltaTime * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * 1.5f;
                }
                if (移动速率 < 0)
                {
                    移动速率 = 0;
                }
                break;

            case "attack":
                if (Data_主属性.特征_无法攻击)
                {
                    if (下水状态)
                    {
                        Data_主属性.状态机_状态 = "stand_xs";
                    }
                    else
                    {
                        Data_主属性.状态机_状态 = "stand";
                    }
                    return;
                }
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (Data_主属性.生命值_临界状态 < 3)
                    {
                        // On land, damage is continuous: 攻击_伤害值 per second times the modifiers.
                        // For example, 伤害值 100 with every factor at 1 deals about 100 per second.
                        // The ATTACK frame event adds only sound and the hurt status.
                        输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);

                        if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                        {
                            输出.输出_音效(音效_吞噬[Random.Range(0, 音效_吞噬.Count)]);
                        }
                    }
                    return;
                }
                else
                {
                    if (下水状态)
                    {
                        Data_主属性.状态机_状态 = "stand_xs";
                    }
                    else
                    {
                        Data_主属性.状态机_状态 = "stand";
                    }
                    return;
                }

            // This case deals no damage itself; in water, hits come from the ATTACK_D frame event,
            // and ATTACK_END returns the state to stand_xs.
            case "attack_xs":
                if (Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand_xs";
                }
                break;

        }
    }

    /// <summary>
    /// Row 0 is skipped. Every unit that passes overwrites the target, but 判断_目标判断 rejects anything
    /// not strictly closer than the current target, so the loop ends on the closest.
    /// </summary>
    void 行动_目标集判断()
    {

        //对一线上进行单位检测
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 单位集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

            for (int i = 0; i < 单位集.Count; i++)
            {
                if (单位集[i] != null && 判断_目标判断(单位集[i]))
                {
                    Data_主属性.判断_当前目标 = 单位集[i];
                }
            }
        }
    }

    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null) //攻击
        {
            if (下水状态)
            {
                Data_主属性.状态机_状态 = "attack_xs";
            }
            else
            {
                Data_主属性.状态机_状态 = "attack";
            }
        }
    }

    void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            if (下水状态)
            {
                Data_主属性.状态机_状态 = "walk_xs";
            }
            else
            {
                Data_主属性.状态机_状态 = "walk";
            }
        }
    }

    /// <summary>
    /// Rejected units include: dead units, the same faction, undetectable units, non-ground,
    /// non-low and non-low-air types, units behind the facing by more than their 判断_厚度, and units
    /// outside 攻击_范围 × 尺寸. For example, facing right at x 5 with 厚度 0.5, a unit at 4.4 fails and
    /// one at 4.6 passes.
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

        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.低空))
        {
            return false;
        }

        if (Data_主属性.判断_当前方向 > 0)
        {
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

        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        // The current target always passes this test; any other unit must be strictly closer by
        // edge distance, so ties keep the old target.
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 && !(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// This is the ATTACK_D area filter. It requires the victim to be in water and of ground or low
    /// type, and within 4 × 尺寸 horizontally of its edge. It has no facing or row test; rows are
    /// limited by the caller.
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

        if (!data.判断_在水中)
        {
            return false;
        }

        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低矮))
        {
            return false;
        }

        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 <= 4 * Data_主属性.属性修正_尺寸))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 响应动画帧事件
    /// </summary>
    void 响应_事件响应(string type, EventObject obj)
    {
        var name = obj.name;
        switch (name)
        {
            case "ATTACK":
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 3)
                {
                    if (Data_主属性.判断_当前目标.判断_障碍物)
                    {
                        输出.输出_音效(音效_攻击障碍[Random.Range(0, 音效_攻击障碍.Count)]);
                    }
                    else
                    {
                        输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    }

                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                }
                break;

            case "ATTACK_D":
                if (Data_主属性.生命值_临界状态 < 3)
                {

                    输出.输出_音效(音效_电流[Random.Range(0, 音效_电流.Count)]);

                    // The effect appears 0.75 units ahead along the facing and is mirrored by the
                    // x scale.
                    GameObject 电流 = Instantiate(特效_电流, this.transform.position + new Vector3(Data_主属性.判断_当前方向 * 0.75f, 0, 0), Quaternion.identity);
                    电流.transform.localScale = new Vector3(Data_主属性.判断_当前方向, 1, 1);

                    List<Data_单位主属性> 单位集 = new List<Data_单位主属性>();

                    // Units from the own row and both adjacent rows are gathered; a row whose list
                    // is null is skipped.
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                    {
                        单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                    }
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                    {
                        单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                    }
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                    {
                        单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                    }

                    for (int i = 0; i < 单位集.Count; i++)
                    {
                        if (单位集[i] != null && 判断_目标判断_范围(单位集[i]))
                        {
                            bool 无视_防具 = false;
                            // For units with 防具_特性_仅前端保护, a 输出_防具伤害 call is added and the main hit
                            // passes 无视_防具 as true. Both use five times the base damage.
                            if (单位集[i].防具_特性_仅前端保护)
                            {
                                无视_防具 = true;
                                输出.输出_防具伤害(gameObject, 单位集[i].gameObject, Data_主属性.攻击_伤害值 * 5 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.闪电, 伤害_弹药类型.范围伤害);
                            }
                            输出.输出_伤害(gameObject, 单位集[i].gameObject, Data_主属性.攻击_伤害值 * 5 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.闪电, 伤害_弹药类型.范围伤害, 无视_防具);

                            输出.输出_状态(单位集[i].gameObject, "受伤", 0.1f);
                        }
                    }

                }
                break;

            // The state returns to stand_xs whatever it was.
            case "ATTACK_END":
                状态机_当前动画 = "";
                Data_主属性.状态机_状态 = "stand_xs";
                break;

            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                break;

            case "DEATH":
                // This destroys the whole GameObject, ending the repeating scan with it.
                Object.Destroy(this.gameObject);
                break;

            case "XS_END":
                // 可以开始攻击
                Data_主属性.状态机_状态 = "stand_xs";
                break;

            case "QL_END":
                // 可以开始攻击
                Data_主属性.状态机_状态 = "stand";
                break;

            // These events let the walk animation set movement speed frame by frame, so the unit
            // moves only on the frames the animation marks.
            case "WALK0":
                移动速率 = 0;
                break;

            case "WALK1":
                移动速率 = 1;
                break;

            case "WALK2":
                移动速率 = 0.2f;
                break;

            case "WALK4":
                移动速率 = 0.4f;
                break;
        }
    }
}
