/*
 * Drives one large melee enemy unit as a frame-by-frame state machine over the shared Data_单位主属性
 * record, cycling through "stand", "walk", "attack" and "death". A staggered InvokeRepeating scan
 * picks the nearest valid enemy in the same row. Each Update then runs the health stages, the
 * state choices, the animation and the draw order, in that order. DragonBones frame events carry
 * the rest: they deal hits, set the walk speed, play footsteps, and end attacks or destroy the
 * object. A damaged head changes sprite by health band; once it falls off, the unit stops
 * attacking and bleeds out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;
using System;

public class AI_深海巨尸ai : MonoBehaviour
{
    [Header("---对象---")]
    public Data_单位主属性 Data_主属性;

    [Header("---物体---")]
    public GameObject 物体_子弹;
    public GameObject 掉落物_头部;

    [Header("---显示---")]
    public string 状态机_当前动画;
    public float 移动速率;

    [Header("---音效---")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_咆哮 = new List<AudioClip>();
    public List<AudioClip> 音效_碾碎 = new List<AudioClip>();
    public List<AudioClip> 音效_水花 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_脚步 = new List<AudioClip>();

    /// <summary>
    /// Each new unit starts its target scan at the manager's current offset, then pushes that
    /// offset by one frame time and wraps it past the upper limit. With deltaTime 0.02 and a limit
    /// of 0.1, successive spawns start at 0, 0.02, 0.04 and so on, which spreads scans across
    /// frames.
    /// </summary>
    private void Start()
    {
        var NEW管理器 = Mannger_游戏管理器.GetMannger;
        InvokeRepeating("行动_目标集判断", NEW管理器.检测_时间点, NEW管理器.检测_时间间隔);
        NEW管理器.检测_时间点 += Time.deltaTime;
        if (NEW管理器.检测_时间点 > NEW管理器.检测_时间上限)
        {
            NEW管理器.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        // ATTACK, ATTACK_END, B, DEATH_SOUND, DEATH and WALK0/1/2 frame events reach 响应_事件响应
        // through this listener.
        Data_主属性.Data_Arm.AddEventListener("frameEvent", this.响应_事件响应);
        // Calling Update directly applies the health check, state, animation and sorting order on
        // the spawn frame, before Unity's first Update.
        Update();
        // 调用更新
    }
    private void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    /// <summary>
    /// Splits the band above 生命值_临界值 into thirds and picks the head sprite from that. With an upper
    /// limit of 1000 and a critical value of 100: above 694 is index 0, 397–694 is 1, 100–397 is 2,
    /// and at 100 or below the head is dropped (stage 3). Each branch fires only when the stage
    /// changes.
    /// </summary>
    private void 行动_生命值检测()
    {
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
        // The multiply by 0 makes this threshold just the critical value itself. Reaching it hides
        // the head and mouth, plays a dismember sound, and spawns a detached head unless the unit
        // came from endless creation. 音效_断肢 needs at least one clip for the random index.
        if (Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = -1;
            Slot NEW_Slot = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            NEW_Slot.displayIndex = -1;
            NEW_Slot.displayController = "null";
            Data_主属性.生命值_临界状态 = 3;
            输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 头部 = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                头部.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                // The head is placed 0.75 size units forward and 3.4 size units up, so it lines up
                // with the scaled body. Y落点 records the ground line it falls to.
                头部.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸 * 0.75f, Data_主属性.判断_高度 + 3.4f * Data_主属性.属性修正_尺寸);
                头部.Y落点 = transform.position.y;
                头部.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        // A headless unit loses 60 health per second, scaled by game speed, until the check below
        // marks it dead.
        if(Data_主属性.生命值_临界状态 == 3)
        {
            Data_主属性.生命值_当前值 -= 60 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        if (Data_主属性.生命值_当前值 <= 0)
        {
            // This runs every frame that health is at or below zero. Stage 4 blocks every head
            // branch above.
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 4;
        }
    }
    private void 行动_层更新()
    {

        // Negating y makes lower units draw in front. For example, y = 2.35 gives order -235, and
        // y = -1 gives 100.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);
    }
    private void 行动_动画更新()
    {
        // Facing follows the intended travel direction each frame. A negative x scale mirrors the
        // whole body.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);

        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // Animations are named by state plus "0", for example "attack0". A fade-in starts only
        // when the state differs from the cached name.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 0, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        // Playback speed is re-rolled by ±20% every frame, so units of the same kind drift out of
        // step. Walk speed is divided by size, so a unit of size 2 steps at half rate to match its
        // longer stride.
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }
    /// <summary>
    /// A target that no longer passes 判断_目标判断 is dropped first, so the decisions below see only a
    /// valid target.
    /// </summary>
    private void 行动_状态机() 
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        // The frame-start state is captured, so that the attack and move decisions both read it.
        // They cannot both fire: attack needs a target and walk needs none.
        string 状态机_特殊状态 = Data_主属性.状态机_状态;
        if (!Data_主属性.特征_无法攻击)
        {
            if (状态机_特殊状态 == "stand" || 状态机_特殊状态 == "walk")
            {
                状态改变_攻击();
            }
        }
        if (!Data_主属性.特征_无法移动)
        {
            if (状态机_特殊状态 == "stand")
            {
                状态改变_移动();
            }
        }
        // Walk speed comes only from WALK frame events. It is cleared in any other state, so a
        // later walk starts still until its first WALK event.
        if(状态机_特殊状态 != "walk")
        {
            this.移动速率 = 0;
        }


        switch (Data_主属性.状态机_状态)
        {

            case "stand":
                break;
            case "walk":
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                // A unit that cannot attack halts once it has a target, instead of walking through
                // it.
                if (Data_主属性.特征_无法攻击)
                {
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        Data_主属性.状态机_状态 = "stand";
                        break;
                    }
                }
                // Distance per frame is the facing sign times base speed, times the event-driven
                // rate (0, 0.5 or 1), times the speed modifiers, deltaTime and game speed, in
                // world space.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * this.移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
                break;
            case "attack":
                if (Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "death":
                break;
        }
    }
    /// <summary>
    /// Row 0 skips the scan. Each candidate that passes must be nearer than the current target.
    /// That target is updated as the loop goes, so the loop ends on the nearest valid unit.
    /// </summary>
    private void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> NEW_单位对象 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

            for (int A = 0; A < NEW_单位对象.Count; A++)
            {
                if (NEW_单位对象[A] != null)
                {
                    if (判断_目标判断(NEW_单位对象[A]))
                    {
                        Data_主属性.判断_当前目标 = NEW_单位对象[A];
                    }
                }
            }
        }
    }
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            if (Data_主属性.状态机_状态 != "attack")
            {
                // Clearing the cached animation name makes the next animation update fade in
                // "attack0". The roar plays once, on entering attack, and needs at least one clip.
                状态机_当前动画 = "";
                Data_主属性.状态机_状态 = "attack";
                输出.输出_音效(音效_咆哮[UnityEngine.Random.Range(0, 音效_咆哮.Count)]);
            }
        }
    }
    private void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }

    /// <summary>
    /// Accepts a unit that is alive, on another side, detectable, of a ground, low, prone or
    /// low-air collision type, in front, in range and in the same row.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if(data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if(data.特性_无法被单位检测)
        {
            return false;
        }
        if(data.判断_碰撞类型 != 单位_碰撞类型.地面  && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地
            && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        // Facing right, a target counts as in front when its x is at least this x minus its
        // thickness, so one overlapping slightly behind still counts.
        if(Data_主属性.判断_当前方向 > 0)
        {
            if (!(data.transform.position.x >= this.transform.position.x - data.判断_厚度))
            {
                return false;
            }
        }
        else
        {
            if (!(data.transform.position.x <= this.transform.position.x + data.判断_厚度))
            {
                return false;
            }
        }
        // Range is measured to the target's edge. For example, with range 2 and size 1.5 the reach
        // is 3, and a target 3.4 away with thickness 0.5 scores 2.9, which passes.
        if (!(Vector2.Distance(this.transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))
        {
            return false;
        }

        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }

        // Another unit replaces the current target only when its edge distance is strictly
        // smaller, so ties keep the current target.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                if (!(Vector2.Distance(this.transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(this.transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
                {
                    return false;
                }
            }
        }

        return true;
    }
    /// <summary>
    /// Splash filter around the current target: it excludes that target and requires occupying a
    /// grid cell. Reach is half the attack range, measured from the target, not from this unit. The
    /// caller must ensure 判断_当前目标 is non-null.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {

        if (data.生命值_当前值 <= 0)
        {
            return false;
        }

        if (data == Data_主属性.判断_当前目标)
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
        if (data.判断_占据格子 == false)
        {
            return false;
        }

        if(data.判断_碰撞类型 != 单位_碰撞类型.地面  && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地
            && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }

        if (!(Vector2.Distance(Data_主属性.判断_当前目标.transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围 * 0.5f * Data_主属性.属性修正_尺寸))
        {
            return false;
        }

        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }

        return true;
    }
    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            default: break;
            case "ATTACK":
                {
                    // Hits land only while the head is attached (stage below 3).
                    if(Data_主属性.生命值_临界状态 < 3)
                    {
                        if (Data_主属性.判断_在水中)
                        {
                            // In water, an extra forward projectile spawns 1 unit ahead. It
                            // carries 20% of the scaled damage, speed 9 and lifetime 1, on this
                            // unit's side and row.
                            Data_子弹主属性 子弹 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                            子弹.判断_阵营 = Data_主属性.判断_阵营;
                            子弹.攻击_伤害值 = Data_主属性.攻击_伤害值 * 0.2f * Data_主属性.属性修正_伤害值;
                            子弹.判断_行 = this.Data_主属性.判断_行;
                            子弹.生命值_上限值 = 1;
                            子弹.生命值_当前值 = 1;
                            子弹.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
                            子弹.移动_移动速度 = 18 * 0.5f;
                            子弹.判断_高度 = 0;
                            子弹.生命周期 = 1;
                            子弹.碰撞_碰撞箱上位置 = 子弹.transform.position.x;
                            子弹.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                            输出.输出_音效(音效_水花[UnityEngine.Random.Range(0, 音效_水花.Count)]);
                            GameObject NEW_GameObject = Mannger_游戏管理器.GetMannger.特效_水花;
                            if (NEW_GameObject != null)
                            {
                                GameObject NEW_EFF = Instantiate(NEW_GameObject, transform.position + new Vector3(1.5f * Data_主属性.判断_当前方向, -0.25f, 0), Quaternion.identity);
                                NEW_EFF.transform.localScale = new Vector2(1 * Data_主属性.属性修正_尺寸, 1 * Data_主属性.属性修正_尺寸);
                            }
                        }
                        else
                        {
                            Mannger_镜头管理器.GetMannger.震动(0.2f);
                            输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                        }

                        // A main target that occupies a grid cell and isn't crush-immune has its
                        // health set to 0 and is reported as area damage. Any other main target
                        // takes normal melee damage.
                        if (Data_主属性.判断_当前目标 != null)
                        {
                            if (Data_主属性.判断_当前目标.判断_占据格子 && !Data_主属性.判断_当前目标.特性_免疫碾压秒杀)
                            {
                                Data_主属性.判断_当前目标.生命值_当前值 = 0;
                                输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);
                                输出.输出_音效(音效_碾碎[UnityEngine.Random.Range(0, 音效_碾碎.Count)]);
                            }
                            else
                            {
                                输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战);
                            }
                            输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);

                            // AddRange copies the row's units into a separate list, so changes to
                            // the manager's row list during damage handling don't affect this
                            // loop.
                            List<Data_单位主属性> NEW_范围目标 = new List<Data_单位主属性>();
                            if (Mannger_游戏管理器.GetMannger.单位集_获取(this.Data_主属性.判断_行) != null)
                            {
                                NEW_范围目标.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(this.Data_主属性.判断_行));
                            }

                            for (int K = 0;K< NEW_范围目标.Count; K ++)
                            {
                                if(NEW_范围目标[K] != null)
                                {
                                    if (判断_目标判断_范围(NEW_范围目标[K]))
                                    {
                                        // Splash targets follow the same crush rule. A target that
                                        // isn't crushed still takes full scaled damage as area
                                        // damage.
                                        if (NEW_范围目标[K].判断_占据格子 && !NEW_范围目标[K].特性_免疫碾压秒杀)
                                        {
                                            输出.输出_音效(音效_碾碎[UnityEngine.Random.Range(0, 音效_碾碎.Count)]);
                                            NEW_范围目标[K].生命值_当前值 = 0;
                                            输出.输出_伤害(this.gameObject, NEW_范围目标[K].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);
                                        }
                                        else
                                        {
                                            输出.输出_伤害(this.gameObject, NEW_范围目标[K].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);
                                        }
                                        输出.输出_状态(NEW_范围目标[K].gameObject, "受伤", 0.1f);
                                    }
                                }
                            }
                        }

                        break;
                    }
                    else
                    {
                        break;
                    }                   
                }
            case "ATTACK_END":
                {
                    // Returning to "stand" lets the next state-machine pass choose attack again,
                    // or walk if the target is gone.
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
            // Footstep event: in water it makes a small splash scaled 0.75 by size; on land it
            // gives a light camera shake and a step sound.
            case "B":
                {
                    if (Data_主属性.判断_在水中)
                    {
                        输出.输出_音效(音效_水花[UnityEngine.Random.Range(0, 音效_水花.Count)]);
                        GameObject NEW_GameObject = Mannger_游戏管理器.GetMannger.特效_水花;
                        if (NEW_GameObject != null)
                        {
                            GameObject NEW_EFF = Instantiate(NEW_GameObject, transform.position + new Vector3(0.25f * Data_主属性.判断_当前方向, -0.25f, 0), Quaternion.identity);
                            NEW_EFF.transform.localScale = new Vector2(0.75f * Data_主属性.属性修正_尺寸, 0.75f * Data_主属性.属性修正_尺寸);
                        }
                    }
                    else
                    {
                        Mannger_镜头管理器.GetMannger.震动(0.075f);
                        输出.输出_音效(音效_脚步[UnityEngine.Random.Range(0, 音效_脚步.Count)]);


                    }
                    break;
                }
            case "DEATH_SOUND":
                { 

                    // In water, the object is destroyed here, after the large splash, but only
                    // when the splash prefab exists. On land it waits for the DEATH event.
                    if (Data_主属性.判断_在水中)
                    {
                        输出.输出_音效(音效_水花[UnityEngine.Random.Range(0, 音效_水花.Count)]);
                        GameObject NEW_GameObject = Mannger_游戏管理器.GetMannger.特效_水花;
                        if (NEW_GameObject != null)
                        {
                            GameObject NEW_EFF = Instantiate(NEW_GameObject, transform.position + new Vector3(0, -0.25f, 0), Quaternion.identity);
                            NEW_EFF.transform.localScale = new Vector2(1.5f * Data_主属性.属性修正_尺寸, 1.5f * Data_主属性.属性修正_尺寸);
                            Destroy(this.gameObject);
                        }
                    }
                    else
                    {
                        Mannger_镜头管理器.GetMannger.震动(0.2f);
                        输出.输出_音效(音效_倒地[UnityEngine.Random.Range(0, 音效_倒地.Count)]);

                    }
                        break;
                }
            case "DEATH":
                {
                    Destroy(this.gameObject);
                    break;
                }
            // These three events set the walk rate that the walk branch multiplies into movement,
            // so steps move the body only on the frames the animation marks.
            case "WALK1":
                {
                    移动速率 = 1;
                    break;
                }
            case "WALK0" :
                {
                    移动速率 = 0;
                    break;
                }
            case "WALK2":
                {
                    移动速率 = 0.5f;
                    break;
                }
        }
    }
}
