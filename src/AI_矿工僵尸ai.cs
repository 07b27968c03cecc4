/*
 * Drives a burrowing zombie unit. It travels underground in state "wj" until it is blocked or
 * reaches a map edge, surfaces through "ct", then moves between "stand", "walk" and "attack"
 * against an enemy in its row, and ends in "death". Each frame, Update runs the health check, the
 * state machine, the animation update and the sort order, in that order, all on the shared
 * Data_主属性 record. Target search runs separately on a repeating timer, while DragonBones frame
 * events play sounds, set step speed, end surfacing and destroy the unit. Two health thresholds
 * strip the arm and then the head, and each can spawn a drop object.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_矿工僵尸ai : MonoBehaviour
{
    #region 声明
    public Data_单位主属性 Data_主属性;
    #endregion

    #region 生命周期
    private void Start()
    {
        //时间轮检测(事件点相加、判断并统一刷新)
        Mannger_游戏管理器 mannger_游戏管理器 = Mannger_游戏管理器.GetMannger;
        // Each instance starts scanning at the manager's shared 检测_时间点 offset, then advances that
        // offset by one frame's deltaTime and wraps it to 0 past 检测_时间上限, so units created
        // together get different scan start times.
        InvokeRepeating("行动_目标集判断", mannger_游戏管理器.检测_时间点, mannger_游戏管理器.检测_时间间隔);
        mannger_游戏管理器.检测_时间点 += Time.deltaTime;
        if (mannger_游戏管理器.检测_时间点 > mannger_游戏管理器.检测_时间上限) { mannger_游戏管理器.检测_时间点 = 0; }

        //初始化状态
        Data_主属性.状态机_状态 = "wj";
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.判断_碰撞类型 = 单位_碰撞类型.地底;

        //动画事件监听
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        // Runs one full Update pass from Start, so state, facing, animation and sort order are
        // applied as soon as setup ends.
        Update();
    }
    private void Update()
    {
        // Health runs first so that a new "death" or "ct" state is seen by the state machine in
        // the same frame, and the animation update runs after the state machine so it fades to the
        // state just chosen.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    #endregion

    #region 声明
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_挖掘 = new List<AudioClip>();
    public List<AudioClip> 音效_冒出 = new List<AudioClip>();
    public GameObject 掉落物_胳膊;
    public GameObject 掉落物_头部;
    /// <summary>
    /// Last state an animation was faded in for, compared each frame to detect a state change.
    /// </summary>
    public string 状态机_当前动画;
    /// <summary>
    /// Step multiplier for walking, set to 1 or 0.2 by the WALK1 and WALK2 events and reset to 0
    /// whenever the frame does not start in "walk".
    /// </summary>
    public float 移动速率;
    #endregion

    #region 行动函数
    private void 行动_生命值检测()
    {
        if (Data_主属性.状态机_状态 != "wj")
        {
            // Arm threshold is halfway between the cap and the critical value, e.g. cap 200 and
            // critical 70 give (200-70)*0.5+70 = 135; 生命值_临界状态 steps 0→1→2→3 so each stage fires
            // once.
            if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
            {
                Slot slot = Data_主属性.Data_Arm.armature.GetSlot("右手");
                slot.displayIndex = 1;
                slot.displayController = "death0";
                Data_主属性.生命值_临界状态 = 1;
                输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);

                // Drops are not spawned for units with 无尽创建 set.
                if (!Data_主属性.无尽创建)
                {
                    Data_掉落物主属性 data_Drop = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    // The drop's x scale takes the current facing sign so it is mirrored like the
                    // body, and its image sits above the feet at the arm height while Y落点 records
                    // the ground y.
                    data_Drop.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data_Drop.图像.transform.localPosition = new Vector2(0,Data_主属性.判断_高度+0.6f* Data_主属性.属性修正_尺寸);
                    data_Drop.Y落点 = transform.position.y;
                    data_Drop.尺寸 = Data_主属性.属性修正_尺寸;
                }
            }
            // The factor 0.0f makes this threshold the critical value itself, e.g. 70 in the
            // example above.
            if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.0f + Data_主属性.生命值_临界值)
            {
                Slot slot = Data_主属性.Data_Arm.armature.GetSlot("头部");
                slot.displayIndex = -1;
                slot.displayController = "null";
                Slot slot1 = Data_主属性.Data_Arm.armature.GetSlot("嘴");
                slot1.displayIndex = -1;
                slot1.displayController = "null";
                Slot slot2 = Data_主属性.Data_Arm.armature.GetSlot("头盔");
                slot2.displayIndex = -1;
                slot2.displayController = "null";
                Data_主属性.生命值_临界状态 = 2;
                输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);

                if (!Data_主属性.无尽创建)
                {
                    Data_掉落物主属性 data_Drop = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data_Drop.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data_Drop.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2*Data_主属性.属性修正_尺寸);
                    data_Drop.Y落点 = transform.position.y;
                    data_Drop.尺寸 = Data_主属性.属性修正_尺寸;
                }
            }
            // Once the head is gone, health drains at 30 per second times game speed; at speed 1,
            // 70 health lasts about 2.3 seconds.
            if (Data_主属性.生命值_临界状态 == 2) { Data_主属性.生命值_当前值 -= 30 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度; }
            // Death hides the dirt slots and returns, skipping the rest of the check.
            if (Data_主属性.生命值_当前值 <= 0)
            {
                Data_主属性.状态机_状态 = "death";
                Data_主属性.生命值_临界状态 = 3;

                Slot slot = Data_主属性.Data_Arm.armature.GetSlot("土块");
                slot.displayIndex = -1;
                slot.displayController = "null";
                Slot slot1 = Data_主属性.Data_Arm.armature.GetSlot("土块1");
                slot1.displayIndex = -1;
                slot1.displayController = "null";
                Slot slot2 = Data_主属性.Data_Arm.armature.GetSlot("土块11");
                slot2.displayIndex = -1;
                slot2.displayController = "null";
                Slot slot3 = Data_主属性.Data_Arm.armature.GetSlot("泥土");
                slot3.displayIndex = -1;
                slot3.displayController = "null";

                return;
            }
        }else
        {
            // While underground, reaching the critical value forces surfacing, and the limb checks
            // only start once the state is no longer "wj".
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.0f + Data_主属性.生命值_临界值) { Data_主属性.状态机_状态 = "ct"; }
        }
    }
    private void 行动_层更新()
    {
        // Lower units draw in front: y = 1.5 gives order -150 and y = -2 gives 200, and the int
        // cast truncates toward zero.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    private void 行动_动画更新()
    {
        // Facing is copied from 判断_前进方向 every frame, and the sign of the x scale mirrors the
        // skeleton.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 动画数量 = 0;
            // The animation name is the state plus "0", e.g. "walk0", and it is faded in only on a
            // change so a running animation is not restarted.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 动画数量.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        // Time scale is recomputed every frame with a random 0.8–1.2 factor, and for "walk" and
        // "wj" it is also divided by the size factor.
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "ct") { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度* UnityEngine.Random.Range(0.8f, 1.2f); }
        if (Data_主属性.状态机_状态 == "walk" || Data_主属性.状态机_状态 == "wj") { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * UnityEngine.Random.Range(0.8f, 1.2f); }
        if (Data_主属性.状态机_状态 == "attack") { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f); }
        if (Data_主属性.状态机_状态 == "death") { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f); }
    }
    private void 行动_状态机()
    {
        //目标判断
        if (Data_主属性.判断_当前目标 != null) { if (判断_目标判断(Data_主属性.判断_当前目标) == false) { Data_主属性.判断_当前目标 = null; } }

        //状态机
        string 状态 = Data_主属性.状态机_状态;
        // Both transitions test 状态, captured before this frame's changes, and attack wins: with a
        // target present, 状态改变_移动 does nothing.
        if (Data_主属性.特征_无法攻击 == false) { if (状态 == "stand" || 状态 == "walk") { 状态改变_攻击(); } }
        if (Data_主属性.特征_无法移动 == false) { if (状态 == "stand") { 状态改变_移动(); } }

        // A unit that has just entered "walk" therefore stands still until a WALK1 or WALK2 event
        // sets the rate.
        if (状态 != "walk") { 移动速率 = 0; }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                if (Data_主属性.特征_无法移动) { Data_主属性.状态机_状态 = "stand"; }
                else if(Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null) { Data_主属性.状态机_状态 = "stand"; }
                else { transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World); }
                break;
            // Underground travel ignores 移动速率 and moves at 6 times the base speed.
            case "wj":
                // If it cannot move, it surfaces in place and becomes a 地面 unit, which makes it
                // targetable.
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "ct";
                    输出.输出_音效(音效_冒出[UnityEngine.Random.Range(0, 音效_冒出.Count)]);
                    Data_主属性.判断_碰撞类型 = 单位_碰撞类型.地面;
                }
                else
                {
                    transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 6 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
                    // At the map edge, the position is clamped to the boundary, the unit surfaces,
                    // and 判断_前进方向 is reversed so it then walks back the other way.
                    if ((Data_主属性.判断_当前方向 < 0 && transform.position.x <= Mannger_游戏管理器.GetMannger.地图左底线) || (Data_主属性.判断_当前方向 > 0 && transform.position.x >= Mannger_游戏管理器.GetMannger.地图右底线))
                    {
                        if (Data_主属性.判断_当前方向 < 0) { transform.position = new Vector3(Mannger_游戏管理器.GetMannger.地图左底线, transform.position.y, transform.position.z); }
                        if (Data_主属性.判断_当前方向 > 0) { transform.position = new Vector3(Mannger_游戏管理器.GetMannger.地图右底线, transform.position.y, transform.position.z); }
                        输出.输出_音效(音效_冒出[UnityEngine.Random.Range(0, 音效_冒出.Count)]);
                        Data_主属性.状态机_状态 = "ct"; 
                        Data_主属性.判断_碰撞类型 = 单位_碰撞类型.地面; 
                        Data_主属性.判断_前进方向 *= -1;
                    }
                }
                break;
            case "attack":
                {
                    if (Data_主属性.特征_无法攻击) { Data_主属性.状态机_状态 = "stand"; }
                    else if (Data_主属性.判断_当前目标 != null)
                    {
                        // Damage is dealt only while the head is intact (stage below 2), and it is
                        // a per-second rate times deltaTime, applied every frame in "attack".
                        if (Data_主属性.生命值_临界状态 < 2)
                        {
                            输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战);
                            if (Data_主属性.判断_当前目标.生命值_当前值 <= 0) { 输出.输出_音效(音效_吞噬[UnityEngine.Random.Range(0, 音效_吞噬.Count)]); }
                        }
                    }
                    else { Data_主属性.状态机_状态 = "stand";}
                    break;
                }
            case "walk":
                if (Data_主属性.特征_无法移动) { Data_主属性.状态机_状态 = "stand"; }
                else if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null) { Data_主属性.状态机_状态 = "stand";}
                else{ transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World); }
                break;
            case "death":
                break;
        }
        return;
    }
    //目标集判断
    private void 行动_目标集判断()
    {
        // Units in row 0 never scan.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < list.Count; i++)
            {
                if(list[i] != null)
                {
                    // Assigning during the loop lets 判断_目标判断 reject any later candidate that is
                    // not strictly closer than the current one, so the loop ends on the nearest,
                    // and a tie keeps the earlier one.
                    if(判断_目标判断(list[i]) == true)
                    {
                        Data_主属性.判断_当前目标 = list[i];
                    }
                }
            }
        }
    }
    //状态改变
    private void 状态改变_攻击() { if (Data_主属性.判断_当前目标 != null) { Data_主属性.状态机_状态 = "attack"; } }
    private void 状态改变_移动() { if (Data_主属性.判断_当前目标 == null) { Data_主属性.状态机_状态 = "walk"; } }
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // A candidate must be alive, in another camp, detectable, of a ground, low or low-air
        // type, not behind the unit, within range and in the same row.
        if (data.生命值_当前值 > 0)
        {
            if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }
            if (data.特性_无法被单位检测) { return false; }
            if (data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.低空)
            {
                // For example, facing right at x = 5 with a candidate thickness of 0.5, a
                // candidate at 4.4 is rejected as behind and one at 4.6 is kept.
                if (Data_主属性.判断_当前方向 > 0) { if (data.transform.position.x < transform.position.x - data.判断_厚度) { return false; } } else { if (data.transform.position.x > transform.position.x + data.判断_厚度) { return false; } }
                // Range is measured to the candidate's edge (centre distance minus thickness) and
                // scales with the unit's size.
                if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸) { return false; } else
                {
                    if (data.判断_行 == Data_主属性.判断_行)
                    {
                        if (Data_主属性.判断_当前目标 != null) { if (data != Data_主属性.判断_当前目标) { if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度) { return false; } } }
                        return true;
                    } else { return false; }
                }
            }
        }
        return false;
    }
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // This event only plays the hit sound and applies the "受伤" status for 0.1; health
                // damage comes from the "attack" case of the state machine.
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2)
                {
                    if (Data_主属性.判断_当前目标.判断_障碍物) { 输出.输出_音效(音效_攻击障碍[UnityEngine.Random.Range(0, 音效_攻击障碍.Count)]); } else { 输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]); }
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                }
                break;
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[UnityEngine.Random.Range(0, 音效_倒地.Count)]);
                break;
            case "WJ":
                输出.输出_音效(音效_挖掘[UnityEngine.Random.Range(0, 音效_挖掘.Count)]);
                break;
            // The end of the surfacing animation hands control to the normal state machine.
            case "CT_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            // The unit is destroyed only when its death animation reaches this event.
            case "DEATH":
                Destroy(gameObject);
                break;
            // The two walk events alternate the step speed within the walk cycle.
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
