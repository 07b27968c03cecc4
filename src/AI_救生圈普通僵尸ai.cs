/*
 * Runs one melee unit as a per-frame, string-keyed state machine that drives a DragonBones
 * armature. Update runs four steps in a fixed order: health check, state machine, animation sync,
 * then sort order. A repeating invoke scans the unit's row and stores the nearest valid enemy in
 * Data_主属性.判断_当前目标. The state machine reads that target to choose between stand, walk and attack,
 * using the "_xs" variants while 下水状态 is true. Armature frame events feed back into this: they
 * pace walking through 移动速率, end the water transitions, play sounds and destroy the object on
 * death.
 */
using DragonBones;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AI_救生圈普通僵尸ai : MonoBehaviour
{
    //主要
    [Header("——————————主要——————————")]
    public Data_单位主属性 Data_主属性;
    /// <summary>
    /// Prefab spawned at the first health threshold, unless 无尽创建 is set.
    /// </summary>
    public GameObject 掉落物_胳膊;
    /// <summary>
    /// Prefab spawned at the second health threshold, under the same 无尽创建 condition.
    /// </summary>
    public GameObject 掉落物_头部;

    //动画
    [Header("——————————动画——————————")]

    public string 状态机_当前动画;

    //音效
    [Header("——————————音效——————————")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    /// <summary>
    /// Each sound list is indexed with Random.Range(0, Count), so it needs at least one clip by the
    /// time its sound plays; an empty list gives index 0 and throws.
    /// </summary>
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_下水 = new List<AudioClip>();

    //内置参数
    //速率
    public float 移动速率 = 0f;

    //下水状态
    public bool 下水状态 = false;

    // Use this for initialization
    void Start()
    {
        // The first scan is delayed by the manager's shared 检测_时间点. That value then moves forward
        // by one frame's deltaTime and wraps to 0 past 检测_时间上限, so units created later start their
        // scans at staggered offsets. Example: 时间点 0.10 and deltaTime 0.02 give the next unit a
        // 0.12 delay.
        Mannger_游戏管理器 mannger = Mannger_游戏管理器.GetMannger;//获取游戏管理器

        InvokeRepeating("行动_目标集判断", mannger.检测_时间点, mannger.检测_时间间隔);
        {
            mannger.检测_时间点 += Time.deltaTime;
            if (mannger.检测_时间点 > mannger.检测_时间上限)
            {
                mannger.检测_时间点 = 0;
            }
        }
        Data_主属性.状态机_状态 = "stand";
        // Without this listener no frame event arrives, so walking never gains a non-zero 移动速率 and
        // DEATH never removes the object.
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        // Runs the four update steps once during Start, on top of the regular Update in the same
        // frame.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // Health runs first so a death state set here is seen by the state machine in the same
        // frame; the animation step comes after the state machine so it plays whatever state was
        // chosen.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    //生命值检测
    private void 行动_生命值检测()
    {
        // 生命值_临界状态 moves 0 → 1 (arm lost) → 2 (head lost, draining) → 3 (dead), and it never goes
        // back in this code.
        if (Data_主属性.生命值_临界状态 == 0)
        {
            // The threshold sits halfway between 临界值 and 上限值. Example: 上限 270 and 临界 90 give 180 ×
            // 0.5 + 90 = 180.
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
            {
                // Switches the right-hand slot to display index 1 with the "death0" controller.
                Slot 右手 = Data_主属性.Data_Arm.armature.GetSlot("右手");
                右手.displayIndex = 1;
                右手.displayController = "death0";
                Data_主属性.生命值_临界状态 = 1;
                输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
                if (!Data_主属性.无尽创建)
                {
                    // The drop starts at the unit's position and takes its facing and size. Its
                    // image is raised 0.6 × size above 判断_高度, and Y落点 records the current y as the
                    // line it falls to.
                    Data_掉落物主属性 数据 = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    数据.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    数据.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
                    数据.Y落点 = transform.position.y;
                    数据.尺寸 = Data_主属性.属性修正_尺寸;
                }
            }
        }
        if (Data_主属性.生命值_临界状态 == 1)
        {
            // Multiplying by 0 makes this threshold exactly 临界值, for example 90. Stage 1 is set
            // just above, so a single large hit, say from 200 to 50, drops both the arm and the
            // head in one frame.
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
            {
                Slot 头部 = Data_主属性.Data_Arm.armature.GetSlot("头部");
                // Display index -1 hides the head slot; the mouth slot is hidden the same way.
                头部.displayIndex = -1;
                头部.displayController = "null";

                Slot 嘴 = Data_主属性.Data_Arm.armature.GetSlot("嘴");
                嘴.displayIndex = -1;
                嘴.displayController = "null";

                Slot 右手 = Data_主属性.Data_Arm.armature.GetSlot("右手");
                右手.displayIndex = 1;
                右手.displayController = null;

                Data_主属性.生命值_临界状态 = 2;
                输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
                if (!Data_主属性.无尽创建)
                {
                    Data_掉落物主属性 数据 = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    数据.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    数据.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2f * Data_主属性.属性修正_尺寸);
                    数据.Y落点 = transform.position.y;
                    数据.尺寸 = Data_主属性.属性修正_尺寸;
                }
            }
        }
        if (Data_主属性.生命值_临界状态 == 2)
        {
            // Once the head is gone the unit loses 30 health per second, scaled by game speed.
            // Example: 90 health at speed 1 runs out in 3 seconds.
            Data_主属性.生命值_当前值 -= 30f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;               
        }
        // This is checked every frame while health is at or below 0, so the death state is
        // reapplied each frame. Stage 3 also stops the drain branch.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            if (下水状态 == true)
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

    private void 行动_层更新()
    {
        // Lower units draw in front. Example: y = 1.5 gives -150 and y = -2 gives 200; the int
        // cast truncates toward zero.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        //下水
        if (下水状态 == false)
        {
            // Entering water plays the "xs" transition, and the XS_END frame event then sets
            // stand_xs. Leaving water plays "ql", and QL_END sets stand. Either one overwrites
            // whatever state the state machine picked this frame.
            if (Data_主属性.判断_在水中 == true)
            {
                Data_主属性.状态机_状态 = "xs";
                下水状态 = true;
                输出.输出_音效(音效_下水[UnityEngine.Random.Range(0, 音效_下水.Count)]);
            }
        }
        else
        {
            if (Data_主属性.判断_在水中 == false)
            {
                Data_主属性.状态机_状态 = "ql";
                下水状态 = false;
            }
        }

        // Facing is copied from 判断_前进方向 every frame; a negative x scale mirrors the unit, and size
        // scales all three axes.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // The animation restarts only when the state string changes. The clip name is the state
        // plus "0" because 随机 stays 0, for example "walk_xs0".
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 随机 = 0;

            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 随机.ToString(), -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);

        }
        // Playback speed is re-randomized every frame by a factor from 0.8 to 1.2. States not
        // listed here keep their last timeScale.
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_xs" || Data_主属性.状态机_状态 == "xs" || Data_主属性.状态机_状态 == "ql")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk" || Data_主属性.状态机_状态 == "walk_xs")
        {
            // Walk speed is divided by size so larger units step more slowly. Example: with all
            // modifiers at 1 and size 2, timeScale falls between 0.4 and 0.6.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "attack_xs")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death" || Data_主属性.状态机_状态 == "death_xs")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }

    private void 行动_状态机()
    {
        // Drops a target that has become invalid, such as one that died, before any transition
        // reads it.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        // Both transition checks use this snapshot, not the live state. They cannot both apply:
        // attack needs a target and move needs none.
        string 状态 = Data_主属性.状态机_状态;
        //State=目标状态：目标行-目标K值-目标J值，右侧
        if (Data_主属性.特征_无法攻击 == false)
        {
            if (状态 == "stand" || 状态 == "walk" || 状态 == "stand_xs" || 状态 == "walk_xs")
            {
                状态改变_攻击();
            }
        }
        if (Data_主属性.特征_无法移动 == false)
        {
            if (状态 == "stand" || 状态 == "stand_xs")
            {
                状态改变_移动();
            }
        }

        // Uses the snapshot, so on the frame stand turns into walk the rate is still zeroed.
        // Walking then only moves once a WALK frame event sets 移动速率.
        if (状态 != "walk" && 状态 != "walk_xs")
        {
            移动速率 = 0f;
        }

        switch (Data_主属性.状态机_状态)
        {
            case "walk":
                {
                    if (Data_主属性.特征_无法移动 == true)
                    {
                        if (下水状态 == true)
                        {
                            Data_主属性.状态机_状态 = "stand_xs";
                        }
                        else
                        {
                            Data_主属性.状态机_状态 = "stand";
                        }
                    }
                    else
                    {
                        if (Data_主属性.特征_无法攻击 == true && Data_主属性.判断_当前目标 != null)
                        {
                            if (下水状态 == true)
                            {
                                Data_主属性.状态机_状态 = "stand_xs";
                            }
                            else
                            {
                                Data_主属性.状态机_状态 = "stand";
                            }
                        }
                        else
                        {
                            // Moves along the facing axis. Example: 移动_移动速度 2, rate 0.4, all
                            // modifiers 1, deltaTime 0.02 give 0.016 units this frame.
                            transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                        }
                    }
                    break;
                }
            case "walk_xs":
                {
                    if (Data_主属性.特征_无法移动 == true)
                    {
                        if (下水状态 == true)
                        {
                            Data_主属性.状态机_状态 = "stand_xs";
                        }
                        else
                        {
                            Data_主属性.状态机_状态 = "stand";
                        }
                    }
                    else
                    {
                        if (Data_主属性.特征_无法攻击 == true && Data_主属性.判断_当前目标 != null)
                        {
                            if (下水状态 == true)
                            {
                                Data_主属性.状态机_状态 = "stand_xs";
                            }
                            else
                            {
                                Data_主属性.状态机_状态 = "stand";
                            }
                        }
                        else
                        {
                            // In water the step is 3.5 times faster, and 移动速率 decays by 1.5 per
                            // second, clamped at 0. Example: after WALK1 sets it to 1, it reaches
                            // 0 in about 0.67 s with unit modifiers.
                            transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * 3.5f * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                            if (移动速率 > 0)
                            {
                                移动速率 -= Time.deltaTime * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * 1.5f;
                            }
                            if (移动速率 < 0)
                            {
                                移动速率 = 0f;
                            }
                        }
                    }
                    break;
                }
            case "attack":
                {
                    if (Data_主属性.特征_无法攻击 == true)
                    {
                        if (下水状态 == true)
                        {
                            Data_主属性.状态机_状态 = "stand_xs";
                        }
                        else
                        {
                            Data_主属性.状态机_状态 = "stand";
                        }
                    }
                    else
                    {
                        if (Data_主属性.判断_当前目标 != null)
                        {
                            // From stage 2 on the unit stays in attack but deals no damage.
                            if (Data_主属性.生命值_临界状态 < 2)
                            {
                                // Damage is continuous and scaled by deltaTime, so 攻击_伤害值 acts as
                                // damage per second before modifiers. The swallow sound plays on
                                // every frame in which the target's health is at or below 0 after
                                // the hit.
                                输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战);
                                if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                                {
                                    输出.输出_音效(音效_吞噬[UnityEngine.Random.Range(0, 音效_吞噬.Count)]);
                                }
                            }
                        }
                        else
                        {

                            if (下水状态 == true)
                            {
                                Data_主属性.状态机_状态 = "stand_xs";
                            }
                            else
                            {
                                Data_主属性.状态机_状态 = "stand";
                            }
                        }
                    }
                    break;
                }
            case "attack_xs":
                {
                    if (Data_主属性.特征_无法攻击 == true)
                    {
                        if (下水状态 == true)
                        {
                            Data_主属性.状态机_状态 = "stand_xs";
                        }
                        else
                        {
                            Data_主属性.状态机_状态 = "stand";
                        }
                    }
                    else
                    {
                        if (Data_主属性.判断_当前目标 != null)
                        {
                            // On an invalid target this clears it and returns; the unit drops to
                            // stand_xs through the else branch on a later frame.
                            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
                            {
                                Data_主属性.判断_当前目标 = null;
                                return;
                            }
                            if (Data_主属性.生命值_临界状态 < 2)
                            {
                                输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战);
                                if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                                {
                                    输出.输出_音效(音效_吞噬[UnityEngine.Random.Range(0, 音效_吞噬.Count)]);
                                }
                            }
                        }
                        else
                        {
                            if (下水状态 == true)
                            {
                                Data_主属性.状态机_状态 = "stand_xs";
                            }
                            else
                            {
                                Data_主属性.状态机_状态 = "stand";
                            }
                        }
                    }
                    break;
                }
            default:
                break;
        }
    }

    //目标集判断：判断目标判断为真的单位,需要Data_主属性的判断当前目标，判断阵营，判断当前方向，特征无法被单位检测，判断碰撞类型，判断厚度，
    private void 行动_目标集判断()
    {
        // Row 0 skips the scan, so a unit with no row never gets a target from it.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 集3 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            // Every unit that passes is assigned in turn. Because 判断_目标判断 rejects any candidate
            // that is not strictly closer than the current target, the last one assigned is the
            // nearest valid unit.
            for (int i = 0; i < 集3.Count; i++)
            {
                if (集3[i] != null && 判断_目标判断(集3[i]) == true)
                {
                    Data_主属性.判断_当前目标 = 集3[i];
                }
            }
        }
    }

    //状态改变_攻击：目标状态：目标行-目标K值-目标J值，右侧
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            if (下水状态 == true)
            {
                Data_主属性.状态机_状态 = "attack_xs";
            }
            else
            {
                Data_主属性.状态机_状态 = "attack";
            }
        }
    }

    //状态改变_移动
    private void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            if (下水状态 == true)
            {
                Data_主属性.状态机_状态 = "walk_xs";
            }
            else
            {
                Data_主属性.状态机_状态 = "walk";
            }
        }
    }

    //判断_目标判断：判断类-判断-参数data,该属性类的判断属性
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // Rejects units that are dead, of the same faction, or flagged undetectable, and any
        // collision type other than 0, 低矮 or 低空.
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.特性_无法被单位检测 == true)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 0 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        //1
        if (Data_主属性.判断_当前方向 > 0)
        {
            // Facing right, a unit is rejected if it lies more than its own thickness behind.
            // Example: own x 5 and thickness 0.3 reject x 4.6 but accept 4.8.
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
        //2

        if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))
        {
            return false;
        }

        //3
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        //攻击逻辑
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 && !(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
        {
            return false;
        }
        return true;
    }



    //响应_事件响应：动力骨骼插件---被调用的事件响应
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                {
                    // This only plays a hit sound and applies a 0.1 "受伤" status; the damage itself
                    // comes from the attack states each frame.
                    if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2)
                    {
                        if (Data_主属性.判断_当前目标.判断_障碍物 == true)
                        {
                            输出.输出_音效(音效_攻击障碍[UnityEngine.Random.Range(0, 音效_攻击障碍.Count)]);
                        }
                        else
                        {
                            输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                        }
                        输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                    }
                    break;
                }
            case "DEATH_SOUND":
                {
                    输出.输出_音效(音效_倒地[UnityEngine.Random.Range(0, 音效_倒地.Count)]);
                    break;
                }
            case "DEATH":
                {
                    // The death animation must emit this event, or the dead unit stays in the
                    // scene.
                    Destroy(gameObject);
                    break;
                }
            case "XS_END":
                {
                    Data_主属性.状态机_状态 = "stand_xs";
                    break;
                }
            case "QL_END":
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
            // The WALK events set the step strength at points in the walk animation, so movement
            // follows its frames.
            case "WALK0":
                {
                    移动速率 = 0f;
                    break;
                }
            case "WALK1":
                {
                    移动速率 = 1;
                    break;
                }
            case "WALK2":
                {
                    移动速率 = 0.2f;
                    break;
                }
            case "WALK4":
                {
                    移动速率 = 0.4f;
                    break;
                }
        }
    }
}
