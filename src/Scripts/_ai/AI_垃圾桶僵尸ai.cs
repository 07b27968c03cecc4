/*
 * Runs one zombie unit that wears a breakable can as armour and is drawn with a DragonBones
 * armature, keeping all shared numbers in the Data_主属性 component. Start schedules a repeating
 * target scan with a per-unit time offset and hooks the armature's frame events. Each Update runs
 * health and armour checks, then the state machine, then the animation update, then the sorting
 * order. The state machine writes the state string that the animation update turns into a clip.
 * Frame events from those clips play sounds, set the walk rate and destroy the object at the end
 * of the death clip.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Stores only the display name of the current clip and a few per-frame values; health, armour,
/// target and state live in Data_主属性 and are read by the manager's unit sets.
/// </summary>
public class AI_垃圾桶僵尸ai : MonoBehaviour
{
    //角色资源
    public Data_单位主属性 Data_主属性;

    /// <summary>
    /// Each drop prefab needs a Data_掉落物主属性 on its root, since GetComponent on the new instance is
    /// used right away.
    /// </summary>
    public GameObject 掉落物_胳膊;
    public GameObject 掉落物_头部;
    public GameObject 掉落物_盖子;
    /// <summary>
    /// The five shard prefabs are spawned together when the can body breaks at a quarter of the
    /// armour maximum.
    /// </summary>
    public GameObject 掉落物_碎片1;
    public GameObject 掉落物_碎片2;
    public GameObject 掉落物_碎片3;
    public GameObject 掉落物_碎片4;
    public GameObject 掉落物_碎片5;

    //声效
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    /// <summary>
    /// Every sound list is indexed with Random.Range(0, Count), so a list must hold at least one
    /// clip before its sound is chosen.
    /// </summary>
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    /// <summary>
    /// Played when the damage of an attack frame leaves the target at zero health or less.
    /// </summary>
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    /// <summary>
    /// Played for damage types 1 to 3 while armour is above zero.
    /// </summary>
    public List<AudioClip> 音效_铁桶 = new List<AudioClip>();

    //状态   
    public string 状态机_当前动画;

    //行为
    public float 移动速率;
    /// <summary>
    /// Countdown in game-speed-scaled seconds; while it is above zero, a shielded walking unit
    /// raises into attack_t even with no target.
    /// </summary>
    public float 受伤;

    //开始
    private void Start()
    {
        //添加至游戏管理器
        Mannger_游戏管理器 mannger = Mannger_游戏管理器.GetMannger;

        //每x秒进行目标集判断
        this.InvokeRepeating("行动_目标集判断", mannger.检测_时间点, mannger.检测_时间间隔);
        // InvokeRepeating has already taken the old offset, so this unit scans at that time and
        // the next unit starts one frame's deltaTime later. Example: offset 0.02 and deltaTime
        // 0.016 give this unit a first scan at 0.02 s and the next unit 0.036 s.
        mannger.检测_时间点 += Time.deltaTime;
        // Wraps the shared offset so start delays never exceed 检测_时间上限.
        if (mannger.检测_时间点 > mannger.检测_时间上限)
        {
            mannger.检测_时间点 = 0;
        }

        //重置动画
        Data_主属性.状态机_状态 = "stand";
        // Frame events from the clips drive attack sounds, the walk rate and the final Destroy
        // through 响应_事件响应.
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        //更新状态
        Update();
    }

    //更新
    void Update()
    {
        // Order matters: health runs first so a death set this frame is seen by the state machine,
        // and the state machine sets the state before the animation update picks the clip.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    //保命判断    
    void 行动_生命值检测()
    {
        //余光受伤判断
        if (受伤 > 0)
        {
            // Can drop slightly below zero; every check reads it as above zero or not.
            受伤 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        //铁桶切面临界值判断
        if (Data_主属性.防具_临界状态 == 0 &&
            Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.75f)
        {
            // Armour stages run from 0 to 6 and each check needs the stage before it. Because the
            // checks are sequential, one big hit can pass several in one call: armour falling from
            // full to 40% goes 0 to 1 (at most 75%), then 1 to 2 (at most 50%), in the same frame.
            Data_主属性.Data_Arm.armature.GetSlot("桶身体").displayIndex = 1;
            Data_主属性.防具_临界状态 = 1;
        }
        // Second crack sprite at half armour.
        if (Data_主属性.防具_临界状态 == 1 &&
            Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.5f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("桶身体").displayIndex = 2;
            Data_主属性.防具_临界状态 = 2;
        }
        if (Data_主属性.防具_临界状态 == 2 &&
            Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.25f)
        {
            // At a quarter armour the can body and its inside are hidden; from stage 3 the shield
            // states attack_t and walk_t are no longer chosen.
            Data_主属性.Data_Arm.armature.GetSlot("桶身体").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("桶内部").displayIndex = -1;
            Data_主属性.防具_临界状态 = 3;

            //音效输出
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

            // 无尽创建 suppresses the physical drops, but the sound above still plays.
            if (!Data_主属性.无尽创建)
            {
                //创建掉落碎片1
                Data_掉落物主属性 data1 = Instantiate(掉落物_碎片1, this.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                // The sign of 判断_当前方向 mirrors the shard to the facing, and size scales it. The
                // local x is random in -1.5 to 1.5; y sits at 判断_高度 plus 1 to 2 units times size.
                // Y落点 is the unit's own ground y.
                data1.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                data1.图像.transform.localPosition = new Vector2(Random.Range(-1.5f, 1.5f), Data_主属性.判断_高度 + Random.Range(1f, 2f) * Data_主属性.属性修正_尺寸);
                data1.Y落点 = this.transform.position.y;
                data1.尺寸 = Data_主属性.属性修正_尺寸;

                //创建掉落碎片2
                Data_掉落物主属性 data2 = Instantiate(掉落物_碎片2, this.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                data2.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                data2.图像.transform.localPosition = new Vector2(Random.Range(-1.5f, 1.5f), Data_主属性.判断_高度 + Random.Range(1f, 2f) * Data_主属性.属性修正_尺寸);
                data2.Y落点 = this.transform.position.y;
                data2.尺寸 = Data_主属性.属性修正_尺寸;

                //创建掉落碎片3
                Data_掉落物主属性 data3 = Instantiate(掉落物_碎片3, this.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                data3.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                data3.图像.transform.localPosition = new Vector2(Random.Range(-1.5f, 1.5f), Data_主属性.判断_高度 + Random.Range(1f, 2f) * Data_主属性.属性修正_尺寸);
                data3.Y落点 = this.transform.position.y;
                data3.尺寸 = Data_主属性.属性修正_尺寸;

                //创建掉落碎片4
                Data_掉落物主属性 data4 = Instantiate(掉落物_碎片4, this.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                data4.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                data4.图像.transform.localPosition = new Vector2(Random.Range(-1.5f, 1.5f), Data_主属性.判断_高度 + Random.Range(1f, 2f) * Data_主属性.属性修正_尺寸);
                data4.Y落点 = this.transform.position.y;
                data4.尺寸 = Data_主属性.属性修正_尺寸;

                //创建掉落碎片5
                Data_掉落物主属性 data5 = Instantiate(掉落物_碎片5, this.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                data5.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                data5.图像.transform.localPosition = new Vector2(Random.Range(-1.5f, 1.5f), Data_主属性.判断_高度 + Random.Range(1f, 2f) * Data_主属性.属性修正_尺寸);
                data5.Y落点 = this.transform.position.y;
                data5.尺寸 = Data_主属性.属性修正_尺寸;
            }

            //无视双穿
            Data_主属性.判断_厚度 = 0;
            Data_主属性.判断_体型 = 0;

            //穿刺增加
            Data_主属性.防具_修正_穿刺抗性 = 0.75f;

            //去除冰冻免疫
            Data_主属性.防具_特性_免疫冰冻 = false;

            //去除穿透抵挡
            Data_主属性.防具_特性_穿透抵挡 = false;
        }

        //铁桶盖子临界值判断
        if (Data_主属性.防具_临界状态 == 3 &&
            Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.175f)
        {
            // The lid cracks at 17.5% and 10% of maximum and falls off at zero.
            Data_主属性.Data_Arm.armature.GetSlot("桶盖").displayIndex = 1;
            Data_主属性.防具_临界状态 = 4;
        }
        if (Data_主属性.防具_临界状态 == 4 &&
            Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.1f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("桶盖").displayIndex = 2;
            Data_主属性.防具_临界状态 = 5;
        }
        if (Data_主属性.防具_临界状态 == 5 &&
            Data_主属性.防具_当前值 <= 0)
        {
            // Stage 6 is final; armour values after this change no slot.
            Data_主属性.Data_Arm.armature.GetSlot("桶盖").displayIndex = -1;
            Data_主属性.防具_临界状态 = 6;

            //音效输出
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

            if (!Data_主属性.无尽创建)
            {
                //创建掉落物
                Data_掉落物主属性 data = Instantiate(掉落物_盖子, this.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                data.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                data.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.4f * Data_主属性.属性修正_尺寸);
                data.Y落点 = this.transform.position.y;
                data.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }

        //身体部位临界值判断
        if (Data_主属性.生命值_临界状态 == 0 &&
            Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
        {
            //右手
            Slot slotrh = Data_主属性.Data_Arm.armature.GetSlot("右手");
            // The arm switches to its broken display and is handed to the "death0" controller.
            slotrh.displayIndex = 1;
            slotrh.displayController = "death0";

            //设置状态
            Data_主属性.生命值_临界状态 = 1;

            //音效输出
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

            if (!Data_主属性.无尽创建)
            {
                //创建掉落物
                Data_掉落物主属性 data = Instantiate(掉落物_胳膊, this.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                data.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                data.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
                data.Y落点 = this.transform.position.y;
                data.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        // The factor 0 makes this threshold equal to 生命值_临界值, which is 90 in the example above.
        if (Data_主属性.生命值_临界状态 == 1 &&
                Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
        {
            //头
            Slot slotbody = Data_主属性.Data_Arm.armature.GetSlot("头部");
            // Head and mouth slots are hidden and released from their controllers.
            slotbody.displayIndex = -1;
            slotbody.displayController = "null";

            //嘴
            Slot slotmouth = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            slotmouth.displayIndex = -1;
            slotmouth.displayController = "null";

            //设置状态
            Data_主属性.生命值_临界状态 = 2;

            //音效输出
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

            //清空防具
            Data_主属性.防具_当前值 = 0;

            //创建掉落物
            Data_掉落物主属性 data = Instantiate(掉落物_头部, this.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
            data.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
            data.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2f * Data_主属性.属性修正_尺寸);
            data.Y落点 = this.transform.position.y;
            data.尺寸 = Data_主属性.属性修正_尺寸;
        }

        //直接掉血
        if (Data_主属性.生命值_临界状态 == 2)
        {
            // Once the head is gone the unit loses 30 health per second at game speed 1, so with
            // 临界值 90 it dies about 3 seconds later.
            Data_主属性.生命值_当前值 -= 30 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;//每秒30伤害
        }

        //生命值为0
        if (Data_主属性.生命值_当前值 <= 0)
        {
            // Stage 3 stops the bleed above; this runs every frame while health is at zero or
            // less.
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 3;
        }
    }

    //角色层更新
    void 行动_层更新()
    {
        //层更新
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);
    }

    //动画更新
    void 行动_动画更新()
    {
        //修改方向
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        //修改尺寸
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);

        //高度修正
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        //动画切换
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            // The clip name is the state plus "0", e.g. "walk_t" plays "walk_t0", and it fades in
            // only when the state changes.
            状态机_当前动画 = Data_主属性.状态机_状态;
            int num = 0;

            //植入动画
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + num.ToString());
        }

        //动画速度-待机
        if (Data_主属性.状态机_状态 == "stand")
        {
            // A new random factor of 0.8 to 1.2 is drawn every frame, so clip speed jitters frame
            // by frame instead of being fixed per unit.
            Data_主属性.Data_Arm.animation.timeScale =
                Data_主属性.属性修正_全局速度 *

                Data_主属性.属性修正_移动速度 *

                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *

                Random.Range(0.8f, 1.2f);
        }

        //动画速度-行走
        if (Data_主属性.状态机_状态 == "walk" ||
                Data_主属性.状态机_状态 == "walk_t")
        {
            // Dividing by size makes a unit of size 2 play its walk at half rate.
            Data_主属性.Data_Arm.animation.timeScale =
                Data_主属性.属性修正_全局速度 *

                Data_主属性.属性修正_移动速度 *

                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 /
                Data_主属性.属性修正_尺寸 *  //缩放不影响速度

                Random.Range(0.8f, 1.2f);
        }

        //动画速度-攻击
        if (Data_主属性.状态机_状态 == "attack" ||
            Data_主属性.状态机_状态 == "attack_t")
        {
            // Attack clips use the attack-speed modifier instead of the move-speed one.
            Data_主属性.Data_Arm.animation.timeScale =
                Data_主属性.属性修正_全局速度 *

                Data_主属性.属性修正_攻击速度 *

                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *

                Random.Range(0.8f, 1.2f);
        }

        //动画速度-死亡
        if (Data_主属性.状态机_状态 == "death")
        {
            // Death speed ignores the move and attack modifiers.
            Data_主属性.Data_Arm.animation.timeScale =
                Data_主属性.属性修正_全局速度 *

                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *

                Random.Range(0.8f, 1.2f);
        }
    }

    //状态机调度
    void 行动_状态机()
    {
        //如果自己的目标游戏对象不满足条件
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            //清空自己的目标游戏对象
            Data_主属性.判断_当前目标 = null;
        }

        //状态转换
        string state = Data_主属性.状态机_状态;

        //如果自己可以攻击
        if (Data_主属性.特征_无法攻击 == false)
        {
            // Both transitions test the state captured before either runs. They cannot both fire:
            // the attack change needs a target, and the move change needs none.
            if (state == "stand" || state == "walk" || state == "walk_t")
            {
                //状态更新-攻击
                状态改变_攻击();
            }
        }

        //如果自己可以移动
        if (Data_主属性.特征_无法移动 == false && state == "stand")
        {
            //状态更新-移动
            状态改变_移动();
        }

        //非行走状态重置移动速率
        if (state != "walk" && state != "walk_t")
        {
            // Only the WALK frame events raise this again, so a unit entering walk stays still
            // until its clip reaches the first WALK event.
            移动速率 = 0;
        }

        //所有状态转换一律遵循：起势-结束-判断-衔接
        switch (Data_主属性.状态机_状态)
        {
            //待机
            case "stand":
                // Stand is left only through the two change calls above.
                break;

            //行走
            case "walk":
                //需要更新状态
                //如果无法移动则更新数值
                if (Data_主属性.特征_无法移动 == true)
                {
                    // Falls back to stand; movement resumes once 特征_无法移动 is false again.
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }

                //如果是无法攻击且目标游戏对象不为空时
                if (Data_主属性.特征_无法攻击 == true && Data_主属性.判断_当前目标 != null)
                {
                    // A unit that cannot attack stops at a valid target instead of walking through
                    // it.
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }

                //更新数值
                transform.Translate
                    (
                    new Vector2(Data_主属性.判断_当前方向, 0) *    //方向
                    Data_主属性.移动_移动速度 *                    //速度
                    移动速率 *

                    Data_主属性.属性修正_移动速度 *                //修正值-移动速度
                    Data_主属性.属性修正_全局速度 *                //修正值-全局速度
                    Time.deltaTime *                               //修正值-增量时间
                    Mannger_游戏管理器.GetMannger.游戏属性_游戏速度//修正值-游戏速度
                    );
                // Step equals facing times 移动_移动速度 times 移动速率 times the move and global modifiers,
                // deltaTime and game speed; with 移动速率 0 between WALK events no step is taken.
                break;

            //行走（带盾）
            case "walk_t":
                //如果无法移动则更新数值
                if (Data_主属性.特征_无法移动 == true)
                {
                    // Same stop rule as plain walk.
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }

                //判断防具值
                if (Data_主属性.防具_当前值 > 0 && Data_主属性.防具_临界状态 <= 2)
                {
                    //判断是否受惊
                    if (受伤 > 0)
                    {
                        // A recent hit raises the shield even with no target.
                        Data_主属性.状态机_状态 = "attack_t";
                        return;
                    }

                    //更新数值
                    transform.Translate
                        (
                        new Vector2(Data_主属性.判断_当前方向, 0) *    //方向
                        3.5f *                                         //动画速度
                        Data_主属性.移动_移动速度 *                    //速度
                        移动速率 *

                        Data_主属性.属性修正_移动速度 *                //修正值-移动速度
                        Data_主属性.属性修正_全局速度 *                //修正值-全局速度
                        Time.deltaTime *                               //修正值-增量时间
                        Mannger_游戏管理器.GetMannger.游戏属性_游戏速度//修正值-游戏速度
                        );
                }
                else
                {
                    // After the can breaks, stand lets 状态改变_移动 choose plain walk on the next
                    // frame.
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }
                // The shielded walk is 3.5 times faster per unit of 移动速率 than plain walk.
                break;

            //攻击
            case "attack":
                //需要更新状态
                //无法攻击则更新数值
                if (Data_主属性.特征_无法攻击 == true)
                {
                    // Returns to stand so the next frame can pick a move or a new attack.
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }

                //判断目标游戏对象
                if (Data_主属性.判断_当前目标 != null)
                {
                    // Damage is applied each frame in proportion to deltaTime, so per second it
                    // equals 攻击_伤害值 times game speed and the global, attack-speed and damage
                    // modifiers. With all modifiers 1 and damage 100 that is 100 per second. Once
                    // the head is gone the state is kept but no damage is dealt.
                    if (Data_主属性.生命值_临界状态 < 2)
                    {
                        //伤害输出
                        输出.输出_伤害
                        (
                            gameObject,                                     //发射物
                            Data_主属性.判断_当前目标.gameObject,           //靶向物
                            Data_主属性.攻击_伤害值 *                       //攻击值
                            Time.deltaTime *                                //修正值-增量时间
                            Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *//修正值-游戏速度
                            Data_主属性.属性修正_全局速度 *                 //修正值-全局速度
                            Data_主属性.属性修正_攻击速度 *                 //修正值-攻击速度
                            Data_主属性.属性修正_伤害值,                   //修正值-伤害值
                            伤害_攻击类型.切割,                             //伤害类型-攻击类型
                            伤害_属性类型.物理,                             //伤害类型-目标元素
                            伤害_弹药类型.啃食近战                          //伤害类型-飞弹类型
                        );

                        //判断目标是否死亡
                        if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                        {
                            //音效输出-拖入坟墓
                            输出.输出_音效(音效_吞噬[Random.Range(0, 音效_吞噬.Count)]);
                        }
                    }
                }
                else
                {
                    // With no target left, stand lets the move check resume walking.
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }
                break;

            //攻击（带盾）
            case "attack_t":
                //需要更新状态
                //无法攻击则更新数值
                if (Data_主属性.特征_无法攻击 == true)
                {
                    // Same exit as plain attack.
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }

                //判断目标
                if (Data_主属性.判断_当前目标 != null)
                {
                    //判断目标
                    if (判断_目标判断(Data_主属性.判断_当前目标) == false)
                    {
                        // The target is dropped while the state stays attack_t; the no-target
                        // branch decides on the next frame.
                        Data_主属性.判断_当前目标 = null;
                        break;
                    }

                    //判断防具值
                    if (Data_主属性.防具_当前值 > 0 && Data_主属性.防具_临界状态 <= 2)
                    {

                    }
                    else
                    {
                        // Armour gone or broken past stage 2 ends the shielded pose.
                        Data_主属性.状态机_状态 = "stand";
                        break;
                    }
                }
                else
                {
                    //判断余光受击
                    if (受伤 <= 0 || Data_主属性.防具_临界状态 >= 3)
                    {
                        // With no target, the pose holds only while 受伤 is positive and the can
                        // body is intact; damage output in this file happens only in the attack
                        // case.
                        Data_主属性.状态机_状态 = "stand";
                        break;
                    }
                }
                break;

            //死亡
            case "death":
                // Nothing moves here; the DEATH frame event destroys the object.
                break;
        }
    }

    //行动-目标集判断
    void 行动_目标集判断()
    {
        //如果自己的行为层级不为Ground
        if (Data_主属性.判断_行 != 0)
        {
            //获取单位集
            List<Data_单位主属性> tdata = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

            //遍历单位集
            for (int i = 0; i < tdata.Count; i++)
            {
                // Null entries in the manager's set are skipped.
                if (tdata[i] != null)
                {
                    //判断目标
                    if (判断_目标判断(tdata[i]) == true)
                    {
                        // 判断_目标判断 rejects any other unit that is not strictly closer than the
                        // current target, so each assignment only moves to a nearer unit and the
                        // loop ends on the nearest that passes.
                        Data_主属性.判断_当前目标 = tdata[i];
                    }
                }
            }
        }
    }

    //状态改变-攻击
    void 状态改变_攻击()
    {
        //判断目标
        if (Data_主属性.判断_当前目标 != null)
        {
            //判断防具值
            if (Data_主属性.防具_当前值 > 0 && Data_主属性.防具_临界状态 <= 2)
            {
                //状态切换
                Data_主属性.状态机_状态 = "attack_t";
            }
            else
            {
                //状态切换
                Data_主属性.状态机_状态 = "attack";
            }                
        }
    }

    //状态改变-移动
    void 状态改变_移动()
    {
        //判断目标
        if (Data_主属性.判断_当前目标 == null)
        {
            //判断防具值
            if (Data_主属性.防具_当前值 > 0 && Data_主属性.防具_临界状态 <= 2)
            {
                //行走（带盾）
                Data_主属性.状态机_状态 = "walk_t";
            }
            else
            {
                //行走
                Data_主属性.状态机_状态 = "walk";
            }
        }
    }

    //数值-单值判断
    bool 判断_目标判断(Data_单位主属性 data)
    {
        //判断目标生命值为0
        if (data.生命值_当前值 <= 0)
        {
            // Dead units are never targets.
            return false;
        }

        //判断阵营
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            // Same faction is never a target.
            return false;
        }

        //免疫检测
        if (data.特性_无法被单位检测 == true)
        {
            // Units flagged 特性_无法被单位检测 are never picked.
            return false;
        }

        //碰撞判断
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低矮 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            // Only ground, low and low-air collision types can be reached.
            return false;
        }

        //根据面朝方向进行判断
        //面朝右
        if (Data_主属性.判断_当前方向 > 0)
        {
            //判断X坐标
            if (!(data.transform.position.x >= transform.position.x - data.判断_厚度))
            {
                // Facing right, the target may be behind by at most its thickness. Example: own x
                // 5 and thickness 0.5 accept targets with x of 4.5 or more.
                return false;
            }
        }
        else
        {
            //判断X坐标
            if (!(data.transform.position.x <= transform.position.x + data.判断_厚度))
            {
                // Facing left, the same rule is mirrored.
                return false;
            }
        }

        //判断距离
        if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))
        {
            // Edge distance, the centre distance minus thickness, must be within 攻击_范围 times size.
            // Example: range 1, size 1.2 and thickness 0.3 accept a centre distance up to 1.5.
            return false;
        }

        //判断行
        if (data.判断_行 != Data_主属性.判断_行)
        {
            // Only units in the same row are targets.
            return false;
        }

        //如果自己已有目标
        if (Data_主属性.判断_当前目标 != null)
        {
            //判断优先级
            if (data != Data_主属性.判断_当前目标 &&
                !(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 <
                Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
            {
                // The comparison is strict, so on a tie the current target is kept.
                return false;
            }
        }

        // A unit passing every check, or the current target itself, is accepted.
        return true;
    }

    //事件响应
    void 响应_事件响应(string type, EventObject obj)
    {
        //声音行为
        switch (obj.name)
        {
            //攻击
            case "ATTACK":
                //如果自己有目标游戏对象
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2)
                {

                    //音效输出-敲击障碍
                    if (Data_主属性.判断_当前目标.判断_障碍物 == true)
                    {
                        // The ATTACK frame event plays an obstacle or a flesh sound depending on
                        // the target, then gives it a 0.1 "受伤" status; it is skipped once the head
                        // is gone.
                        输出.输出_音效(音效_攻击障碍[Random.Range(0, 音效_攻击障碍.Count)]);
                    }
                    else
                    {
                        输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    }

                    //输出状态
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                }
                break;

            //死亡音效
            case "DEATH_SOUND":
                //音效输出-身体倒地
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                // Fall sound timed to the death clip.
                break;

            //死亡
            case "DEATH":
                //删除游戏对象
                Destroy(gameObject);
                // The unit is removed only when the death clip reaches this event, not when health
                // reaches zero.
                break;

            //行走
            case "WALK0":
                // The WALK events set 移动速率 to 0, 1 or 0.2, so steps follow the gait of the walk
                // clip.
                移动速率 = 0;
                break;
            case "WALK1":
                移动速率 = 1;
                break;
            case "WALK2":
                移动速率 = 0.2f;
                break;
        }
    }

    //状态-事件响应-伤害
    void 事件响应_伤害(object[] A)
    {
        //伤害类型
        int DamageType = (int)A[3];

        // A[3] must hold a boxed int, since the unboxing cast fails for any other type.
        switch (DamageType)
        {
            //攻击
            case 0:
                // Plain attacks make no sound here.
                break;

            //穿透
            case 1:

                //音效输出-铁桶
                if (Data_主属性.防具_当前值 > 0)
                {
                    //音效输出-铁桶
                    输出.输出_音效(音效_铁桶[Random.Range(0, 音效_铁桶.Count)]);
                }
                // Piercing hits clang while armour remains.
                break;

            //引爆
            case 2:

                //音效输出-铁桶
                if (Data_主属性.防具_当前值 > 0)
                {
                    //音效输出-铁桶
                    输出.输出_音效(音效_铁桶[Random.Range(0, 音效_铁桶.Count)]);
                }
                // Explosions clang while armour remains.
                break;

            //反馈
            case 3:

                //音效输出-铁桶
                if (Data_主属性.防具_当前值 > 0)
                {
                    //音效输出-铁桶
                    输出.输出_音效(音效_铁桶[Random.Range(0, 音效_铁桶.Count)]);
                }
                // Feedback damage clangs while armour remains.
                break;
        }//end switch
    }
}
