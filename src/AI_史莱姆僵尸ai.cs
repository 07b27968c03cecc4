/*
 * Runs one slime-zombie unit through a string-keyed state machine each frame, along with health
 * checks, animation playback and sprite sorting. A repeating timer scans units in the unit's own
 * row and keeps the nearest enemy that qualifies; each frame, a target that stops qualifying is
 * dropped. Death goes through a revive cycle: DragonBones frame events raise a critical counter,
 * start a revive countdown and then restore health, until the counter reaches 3 and the unit dies
 * for good and is destroyed. All shared state lives on Data_主属性, and the animation step compares
 * its 状态机_状态 with 状态机_当前动画 to start a new clip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;

public class AI_史莱姆僵尸ai : MonoBehaviour
{
    [Header("音效_类库")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    [Header("单位_类库")]
    public Data_单位主属性 Data_主属性;
    [Header("各动画编号")]
    public string 状态机_当前动画;
    /// <summary>
    /// Revive countdown, set to 6 by the "SW" frame event and reduced in scaled time by the state
    /// machine.
    /// </summary>
    public float 复活时间;
    /// <summary>
    /// Set by the "SW_END" frame event; "death_fh" waits for this flag and an expired countdown
    /// before reviving.
    /// </summary>
    public bool 死亡状态;

    void Start()
    {
        Mannger_游戏管理器 manager = Mannger_游戏管理器.GetMannger;
        // Each unit starts its scan at the manager's current offset and then advances that offset
        // by one frame, wrapping to 0 past the upper limit, so the scans of many units fall on
        // different frames.
        InvokeRepeating("行动_目标集判断", manager.检测_时间点, manager.检测_时间间隔);
        manager.检测_时间点 += Time.deltaTime;
        if (manager.检测_时间点 > manager.检测_时间上限) { manager.检测_时间点 = 0; }

        Data_主属性.状态机_状态 = "stand";
        // Frame events from the armature drive the attack sounds, the revive steps and the final
        // destroy.
        Data_主属性.Data_Arm.AddEventListener(DragonBones.EventObject.FRAME_EVENT, this.响应_事件响应);

        // Runs the per-frame steps once right away, so state, animation and sorting are applied
        // before the first Update.
        Update();
    }

    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    //基础
    private void 行动_生命值检测()
    {
        // Below 3 the unit enters the revivable death; at 3 or more it plays the final death.
        if (Data_主属性.生命值_当前值 <= 0 && Data_主属性.生命值_临界状态 < 3)
        {
            Data_主属性.状态机_状态 = "death_fh";
        }
        if (Data_主属性.生命值_当前值 <= 0 && Data_主属性.生命值_临界状态 >= 3)
        {
            // A displayIndex of -1 hides the head and mouth slots for the final death.
            Slot head = Data_主属性.Data_Arm.armature.GetSlot("头部");
            head.displayIndex = -1;
            Data_主属性.状态机_状态 = "death";
            head.displayController = "null";
            Slot mouth = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            mouth.displayIndex = -1;
            mouth.displayController = "null";
            // Setting the counter to 4 keeps it above the attack checks' limit of 3.
            Data_主属性.生命值_临界状态 = 4;
        }
    }
    private void 行动_层更新()
    {
        // The order is y × -100, truncated: y = 1.25 gives -125 and y = -0.5 gives 50, so lower
        // units draw in front.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    private void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        // The sign of the direction flips the sprite horizontally, and the size scales all axes.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)// 当动作状态发生改变时,播放一次动画
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int variant = 0;
            // The clip name is the state plus "0", so "walk" plays "walk0".
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + variant, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "fh")
        {
            // The speed is jittered by ±20% every frame, so units sharing a clip drift out of
            // step.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            // Walking speed is divided by size, so a size-2 unit plays its walk clip at half rate.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death" || Data_主属性.状态机_状态 == "death_fh")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }
    private void 行动_状态机()
    {
        //常驻-目标检测更新
        if (Data_主属性.判断_当前目标 != null && 判断_目标判断(Data_主属性.判断_当前目标) == false)//敌人存在并且不符合判断条件
        {
            Data_主属性.判断_当前目标 = null;
        }
        //攻击条件
        string type = Data_主属性.状态机_状态;
        // Both checks use the state read before either could change it; with a target, "stand"
        // goes to "attack", and without one it goes to "walk".
        if (Data_主属性.特征_无法攻击 == false)
        {
            if (type == "stand" || type == "walk")
            {
                状态改变_攻击();
            }
        }
        //移动条件
        if (Data_主属性.特征_无法移动 == false)
        {
            if (type == "stand")
            {
                状态改变_移动();
            }
        }
        //复活计时
        if (复活时间 > 0)
        {
            复活时间 -= Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }


        //动作状态
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "death_fh":
                // After reviving, health is full and "fh" plays until its "FH" event returns the
                // unit to "stand".
                if (死亡状态 && 复活时间 <= 0)
                {
                    Data_主属性.状态机_状态 = "fh";
                    Data_主属性.生命值_当前值 = Data_主属性.生命值_上限值;
                    死亡状态 = false;
                }
                break;
            case "walk":
                if (Data_主属性.特征_无法移动)//无法移动
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                // A unit that can't attack stops walking once it has a target, instead of walking
                // past it.
                if (Data_主属性.特征_无法攻击)
                {
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        Data_主属性.状态机_状态 = "stand";
                        break;
                    }
                }
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
                break;
            case "attack":
                if (Data_主属性.特征_无法攻击)//无法攻击
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (Data_主属性.生命值_临界状态 < 3)
                    {
                        // Damage is applied every frame and scaled by deltaTime, so 攻击_伤害值 is
                        // damage per second at unit speeds.
                        输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
                        if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                        {
                            // The swallow sound plays once the target's health is at or below zero
                            // after this frame's hit.
                            输出.输出_音效(音效_吞噬[UnityEngine.Random.Range(0, 音效_吞噬.Count)]);
                        }
                    }
                }
                else
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "death":
                break;
        }
    }
    private void 行动_目标集判断()
    {
        // Row 0 disables scanning.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    if (判断_目标判断(list[i]) == true)
                    {
                        // A candidate only passes the check if it is strictly closer than the
                        // current target, so after the loop the target is the nearest valid unit.
                        Data_主属性.判断_当前目标 = list[i];
                    }
                }
            }
        }
    }
    //攻击条件
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            Data_主属性.状态机_状态 = "attack";
        }
    }
    //移动条件
    private void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }

    //目标判断
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        {//目标是否符合判断条件:生命大于0,与当前单位是敌对阵营,单位不能是无法被检测的,碰撞类型为常规、低矮或低空.
            if (data.生命值_当前值 <= 0) { return false; }
            if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }
            if (data.特性_无法被单位检测) { return false; }
            if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) { return false; }
        }
        {//目标范围是否包含自身:当单位作为玩家攻击方向向右时要判断右侧的单位,反之亦然
            // Facing right, a target at x ≥ own x minus its thickness counts; at x = 5 with
            // thickness 0.3, anything from 4.7 on passes.
            if (Data_主属性.判断_当前方向 > 0)
            {
                if (!(data.transform.position.x >= transform.position.x - data.判断_厚度)) { return false; }
            }
            else
            {
                if (!(data.transform.position.x <= transform.position.x + data.判断_厚度)) { return false; }
            }
        }
        {//目标是否包含在攻击范围内,距离需要参考到目标的厚度.
            // Measured to the target's edge: a centre distance of 2.5 with thickness 0.5 gives 2,
            // which passes for range 1 at size 2.
            if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)) { return false; }
        }
        {//目标是否与自己同行
            if (data.判断_行 != Data_主属性.判断_行) { return false; }
        }
        {//当前目标是否为空,如果不为空则检测其距离,判断谁找出来优先级高
            if (Data_主属性.判断_当前目标 != null)
            {
                // Because the comparison is strict, a tie keeps the current target.
                if (data != Data_主属性.判断_当前目标 && !(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度)) { return false; }
            }
        }
        { return true; }
    }
    //事件响应-伤害
    private void 事件响应_伤害(object[] A)
    {
        // Index 2 holds the damage attribute type; fire applies the burning status for 2.
        if ((int)A[2] == (int)伤害_属性类型.火焰)
        {
            输出.输出_状态(this.gameObject, "史莱姆点燃", 2);
        }
        // Dying while burning sets the counter to 3, so the health check picks the final death
        // instead of a revive.
        if (Data_主属性.生命值_当前值 <= 0 && Data_主属性.状态_史莱姆点燃 > 0)
        {
            Data_主属性.生命值_临界状态 = 3;
        }
    }
    //事件相应-动画
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // This frame event only plays sounds and flashes the hurt status; the damage
                // itself comes from the per-frame attack state.
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 3)
                {
                    if (Data_主属性.判断_当前目标.判断_障碍物)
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
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[UnityEngine.Random.Range(0, 音效_倒地.Count)]);
                break;
            case "SW":
                // Each revivable death raises the counter and shows the head image with that
                // index, so the first death shows image 1.
                复活时间 = 6;
                Data_主属性.生命值_临界状态 += 1;
                Slot head = Data_主属性.Data_Arm.armature.GetSlot("头部");
                head.displayIndex = Data_主属性.生命值_临界状态;
                head.displayController = "null";

                break;
            case "SW_END":
                死亡状态 = true;
                break;
            case "FH":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                // The final death clip removes the unit when it reaches this event.
                Destroy(this.gameObject);
                break;
        }
    }

}
