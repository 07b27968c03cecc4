/*
 * Drives a melee zombie over the shared Data_主属性 record. Update runs the health banding, the state
 * machine, the animation sync and the sort order, in that order. A repeating timer started in
 * Start picks a target in the unit's row. The state machine writes stand, walk, attack or ts into
 * 状态机_状态, and 行动_动画更新 cross-fades the DragonBones armature whenever that string changes. Frame
 * events from the animations feed back into the logic: they set the walking pace, play hit sounds,
 * do the devour heal, return to stand after devouring and destroy the unit on death.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

public class AI_胖墩僵尸ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_治疗 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public GameObject 掉落物_头部;
    public GameObject 特效_治疗;
    /// <summary>
    /// Name of the last animation passed to FadeIn; comparing it with 状态机_状态 is what triggers a
    /// cross-fade.
    /// </summary>
    public string 状态机_当前动画;
    /// <summary>
    /// Walking pace factor. The WALK1/WALK2 frame events set it, and the state machine zeroes it
    /// whenever the unit is not walking.
    /// </summary>
    public float 移动速率;
    private void Start()
    {
        Mannger_游戏管理器 mannger = Mannger_游戏管理器.GetMannger;
        // Each unit reads the manager's shared start offset and then advances it by one frame,
        // wrapping to 0 past 检测_时间上限. This staggers the target scans of units spawned together
        // instead of running them all on the same frame.
        base.InvokeRepeating("行动_目标集判断", mannger.检测_时间点, mannger.检测_时间间隔);
        mannger.检测_时间点 += Time.deltaTime;
        if (mannger.检测_时间点 > mannger.检测_时间上限)
        {
            mannger.检测_时间点 = 0f;
        }
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", new ListenerDelegate<EventObject>(响应_事件响应));
        // Runs one Update pass immediately so scale, animation and sort order are already set
        // before the first rendered frame.
        Update();
    }
    private void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    private void 行动_生命值检测()
    {
        // Health between the critical value and the maximum is split into thirds, and each third
        // selects a head image. For example, with maximum 1000 and critical value 100, health
        // above 694 is band 0, from 694 down to 397 is band 1, and from 397 down to 100 is band 2.
        // The != checks keep each slot change from repeating every frame.
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 0;
            Data_主属性.生命值_临界状态 = 0;
        }
        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }
        if (Data_主属性.生命值_临界状态 != 2 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 2;
            Data_主属性.生命值_临界状态 = 2;
        }
        // The multiplier 0 reduces the test to health at or below the critical value. The unit
        // then enters state 3, which blocks the band checks guarded by < 3. It hides the head and
        // mouth, plays a limb sound and, unless the unit is 无尽创建, drops a head item scaled and
        // mirrored like the body.
        if (Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = -1;
            DragonBones.Slot 嘴 = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            嘴.displayIndex = -1;
            嘴.displayController = "null";
            Data_主属性.生命值_临界状态 = 3;
            输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 头部 = UnityEngine.Object.Instantiate(掉落物_头部, base.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                头部.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                头部.图像.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度 + 2.2f * Data_主属性.属性修正_尺寸);
                头部.Y落点 = base.transform.position.y;
                头部.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        if (Data_主属性.生命值_临界状态 == 3)
        {
            // Once headless, the unit loses 60 health per second, scaled by game speed, until it
            // dies.
            Data_主属性.生命值_当前值 -= 60f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        if (Data_主属性.生命值_当前值 <= 0f)
        {
            // State 4 stops the headless branch above from firing again. The death animation's
            // DEATH event then destroys the object.
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 4;
        }
    }
    private void 行动_层更新()
    {
        // Units lower on screen sort in front; for example, y = 2.5 gives order -250 and y = -1
        // gives 100.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(base.transform.position.y * -100f);
    }
    private void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 变体 = 0;
            // The variant index is appended to the state name, so the clip played is for example
            // "walk0" or "attack0".
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 变体, -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            // Each branch scales playback by the global, per-action and game speeds and adds a
            // fresh random 0.8–1.2 jitter every frame.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            // Dividing by size makes a larger unit step more slowly, in step with its larger
            // stride.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "ts")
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
        // A target that died, changed row or left range is dropped here, so the transitions below
        // see null and fall back to walking.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }
        // The transitions test this snapshot, not the live field. A unit that switches to attack
        // this frame still gets no walk change from the stand check, because 状态改变_移动 only acts
        // without a target.
        string 状态机_状态 = Data_主属性.状态机_状态;
        if (!Data_主属性.特征_无法攻击)
        {
            if (状态机_状态 == "stand" || 状态机_状态 == "walk")
            {
                状态改变_攻击();
            }
        }
        if (!Data_主属性.特征_无法移动 && 状态机_状态 == "stand")
        {
            状态改变_移动();
        }
        if (状态机_状态 != "walk")
        {
            移动速率 = 0f;
        }
        string 状态机_状态2 = Data_主属性.状态机_状态;
        if (状态机_状态2 != "stand")
        {
            if (状态机_状态2 != "walk")
            {
                if (状态机_状态2 != "attack")
                {
                    return;
                }
            }
            else
            {
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }
                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }
                // The pace factor comes from the walk animation's frame events, so the speed
                // surges and slows within each step cycle.
                base.transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0f) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                return;
            }
            if (Data_主属性.特征_无法攻击)
            {
                Data_主属性.状态机_状态 = "stand";
                return;
            }
            if (Data_主属性.判断_当前目标 != null)
            {
                if (Data_主属性.生命值_临界状态 < 3)
                {
                    // A small target (体型 ≤ 1) whose health is at most 500 above its own critical
                    // value is devoured instead of bitten; the ts animation's TS event finishes
                    // the devour.
                    if (Data_主属性.判断_当前目标.判断_体型 <= 1 && Data_主属性.判断_当前目标.生命值_当前值 <= 500f + Data_主属性.判断_当前目标.生命值_临界值)
                    {
                        Data_主属性.状态机_状态 = "ts";
                        return;
                    }
                    // Bite damage is continuous: 攻击_伤害值 is a per-second rate multiplied by the
                    // frame time, the game speed and the modifiers.
                    输出.输出_伤害(base.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
                    if (Data_主属性.判断_当前目标.生命值_当前值 <= 0f)
                    {
                        // The devour sound plays when a bite brings the target's health to zero.
                        输出.输出_音效(音效_吞噬[UnityEngine.Random.Range(0, 音效_吞噬.Count)]);
                        return;
                    }
                }
            }
            else
            {
                Data_主属性.状态机_状态 = "stand";
            }
        }
    }
    private void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            // 判断_目标判断 rejects any candidate that is not strictly nearer than the current target,
            // so the scan ends on the nearest one; of equally near candidates, the earlier one
            // stays.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && 判断_目标判断(list[i]))
                {
                    Data_主属性.判断_当前目标 = list[i];
                }
            }
        }
    }
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            Data_主属性.状态机_状态 = "attack";
        }
    }
    private void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 > 0f)
        {
            if (Data_主属性.判断_阵营 != data.判断_阵营)
            {
                if (!data.特性_无法被单位检测)
                {
                    if (data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.低空)
                    {
                        // The target must be on the facing side, with its thickness as tolerance:
                        // when facing left (≤ 0), its x must be at most this x plus its thickness.
                        // It must also be within attack range times size after subtracting its
                        // thickness, and in the same row. If another target is held, the candidate
                        // must be strictly closer.
                        if (((Data_主属性.判断_当前方向 <= 0f) ? (data.transform.position.x <= base.transform.position.x + data.判断_厚度) : (data.transform.position.x >= base.transform.position.x - data.判断_厚度)) && Vector2.Distance(base.transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 && data.判断_行 == Data_主属性.判断_行 && (!(Data_主属性.判断_当前目标 != null) || !(data != Data_主属性.判断_当前目标) || !(Vector2.Distance(base.transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(base.transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度)))
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }
        return false;
    }
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // The ATTACK event only plays the hit sound and puts the 0.1 "受伤" status on the
                // target; the damage itself is applied every frame in 行动_状态机.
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
            case "TS":
                // The devour conditions are checked again because the target may have healed or
                // changed while the ts animation played.
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 3 && Data_主属性.判断_当前目标.判断_体型 <= 1 && Data_主属性.判断_当前目标.生命值_当前值 <= 500f + Data_主属性.判断_当前目标.生命值_临界值)
                {
                    if (Data_主属性.判断_当前目标.标签 == "宅宅萝卜")
                    {
                        // The growth happens once per unit. For example, maximum health 1000
                        // becomes 1500 and size 1 becomes 1.25; later 宅宅萝卜 targets only refill
                        // health.
                        if (Data_主属性.状态_吃了宅宅萝卜 <= 0f)
                        {
                            Data_主属性.生命值_上限值 *= 1.5f;
                            Data_主属性.属性修正_尺寸 *= 1.25f;
                            Data_主属性.状态_吃了宅宅萝卜 = 1f;
                        }
                        Data_主属性.生命值_当前值 = Data_主属性.生命值_上限值;
                    }
                    else
                    {
                        Data_主属性.生命值_当前值 += 600f;
                    }
                    UnityEngine.Object.Destroy(Data_主属性.判断_当前目标.gameObject);
                    输出.输出_音效(音效_吞噬[UnityEngine.Random.Range(0, 音效_吞噬.Count)]);
                    输出.输出_音效(音效_治疗[UnityEngine.Random.Range(0, 音效_治疗.Count)]);
                    // A 600 heal can go past the maximum, so health is clamped after the target is
                    // removed.
                    if (Data_主属性.生命值_当前值 > Data_主属性.生命值_上限值)
                    {
                        Data_主属性.生命值_当前值 = Data_主属性.生命值_上限值;
                    }
                    UnityEngine.Object.Instantiate(特效_治疗, base.transform.position + new Vector3(0f, Data_主属性.判断_高度), Quaternion.identity);
                }
                break;
            case "DEATH":
                UnityEngine.Object.Destroy(base.gameObject);
                break;
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[UnityEngine.Random.Range(0, 音效_倒地.Count)]);
                break;
            case "TS_END":
                // Clearing the cached name makes the next animation update see a change and fade
                // in the stand clip.
                状态机_当前动画 = "";
                Data_主属性.状态机_状态 = "stand";
                break;
            case "WALK1":
                // WALK1 and WALK2 come from the walk animation, giving a full-speed push phase and
                // a 0.2 slow phase.
                移动速率 = 1;
                break;
            case "WALK2":
                移动速率 = 0.2f;
                break;
        }
    }
}
