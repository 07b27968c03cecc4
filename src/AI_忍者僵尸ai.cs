/*
 * Runs one unit each frame: staged health loss, a string state machine (stand, walk, run, jump,
 * attack, death), and keeping the DragonBones armature's animation, facing, scale and draw order
 * in step with that state. Target search runs on a repeating timer, while the per-frame machine
 * only re-checks that the held target is still valid. Armature frame events feed back into the
 * machine by setting speed factors, dealing damage, ending attacks and destroying the object.
 * 事件响应_伤害 can trigger a one-time smoke effect that switches the unit to running.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class AI_忍者僵尸ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 掉落物_胳膊, 掉落物_头部;
    public GameObject 物体_特效;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_跳跃 = new List<AudioClip>();
    public List<AudioClip> 音效_烟雾 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();

    /// <summary>
    /// One-shot flag that 事件响应_伤害 clears, so the smoke effect fires at most once per instance.
    /// </summary>
    public bool 烟雾弹 = true;
    /// <summary>
    /// Name of the state last faded in. Clearing it to "" guarantees a fresh FadeIn even if the
    /// stored name still matches the new state, for example when ATTACK_END set stand and the unit
    /// returns to attack before 行动_动画更新 has seen the stand.
    /// </summary>
    public string 状态机_当前动画;
    /// <summary>
    /// Set to 1 or 0.2 by the WALK1/WALK2 frame events and forced to 0 outside walk; it scales the
    /// walk translation.
    /// </summary>
    public float 移动速率;
    /// <summary>
    /// Set by the JUMP0/JUMP1 frame events and forced to 0 outside jump; it scales the jump
    /// translation.
    /// </summary>
    public float 跳跃速率;
    /// <summary>
    /// True after a jump was clamped against a 特性_跨越阻挡 target, so 状态改变_攻击 attacks instead of
    /// jumping again; walk and run clear it.
    /// </summary>
    public bool 无法跳跃;

    void Start()
    {
        Mannger_游戏管理器 manngerrr = Mannger_游戏管理器.GetMannger;
        // Staggers scans: this unit starts at the manager's current offset, which then advances by
        // one frame's deltaTime and wraps to 0 past 检测_时间上限. With offset 0.10 and deltaTime 0.02,
        // this unit first scans at 0.10 s and the next one spawned at 0.12 s.
        InvokeRepeating("行动_目标集判断", manngerrr.检测_时间点, manngerrr.检测_时间间隔);
        manngerrr.检测_时间点 += Time.deltaTime;
        if (manngerrr.检测_时间点 > manngerrr.检测_时间上限)
        {
            manngerrr.检测_时间点 = 0;
        }

        Data_主属性.状态机_状态 = "stand";
        // Every frame event name is dispatched by 響应 switch in 响应_事件响应; names not listed there are
        // ignored.
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // Runs one full update inside Start so the first animation fade, facing, scale and sort
        // order are applied before the first regular Update.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // Order matters: health sets death before the state machine reads the state, and the state
        // machine runs before the animation update so a new state is faded in the same frame.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    /// <summary>
    /// 生命值_临界状态 steps 0→1→2→3. Stage 1 fires at the midpoint between 临界值 and 上限值: with 上限 200 and
    /// 临界 40 that is 160*0.5+40 = 120. Stage 2 fires at 临界值 itself, because the *0 term cancels;
    /// stage 2 then drains health until death sets 3.
    /// </summary>
    void 行动_生命值检测()
    {
        // Testing the stage value first makes each threshold fire only once, even if health drops
        // past several thresholds in one hit.
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= ((Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f) + Data_主属性.生命值_临界值)
        {
            // Switches the 右手 slot to display index 1 so the armature shows the arm change for
            // this stage.
            Slot arm1 = Data_主属性.Data_Arm.armature.GetSlot("右手");
            arm1.displayIndex = 1;
            arm1.displayController = "death0";
            Data_主属性.生命值_临界状态 = 1;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

            // Units flagged 无尽创建 skip the drop but still change their look and play the sound.
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 arm = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                // The drop copies this unit's facing sign and size, sits 0.6*尺寸 above 判断_高度, and
                // records this unit's y in Y落点.
                arm.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                arm.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
                arm.Y落点 = transform.position.y;
                arm.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= ((Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0) + Data_主属性.生命值_临界值)
        {
            Slot arm1 = Data_主属性.Data_Arm.armature.GetSlot("头部");
            // Index -1 hides the 头部 slot.
            arm1.displayIndex = -1;
            arm1.displayController = "null";
            Data_主属性.生命值_临界状态 = 2;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 arm = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                arm.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                arm.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2f * Data_主属性.属性修正_尺寸);
                arm.Y落点 = transform.position.y;
                arm.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        if (Data_主属性.生命值_临界状态 == 2)
        {
            // Stage 2 loses 30 health per second, scaled by game speed, until the check below sets
            // death.
            Data_主属性.生命值_当前值 -= (30 * Time.deltaTime) * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 3;
        }
    }
    void 行动_层更新()
    {
        // Lower units draw in front: y = -2.5 gives 250 and y = 1 gives -100; the int cast
        // truncates toward zero.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
        
    }
    void 行动_动画更新()
    {
        // Facing copies 判断_前进方向 every frame; a negative x scale mirrors the whole unit.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            // Clip names are the state plus "0", so "attack" plays "attack0".
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 0.ToString(), -1, -1, 0);
        }

        if (Data_主属性.状态机_状态 == "stand")
        {
            // The 0.8–1.2 random factor is rolled again every frame, so playback speed jitters
            // instead of being fixed per unit.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk" || Data_主属性.状态机_状态 == "run" || Data_主属性.状态机_状态 == "jump")
        {
            // Moving clips are divided by 尺寸 so larger units step slower: at size 2 the clip runs
            // at half rate.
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
        if (Data_主属性.判断_当前目标 != null)
        {
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        // A snapshot taken before the attack and move changes, so a unit that has just switched to
        // attack does not also start walking this frame. The switch below reads the updated state.
        string locterrr = Data_主属性.状态机_状态; 
        if (!Data_主属性.特征_无法攻击)
        {
            if (locterrr == "stand" || locterrr == "walk" || locterrr == "run")
            {
                状态改变_攻击();
            }
        }
        if (!Data_主属性.特征_无法移动)
        {
            if (locterrr == "stand")
            {
                状态改变_移动();
            }
        }
        // Zeroing speeds outside their state keeps a stale event value from moving the unit when
        // walk or jump next starts, before its first frame event.
        if (locterrr != "walk")
        {
            移动速率 = 0;
        }
        if (locterrr != "jump")
        {
            跳跃速率 = 0;
        }
        switch (Data_主属性.状态机_状态) //动画状态逻辑
        {
            case "stand":
                break;
            case "walk":
                无法跳跃 = false;
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                if (Data_主属性.特征_无法攻击)
                {
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        Data_主属性.状态机_状态 = "stand";
                        break;
                    }
                }
                // World-space step along the facing sign, scaled by the event-driven 移动速率.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
                break;
            case "run":
                无法跳跃 = false;
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                if (Data_主属性.特征_无法攻击)
                {
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        Data_主属性.状态机_状态 = "stand";
                        break;
                    }
                }
                // Running ignores the frame events and uses a fixed 4× factor.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 4.0f * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
                break;
            case "jump":
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                else if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                else
                {
                    // Jump moves at 8× speed, scaled by 跳跃速率 from the JUMP0/JUMP1 events.
                    transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 8.0f * 跳跃速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);

                    if (Data_主属性.判断_当前目标 != null)
                    {
                        if (Data_主属性.判断_当前目标.特性_跨越阻挡)
                        {
                            bool fff = false;
                            Debug.Log(1);
                            if (Data_主属性.判断_当前方向 > 0)
                            {
                                // The unit is held 厚度+0.5 short of the target's centre. With
                                // target x 10 and 厚度 1, a right-facing unit stops at 8.5, then
                                // stands with 无法跳跃 set so the next pass attacks.
                                if (transform.position.x > Data_主属性.判断_当前目标.transform.position.x - (Data_主属性.判断_当前目标.判断_厚度 + 0.5f))
                                {
                                    fff = true;
                                    transform.position = new Vector2((Data_主属性.判断_当前目标.transform.position.x - (Data_主属性.判断_当前目标.判断_厚度+0.5f)), transform.position.y);
                                }
                            }
                            if (Data_主属性.判断_当前方向 < 0)
                            {
                                if (transform.position.x < (Data_主属性.判断_当前目标.transform.position.x + Data_主属性.判断_当前目标.判断_厚度) + 0.5f)
                                {
                                    fff = true;
                                    transform.position = new Vector2((Data_主属性.判断_当前目标.transform.position.x + (Data_主属性.判断_当前目标.判断_厚度 + 0.5f)), transform.position.y);
                                }
                            }
                            if (fff == true)
                            {
                                无法跳跃 = true;
                                Data_主属性.状态机_状态 = "stand";
                            }   
                        }
                    }
                }

                // Re-validates the target after this frame's jump movement.
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (!判断_目标判断(Data_主属性.判断_当前目标))
                    {
                        Data_主属性.判断_当前目标 = null;
                        break;
                    }
                }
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
    void 行动_目标集判断()
    {
        // Row 0 is skipped entirely.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 单位集合 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            // 判断_目标判断 accepts a unit other than the current target only when it is strictly nearer
            // by edge distance, so the loop narrows to the nearest passing unit. It never clears a
            // target itself.
            for (int i = 0; i < 单位集合.Count; i++)
            {
                if (单位集合[i] != null)
                {
                    if (判断_目标判断(单位集合[i]))
                    {
                        Data_主属性.判断_当前目标 = 单位集合[i];
                    }
                }
            }
        }
    }
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            // Targets marked 判断_障碍物 are jumped at unless 无法跳跃 is set; every other target is
            // attacked, and starting an attack resets 状态_忍者隐身 to 0.
            if (Data_主属性.判断_当前目标.判断_障碍物 && 无法跳跃 == false)
            {
                if (Data_主属性.状态机_状态 != "jump")
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "jump";
                }
            }
            else
            {
                if (Data_主属性.状态机_状态 != "attack")
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "attack";

                    if (Data_主属性.状态_忍者隐身 > 0)
                    {
                        Data_主属性.状态_忍者隐身 = 0;
                    }
                }
            }
        }
    }
    void 状态改变_移动()
    {
        // Walking starts only when no target is held.
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }
    void 事件响应_伤害(object[] A)//被伤害
    {
        int 伤害值 = (int)A[3];

        // Requires no target, a stage before 2, no active 状态_忍者隐身, and the unused flag. It sets
        // 状态_忍者隐身 to 1 and switches to run; ATTACK_END and JUMP_END then return to run instead of
        // stand until an attack resets it.
        if (Data_主属性.判断_当前目标 == null && Data_主属性.生命值_临界状态 < 2 && Data_主属性.状态_忍者隐身 <= 0 && 烟雾弹)
        {
            烟雾弹 = false;
            Data_主属性.状态_忍者隐身 = 1;
            Data_主属性.状态_免疫伤害 = false;
            输出.输出_音效(音效_烟雾[Random.Range(0, 音效_烟雾.Count)]);
            Instantiate(物体_特效, transform.position, Quaternion.identity);
            Data_主属性.状态机_状态 = "run";
        }
    }

    /// <summary>
    /// Checks run in this order: alive, other side, detectable, collision type 低空, 低矮 or 地面, ahead
    /// in the facing direction (equal x counts), within reach, same row, and nearer than the
    /// current target.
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
        if (data.判断_碰撞类型 == 单位_碰撞类型.低空)
        {
        }
        else
        {
            if (data.判断_碰撞类型 == 单位_碰撞类型.低矮)
            {
            }
            else
            {
                if (data.判断_碰撞类型 != 单位_碰撞类型.地面)
                {
                    return false;
                }
            }
        }
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (!(data.transform.position.x >= transform.position.x))
            {
                return false;
            }
        }
        else
        {
            if (!(data.transform.position.x <= transform.position.x))
            {
                return false;
            }
        }
        // Reach is centre distance minus the target's 厚度, compared with 攻击_范围*尺寸. For distance 3
        // and 厚度 0.5, edge distance is 2.5, which passes with range 2 at size 1.5 (limit 3).
        if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
                {
                    return false;
                }
            }
        }
        return true;
    }

    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            // From stage 2 on, the unit stops dealing damage even though the attack animation
            // keeps playing.
            case "ATTACK":
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2)
                {
                    输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.常规近战, false);
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                }
                break;
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                break;
            case "JUMP":
                输出.输出_音效(音效_跳跃[Random.Range(0, 音效_跳跃.Count)]);
                break;
            case "DEATH":
                // The DEATH event is what removes the object; setting the death state alone only
                // plays the clip.
                Destroy(gameObject);
                break;
            case "ATTACK_END":
                if (Data_主属性.状态_忍者隐身 > 0)
                {
                    Data_主属性.状态机_状态 = "run";
                }
                else
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "JUMP_END":
                if (Data_主属性.状态_忍者隐身 > 0)
                {
                    Data_主属性.状态机_状态 = "run";
                }
                else
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "WALK1":
                移动速率 = 1;
                break;
            case "WALK2":
                移动速率 = 0.2f;
                break;
            case "JUMP0":
                跳跃速率 = 0;
                break;
            case "JUMP1":
                跳跃速率 = 1;
                break;
        }
    }
}
