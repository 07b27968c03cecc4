/*
 * Drives one pool-and-life-ring zombie unit each frame. It checks health and armour, runs a
 * string-keyed state machine for standing, walking, attacking, entering or leaving water and
 * dying, then syncs the DragonBones animation and the draw order. All state is kept on the shared
 * Data_主属性 component. A repeating timer picks the nearest valid enemy in the same row. Animation
 * frame events feed back into the unit: they set walking speed, play attack and death sounds, end
 * water transitions and destroy the object.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// The water variants of each state carry an "_xs" suffix. Every branch that goes back to standing
/// picks "stand_xs" or "stand" according to 下水状态.
/// </summary>
public class AI_救生圈塑料盆僵尸ai : MonoBehaviour
{
    //实例对象
    public Data_单位主属性 Data_主属性;
    /// <summary>
    /// Every sound list is indexed with Random.Range(0, Count), so a list that gets played needs at
    /// least one clip.
    /// </summary>
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_下水 = new List<AudioClip>();
    public List<AudioClip> 音效_盆 = new List<AudioClip>();

    public GameObject 掉落物_胳膊;
    public GameObject 掉落物_头部;
    public GameObject 掉落物_盆;


    /// <summary>
    /// Name of the state last sent to FadeIn. Comparing it with Data_主属性.状态机_状态 lets a new
    /// animation start only when the state changes.
    /// </summary>
    public string 状态机_当前动画;
    /// <summary>
    /// Stride multiplier. The WALK0/1/2/4 frame events set it, so movement follows the walk cycle.
    /// The state machine resets it to 0 whenever the unit is not walking.
    /// </summary>
    public float 移动速率;
    /// <summary>
    /// Set on the frame the unit enters water and cleared when it leaves. The stand, walk and
    /// attack branches read it to pick the water or land variant.
    /// </summary>
    public bool 下水状态;

    private void Start()
    {

        //启动时间刷新
        Mannger_游戏管理器 Tmp_游戏管理器 = Mannger_游戏管理器.GetMannger;

        //全局目标搜寻器
        InvokeRepeating("行动_目标集判断", Tmp_游戏管理器.检测_时间点, Tmp_游戏管理器.检测_时间间隔);
        // Each spawned unit pushes the shared start offset forward by one frame and wraps it to 0
        // past the upper limit. Units spawned together therefore run their target scans at
        // staggered times instead of all at once.
        Tmp_游戏管理器.检测_时间点 += Time.deltaTime;
        if (Tmp_游戏管理器.检测_时间点 > Tmp_游戏管理器.检测_时间上限)
        {
            Tmp_游戏管理器.检测_时间点 = 0.0f;
        }

        //初始化状态机
        Data_主属性.状态机_状态 = "stand";


        //初始化事件
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // Runs one full frame of logic immediately, so the sprite scale, animation and sort order
        // are in place before the first rendered frame.
        Update();

    }

    void Update()
    {
        // Health is checked first, so a death state set this frame is what the state machine and
        // animation see.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();

    }



    //函数——生命
    void 行动_生命值检测()
    {

        // The three armour checks run in order within one call. A single large hit can therefore
        // move the pot through several damage stages, down to removal, in the same frame.
        if (Data_主属性.防具_临界状态 == 0 && Data_主属性.防具_当前值 <= (Data_主属性.防具_上限值 * 0.66f))
        {
            // Display index 1 and 2 switch the pot slot to its damaged images, and -1 hides it.
            Data_主属性.Data_Arm.armature.GetSlot("盆").displayIndex = 1;
            Data_主属性.防具_临界状态 = 1;
        }
        if (Data_主属性.防具_临界状态 == 1 && Data_主属性.防具_当前值 <= (Data_主属性.防具_上限值 * 0.33f))
        {
            Data_主属性.Data_Arm.armature.GetSlot("盆").displayIndex = 2;
            Data_主属性.防具_临界状态 = 2;
        }
        if (Data_主属性.防具_临界状态 == 2 && Data_主属性.防具_当前值 <= 0.0f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("盆").displayIndex = -1;
            Data_主属性.防具_临界状态 = 3;

            //音效
            输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);

            //布娃娃掉落
            if (!Data_主属性.无尽创建)
            {
                GameObject Tmp_掉落 = Instantiate(掉落物_盆, transform.position, Quaternion.identity);
                Data_掉落物主属性 Tmp_掉落主属性 = Tmp_掉落.GetComponent<Data_掉落物主属性>();
                // The drop copies the unit's facing sign and size, so a left-facing unit drops a
                // mirrored pot.
                Tmp_掉落主属性.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, 1.0f * Data_主属性.属性修正_尺寸, 1.0f * Data_主属性.属性修正_尺寸);
                // The pot starts 2.4 size units above the body's current height. Y落点 then gives it
                // the ground line to land on.
                Tmp_掉落主属性.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.4f * Data_主属性.属性修正_尺寸);
                Tmp_掉落主属性.Y落点 = transform.position.y;
                Tmp_掉落主属性.尺寸 = Data_主属性.属性修正_尺寸;
            }


        }


        // Arm-loss threshold: halfway between max health and the critical value. For example, with
        // max 270 and critical 90: (270 - 90) * 0.5 + 90 = 180.
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (((Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f) + Data_主属性.生命值_临界值))
        {
            Slot Tmp1 = Data_主属性.Data_Arm.armature.GetSlot("右手");
            Tmp1.displayIndex = 1;
            Tmp1.displayController = "death0";
            Data_主属性.生命值_临界状态 = 1;

            //音效
            输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);


            //布娃娃掉落
            if (!Data_主属性.无尽创建)
            {
                GameObject Tmp_掉落 = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity);
                Data_掉落物主属性 Tmp_掉落主属性 = Tmp_掉落.GetComponent<Data_掉落物主属性>();
                Tmp_掉落主属性.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, 1.0f * Data_主属性.属性修正_尺寸, 1.0f * Data_主属性.属性修正_尺寸);
                Tmp_掉落主属性.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
                Tmp_掉落主属性.Y落点 = transform.position.y;
                Tmp_掉落主属性.尺寸 = Data_主属性.属性修正_尺寸;
            }



        }

        // With the 0.0 factor the threshold is just the critical value. At or below it the head,
        // mouth and arm images change and the unit enters state 2.
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (((Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.0f) + Data_主属性.生命值_临界值))
        {
            Slot Tmp1 = Data_主属性.Data_Arm.armature.GetSlot("头部");
            Tmp1.displayIndex = -1;
            Tmp1.displayController = "null";

            Slot Tmp2 = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            Tmp2.displayIndex = -1;
            Tmp2.displayController = "null";

            Slot Tmp3 = Data_主属性.Data_Arm.armature.GetSlot("右手");
            Tmp3.displayIndex = 1;
            Tmp3.displayController = null;

            Data_主属性.生命值_临界状态 = 2;


            //音效
            输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
            // Losing the head zeroes the armour, so the next armour check drops the pot as well.
            Data_主属性.防具_当前值 = 0;

            //布娃娃掉落
            if (!Data_主属性.无尽创建)
            {
                GameObject Tmp_掉落 = Instantiate(掉落物_头部, transform.position, Quaternion.identity);
                Data_掉落物主属性 Tmp_掉落主属性 = Tmp_掉落.GetComponent<Data_掉落物主属性>();
                Tmp_掉落主属性.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, 1.0f * Data_主属性.属性修正_尺寸, 1.0f * Data_主属性.属性修正_尺寸);
                Tmp_掉落主属性.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.0f * Data_主属性.属性修正_尺寸);
                Tmp_掉落主属性.Y落点 = transform.position.y;
                Tmp_掉落主属性.尺寸 = Data_主属性.属性修正_尺寸;
            }

        }


        if (Data_主属性.生命值_临界状态 == 2)
        {
            // In state 2 health drains at 30 per second, scaled by game speed. A critical value of
            // 90 reaches 0 in about 3 seconds at speed 1.
            Data_主属性.生命值_当前值 -= (30.0f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
        }



        // Reaching 0 sets the death state and stage 3. The state machine has no case for the death
        // states, so it leaves them alone until the DEATH frame event destroys the object.
        if (Data_主属性.生命值_当前值 <= 0.0f)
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

    //函数——层
    void 行动_层更新()
    {
        // Sort order is y * -100, so y = 1.5 gives -150. Units lower on screen get a higher order
        // and draw in front.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(this.transform.position.y * (-100));
    }

    //函数——动画
    void 行动_动画更新()
    {
        //下水状态切换机制
        if (下水状态 == false && Data_主属性.判断_在水中 == true)
        {
            // Entering water starts the "xs" transition animation. The XS_END frame event later
            // settles the unit into "stand_xs".
            Data_主属性.状态机_状态 = "xs";
            下水状态 = true;
            输出.输出_音效(音效_下水[UnityEngine.Random.Range(0, 音效_下水.Count)]);
        }

        if (下水状态 == true && Data_主属性.判断_在水中 == false)
        {
            // Leaving water plays "ql". QL_END returns the unit to "stand".
            Data_主属性.状态机_状态 = "ql";
            下水状态 = false;
        }





        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        // A negative facing value flips the sprite horizontally. Size scales all axes.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, 1.0f * Data_主属性.属性修正_尺寸, 1.0f * Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        //切换动画强制
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;

            var i = 0;
            // Animation names are the state plus "0", for example "walk0" or "attack_xs0". The
            // fade-out mode replaces the animation on the same layer and group.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + i.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_xs" || Data_主属性.状态机_状态 == "xs" || Data_主属性.状态机_状态 == "ql")
        {
            // Each frame the playback speed is jittered by a factor from 0.8 to 1.2, so units of
            // the same kind do not move in lockstep.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }

        if (Data_主属性.状态机_状态 == "walk" || Data_主属性.状态机_状态 == "walk_xs")
        {
            // Walk playback is divided by size, so a unit twice as large steps half as fast.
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

    //函数——状态机
    void 行动_状态机()
    {
        //防止突破
        if (Data_主属性.判断_当前目标 != null)
        {
            // A target that has died, moved out of range or changed row is dropped before any
            // transition.
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        // The state is captured once, so the attack and move checks both see the state from the
        // start of this frame. If the attack check switches to attacking, the move check still
        // runs, but it only acts when there is no target.
        string Tmp_状态 = Data_主属性.状态机_状态;

        if (Data_主属性.特征_无法攻击 == false)
        {
            if (Tmp_状态 == "stand" || Tmp_状态 == "walk" || Tmp_状态 == "stand_xs" || Tmp_状态 == "walk_xs")
            {
                状态改变_攻击();
            }
        }
        if (Data_主属性.特征_无法移动 == false)
        {
            if (Tmp_状态 == "stand" || Tmp_状态 == "stand_xs")
            {
                状态改变_移动();
            }
        }
        if (Tmp_状态 != "walk" && Tmp_状态 != "walk_xs")
        {
            // Outside walking the stride multiplier is cleared, so leftover frame-event values
            // cannot carry into the next walk.
            移动速率 = 0;
        }


        switch (Data_主属性.状态机_状态)
        {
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


                // Movement is facing * base speed * stride * modifiers * deltaTime * game speed,
                // applied in world space.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);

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

                // In water each stride pushes 3.5 times as hard and then decays. For example, a
                // WALK1 event sets the rate to 1, and with all modifiers at 1 it falls to 0 after
                // about 0.67 s.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * 3.5f * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);

                if (移动速率 > 0)
                {
                    移动速率 = 移动速率 - (Time.deltaTime * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * 1.5f);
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

                    //单位死
                    if (Data_主属性.生命值_临界状态 >= 2)
                    {
                        return;
                    }

                    // Damage is applied per frame as a rate. For example, 100 damage at deltaTime
                    // 0.02 and all modifiers at 1 deals 2 this frame.
                    输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战);

                    //单位死
                    if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                    {
                        // The devour sound plays when the target's health reaches 0. Next frame
                        // the validity check clears the target, and the unit returns to standing
                        // and then walking.
                        输出.输出_音效(音效_吞噬[UnityEngine.Random.Range(0, 音效_吞噬.Count)]);
                        return;
                    }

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
                }

                break;
            case "attack_xs":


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

                    // Unlike the land attack, the water attack checks the target again here and
                    // skips damage for this frame if it no longer qualifies.
                    if (判断_目标判断(Data_主属性.判断_当前目标) == false)
                    {
                        Data_主属性.判断_当前目标 = null;
                        return;
                    }

                    //单位死
                    if (Data_主属性.生命值_临界状态 >= 2)
                    {
                        return;
                    }

                    输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战);

                    //单位死
                    if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                    {
                        输出.输出_音效(音效_吞噬[UnityEngine.Random.Range(0, 音效_吞噬.Count)]);
                        return;
                    }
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
                }

                break;


        }


    }

    //函数——目标集
    void 行动_目标集判断()
    {
        // Row 0 is treated as not placed in any row, so no scan is made.
        if (Data_主属性.判断_行 == 0) { return; }
        List<Data_单位主属性> Tmp_单位集 = (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
        for (int a = 0; a < Tmp_单位集.Count; ++a)
        {
            if (Tmp_单位集[a] == null) { continue; }
            // Each accepted unit becomes the current target, and later candidates must be strictly
            // closer to pass. The loop therefore ends on the nearest qualifying unit, and among
            // equal distances the earlier one stays.
            if (判断_目标判断(Tmp_单位集[a]) == true)
            {
                Data_主属性.判断_当前目标 = Tmp_单位集[a];
            }

        }


    }


    //函数——状态机_攻击
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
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

    //函数——单位检测
    bool 判断_目标判断(Data_单位主属性 data)
    {
        // A candidate must be alive, from another camp, detectable, a ground, low or low-air unit,
        // not behind the unit, within range, in the same row, and closer than the current target.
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

        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }

        // The target's thickness gives a margin behind the unit. Facing right at x = 5, a target
        // at x = 4.8 with thickness 0.3 is accepted, because 4.8 is not below 4.7.
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < (this.transform.position.x - data.判断_厚度))
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > (this.transform.position.x + data.判断_厚度))
            {
                return false;
            }
        }


        // Distance is measured to the target's edge. A distance of 2.0 with thickness 0.3 gives
        // 1.7, which is out of a 1.5 range at size 1.
        if ((Vector2.Distance(this.transform.position, data.transform.position) - data.判断_厚度) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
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
                // A candidate at the same edge distance as the current target is rejected, so the
                // target only changes for one that is strictly closer.
                if ((Vector2.Distance(this.transform.position, data.transform.position) - data.判断_厚度) >= (Vector2.Distance(this.transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
                {
                    return false;
                }

            }
        }

        return true;
    }

    //函数——受伤
    void 事件响应_伤害(object[] A)
    {

        // The fourth argument is read as the damage type. Types 1, 2 and 3 play the pot-hit sound
        // while any armour remains.
        int Tmp_伤害type = (int)A[3];

        if (Tmp_伤害type == 2 || Tmp_伤害type == 3 || Tmp_伤害type == 1)
        {
            if (Data_主属性.防具_当前值 > 0)
            {
                输出.输出_音效(音效_盆[UnityEngine.Random.Range(0, 音效_盆.Count)]);
            }
        }
    }

    /// <summary>
    /// Receives DragonBones frame events registered in Start. The animation's timeline decides when
    /// each case runs.
    /// </summary>
    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":

                // No bite sound or hurt flash plays once the unit is headless or dead.
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2)
                {
                    if (Data_主属性.判断_当前目标.判断_障碍物)
                    {
                        输出.输出_音效(音效_攻击障碍[UnityEngine.Random.Range(0, 音效_攻击障碍.Count)]);
                    }
                    else
                    {
                        输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                    }


                    // Sends the target a "受伤" status lasting 0.1, separate from the per-frame
                    // damage dealt in the state machine.
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);

                }



                break;

            case "DEATH_SOUND":

                输出.输出_音效(音效_倒地[UnityEngine.Random.Range(0, 音效_倒地.Count)]);

                break;

            case "DEATH":


                // The death animation's DEATH frame event removes the unit, so the death animation
                // plays through before the object is destroyed.
                Destroy(gameObject);
                break;


            case "XS_END":
                Data_主属性.状态机_状态 = "stand_xs";
                break;
            case "QL_END":
                Data_主属性.状态机_状态 = "stand";
                break;



            // The walk animations set the stride multiplier per frame: 0, 1, 0.2 or 0.4. This
            // makes the unit advance in bursts that match its steps.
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
