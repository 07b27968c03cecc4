/*
 * Drives one zombie unit through its life: each frame it checks health, runs a small state
 * machine, syncs the animation and sets draw order, while a repeating timer picks the nearest
 * enemy in its row as the target. Health thresholds strip body parts off in two steps and can drop
 * arm and head objects. Animation frame events carry out side effects: attack sounds, the area
 * stun spell, walking gait, the return from spell and removal on death. The state is a string in
 * Data_主属性 that this script and the frame events both write.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_超新星僵尸ai : MonoBehaviour
{
    #region 基础属性

    public Data_单位主属性 Data_主属性;
    [Header("本体部件")]
    public GameObject 掉落物_胳膊;
    public GameObject 掉落物_头部;

    #endregion

    #region 动画状态机

    /// <summary>
    /// Last state passed to FadeIn; the animation changes only when the shared state differs from
    /// it.
    /// </summary>
    public string 状态机_当前动画;

    #endregion

    #region 动画行动

    /// <summary>
    /// Gait multiplier for walking, set to 1 or 0.2 by the WALK1/WALK2 frame events and reset to 0
    /// whenever the previous state was not walk.
    /// </summary>
    public float 移动速率;

    #endregion


    #region 音效

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_施法 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();

    #endregion

    // Start is called before the first frame update
    void Start()
    {
        Mannger_游戏管理器 游戏管理器 = Mannger_游戏管理器.GetMannger;
        // The scan starts at the manager's shared offset, and each new unit pushes that offset
        // forward, wrapping to 0 past the upper limit. This staggers the units so their scans do
        // not all run on the same frame.
        InvokeRepeating("行动_目标集判断", 游戏管理器.检测_时间点, 游戏管理器.检测_时间间隔);
        游戏管理器.检测_时间点 += Time.deltaTime;
        if (游戏管理器.检测_时间点 > 游戏管理器.检测_时间上限) { 游戏管理器.检测_时间点 = 0; }
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        // Runs one update right away so the first animation and facing are set before the first
        // frame draws.
        Update();

    }

    // Update is called once per frame
    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    private void 行动_生命值检测()
    {
        // First threshold is halfway between the critical value and the maximum: max 1000,
        // critical 200 gives 800*0.5+200 = 600. The state check makes this run only once.
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
        {
            Slot 部件_小手 = Data_主属性.Data_Arm.armature.GetSlot("右手");
            部件_小手.displayIndex = 1;
            部件_小手.displayController = "death0";
            Data_主属性.生命值_临界状态 = 1;
            // Units created in endless mode drop no arm and play no limb sound here.
            if (!Data_主属性.无尽创建)
            {
                输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                Data_掉落物主属性 落物_胳膊 = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                落物_胳膊.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                落物_胳膊.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
                落物_胳膊.Y落点 = transform.position.y;
                落物_胳膊.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }

        // The factor 0 reduces the threshold to the critical value itself (200 in the example
        // above). This step hides the head, mouth and helmet slots.
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
        {
            Slot 部件_头部 = Data_主属性.Data_Arm.armature.GetSlot("头部");
            部件_头部.displayIndex = -1;
            部件_头部.displayController = "null";
            Slot 部件_嘴 = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            部件_嘴.displayIndex = -1;
            部件_嘴.displayController = "null";
            Slot 部件_头盔 = Data_主属性.Data_Arm.armature.GetSlot("头盔");
            部件_头盔.displayIndex = -1;
            部件_头盔.displayController = "null";

            Data_主属性.生命值_临界状态 = 2;
            // Unlike the arm step, this sound plays even for endless-mode units; only the dropped
            // head is skipped.
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 落物_头部 = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                落物_头部.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                落物_头部.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2f * Data_主属性.属性修正_尺寸);
                落物_头部.Y落点 = transform.position.y;
                落物_头部.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }

        if (Data_主属性.生命值_临界状态 == 2)
        {
            // Once headless, the unit loses 30 health per second, scaled by game speed, until it
            // dies.
            Data_主属性.生命值_当前值 -= 30 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        // Death is picked up here every frame once health reaches 0. State 3 is outside both
        // threshold checks, so they do not run again.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 3;
        }
    }

    private void 行动_层更新()
    {
        // Lower units draw in front: y = 1.5 gives order -150, y = -2 gives 200.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        // A negative facing mirrors the whole unit on x while keeping its size scale.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            // Animation names are the state plus "0", for example "walk" plays "walk0".
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 0.ToString(), -1, -1);
        }
        if (Data_主属性.状态机_状态 == "stand") { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f); }
        // Each state gets its own playback speed with ±20% random jitter, drawn again every frame.
        // Walk is divided by size, so larger units step more slowly.
        if (Data_主属性.状态机_状态 == "walk") { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * Random.Range(0.8f, 1.2f); }
        if (Data_主属性.状态机_状态 == "attack") { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f); }
        if (Data_主属性.状态机_状态 == "death") { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f); }
    }

    private void 行动_状态机()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            if (!判断_目标判断(Data_主属性.判断_当前目标)) { Data_主属性.判断_当前目标 = null; }
        }
        // The attack and move changes below test the state from before this frame, so a later
        // assignment overrides an earlier one; a standing unit with a target goes to attack even
        // if spell was just set.
        string 状态备份 = Data_主属性.状态机_状态;

        // The interval is reset only by the SPELL frame event, so this keeps setting spell each
        // frame until that event fires. Casting also needs health above the critical value.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.生命值_当前值 > Data_主属性.生命值_临界值) { Data_主属性.状态机_状态 = "spell"; }
        if (!Data_主属性.特征_无法攻击)
        {
            if (状态备份 == "stand" || 状态备份 == "walk")
            {
                状态改变_攻击();
            }
        }
        if (!Data_主属性.特征_无法移动)
        {
            if (状态备份 == "stand")
            {
                状态改变_移动();
            }
        }
        // Stops motion until a walk frame event sets the gait again.
        if (状态备份 != "walk") { 移动速率 = 0; }
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "walk":
                if (Data_主属性.特征_无法移动) { Data_主属性.状态机_状态 = "stand"; break; }
                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null) { Data_主属性.状态机_状态 = "stand"; break; }
                // Moves along the facing direction in world space at the combined speed, scaled by
                // the current gait.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
                break;
            case "attack":
                if (Data_主属性.特征_无法攻击) { Data_主属性.状态机_状态 = "stand"; break; }
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (Data_主属性.生命值_临界状态 < 2)
                    {
                        // Damage is applied every frame as per-second damage times deltaTime. Only
                        // a unit that still has its head (state below 2) bites.
                        输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战);
                        if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                        {
                            输出.输出_音效(音效_吞噬[Random.Range(0, 音效_吞噬.Count)]);
                        }
                    }
                }
                else { Data_主属性.状态机_状态 = "stand"; }
                break;
            case "death":
                break;
        }
    }

    #region 行动_目标集判断

    /// <summary>
    /// Called by InvokeRepeating, not Update. Each candidate that passes the check replaces the
    /// current one, and the check rejects anyone no closer than the current target, so after the
    /// loop the target is the nearest valid unit. Row 0 skips the scan.
    /// </summary>
    private void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 单位集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < 单位集.Count; i++)
            {
                if (单位集[i] != null)
                {
                    if (判断_目标判断(单位集[i])) { Data_主属性.判断_当前目标 = 单位集[i]; }
                }
            }
        }
    }

    #endregion

    #region 状态改变_攻击
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            Data_主属性.状态机_状态 = "attack";
        }
    }
    #endregion

    #region 状态改变_移动
    private void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }
    #endregion

    #region 判断_目标判断
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // Candidate must be alive, on another side, detectable, and of the ground, low or low-air
        // collision type.
        if (!(data.生命值_当前值 > 0)) { return false; }
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }
        if (data.特性_无法被单位检测) { return false; }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) { return false; }
        // Target must be ahead in the facing direction. Its thickness lets it overlap slightly
        // behind the unit's own x.
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (!(data.transform.position.x >= transform.position.x - data.判断_厚度))
            {
                return false;
            }
        }
        else
        {
            if (!(data.transform.position.x <= transform.position.x + data.判断_厚度))
            {
                return false;
            }
        }

        // Range is measured to the target's edge and scaled by size: range 1 at size 1.5 reaches
        // 1.5, so a target 2 away with thickness 0.6 (edge 1.4) passes.
        if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)) { return false; }
        if (data.判断_行 != Data_主属性.判断_行) { return false; }
        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                // A different candidate wins only when its edge is strictly closer than the
                // current target's, so ties keep the current target.
                if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
                {
                    return false;
                }
            }
            return true;
        }
        return true;
    }
    #endregion

    #region 响应_事件响应
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            // The frame event only adds a sound and a brief hurt status; the actual damage comes
            // from the attack state each frame.
            case "ATTACK":
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (Data_主属性.生命值_临界状态 < 2)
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
                }
                break;
            case "SPELL":
                输出.输出_音效(音效_施法[Random.Range(0, 音效_施法.Count)]);
                // Resets the interval that keeps the state machine choosing spell.
                Data_主属性.攻击_间隔 = 0;
                List<Data_单位主属性> 全体 = new List<Data_单位主属性>();
                // Gathers units from rows 1 to 6, skipping rows that return null.
                if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null) { 全体.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1)); }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null) { 全体.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2)); }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null) { 全体.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3)); }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null) { 全体.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4)); }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null) { 全体.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5)); }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null) { 全体.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6)); }
                Dictionary<string, int> 统计_单位标签 = new Dictionary<string, int>();
                int 最大单位翻倍层 = 0;
                string 最多单位标签 = "";
                for (int i = 0; i < 全体.Count; i++)
                {
                    if (全体[i] != null)
                    {
                        if (全体[i].判断_阵营 != Data_主属性.判断_阵营)
                        {
                            if (全体[i].生命值_当前值 > 0)
                            {
                                if (统计_单位标签.ContainsKey(全体[i].标签))
                                {
                                    // The compound assignment returns the new count. The strict
                                    // comparison means the first tag to reach the highest count
                                    // wins a tie: tags A, A, B give A with 2.
                                    int 单位翻倍层 = 统计_单位标签[全体[i].标签] += 1;
                                    if (单位翻倍层 > 最大单位翻倍层) { 最多单位标签 = 全体[i].标签; 最大单位翻倍层 = 单位翻倍层; }
                                }
                                else 
                                { 
                                    统计_单位标签.Add(全体[i].标签, 1);
                                    if (1 > 最大单位翻倍层) { 最多单位标签 = 全体[i].标签; 最大单位翻倍层 = 1; }
                                }
                            }
                        }
                    }
                }
                if(最多单位标签 != "")
                {
                    for (int i = 0; i < 全体.Count; i++)
                    {
                        // This pass matches only tag and boss flag and stuns each such unit for 5.
                        if (全体[i] != null && 全体[i].标签 == 最多单位标签 && !全体[i].判断_Boss)
                        {
                            输出.输出_状态(全体[i].gameObject, "超新星晕眩", 5);
                        }
                    }
                }
                break;
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                break;
            case "SPELL_END":
                // Ends the spell by going back to stand, so the next frame can choose attack or
                // walk.
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                // Removes the unit when the death animation reaches this event.
                Destroy(gameObject);
                break;
            case "WALK1":
                移动速率 = 1;
                break;
            case "WALK2":
                移动速率 = 0.2f;
                break;
        }
    }
    #endregion
}
