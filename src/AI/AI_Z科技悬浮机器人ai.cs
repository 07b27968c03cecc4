/*
 * Drives one hovering enemy unit through a string-keyed state machine (stand, walk, run, attack,
 * attack_run, death) kept on its Data_单位主属性 record. A repeating scan picks the nearest valid enemy
 * in its row that lies ahead of it. Each frame, Update checks health, advances the state machine,
 * syncs the DragonBones animation and sets the draw order, in that order. Hits, removal and the
 * return to stand come only from animation frame events, so combat timing follows the clips.
 * Health passes through staged thresholds that swap the body sprite, spawn two debris objects and
 * then drain the unit to zero.
 */
using DragonBones;
using System;
using System.Collections.Generic;
using UnityEngine;


public class AI_Z科技悬浮机器人ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    /// <summary>
    /// Clips are picked with Random.Range(0, Count), so each list needs at least one clip wherever
    /// it is played.
    /// </summary>
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();
    public List<AudioClip> 音效_铁桶 = new List<AudioClip>();

    public GameObject 掉落物_碎片1;
    public GameObject 掉落物_碎片2;

    // Start is called before the first frame update
    void Start()
    {
        // Each new unit schedules its first scan at the manager's shared offset, then pushes that
        // offset forward by one frame's time and wraps it to 0 past 检测_时间上限, so units created in
        // sequence scan at staggered moments.
        Mannger_游戏管理器 游戏管理器 = Mannger_游戏管理器.GetMannger;
        InvokeRepeating("行动_目标集判断", 游戏管理器.检测_时间点, 游戏管理器.检测_时间间隔);
        游戏管理器.检测_时间点 += Time.deltaTime;
        if (游戏管理器.检测_时间点 > 游戏管理器.检测_时间上限)
        {
            游戏管理器.检测_时间点 = 0;
        }

        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        // Calling Update once here applies the initial state, animation and sorting order before
        // the first rendered frame.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // Health is checked first, so a death state set there is what the state machine and
        // animation see in the same frame.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }


    //-----------------------------------------


    private void 行动_生命值检测()
    {
        // The first threshold is halfway between 临界值 and 上限值: with 上限 100 and 临界 20 it is
        // (100-20)*0.5+20 = 60. Crossing it swaps the body slot to display 1 and moves the unit to
        // stage 1.
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }
        // The 0f multiplier makes the second threshold equal to 临界值 itself, which is 20 in the
        // example above.
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0f + Data_主属性.生命值_临界值)
        {
            // Units flagged 无尽创建 skip the death sound and debris but still enter death.
            if (!Data_主属性.无尽创建)
            {
                输出.输出_音效(音效_死亡[UnityEngine.Random.Range(0, 音效_死亡.Count)]);
                GameObject 碎片1_Spawn = Instantiate(掉落物_碎片1, transform.position, Quaternion.identity);
                Data_掉落物主属性 碎片1_Data = 碎片1_Spawn.GetComponent<Data_掉落物主属性>();
                // Debris copies the unit's facing and size and starts above the ground line Y落点,
                // at 1 and 1.4 size units over 判断_高度.
                碎片1_Data.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                碎片1_Data.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 1f * Data_主属性.属性修正_尺寸);
                碎片1_Data.Y落点 = transform.position.y;
                碎片1_Data.尺寸 = Data_主属性.属性修正_尺寸;
                GameObject 碎片2_Spawn = Instantiate(掉落物_碎片2, transform.position, Quaternion.identity);
                Data_掉落物主属性 碎片2_Data = 碎片2_Spawn.GetComponent<Data_掉落物主属性>();
                碎片2_Data.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                碎片2_Data.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 1.4f * Data_主属性.属性修正_尺寸);
                碎片2_Data.Y落点 = transform.position.y;
                碎片2_Data.尺寸 = Data_主属性.属性修正_尺寸;
            }
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 2;
        }
        // Stage 2 drains health at 30 per second, scaled by game speed, until it reaches zero.
        if (Data_主属性.生命值_临界状态 == 2)
        {
            Data_主属性.生命值_当前值 -= 30f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        // Any route to zero or below, including damage that skips the earlier stages, ends in
        // stage 3 with the death state.
        if (Data_主属性.生命值_当前值 <= 0f)
        {
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 3;
        }
    }



    private void 行动_层更新()
    {
        // A higher y draws further back: y = 1.5 gives order -150 and y = -2 gives 200.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // A clip fades in only when the state string changes. The clip name is the state with the
        // digit 0 appended, so attack plays attack0.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 随机 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 随机, -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        // The playback speed gets a fresh random 0.8–1.2 factor every frame. Walk and run divide
        // by 尺寸, so larger units step more slowly.
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk" || Data_主属性.状态机_状态 == "run")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "attack_run")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        
    }

    private void 行动_状态机()
    {
        // A target that no longer passes the checks (it died, left range or is now behind) is
        // dropped before any transition.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        string 状态 = Data_主属性.状态机_状态;
        // A running unit may enter attack_run even when 特征_无法攻击 is set; other states need the flag
        // clear. The state read before these calls decides both checks.
        if (!Data_主属性.特征_无法攻击 || 状态 == "run")
        {
            if (状态 == "stand" || 状态 == "walk" || 状态 == "run") { 状态改变_攻击(); }
        }
        if (!Data_主属性.特征_无法移动 && 状态 == "stand")
        {
            状态改变_移动();
        }
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "walk":
                // While walking, 攻击_间隔 charges toward 攻击_间隔上限. With no target and a full charge,
                // the unit switches to run.
                if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
                {
                    Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
                }
                if (Data_主属性.判断_当前目标 == null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                {
                    Data_主属性.状态机_状态 = "run";
                }
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                break;
            case "run":
                // A combined speed of zero or less stops the run and empties the charge.
                if (Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 <= 0)
				{
                    Data_主属性.状态机_状态 = "stand";
                    Data_主属性.攻击_间隔 = 0;
                }
                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                // Run moves at five times the walk speed.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 5 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                break;
            // attack_run has no case here; it ends only when the ATTACK_END frame event sets
            // stand.
            case "attack":
                if (Data_主属性.特征_无法攻击) { Data_主属性.状态机_状态 = "stand"; break; }
                break;
            case "death":
                break;
        }
    }

    private void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0) 
		{
            List<Data_单位主属性> 列表 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int a = 0; a < 列表.Count; ++a)
            {
                if (列表[a] != null) 
				{
                    // Each accepted unit must be strictly nearer than the current target, which is
                    // updated inside the loop. After the pass the target is the nearest valid
                    // unit, and on a tie the earlier entry is kept.
                    if (判断_目标判断(列表[a])) { Data_主属性.判断_当前目标 = 列表[a]; }
                }
            }
        }
    }


    //-----------------------------------------


    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            // From run the unit switches to attack_run; from stand or walk it switches to attack.
            // Clearing 状态机_当前动画 forces 行动_动画更新 to fade the new clip in.
            if(Data_主属性.状态机_状态 == "run")
			{
                if (Data_主属性.状态机_状态 != "attack_run") 
				{
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "attack_run";
                }
            }
            else
			{
                if (Data_主属性.状态机_状态 != "attack")
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "attack";
                }
            }
        }
    }

    private void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null) { Data_主属性.状态机_状态 = "walk"; }
    }


    //-----------------------------------------

    public string 状态机_当前动画;

    private void 事件响应_伤害(object[] A)
    {
        // Element 3 of the argument array is read as the ammo type. Each of the three handled
        // types plays a random 音效_铁桶 clip; other types play nothing.
        伤害_弹药类型 行 = (伤害_弹药类型)A[3];
        switch (行)
        {
            case 伤害_弹药类型.常规近战:
                输出.输出_音效(音效_铁桶[UnityEngine.Random.Range(0, 音效_铁桶.Count)]);
                break;
            case 伤害_弹药类型.直线弹药:
                输出.输出_音效(音效_铁桶[UnityEngine.Random.Range(0, 音效_铁桶.Count)]);
                break;
            case 伤害_弹药类型.范围伤害:
                输出.输出_音效(音效_铁桶[UnityEngine.Random.Range(0, 音效_铁桶.Count)]);
                break;
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0) { return false; }
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }
        if (data.特性_无法被单位检测) { return false; }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空) { return false; }
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x) { return false; }
        }
        else
        {
            if (data.transform.position.x > transform.position.x) { return false; }
        }
        // Reach is measured to the target's edge. With 攻击_范围 2 and 尺寸 1.5 the reach is 3, so a
        // unit 3.4 away with 厚度 0.5 (edge at 2.9) passes.
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸) { return false; }
        if (data.判断_行 != Data_主属性.判断_行) { return false; }
        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度) { return false; }
            }
        }
        return true;
    }


    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // A hit lands only if there is a target and health is below stage 2. Landing it
                // resets the attack charge to 0.
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2)
                {
                    Data_主属性.攻击_间隔 = 0;
                    输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.常规近战, false);
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                }
                break;
            case "ATTACK_RUN":
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2)
                {
                    Data_主属性.攻击_间隔 = 0;
                    // The attack_run hit deals double damage.
                    输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值 * 2, 伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.常规近战, false);
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                }
                break;
            case "DEATH":
                // The unit is removed when the death clip fires DEATH, not at the moment health
                // reaches zero.
                Destroy(this.gameObject);
                break;
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";
                break;
        }
    }
}
