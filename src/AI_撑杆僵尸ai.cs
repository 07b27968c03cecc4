/*
 * Runs the per-frame behaviour of a pole-carrying enemy unit through a string-keyed state machine
 * whose state, health, facing and target all live on the shared Data_主属性 component. A repeating
 * timer picks a target from the unit's row, and Update then applies health thresholds, state
 * transitions and movement, animation and sorting order. While 撑杆模式 is set, a ground or low target
 * within 1.5 times range starts the fast "ty" state. The "TY" animation event or contact with a
 * blocker that has 特性_跨越阻挡 ends pole mode. After that the unit walks and deals damage every frame
 * through the "_ty" states. DragonBones frame events feed back step speed, sounds, the end of the
 * vault and destruction.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;
using DragonBones;

public class AI_撑杆僵尸ai : MonoBehaviour
{
    /// <summary>
    /// Shared state that every method reads and writes, including the state string, health, facing,
    /// target and row; it must be assigned before Start runs.
    /// </summary>
    public Data_单位主属性 Data_主属性;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_撑杆跳 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();

    public GameObject 掉落物_胳膊;
    public GameObject 掉落物_头部;

    /// <summary>
    /// The state whose animation was last faded in; it is compared every frame so an animation
    /// starts only when the state changes.
    /// </summary>
    public string 状态机_当前动画;
    /// <summary>
    /// Step multiplier set by the WALK0/1/2 frame events to 0, 1 or 0.2, and forced to 0 outside
    /// walk, walk_ty and ty.
    /// </summary>
    public float 移动速率;

    /// <summary>
    /// Chooses which target test is used, and whether the unit walks, vaults or uses the "_ty"
    /// states; it becomes false once and is never set back.
    /// </summary>
    public bool 撑杆模式 = true;

    // Use this for initialization
    void Start () {
        Mannger_游戏管理器 游戏管理器 = Mannger_游戏管理器.GetMannger;
        // The first search delay comes from the shared 检测_时间点, which is then advanced by deltaTime
        // and wrapped to 0 above 检测_时间上限. Units spawned on later frames therefore search at
        // different offsets: at 0.1 with deltaTime 0.02, the next unit starts at 0.12.
        InvokeRepeating("行动_目标集判断", 游戏管理器.检测_时间点, 游戏管理器.检测_时间间隔);
        游戏管理器.检测_时间点 += Time.deltaTime;
        if (游戏管理器.检测_时间点 > 游戏管理器.检测_时间上限) { 游戏管理器.检测_时间点 = 0f; }
        Data_主属性.状态机_状态 = "stand";
        // Frame events from the skeleton drive step speed, sounds, the end of the vault and
        // destruction.
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // Runs one frame's worth of logic immediately, so state, animation, scale and sorting are
        // already set when Start finishes.
        Update();
        return;
	}
	
	// Update is called once per frame
	void Update () {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
		return;
	}

    private void 行动_生命值检测()
    {
        // The first threshold is the midpoint between 临界值 and 上限值; with 上限值 270 and 临界值 90 it
        // fires at 180 or less. The 临界状态 0→1→2→3 sequence makes each stage fire once.
        if(Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
        {
            Slot Slot_Right = Data_主属性.Data_Arm.armature.GetSlot("右手");
            Slot_Right.displayIndex = 1;
            Slot_Right.displayController = "death0";
            Data_主属性.生命值_临界状态 = 1;
            // Random.Range with int arguments excludes the upper bound, so any index it returns is
            // valid; each sound list must be non-empty.
            输出.输出_音效( 音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            // Arm and head drops are spawned only for units that were not created with 无尽创建.
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 掉落物胳膊 = Instantiate(掉落物_胳膊, this.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                // The sign of 判断_当前方向 mirrors the drop to the unit's facing, and its height is set
                // 1.05 scaled units above 判断_高度.
                掉落物胳膊.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                掉落物胳膊.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 1.05f * Data_主属性.属性修正_尺寸);
                掉落物胳膊.Y落点 = this.transform.position.y;
                掉落物胳膊.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        // The 0f factor reduces the threshold to 临界值 itself, which is 90 in the example above.
        // Crossing it hides the head and mouth.
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0f + Data_主属性.生命值_临界值)
        {
            Slot Slot_Head = Data_主属性.Data_Arm.armature.GetSlot("头部");
            Slot_Head.displayIndex = -1;
            Slot_Head.displayController = "null";
            Slot Slot_mouth = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            Slot_mouth.displayIndex = -1;
            Slot_mouth.displayController = "null";
            Data_主属性.生命值_临界状态 = 2;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 掉落物头部 = Instantiate(掉落物_头部, this.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                掉落物头部.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                掉落物头部.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.8f * Data_主属性.属性修正_尺寸);
                掉落物头部.Y落点 = this.transform.position.y;
                掉落物头部.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        // Once the head is gone, health drains at 30 per second times game speed, so a unit left
        // at 90 reaches 0 after 3 seconds at speed 1.
        if (Data_主属性.生命值_临界状态 == 2) { Data_主属性.生命值_当前值 -= 30f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度; }
        // This block runs on every frame while health is 0 or less; it hides both pole slots and
        // holds the state at "death".
        if (Data_主属性.生命值_当前值 <= 0) 
        {
            Slot Slot_撑杆 = Data_主属性.Data_Arm.armature.GetSlot("撑杆");
            Slot_撑杆.displayIndex = -1;
            Slot_撑杆.displayController = "null";
            Slot Slot_撑杆1 = Data_主属性.Data_Arm.armature.GetSlot("撑杆1");
            Slot_撑杆1.displayIndex = -1;
            Slot_撑杆1.displayController = "null";
            Data_主属性.状态机_状态 = "death"; 
            Data_主属性.生命值_临界状态 = 3;
        }

    }

    private void 行动_层更新()
    {
        // Lower units draw in front: y = 1.25 gives order -125, and y = -2 gives 200.
        this.Data_主属性.Data_Arm.gameObject.GetComponent<SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);
        return;
    }

    private void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // The clip name is the state plus "0", for example "walk" plays "walk0".
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int Left = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + Left.ToString(), -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        
        // The timeScale is recomputed every frame with a fresh 0.8–1.2 jitter. The walking states
        // also divide by 尺寸, so larger units play their step cycle more slowly.
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_ty") { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f); }
        if (Data_主属性.状态机_状态 == "walk" || Data_主属性.状态机_状态 == "walk_ty" || Data_主属性.状态机_状态 == "ty") { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * Random.Range(0.8f, 1.2f); }
        if (Data_主属性.状态机_状态 == "attack_ty") { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f); }
        if (Data_主属性.状态机_状态 == "death") { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f); }
        return;
    }

    private void 行动_状态机()
    {
        // The current target is revalidated every frame with the test for the current mode, so a
        // target that dies, leaves range or changes row is dropped at once.
        if (Data_主属性.判断_当前目标 != null)
        {
            if((this.撑杆模式 ? 判断_目标判断_撑杆模式(Data_主属性.判断_当前目标) : 判断_目标判断(Data_主属性.判断_当前目标)) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        string 状态机 = Data_主属性.状态机_状态;
        if(Data_主属性.特征_无法攻击 == false)
        {
            // Both checks use the state as it was read above, but they cannot both fire in one
            // frame, because attacking needs a target and moving needs none.
            if(状态机 == "stand" || 状态机 == "stand_ty" || 状态机 == "walk" || 状态机 == "walk_ty") { 状态改变_攻击(); }
        }
        if (Data_主属性.特征_无法移动 == false)
        {
            if (状态机 == "stand" || 状态机 == "stand_ty") { 状态改变_移动(); }  
        }

        if (状态机 != "walk" && 状态机 != "walk_ty" && 状态机 != "ty") { 移动速率 = 0; }
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "walk":
                // Inside walk, being unable to move drops the unit to "stand" while pole mode is
                // on.
                if (Data_主属性.特征_无法移动) { if (this.撑杆模式) { Data_主属性.状态机_状态 = "stand"; } return; }
                // The base speed factor is 3 for walk and 10 for ty, while walk_ty uses the bare
                // speed; all three are scaled by 移动速率 from the frame events.
                this.transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 3f * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                break;
            case "ty":
                this.transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 10f * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                // Against a target with 特性_跨越阻挡, passing its near edge counts as a hit. With the
                // target at x 5, 厚度 0.3 and the unit moving right, any x above 4.7 snaps the unit
                // back to 4.2.
                if (Data_主属性.判断_当前目标 != null && Data_主属性.判断_当前目标.特性_跨越阻挡 == true)
                {
                    bool 是否撞击 = false;
                    if (Data_主属性.判断_当前方向 >0)
                    {
                        if(this.transform.position.x > Data_主属性.判断_当前目标.transform.position.x - Data_主属性.判断_当前目标.判断_厚度)
                        {
                            是否撞击 = true;
                            this.transform.position = new Vector2(Data_主属性.判断_当前目标.transform.position.x - (Data_主属性.判断_当前目标.判断_厚度 + 0.5f), this.transform.position.y);
                        }
                    }
                    if (Data_主属性.判断_当前方向 < 0)
                    {
                        if (this.transform.position.x < Data_主属性.判断_当前目标.transform.position.x + Data_主属性.判断_当前目标.判断_厚度)
                        {
                            是否撞击 = true;
                            this.transform.position = new Vector2(Data_主属性.判断_当前目标.transform.position.x + (Data_主属性.判断_当前目标.判断_厚度 + 0.5f), this.transform.position.y);
                        }
                    }
                    // A hit ends the vault: both pole slots are hidden and the unit returns to the
                    // ground in "stand". From there, the next frame moves on to walk_ty or
                    // attack_ty.
                    if(是否撞击 == true)
                    {
                        Slot Left = Data_主属性.Data_Arm.armature.GetSlot("撑杆");
                        Left.displayIndex = -1;
                        Left.displayController = "null";
                        Slot Slot_撑杆1 = Data_主属性.Data_Arm.armature.GetSlot("撑杆1");
                        Slot_撑杆1.displayIndex = -1;
                        Slot_撑杆1.displayController = "null";
                        this.撑杆模式 = false;
                        Data_主属性.状态机_状态 = "stand";
                        Data_主属性.判断_碰撞类型 = 单位_碰撞类型.地面;
                    }                
                }           
                break;
            case "stand_ty":
                break;
            case "walk_ty":
                if (Data_主属性.特征_无法移动) { Data_主属性.状态机_状态 = "stand_ty"; return; }
                // With a target present but attacking disabled, the unit stands instead of walking
                // into the target.
                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null) { Data_主属性.状态机_状态 = "stand_ty"; return; }
                this.transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                break;
            case "attack_ty":
                if (Data_主属性.特征_无法攻击) { Data_主属性.状态机_状态 = "stand_ty"; return; }
                if(Data_主属性.判断_当前目标 != null)
                {
                    if(Data_主属性.生命值_临界状态 < 2)
                    {
                        // Damage is continuous, scaled by deltaTime, so 攻击_伤害值 acts as damage per
                        // second before modifiers; it stops once the head is gone (临界状态 2).
                        输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
                        // The bite sound can play on this frame only, because the next frame's
                        // revalidation rejects a target at zero health.
                        if (Data_主属性.判断_当前目标.生命值_当前值 <= 0) { 输出.输出_音效(音效_吞噬[Random.Range(0, 音效_吞噬.Count)]); }
                    }
                    
                }
                else { Data_主属性.状态机_状态 = "stand_ty"; }
                break;
            case "death":
                break;     
        }
        return;
    }

    private void 行动_目标集判断()
    {
        // Row 0 is skipped, so such a unit never acquires targets.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 判断_目标集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for(int a = 0;a < 判断_目标集.Count;a++)
            {
                if(判断_目标集[a] != null)
                {
                    // In pole mode the first valid unit wins. Otherwise the loop visits all units,
                    // and because 判断_目标判断 rejects anything not strictly nearer than the current
                    // target, the nearest one by edge distance remains.
                    if (this.撑杆模式) { if (判断_目标判断_撑杆模式(判断_目标集[a])) { Data_主属性.判断_当前目标 = 判断_目标集[a]; return; } }
                    else { if (判断_目标判断(判断_目标集[a])) { Data_主属性.判断_当前目标 = 判断_目标集[a]; } }
                }
            }
        }
    }

    private void 状态改变_攻击()
    {
        if(Data_主属性.判断_当前目标 != null) 
        {
            // During the vault the unit counts as 飞行, which changes how other code classifies it.
            if (this.撑杆模式) { Data_主属性.状态机_状态 = "ty"; Data_主属性.判断_碰撞类型 = 单位_碰撞类型.飞行; }
            else { Data_主属性.状态机_状态 = "attack_ty"; }
        }
    }

    private void 状态改变_移动()
    {
        if(Data_主属性.判断_当前目标 == null)
        {
            if (this.撑杆模式 == true) { Data_主属性.状态机_状态 = "walk"; }
            else { Data_主属性.状态机_状态 = "walk_ty"; }      
        }
    }

    /// <summary>
    /// Accepts only living, detectable, enemy ground or low units in the same row whose centre is
    /// ahead of this unit's centre.
    /// </summary>
    private bool 判断_目标判断_撑杆模式(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0) { return false; }
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }
        if (data.特性_无法被单位检测 == true) { return false; }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮) { return false; }

        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < this.transform.position.x) { return false; }
        }
        else
        {
            if (data.transform.position.x > this.transform.position.x) { return false; }
        }

        // The distance is measured to the target's near edge. With 攻击_范围 1, 尺寸 1, a distance of 2
        // and 厚度 0.4, the result 1.6 exceeds 1.5, so the target is rejected.
        if (Vector2.Distance(this.transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * 1.5f * Data_主属性.属性修正_尺寸) { return false; }

        if (data.判断_行 != Data_主属性.判断_行) { return false; }

        return true;
    }

    /// <summary>
    /// Unlike the pole test, this one also accepts 低空 units, a target overlapping up to 判断_厚度
    /// behind this unit, and only the plain 攻击_范围.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0) { return false; }
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }
        if (data.特性_无法被单位检测 == true) { return false; }
        if(data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) { return false; }

        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < this.transform.position.x - data.判断_厚度) { return false; }
        }
        else
        {
            if (data.transform.position.x > this.transform.position.x + data.判断_厚度) { return false; }
        }

        if (Vector2.Distance(this.transform.position, data.transform.position) - data.判断_厚度 >Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸) { return false; }

        if (data.判断_行 != Data_主属性.判断_行) { return false; }

        if(Data_主属性.判断_当前目标 != null)
        {
            // A different unit replaces the current target only when it is strictly nearer, so
            // ties keep the existing target.
            if(data != Data_主属性.判断_当前目标 && Vector2.Distance(this.transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(this.transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度) { return false; }
        }

        return true;
    }

    private void 响应_事件响应(string type, EventObject obj)//骨骼动画响应事件传递
    {
        string s = obj.name;

        switch (s)
        {
            case "ATTACK":
                // This event only plays a sound and applies a 0.1 "受伤" status; the actual damage
                // is dealt every frame in attack_ty.
                if(Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2)
                {
                    if(Data_主属性.判断_当前目标.判断_障碍物) { 输出.输出_音效(音效_攻击障碍[Random.Range(0, 音效_攻击障碍.Count)]); }
                    else { 输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]); }
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                }
                break;
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                break;
            case "TY_SOUND":
                输出.输出_音效(音效_撑杆跳[Random.Range(0, 音效_撑杆跳.Count)]);
                break;
            // Ends the vault after landing; clearing the target makes the next search use the
            // normal test and reacquire from the new position.
            case "TY":
                this.撑杆模式 = false;
                Data_主属性.判断_当前目标 = null;
                Data_主属性.状态机_状态 = "stand_ty";
                Data_主属性.判断_碰撞类型 = 单位_碰撞类型.地面;
                break;
            case "DEATH":
                // Destroying the object also stops the InvokeRepeating search.
                Destroy(this.gameObject);
                break;
            // The walk clips call these events to set step speed during the cycle, so movement
            // pauses or slows on specific frames.
            case "WALK0":
                this.移动速率 = 0;
                break;
            case "WALK1":
                this.移动速率 = 1;
                break;
            case "WALK2":
                this.移动速率 = 0.2f;
                break;

        }
    }
    
}
