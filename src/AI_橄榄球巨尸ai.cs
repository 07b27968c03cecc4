/*
 * Drives one melee unit on top of the shared Data_主属性 record. Each frame it steps armor and health
 * through display stages, which swap DragonBones slot images, spawn drop objects and finally set
 * the "death" state. It then runs a string state machine (stand, walk, attack, death), syncs the
 * animation and its time scale, and sets the sort order. Target search runs on a staggered
 * InvokeRepeating timer. Hits, step sounds, walk pacing, the return to stand and removal all come
 * from animation frame events handled in 响应_事件响应.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;
using System.Linq;
public class AI_橄榄球巨尸ai : MonoBehaviour
{
    /// <summary>
    /// Each list is sampled with Random.Range(0, Count) when its matching event fires.
    /// </summary>
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_咆哮 = new List<AudioClip>();
    public List<AudioClip> 音效_碾碎 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_脚步 = new List<AudioClip>();
    public List<AudioClip> 音效_头盔 = new List<AudioClip>();

    public Data_单位主属性 Data_主属性;

    public GameObject 掉落物_头部;

    public GameObject 掉落物_头盔;


    /// <summary>
    /// Name of the animation last faded in. Each frame it is compared with Data_主属性.状态机_状态, and
    /// setting it to "" forces a replay.
    /// </summary>
    public string 状态机_当前动画;

    /// <summary>
    /// Step multiplier set to 1, 0.5 or 0 by the WALK1, WALK2 and WALK0 frame events. 行动_状态机 zeroes
    /// it whenever the state is not walk, so the unit only moves during the walk animation's
    /// stepping frames.
    /// </summary>
    public float 移动速率;


    void Start()
    {
        Mannger_游戏管理器 mgr = Mannger_游戏管理器.GetMannger;

        // The start delay is the manager's shared 检测_时间点. Each unit that starts advances it by
        // deltaTime and wraps it to 0 past 检测_时间上限, so scans from many units are spread out. For
        // example, 0.02 plus deltaTime 0.016 gives the next unit a delay of 0.036.
        InvokeRepeating("行动_目标集判断", mgr.检测_时间点, mgr.检测_时间间隔);
        mgr.检测_时间点 += Time.deltaTime;
        if (mgr.检测_时间点 > mgr.检测_时间上限) 
        {
            mgr.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";

        // Attack damage, walking, the return to stand and Destroy all depend on this listener.
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);

        // One immediate pass applies the state, animation, scale and sort order at spawn.
        Update();
    }

    void Update()
    {
        // The health check comes first so a "death" set here is seen by the state machine and the
        // animation update in the same frame.
        行动_生命值检测();

        行动_状态机();

        行动_动画更新();

        行动_层更新();
    }
    /// <summary>
    /// The armor stage only moves forward: 0 at or below 66%, then 1 at or below 33%, then 2 at
    /// zero, then 3. Because the checks run in sequence, a single drop from full to 0 passes all
    /// three in one call. With 上限值 1100, stage 1 starts at 726 and stage 2 at 363.
    /// </summary>
    private void 行动_生命值检测()
    {

        if (Data_主属性.防具_临界状态 == 0 && Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.66f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头盔").displayIndex = 1;
            Data_主属性.防具_临界状态 = 1;
        }
        if (Data_主属性.防具_临界状态 == 1 && Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.33f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头盔").displayIndex = 2;
            Data_主属性.防具_临界状态 = 2;
        }
        if (Data_主属性.防具_临界状态 == 2 && Data_主属性.防具_当前值 <= 0)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头盔").displayIndex = -1;
            Data_主属性.防具_临界状态 = 3;

            输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);

            // The helmet drop and the 状态_橄榄球巨尸狂暴 = 10 assignment both happen only when 无尽创建 is
            // false.
            if(!Data_主属性.无尽创建)
            {
                GameObject Boj = Instantiate(掉落物_头盔, transform.position, Quaternion.identity);
                Data_掉落物主属性 data = Boj.GetComponent<Data_掉落物主属性>();
                data.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                // The drop's image is lifted by the unit's height plus 3.8 units scaled by size,
                // and is mirrored to the unit's facing.
                data.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 3.8f* Data_主属性.属性修正_尺寸);
                data.Y落点 = transform.position.y;
                data.尺寸 = Data_主属性.属性修正_尺寸;
                Data_主属性.状态_橄榄球巨尸狂暴 = 10;
            }
            
        }
        // Health stages split the span between 临界值 and 上限值. With 上限值 1000 and 临界值 200, stage 0 is
        // above 728, stage 1 is 728 down to above 464, stage 2 is 464 down to above 200, and stage
        // 3 is at or below 200. Healing can move stages 0 to 2 back up, but stage 3 and above are
        // final.
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 0;
            Data_主属性.生命值_临界状态 = 0;
        }
        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值
            && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }
        if (Data_主属性.生命值_临界状态 != 2 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值
            && Data_主属性.生命值_当前值 > Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 2;
            Data_主属性.生命值_临界状态 = 2;
        }
        // The "* 0" term leaves the threshold at 临界值 itself.
        if ( Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = -1;
            Slot Mouth = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            Mouth.displayIndex = -1;
            Mouth.displayController = "null";
            Data_主属性.生命值_临界状态 = 3;


            输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
            // Zeroing the armor means that on the next call the armor checks, which run before
            // these, cascade straight to stage 3. That cascade hides the helmet, plays its sound
            // and may spawn its drop.
            Data_主属性.防具_当前值 = 0;
            if (!Data_主属性.无尽创建)
            {
                GameObject Boj = Instantiate(掉落物_头部, transform.position, Quaternion.identity);
                Data_掉落物主属性 data = Boj.GetComponent<Data_掉落物主属性>();
                data.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                // Unlike the helmet drop, the head drop is also offset forward by 0.75 × size in
                // the facing direction.
                data.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸 * 0.75f, Data_主属性.判断_高度 + 3.4f * Data_主属性.属性修正_尺寸);
                data.Y落点 = transform.position.y;
                data.尺寸 = Data_主属性.属性修正_尺寸;
            }
           
        }
        if (Data_主属性.生命值_临界状态 == 3)
        {
            // Stage 3 bleeds 60 health per second, scaled by game speed. With 临界值 200 at speed 1,
            // death follows in about 3.3 seconds.
            Data_主属性.生命值_当前值 -= 60 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        // Stage 4 stops the stage checks that are guarded by "< 3".
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 4;
        }
    }

    private void 行动_层更新()
    {
        // A higher y gives a lower sorting order, so units further down draw in front. For
        // example, y = 1.5 gives -150, and the cast truncates toward zero.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        // Facing copies 判断_前进方向 every frame. The sign of the x scale mirrors the sprite, and
        // 判断_目标判断 uses the same facing to decide which side targets must be on.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int i = 0;
            // The animation name is the state plus "0", for example "walk0". It is faded in only
            // when the state changes.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + i, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            // The time scale is recalculated every frame with fresh random jitter, so playback
            // speed wobbles within the range each frame.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            // Walk speed is divided by size and scaled by 0.7–0.9, so larger units step more
            // slowly. Because movement happens only between WALK events, this also slows their
            // travel.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度  / Data_主属性.属性修正_尺寸 * UnityEngine.Random.Range(0.7f, 0.9f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            // Death uses only the global and game speed, ignoring the move and attack modifiers.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);

        }
    }

    private void 行动_状态机()
    {
        // Drops a target that no longer passes the checks, for example because it died, moved out
        // of range or changed row.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }
        // The state is read once before any change. Attack is tried before move, and 状态改变_移动 only
        // switches to walk when there is no target, so a unit with a target never starts walking.
        string a = Data_主属性.状态机_状态;
        if (!Data_主属性.特征_无法攻击)
        {
            if (a == "stand" || a == "walk")
            {
                状态改变_攻击();
            }
        }
        if (!Data_主属性.特征_无法移动)
        {
            if (a == "stand")
            {
                状态改变_移动();
            }
        }
        // Clears the step multiplier whenever the unit was not already walking at the start of
        // this frame.
        if (a != "walk")
        {
            移动速率 = 0;
        }
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                if (Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }
                break;
            case "walk":
                {
                    if (Data_主属性.特征_无法移动)
                    {
                        Data_主属性.状态机_状态 = "stand";
                        return;
                    }
                    // A walking unit that cannot attack stops once a target is found, instead of
                    // walking through it.
                    if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                    {
                        Data_主属性.状态机_状态 = "stand";
                        return;
                    }

                    // Moves along the facing. 移动速率 is 0 between step events, so the unit advances
                    // in pulses.
                    transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 *  Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                    return;
                }
            case "attack":
                    return;
            case "death":
                    return;
            default:
                return;
        }
    }


    #region 判断器

    /// <summary>
    /// Every candidate that passes overwrites the target. Because 判断_目标判断 rejects anyone not
    /// strictly closer than the current target, the result is the nearest valid unit in the row,
    /// measured as distance minus thickness. Row 0 is never scanned.
    /// </summary>
    private void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> rosters = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for(int i = 0; i < rosters.Count; i++)
            {
                if (rosters[i] != null && 判断_目标判断(rosters[i]))
                {
                    Data_主属性.判断_当前目标 = rosters[i];
                }
            }
        }
    }
    #endregion

    #region 事件器

    void 事件响应_伤害(object[] A)
    {
        // Only A[3] values 1, 2 and 3 play the helmet sound, and only while armor remains.
        int fx = (int)A[3];
        if (fx == 2 || fx == 3 || fx == 1 )
        {
            if (Data_主属性.防具_当前值 > 0)
            {
                输出.输出_音效(音效_头盔[UnityEngine.Random.Range(0, 音效_头盔.Count)]);
            }
        }
    }

    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null && Data_主属性.状态机_状态 != "attack")
        {
            // Clearing the cached name makes 行动_动画更新 fade in the attack animation on its next
            // call.
            状态机_当前动画 = "";

            Data_主属性.状态机_状态 = "attack";

            输出.输出_音效(音效_咆哮[UnityEngine.Random.Range(0, 音效_咆哮.Count)]);
        }
    }

    private void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }
    #endregion

    #region 辅助器

    /// <summary>
    /// A target may sit slightly behind the unit, by up to its own thickness. Facing right at x =
    /// 5, a target of thickness 0.5 qualifies from x = 4.5. The current target passes the last
    /// check against itself, which is how it is kept between scans.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)//目标是否满足下面的需求，能否为该行的新目标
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        if (Data_主属性.判断_当前方向 > 0)//如果方向为1，则直线型攻击的目标X轴应必须在自己右边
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
        if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))//目标与自己的距离 < 自己的攻击范围
        {
            return false;
        }
        if (!(data.判断_行 == Data_主属性.判断_行))
        {
            return false;
        }
        if (Data_主属性.判断_当前目标 != null)
        {
            float viewer = Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度;
            float answer = Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度;//判断距离

            if (data != Data_主属性.判断_当前目标 && !(viewer < answer))//如果目标不是原有目标，且不比原有目标近，则不能成为新目标
            {
                return false;
            }
        }

       
        return true;
    }


    /// <summary>
    /// Units hit by the splash must be within half the attack range of the current target, not of
    /// this unit. The current target itself is excluded because it is hit separately, so this check
    /// needs 判断_当前目标 to be non-null.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data)//目标是否满足下面的需求，能否被范围攻击波及
    {

        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if(data == Data_主属性.判断_当前目标)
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
        if (!(data.判断_占据格子))
        {

            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }

        if (!(Vector2.Distance(Data_主属性.判断_当前目标.transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围 * 0.5f * Data_主属性.属性修正_尺寸))//目标与当前目标的距离 < 攻击范围的一半
        {
            return false;
        }
        if (!(data.判断_行 == Data_主属性.判断_行))
        {
            return false;
        }

        return true;
    }
    
    #endregion

    private void 响应_事件响应(string type, EventObject obj)
    {
        string key = obj.name;
        switch (key)
        {
            case "ATTACK":

                // Attack frames deal no damage once the health stage reaches 3.
                if (Data_主属性.生命值_临界状态 < 3)
                {
                    Mannger_镜头管理器.GetMannger.震动(0.2f);
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                    if (Data_主属性.判断_当前目标 != null)
                    {
                        // A target that occupies a cell and has neither immunity has its health
                        // set to 0 as well as taking 范围伤害. Otherwise it takes ordinary 常规近战
                        // damage.
                        if (Data_主属性.判断_当前目标.判断_占据格子 && !Data_主属性.判断_当前目标.特性_免疫碾压秒杀 && !Data_主属性.判断_当前目标.状态_免疫碾压秒杀)
                        {
                            

                            Data_主属性.判断_当前目标.生命值_当前值 = 0;
                            输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);
                            
                            输出.输出_音效(音效_碾碎[UnityEngine.Random.Range(0, 音效_碾碎.Count)]);
                        }
                        else
                        {
                            输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战);
                        }
                        输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);

                        List<Data_单位主属性> rosters = new List<Data_单位主属性>();
                        // A null roster leaves the local list empty, which skips the splash loop.
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                        {
                            rosters.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                        }
                        for (int i = 0; i < rosters.Count; i++)
                        {
                            if (rosters[i] != null && 判断_目标判断_范围(rosters[i]))
                            {
                                // Splashed units follow the same crush rule as the main target,
                                // but both branches use 范围伤害.
                                if (rosters[i].判断_占据格子 && !rosters[i].特性_免疫碾压秒杀 && !rosters[i].状态_免疫碾压秒杀)
                                {
                                    输出.输出_音效(音效_碾碎[UnityEngine.Random.Range(0, 音效_碾碎.Count)]);
                                    rosters[i].生命值_当前值 = 0;

                                    输出.输出_伤害(gameObject, rosters[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);
                                }
                                else
                                {
                                    输出.输出_伤害(gameObject, rosters[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);

                                }
                                输出.输出_状态(rosters[i].gameObject, "受伤", 0.1f);
                            }
                        }
                    }
                }
                break;
            case "ATTACK_END":
                // After this, the next frame's state machine goes straight back to attack if the
                // target is still valid.
                Data_主属性.状态机_状态 = "stand";
                break;
            case "B":
                Mannger_镜头管理器.GetMannger.震动(0.075f);
                输出.输出_音效(音效_脚步[UnityEngine.Random.Range(0, 音效_脚步.Count)]);
                break;
            case "DEATH_SOUND":

                Mannger_镜头管理器.GetMannger.震动(0.2f);
                输出.输出_音效(音效_倒地[UnityEngine.Random.Range(0, 音效_倒地.Count)]);
                break;
            case "DEATH":
                // Destroying the GameObject also ends the repeating target scan set up in Start.
                Destroy(gameObject);
                break;
            // Walking pace comes from the animation: WALK1 gives a full step, WALK2 half a step,
            // and WALK0 a pause.
            case "WALK1":
                移动速率 = 1.0f;
                break;
            case "WALK0":
                移动速率 = 0f;
                break;
            case "WALK2":
                移动速率 = 0.5f;
                break;
        }
    }
}
