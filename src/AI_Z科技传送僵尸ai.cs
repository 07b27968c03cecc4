/*
 * Drives a teleporting zombie unit each frame. Update runs the health and armour checks, then the
 * state machine, then the animation and draw-order updates, and all of them read and write the
 * shared Data_单位主属性 record. A repeating scan started in Start picks the nearest valid enemy in the
 * same row, and the state machine turns that into stand, walk or attack. DragonBones frame events
 * set the walking pace and play the attack sounds. Losing health and armour swaps armature slot
 * displays and drops arm, head and bucket props, and the first hit received triggers a one-time
 * forward teleport.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using static 命名空间目录;

public class AI_Z科技传送僵尸ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 特效_传送;
    public List<AudioClip> 音效_传送 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_铁桶 = new List<AudioClip>();
    public GameObject 掉落物_胳膊;
    public GameObject 掉落物_头部;
    public GameObject 掉落物_铁桶;
    public string 状态机_当前动画;
    public float 移动速率;
    /// <summary>
    /// Stays true until the first call to 事件响应_伤害. That call spends the teleport, so later hits
    /// only play the bucket sound.
    /// </summary>
    private bool 传送 = true;

    #region 基础设置 ---------------------------------------------------------------------------------------------
    void Start()
    {
        Mannger_游戏管理器 mg = Mannger_游戏管理器.GetMannger;
        // Each new unit starts its scan at the manager's current offset, then moves that offset
        // forward by one frame and wraps it to 0 once it passes 检测_时间上限. Units spawned together
        // therefore scan on staggered frames rather than all on the same one.
        InvokeRepeating("行动_目标集判断", mg.检测_时间点, mg.检测_时间间隔);
        mg.检测_时间点 += Time.deltaTime;
        if (mg.检测_时间点 > mg.检测_时间上限)
        {
            mg.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        // Runs one Update immediately, so the armature has its pose, facing, animation and sort
        // order before the first rendered frame.
        Update();
    }
    void Update()
    {
        // Health is checked first, so a death state set this frame is seen by the state machine
        // and the animation fade in the same pass.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    void 行动_生命值检测()
    {
        // Health stage 0 moves to 1 at the midpoint between 生命值_临界值 and the maximum. With a
        // maximum of 270 and a critical value of 90, the threshold is (270 - 90) * 0.5 + 90 = 180.
        // The arm slot switches to its broken display, and one arm prop drops unless the unit was
        // made by 无尽创建.
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("右手").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("右手").displayController = "death0";
            Data_主属性.生命值_临界状态 = 1;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 dw = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                dw.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                dw.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
                dw.Y落点 = transform.position.y;
                dw.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        // The bucket degrades in three ordered stages keyed on 防具_临界状态: at or below 66%, 33% and 0
        // of 防具_上限值. With a maximum of 1100 the thresholds are 726, 363 and 0. Because the checks
        // are plain ifs in sequence, a large drop can pass several stages in one call.
        if (Data_主属性.防具_临界状态 == 0 && Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.66f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("铁桶").displayIndex = 1;
            Data_主属性.防具_临界状态 = 1;
        }
        if (Data_主属性.防具_临界状态 == 1 && Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.33f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("铁桶").displayIndex = 2;
            Data_主属性.防具_临界状态 = 2;
        }
        if (Data_主属性.防具_临界状态 == 2 && Data_主属性.防具_当前值 <= 0)
        {
            Data_主属性.Data_Arm.armature.GetSlot("铁桶").displayIndex = -1;
            Data_主属性.防具_临界状态 = 3;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 dw = Instantiate(掉落物_铁桶, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                dw.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                dw.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.4f * Data_主属性.属性修正_尺寸);
                dw.Y落点 = transform.position.y;
                dw.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        // The zero factor makes this threshold exactly 生命值_临界值. Losing the head hides the head and
        // mouth and forces armour to 0. On the next call the three bucket checks above then
        // cascade from any stage to 3 in one pass, and the bucket prop drops too.
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayController = "null";
            Data_主属性.Data_Arm.armature.GetSlot("嘴").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("嘴").displayController = "null";
            Data_主属性.生命值_临界状态 = 2;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            Data_主属性.防具_当前值 = 0;
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 dw = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                dw.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                dw.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2 * Data_主属性.属性修正_尺寸);
                dw.Y落点 = transform.position.y;
                dw.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        // A headless unit loses 30 health per second, scaled by game speed, until it reaches 0. At
        // this stage the attack branch also stops dealing damage.
        if (Data_主属性.生命值_临界状态 == 2)
        {
            Data_主属性.生命值_当前值 -= 30 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        // Stage 3 marks the unit as dead. The object itself is destroyed later, by the DEATH frame
        // event of the death animation.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 3;
        }
    }
    void 行动_层更新()
    {
        // A higher y gives a lower order, so units further down the screen draw in front; y = 2.5
        // gives -250. The cast truncates toward zero, so units within 0.01 of each other in y can
        // share an order.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        // Facing is copied from 判断_前进方向 every frame, and the sign of the x scale mirrors the whole
        // unit. For example, -1 at size 1.2 gives a scale of (-1.2, 1.2, 1.2).
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // A fade starts only when the state changes, so the running clip is not restarted every
        // frame. Clip names are the state plus 0, such as stand0.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 动画随机 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 动画随机, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            // Playback speed is recomputed every frame with a fresh random factor between 0.8 and
            // 1.2, so the speed jitters around the product of the modifiers.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            // Walk playback is divided by 属性修正_尺寸, so a unit at size 2 animates its steps at half
            // the rate of one at size 1.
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
        // A target that has died, left range or row, or otherwise fails 判断_目标判断 is dropped before
        // any transition is decided.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        //状态判断
        string 状态 = Data_主属性.状态机_状态;
        // Transitions read 状态, the state before this call. A standing or walking unit with a
        // target attacks, and a standing unit without a target walks. The two target conditions
        // exclude each other, so at most one of them fires.
        if (!Data_主属性.特征_无法攻击)
        {
            if (状态 == "stand" || 状态 == "walk")
            {
                状态改变_攻击();
            }
        }
        if (!Data_主属性.特征_无法移动 && 状态 == "stand")
        {
            状态改变_移动();
        }
        // 移动速率 is cleared whenever the unit was not walking. A new walk therefore stays in place
        // until a WALK1 or WALK2 frame event sets the pace.
        if (状态 != "walk")
        {
            移动速率 = 0;
        }
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (!判断_目标判断(Data_主属性.判断_当前目标))
                    {
                        Data_主属性.判断_当前目标 = null;
                    }
                }
                break;

            case "walk":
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
                // Movement per second is facing × 移动_移动速度 × 移动速率 × the speed modifiers × game
                // speed. With a speed of 0.3 and all other factors at 1, a WALK1 phase moves 0.3
                // units per second and a WALK2 phase moves 0.06.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
                break;

            case "attack":
                if (Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                if (Data_主属性.判断_当前目标 != null)
                {
                    // Damage is applied continuously rather than once per bite: 攻击_伤害值 per second,
                    // scaled by the modifiers. A value of 100 at 60 frames per second deals about
                    // 1.67 each frame. Only a unit that still has its head deals damage.
                    if (Data_主属性.生命值_临界状态 < 2)
                    {
                        输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
                        // The eating sound plays whenever the target's health is at or below 0
                        // after this frame's damage. Revalidation on the next call then drops that
                        // target.
                        if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                        {
                            输出.输出_音效(音效_吞噬[Random.Range(0, 音效_吞噬.Count)]);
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
    #endregion

    #region 目标检测 ---------------------------------------------------------------------------------------------
    /// <summary>
    /// Scans the manager's list for this unit's row; row 0 skips the scan. 判断_目标判断 rejects any
    /// candidate that is not strictly closer than the current target, so the loop ends holding the
    /// nearest valid unit, and a tie keeps the earlier one.
    /// </summary>
    void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    if (判断_目标判断(list[i]))
                    {
                        Data_主属性.判断_当前目标 = list[i];
                    }
                }
            }
        }
    }
    #endregion

    #region 状态机控制 ---------------------------------------------------------------------------------------------
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            Data_主属性.状态机_状态 = "attack";
        }
    }
    void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }
    #endregion

    #region 输入判断 ---------------------------------------------------------------------------------------------
    /// <summary>
    /// Accepts a unit only if it is alive, on another faction and detectable. It must also be of
    /// collision type 地面, 低矮 or 低空, in front of this unit, within range and in the same row.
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        // The facing test lets a target sit up to its 判断_厚度 behind this unit's x, so a wide target
        // overlapping the unit still counts.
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

        // Range is measured to the target's near edge: the centre distance minus 判断_厚度 is compared
        // with 攻击_范围 × size. With a range of 1, size 1 and a thickness of 0.5, a target 1.4 away
        // passes and one 1.6 away fails.
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }

        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        // When the current target is checked against itself, this comparison is skipped, so
        // revalidation tests only the rules above.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度)
                {
                    return false;
                }
            }
        }

        return true;
    }
    #endregion

    #region 结算事件 ---------------------------------------------------------------------------------------------
    /// <summary>
    /// A[3] is unboxed to an int, so the fourth element must be a boxed int. The first call,
    /// whatever its values, clears the glow slot and ends damage immunity. It also teleports the
    /// unit forward by 前进方向 × size × 移动_移动速度 × 10, so a speed of 0.3 at size 1 jumps 3 units, with
    /// an effect at both ends.
    /// </summary>
    void 事件响应_伤害(object[] A)
    {
        int a = (int)A[3];
        if (传送)
        {
            传送 = false;
            Data_主属性.Data_Arm.armature.GetSlot("光芒").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("光芒").displayController = "null";
            Data_主属性.状态_免疫伤害 = false;
            输出.输出_音效(音效_传送[Random.Range(0, 音效_传送.Count)]);
            Instantiate(特效_传送, transform.position, Quaternion.identity);
            transform.position += new Vector3(Data_主属性.判断_前进方向 * Data_主属性.属性修正_尺寸 * Data_主属性.移动_移动速度 * 10, 0, 0);
            Instantiate(特效_传送, transform.position, Quaternion.identity);
        }
        // Codes 1, 2 and 3 play a bucket hit sound while any armour remains.
        if (a == 2 || a == 3 || a == 1)
        {
            if (Data_主属性.防具_当前值 > 0)
            {
                输出.输出_音效(音效_铁桶[Random.Range(0, 音效_铁桶.Count)]);
            }
        }
    }
    #endregion

    #region 触发动画 ---------------------------------------------------------------------------------------------
    /// <summary>
    /// Handles the armature's frame events. They fire from the animation clips, so their timing
    /// follows the current timeScale.
    /// </summary>
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // ATTACK only plays a sound and applies a short 受伤 status to the target. The
                // damage itself is dealt continuously in the attack state.
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2)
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
                break;

            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                break;

            // The object is removed when the death clip reaches this event, not at the moment
            // health hits 0.
            case "DEATH":
                Destroy(gameObject);
                break;

            // WALK1 and WALK2 switch the step pace between full speed and 0.2 of it.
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
