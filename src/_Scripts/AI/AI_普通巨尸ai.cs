/*
 * Runs a unit's per-frame behaviour on a DragonBones armature, with all shared state kept on
 * Data_主属性. Each frame, health thresholds swap the "头部" slot display, then a string state machine
 * ("stand", "walk", "attack", "death") updates, then the animation and sorting order follow. A
 * repeating invoke of 行动_目标集判断 stores the nearest valid enemy in 判断_当前目标, and the state machine
 * turns that target into "attack". Armature frame events come back through 响应_事件响应, which deals
 * the hits, ends the attack, paces walking through 移动速率 and destroys the object on "DEATH".
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_普通巨尸ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public GameObject 掉落物_头部;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_咆哮 = new List<AudioClip>();
    public List<AudioClip> 音效_碾碎 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_脚步 = new List<AudioClip>();

    public string 状态机_当前动画;

    public float 移动速率;

    void Start()
    {
        Mannger_游戏管理器 mannger_Game = Mannger_游戏管理器.GetMannger;

        // The first poll is delayed by the manager's shared 检测_时间点. That point is then advanced by
        // one frame's deltaTime and wrapped to 0 past 检测_时间上限, so units spawned one after another
        // poll at staggered offsets.
        InvokeRepeating("行动_目标集判断", mannger_Game.检测_时间点, mannger_Game.检测_时间间隔);

        mannger_Game.检测_时间点 += Time.deltaTime;
        if (mannger_Game.检测_时间点 > mannger_Game.检测_时间上限)
        {
            mannger_Game.检测_时间点 = 0;
        }

        // 状态机_当前动画 is still null here, so the first 行动_动画更新 sees a mismatch and fades in "stand0".
        Data_主属性.状态机_状态 = "stand";

        // Frame events are the only way "ATTACK_END" returns an attack to "stand" and the only way
        // "DEATH" removes the object.
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);

        // Runs one full frame pass right away, so health, state, scale, animation and sorting are
        // applied before the first rendered frame.
        Update();
    }
    private void Update()
    {
        // Health runs first, so a unit that drops to 0 this frame is already "death" when the
        // state machine and animation read the state.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    /// <summary>
    /// Bands are measured above 临界值 (C) across span 上限值 − C. With 上限值 100 and C 10: above 69.4
    /// gives display 0, from 39.7 to 69.4 gives 1, from 10 to 39.7 gives 2, and 10 or less gives
    /// state 3. The "!= current" guards make each band apply once on entry, and health rising back
    /// restores an earlier display.
    /// </summary>
    void 行动_生命值检测()
    {
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_临界状态 < 3)
            if (Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 0;
                Data_主属性.生命值_临界状态 = 0;
            }

        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_临界状态 < 3)
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 1;
                Data_主属性.生命值_临界状态 = 1;
            }

        if (Data_主属性.生命值_临界状态 != 2)
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 2;
                Data_主属性.生命值_临界状态 = 2;
            }

        if (Data_主属性.生命值_临界状态 < 3)
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = -1;
                DragonBones.Slot slot_A = Data_主属性.Data_Arm.armature.GetSlot("嘴");
                slot_A.displayIndex = -1;
                // With displayController set, DragonBones lets only an animation state of that
                // name drive this slot, so running animations keep the mouth hidden.
                slot_A.displayController = "null";

                Data_主属性.生命值_临界状态 = 3;

                // Random.Range(int, int) excludes the upper bound, so any index from 0 to Count−1
                // can be picked.
                输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

                if (Data_主属性.无尽创建 == false)
                {
                    GameObject GameObject_Temp = Instantiate(掉落物_头部, transform.position, Quaternion.identity);
                    Data_掉落物主属性 data_掉落物 = GameObject_Temp.GetComponent<Data_掉落物主属性>();
                    // The drop mirrors the unit. With size 2 facing −1, the scale is (−2, 2, 2)
                    // and the image sits at (−1.5, 判断_高度 + 6.8).
                    data_掉落物.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data_掉落物.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸 * 0.75f, Data_主属性.判断_高度 + 3.4f * Data_主属性.属性修正_尺寸);
                    // Y落点 keeps the unit's own ground y for the dropped head.
                    data_掉落物.Y落点 = transform.position.y;
                    data_掉落物.尺寸 = Data_主属性.属性修正_尺寸;
                }
            }

        if (Data_主属性.生命值_临界状态 == 3)
        {
            // Once state 3 is reached, health drains at 60 per second times game speed. At speed
            // 1, 10 health lasts about 1/6 s.
            Data_主属性.生命值_当前值 -= 60 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        if (Data_主属性.生命值_当前值 <= 0f)
        {
            Data_主属性.状态机_状态 = "death";
            // State 4 stops the bands guarded by "< 3" from firing again.
            Data_主属性.生命值_临界状态 = 4;
        }
    }
    void 行动_层更新()
    {
        // Lower units draw in front: y 1.5 gives −150 and y −2 gives 200, with the cast truncating
        // toward zero.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        // A negative facing flips the whole unit through a negative x scale, combined with the
        // size modifier.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);

        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // Clips are named state plus "0", for example "attack0", and fade in only when the state
        // differs from the last one played.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;

            int iTemp = 0;

            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + iTemp.ToString());
        }

        if (Data_主属性.状态机_状态 == "stand")
        {
            // timeScale is recomputed every frame with a fresh 0.8–1.2 jitter.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }

        if (Data_主属性.状态机_状态 == "walk")
        {
            // Walking divides by size, so a size-2 unit plays its walk cycle at half rate.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * Random.Range(0.8f, 1.2f);
        }

        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }

        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }

    void 行动_状态机()
    {
        // A kept target is dropped once it fails the checks, for example by dying, leaving range
        // or falling behind.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        // Both transition checks read this snapshot. A target makes 状态改变_攻击 act and no target
        // makes 状态改变_移动 act, so the two never fire together.
        string strTemp = Data_主属性.状态机_状态;

        if (Data_主属性.特征_无法攻击 == false)
        {
            if (strTemp == "stand" || strTemp == "walk")
            {
                状态改变_攻击();
            }
        }
        if (Data_主属性.特征_无法移动 == false)
        {
            if (strTemp == "stand")
            {
                状态改变_移动();
            }
        }
        if (strTemp != "walk")
        {
            // A new walk starts with 移动速率 0 and does not move until a WALK1 or WALK2 event.
            移动速率 = 0;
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
                else
                {
                    // When attacks are disabled, a present target halts the walk instead.
                    if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                    {
                        Data_主属性.状态机_状态 = "stand";
                        break;
                    }
                }

                // With 移动_移动速度 2, 移动速率 0.5, modifiers 1, dt 0.02 and game speed 1, the unit moves
                // 0.02 units this frame. Unlike the walk animation, this is not divided by size.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);

                break;
            case "attack":

                if (Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }

                break;
            case "death":
                break;
        }
    }

    /// <summary>
    /// Row 0 is skipped. Because 判断_目标判断 accepts a different unit only if it is closer than the
    /// current target, and the target is updated inside the loop, the target left after the scan is
    /// the nearest valid one.
    /// </summary>
    void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 单位集_临时 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

            for (int i = 0; i < 单位集_临时.Count; i++)
            {
                if (单位集_临时[i] != null)
                {
                    if (判断_目标判断(单位集_临时[i]) == true)
                    {
                        Data_主属性.判断_当前目标 = 单位集_临时[i];
                    }
                }
            }
        }
    }

    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null && Data_主属性.状态机_状态 != "attack")
        {
            // Clearing this guarantees that the next 行动_动画更新 fades in "attack0".
            状态机_当前动画 = "";

            Data_主属性.状态机_状态 = "attack";

            输出.输出_音效(音效_咆哮[Random.Range(0, 音效_咆哮.Count)]);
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
    /// Distances are measured to the candidate's edge (minus 判断_厚度). Facing right at x 0 with 厚度
    /// 0.5, a unit at −0.4 passes while one at −0.6 is behind. With 攻击_范围 3 and size 1.5, the reach
    /// is 4.5.
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0))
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
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.伏地 || data.判断_碰撞类型 == 单位_碰撞类型.低空))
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
        if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        // A different unit replaces the current target only if strictly closer, so ties keep the
        // existing target.
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 && !(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// This filters the splash hits. It measures from the current target rather than from self,
    /// uses half range (攻击_范围 4 at size 1 reaches 2), excludes the target itself and needs 判断_占据格子.
    /// It dereferences 判断_当前目标 and is called only while one exists.
    /// </summary>
    bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0))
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
        if (!data.判断_占据格子)
        {
            return false;
        }
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.伏地 || data.判断_碰撞类型 == 单位_碰撞类型.低空))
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

    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        string name = obj.name;
        switch (name)
        {
            case "ATTACK":
                // Attacks land only while the head is still attached (state below 3).
                if (Data_主属性.生命值_临界状态 < 3)
                {
                    Mannger_镜头管理器.GetMannger.震动(0.2f);

                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                    if (Data_主属性.判断_当前目标 != null)
                    {
                        // An occupying target without either immunity is set to 0 health and
                        // reported as 范围伤害. Any other target takes 常规近战 damage.
                        if (Data_主属性.判断_当前目标.判断_占据格子 && Data_主属性.判断_当前目标.特性_免疫碾压秒杀 == false && Data_主属性.判断_当前目标.状态_免疫碾压秒杀 == false)
                        {
                            Data_主属性.判断_当前目标.生命值_当前值 = 0;
                            输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);

                            输出.输出_音效(音效_碾碎[Random.Range(0, 音效_碾碎.Count)]);
                        }
                        else
                        {
                            输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战);
                        }

                        输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);

                        // The loop walks a copy taken before any splash damage is output, not the
                        // manager's list itself.
                        List<Data_单位主属性> 单位集_临时 = new List<Data_单位主属性>();
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                        {
                            单位集_临时.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                        }
                        for (int i = 0; i < 单位集_临时.Count; i++)
                        {
                            if (单位集_临时[i] != null)
                            {
                                if (判断_目标判断_范围(单位集_临时[i]) == true)
                                {
                                    if (单位集_临时[i].判断_占据格子 && 单位集_临时[i].特性_免疫碾压秒杀 == false && 单位集_临时[i].状态_免疫碾压秒杀 == false)
                                    {
                                        输出.输出_音效(音效_碾碎[Random.Range(0, 音效_碾碎.Count)]);

                                        单位集_临时[i].生命值_当前值 = 0;
                                        输出.输出_伤害(gameObject, 单位集_临时[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);
                                    }
                                    else
                                    {
                                        输出.输出_伤害(gameObject, 单位集_临时[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);
                                    }

                                    输出.输出_状态(单位集_临时[i].gameObject, "受伤", 0.1f);
                                }
                            }
                        }
                    }
                }
                break;

            case "ATTACK_END":
                // The next state-machine pass can start a new attack at once if the target is
                // still valid.
                Data_主属性.状态机_状态 = "stand";
                break;

            case "B":
                // Footstep events shake the camera less (0.075) than attacks and falls (0.2).
                Mannger_镜头管理器.GetMannger.震动(0.075f);
                输出.输出_音效(音效_脚步[Random.Range(0, 音效_脚步.Count)]);
                break;

            case "DEATH_SOUND":
                Mannger_镜头管理器.GetMannger.震动(0.2f);
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                break;

            case "DEATH":
                Destroy(gameObject);
                break;

            // The walk clip's own WALK0–WALK2 keys set 移动速率 to 0, 1 or 0.5, pacing the movement in
            // 行动_状态机.
            case "WALK0":
                移动速率 = 0;
                break;

            case "WALK1":
                移动速率 = 1;
                break;

            case "WALK2":
                移动速率 = 0.5f;
                break;
        }
    }
}
