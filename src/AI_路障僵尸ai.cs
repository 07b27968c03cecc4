/*
 * Runs one unit every frame. Update does the health and armour checks first, then the state
 * machine, then the animation and sorting updates, and all of them read and write the shared
 * Data_主属性 component. A repeating timer started in Start scans the unit's row for the nearest
 * valid enemy and stores it in 判断_当前目标. The state machine uses that target to choose between
 * stand, walk, attack and death. Armature frame events set the walking speed factor, play attack
 * and death sounds, and destroy the object once the death animation reaches its end.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_路障僵尸ai : MonoBehaviour
{
     
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_路障 = new List<AudioClip>();
    public Data_单位主属性 Data_主属性;
    public GameObject 掉落物_胳膊;
    public GameObject 掉落物_头部;
    public GameObject 掉落物_路障;
    /// <summary>
    /// Name of the last state whose clip was faded in. Comparing it with 状态机_状态 means a new clip
    /// starts only when the state actually changes.
    /// </summary>
    public string 状态机_当前动画;
    /// <summary>
    /// Walking speed factor. WALK1 and WALK2 frame events set it to 1 or 0.2, and 行动_状态机 sets it to
    /// 0 whenever the state at the start of the call is not walk.
    /// </summary>
    public float 移动速率 = 0;


     void Start()
    {
        //控制器
        Mannger_游戏管理器 Mannger = Mannger_游戏管理器.GetMannger;
        // Staggers target scans across units. Each new unit starts its scan at the manager's
        // current offset, then the offset grows by one frame's delta and wraps to 0 once it passes
        // 检测_时间上限.
        InvokeRepeating("行动_目标集判断", Mannger.检测_时间点, Mannger.检测_时间间隔);
        Mannger.检测_时间点 += Time.deltaTime;
        if (Mannger.检测_时间点 > Mannger.检测_时间上限) Mannger.检测_时间点 = 0;

        Data_主属性.状态机_状态 = "stand";

        // The animations' frame events drive movement pulses, attack sounds and removal; see
        // 响应_事件响应.
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        Update();
    }
    void Update()
    {
        // Health checks can switch the state to death before the state machine runs, and the
        // animation update then plays whatever state the machine chose in this same frame.
        行动_生命值检测();
        
        行动_状态机();
        行动_动画更新();
        行动_层更新();

    }

    /// <summary>
    /// Each stage advances only from the previous stage number, so each threshold fires once.
    /// Because the checks are sequential ifs, one big drop can pass several stages in one call.
    /// With armour max 300 and current 90, 90 &lt;= 198 sets stage 1, then 90 &lt;= 99 sets stage
    /// 2, and stage 3 waits until armour reaches 0.
    /// </summary>
    void 行动_生命值检测()
    {
        if (Data_主属性.防具_临界状态 == 0 && Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.66f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("路障").displayIndex = 1;
            Data_主属性.防具_临界状态 = 1;
        }
        if (Data_主属性.防具_临界状态 == 1 && Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.33f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("路障").displayIndex = 2;
            Data_主属性.防具_临界状态 = 2;
        }
        if (Data_主属性.防具_临界状态 == 2 && Data_主属性.防具_当前值 <= 0)
        {
            Data_主属性.Data_Arm.armature.GetSlot("路障").displayIndex = -1;
            Data_主属性.防具_临界状态 = 3;

            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

            // Debris is spawned only when 无尽创建 is false.
            if (Data_主属性.无尽创建 == false)
            {
                //生成掉落残骸
                GameObject obj_ = Instantiate(掉落物_路障, transform.position, Quaternion.identity);
                Data_掉落物主属性 Data_ = obj_.GetComponent<Data_掉落物主属性>();
                // The debris copies the unit's facing and size. Its image is raised by the unit's
                // height plus a per-part offset scaled by size, and Y落点 records the unit's own y.
                Data_.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                Data_.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.4f * Data_主属性.属性修正_尺寸);
                Data_.Y落点 = transform.position.y;
                Data_.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }


        // Threshold halfway between 生命值_临界值 and max. For example, max 270 and 临界值 90 give
        // (270-90)*0.5+90 = 180, so at 180 or below the right hand slot switches display and arm
        // debris drops.
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
        {
            Slot right_hand = Data_主属性.Data_Arm.armature.GetSlot("右手");
            right_hand.displayIndex = 1;
            right_hand.displayController = "death0";
            Data_主属性.生命值_临界状态 = 1;

            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

            if (Data_主属性.无尽创建 == false)
            {
                //生成掉落残骸
                GameObject obj_ = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity);
                Data_掉落物主属性 Data_ = obj_.GetComponent<Data_掉落物主属性>();
                Data_.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                Data_.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
                Data_.Y落点 = transform.position.y;
                Data_.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }

        // The 0 multiplier reduces this test to 生命值_当前值 <= 生命值_临界值. At that point the head and
        // mouth slots are hidden.
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
        {
            Slot head = Data_主属性.Data_Arm.armature.GetSlot("头部");
            head.displayIndex = -1;
            head.displayController = "null";
            Slot mouth = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            mouth.displayIndex = -1;
            mouth.displayController = "null";
            Data_主属性.生命值_临界状态 = 2;

            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

            // Zeroing armour makes the armour stages above run through to 3 on the next call,
            // which hides that slot and drops its debris. It also stops the armour sound in
            // 事件响应_伤害.
            Data_主属性.防具_当前值 = 0;


            if (Data_主属性.无尽创建 == false)
            {
                //生成掉落残骸
                GameObject obj_ = Instantiate(掉落物_头部, transform.position, Quaternion.identity);
                Data_掉落物主属性 Data_ = obj_.GetComponent<Data_掉落物主属性>();
                Data_.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                Data_.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2 * Data_主属性.属性修正_尺寸);
                Data_.Y落点 = transform.position.y;
                Data_.尺寸 = Data_主属性.属性修正_尺寸;
            }

        }

        // After the head stage the unit loses 30 health per second, scaled by game speed, until it
        // dies.
        if (Data_主属性.生命值_临界状态 == 2)
        {
            Data_主属性.生命值_当前值 -= 30 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
            
        // The object is not removed here; the DEATH frame event of the death animation destroys it
        // later.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 3;
        }
    }
    void 行动_层更新()
    {
        // Higher y gives a lower sorting order, so units lower on screen draw in front. For
        // example, y 1.5 gives -150 and y -2 gives 200; the int cast truncates toward zero.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);



    }
    void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        // The sign of the x scale mirrors the whole unit to match 判断_当前方向.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            // Clip names are the state name with "0" appended, for example walk0. Other animations
            // in the same layer and group are faded out.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + "0", -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            // Playback rate is global speed × move speed × game speed × a 0.8–1.2 random factor
            // rolled again every frame. Walk also divides by size, attack uses attack speed
            // instead of move speed, and death leaves move speed out.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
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
        // A stored target that no longer passes 判断_目标判断 is dropped before the state is decided.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        // Transitions test the state captured here. From stand, the unit becomes attack if it has
        // a target, or walk if it has none and is allowed to move.
        string 状态_ = Data_主属性.状态机_状态;
        if (Data_主属性.特征_无法攻击 == false)
        {
            if (状态_ == "stand" || 状态_ == "walk")
            {
                状态改变_攻击();
            }
        }
        if (Data_主属性.特征_无法移动 == false && 状态_ == "stand")
        {
            状态改变_移动();
        }
        // The reset depends on the state at entry, so the first walking frame moves at 0 until a
        // WALK frame event sets the factor.
        if (状态_ != "walk")
        {
            移动速率 = 0;
        }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "walk":
                if (Data_主属性.特征_无法移动 == true)
                {
                    Data_主属性.状态机_状态 = "stand";
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        if (判断_目标判断(Data_主属性.判断_当前目标) == false)
                        {
                            Data_主属性.判断_当前目标 = null;
                        }
                    }
                    break;
                }
                // A walking unit that cannot attack stops as soon as it gets a target.
                if (Data_主属性.特征_无法攻击 == true && Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }

                    // Moves along local x by direction × base speed × the WALK pulse factor × move
                    // and global modifiers × frame time × game speed.
                    transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.Self);
                break;
            case "attack":
                if (Data_主属性.特征_无法攻击 == true)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }

                if (Data_主属性.判断_当前目标 != null)
                {
                    // Damage is dealt every frame while attacking, scaled by frame time. It stops
                    // once health stage 2 is reached.
                    if (Data_主属性.生命值_临界状态 < 2) 
                    {
                        输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值,
                            伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
                        // The devour sound plays while the hit leaves the target at zero health or
                        // below.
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
    /// <summary>
    /// Row 0 is skipped. Each valid unit in the row is tested, and 判断_目标判断 rejects any candidate
    /// that is not strictly nearer than the current target, so the stored target only moves to
    /// nearer ones.
    /// </summary>
    void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            var list_ = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < list_.Count; i++)
            {
                if (list_[i] != null)
                    if (判断_目标判断(list_[i]) == true)
                        Data_主属性.判断_当前目标 = list_[i];
            }
        }
    }
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            Data_主属性.状态机_状态 = "attack";
        }
    }
    void 状态改变_移动()
    {
        if(Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }
    /// <summary>
    /// A target is accepted if it is alive, has a different 判断_阵营, and is detectable. Its collision
    /// type must be 地面, 低矮 or 低空. It must not be behind the unit by more than its thickness, must
    /// be in range and in the same row, and must be no farther than the current target.
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 Data_)
    {

        if (Data_.生命值_当前值 <= 0) return false;

        if (Data_主属性.判断_阵营 == Data_.判断_阵营) return false;

        if (Data_.特性_无法被单位检测 == true) return false;

        //碰撞类型为地面 低矮 低空之外的目标无法单位锁定
        if (Data_.判断_碰撞类型 != 单位_碰撞类型.地面 && Data_.判断_碰撞类型 != 单位_碰撞类型.低矮 && Data_.判断_碰撞类型 != 单位_碰撞类型.低空)
            return false;

        //当前方向判断
        if (Data_主属性.判断_当前方向 > 0)
        {
            // When facing right, a target at or beyond this x minus its thickness counts as ahead.
            // At x 5 with thickness 0.5, a target at 4.6 passes and one at 4.4 fails.
            if (Data_.transform.position.x >= transform.position.x - Data_.判断_厚度) { }
            else
                return false;
        }
        else
        {
            if (Data_.transform.position.x <= transform.position.x + Data_.判断_厚度)
            { }
            else
                return false;
        }

        //距离判断
        if ((Vector2.Distance(transform.position, Data_.transform.position) - Data_.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
            && Data_.判断_行 == Data_主属性.判断_行)
        {
            // A different candidate must be strictly nearer than the current target, and ties are
            // rejected. The current target itself always passes this step, which lets 行动_状态机 keep
            // it.
            if (Data_主属性.判断_当前目标 != null && Data_ != Data_主属性.判断_当前目标 &&
                !(Vector2.Distance(transform.position, Data_.transform.position) - Data_.判断_厚度 < Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
            {
                return false;
            }
            return true;
        }

        return false;
    }
    void 事件响应_伤害(object[] A)
    {
        // The damage type is read from A[3]. Types 1 to 3 play an armour hit sound while any
        // armour remains.
        int type = (int)A[3];
        switch (type)
        {
            case 1:
            case 2:
            case 3:
                //造成伤害 播放伤害声音可变
                if (Data_主属性.防具_当前值 > 0)
                    输出.输出_音效(音效_路障[Random.Range(0, 音效_路障.Count)]);
                break;
            default:
                break;

        }
    }

    void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        string eventName = obj.name;
        switch (eventName)
        {
            case "ATTACK":
                // Only sounds and the 0.1 受伤 status come from this event; the damage itself is
                // applied continuously in 行动_状态机.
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
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[UnityEngine.Random.Range(0, 音效_倒地.Count)]);
                break;
            // The final event of the death animation removes the unit.
            case "DEATH":
                //死亡消失

                Destroy(gameObject);
                break;
            // WALK1 and WALK2 set the speed factor for phases of the walk animation, 1 and 0.2, so
            // movement pulses in step with the clip.
            case "WALK1":
                移动速率 = 1;
                break;
            case "WALK2":
                移动速率 = 0.2f;
                break;
            default:
                break;
        }
    }
}
