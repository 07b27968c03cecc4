/*
 * Drives one enemy unit through a string-keyed state machine (stand, walk, attack, death) kept on
 * its Data_单位主属性 component. Start schedules the repeating target scan and hooks the DragonBones
 * frame events. Each Update then runs health staging, the state machine, animation sync and sort
 * order, in that order, so each step sees the state the earlier ones set in the same frame. The
 * scan and the per-frame target check share 判断_目标判断. Damage is dealt continuously on each attack
 * frame, while the ATTACK frame event only plays sound and applies 受伤; DEATH destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_潜行小鬼ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public GameObject 掉落物_胳膊;
    public GameObject 掉落物_头部;
    /// <summary>
    /// Name of the state last handed to FadeIn; 行动_动画更新 compares it with 状态机_状态 so an animation
    /// starts only when the state changes.
    /// </summary>
    public string 状态机_当前动画;
    #region 开始
    private void Start()
    {
        var _Mannger_游戏管理器 = Mannger_游戏管理器.GetMannger;    //获取管理器
        // The first delay comes from an offset shared on the manager, so units created close
        // together start their scans at staggered times rather than on the same frame.
        InvokeRepeating("行动_目标集判断", _Mannger_游戏管理器.检测_时间点, _Mannger_游戏管理器.检测_时间间隔);  //目标检测None的时候需要频繁检测
        // Each new unit pushes the shared offset forward by one frame's deltaTime, and once it
        // passes 检测_时间上限 it wraps to 0, so first delays stay bounded.
        _Mannger_游戏管理器.检测_时间点 += Time.deltaTime;                         //创建时间点偏移
        if (_Mannger_游戏管理器.检测_时间点 > _Mannger_游戏管理器.检测_时间上限) {  //清空时间点偏移大于偏移上限
            _Mannger_游戏管理器.检测_时间点 = 0;
        }
        {
            Data_主属性.状态机_状态 = "stand";                                     //默认状态特定
            Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);  //序列帧事件监听
            // Runs one full Update at once so the stand state, its animation and the sort order
            // are applied before the first regular frame.
            Update();
        }
    }
    #endregion
    #region 更新
    void Update()
    {
        // Health staging runs first so a death it sets is already in the snapshot the state
        // machine reads, and the animation step follows so it picks up any state changed this
        // frame.
        行动_生命值检测();    //激活状态机各种状态
        行动_状态机();//状态机各种内容执行
        行动_动画更新();//处理动画
        行动_层更新();//处理层
    }
    #endregion
    #region 行动_生命值检测
    /// <summary>
    /// Moves 生命值_临界状态 through 0 → 1 (右手 slot swapped, 掉落物_胳膊 spawned) → 2 (head slots hidden,
    /// health drains) → 3 (death). The checks run one after another, so a large hit can pass
    /// several stages in one call.
    /// </summary>
    private void 行动_生命值检测()
    {
        if (Data_主属性.生命值_临界状态 == 0)
        {
            // The first threshold lies halfway between 生命值_临界值 and 生命值_上限值; e.g. 上限 100 and 临界 20
            // give (100 − 20) × 0.5 + 20 = 60.
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
            {
                Slot _Slot = Data_主属性.Data_Arm.armature.GetSlot("右手");
                // Shows the slot's display at index 1 and tags its controller death0.
                _Slot.displayIndex = 1;
                _Slot.displayController = "death0";
                Data_主属性.生命值_临界状态 = 1;
                输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                Data_掉落物主属性 _Data_掉落物;
                // The drop takes this unit's facing sign and size for its image scale, its image
                // is raised by 判断_高度 plus 0.25 × size, and Y落点 records the unit's own y.
                _Data_掉落物 = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                _Data_掉落物.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                _Data_掉落物.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.25f * Data_主属性.属性修正_尺寸);
                _Data_掉落物.Y落点 = transform.position.y;
                _Data_掉落物.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        if (Data_主属性.生命值_临界状态 == 1)
        {
            // The `* 0` term cancels, so this threshold is just 生命值_临界值 (20 in the example above).
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
            {
                Slot _Slot = Data_主属性.Data_Arm.armature.GetSlot("头部");
                // displayIndex −1 hides each of the 头部, 头罩 and 嘴 slots.
                _Slot.displayIndex = -1;
                _Slot.displayController = "null";
                Slot _Slot1 = Data_主属性.Data_Arm.armature.GetSlot("头罩");
                _Slot1.displayIndex = -1;
                _Slot1.displayController = "null";
                Data_主属性.生命值_临界状态 = 2;
                Slot _Slot3 = Data_主属性.Data_Arm.armature.GetSlot("嘴");
                _Slot3.displayIndex = -1;
                _Slot3.displayController = "null";
                输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                // With 无尽创建 set, no 头部 drop is spawned; the sound and slot changes still happen.
                if (!Data_主属性.无尽创建)
                {
                    Data_掉落物主属性 _Data_掉落物;
                    _Data_掉落物 = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    _Data_掉落物.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    _Data_掉落物.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 1.1f * Data_主属性.属性修正_尺寸);
                    _Data_掉落物.Y落点 = transform.position.y;
                    _Data_掉落物.尺寸 = Data_主属性.属性修正_尺寸;
                }

            }
        }
        if (Data_主属性.生命值_临界状态 == 2)
        {
            // From stage 2, health drains at 30 per second times the game speed; e.g. 15 health
            // left at speed 1 lasts 0.5 s.
            Data_主属性.生命值_当前值 = Data_主属性.生命值_当前值 - 30 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        // Stage 3 ends the drain, and each later frame with health ≤ 0 just sets death again.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 3;
        }
    }
    #endregion
    #region 行动_层更新
    private void 行动_层更新()
    {
        var _col = Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>();
        // Lower units get higher orders and draw in front: y = 2.35 gives −235, y = −1 gives 100.
        // The int cast truncates, so positions less than 0.01 apart can share an order.
        _col.sortingOrder = (int)(transform.position.y * -100);
    } 
    #endregion
    #region 行动_动画更新
    private void 行动_动画更新()
    {
        // Facing is copied from 判断_前进方向 every frame, so it never turns toward a target here; its
        // sign mirrors the x scale.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            int _层 = 0;
            状态机_当前动画 = Data_主属性.状态机_状态;
            // The name is the state plus the layer number, e.g. "attack" + 0 gives "attack0";
            // SameLayerAndGroup fades out what plays on the same layer and group.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + _层, -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            // A random 0.8–1.2 factor is rolled again every frame on top of the speed modifiers.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            // Dividing by 属性修正_尺寸 slows the walk cycle for larger units, e.g. size 2 halves it,
            // while their move speed does not depend on size.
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
    #endregion
    #region 行动_状态机
    private void 行动_状态机()
    {
        // A target that no longer passes 判断_目标判断 (dead, out of range, other row, behind) is
        // dropped before any transition is chosen.
        if (Data_主属性.判断_当前目标 != null && 判断_目标判断(Data_主属性.判断_当前目标) == false)
        {
            Data_主属性.判断_当前目标 = null;
        }
        // Transitions read this start-of-frame snapshot; from stand, 状态改变_攻击 needs a target and
        // 状态改变_移动 needs none, so at most one of them changes the state.
        string _状态机 = Data_主属性.状态机_状态;
        // 状态_潜行 is cleared every frame and set to 1 only while the walk branch actually moves the
        // unit.
        Data_主属性.状态_潜行 = 0;
        if (!Data_主属性.特征_无法攻击)
        {
            if (_状态机 == "stand" || _状态机 == "walk")
            {
                状态改变_攻击();
            }
        }
        if (!Data_主属性.特征_无法移动)
        {
            if (_状态机 == "stand")
            {
                状态改变_移动();
            }
        }
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "walk":
                {
                    if (Data_主属性.特征_无法移动)
                    {
                        Data_主属性.状态机_状态 = "stand";
                    }
                    else if (Data_主属性.特征_无法攻击&&Data_主属性.判断_当前目标!=null)
                    {
                        // A unit that cannot attack stops walking once it holds a target.
                        Data_主属性.状态机_状态 = "stand";
                    }
                    else
                    {
                        Data_主属性.状态_潜行 = 1;
                        // Moves along world x by facing × speeds × deltaTime; e.g. 移动速度 2 with all
                        // modifiers 1 at 60 fps gives about 0.033 units per frame.
                        transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
                    }
                    break;
                }
            case "attack":
                {
                    if (Data_主属性.特征_无法攻击)
                    {
                        Data_主属性.状态机_状态 = "stand";
                    }
                    else if (Data_主属性.判断_当前目标 != null)
                    {
                        // Damage is a per-second rate scaled by deltaTime and stops from stage 2
                        // on; e.g. 伤害值 10 with all modifiers 1 deals 10 per second of attacking.
                        if (Data_主属性.生命值_临界状态 < 2)
                        {
                            输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值,
                       伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
                            // The 吞噬 sound plays on the kill frame; next frame the dead target
                            // fails 判断_目标判断 and is cleared.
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
                }
            case "death":
                {
                    break;
                }
        }

    }
    #endregion
    #region 行动_目标集判断
    /// <summary>
    /// Each passing unit replaces the target, and since 判断_目标判断 rejects anyone not strictly nearer
    /// than the current one, the scan ends on the nearest unit, the held one winning ties. Row 0 is
    /// never scanned.
    /// </summary>
    private void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> _判断_目标集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < _判断_目标集.Count; i++)
            {
                if (_判断_目标集[i] != null && 判断_目标判断(_判断_目标集[i]))
                {
                    Data_主属性.判断_当前目标 = _判断_目标集[i];
                }
            }
        }
    }
    #endregion
    #region 状态改变_攻击
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            Data_主属性.状态机_状态 = "attack";
        }
    }
    #endregion
    #region 状态改变_移动
    private void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }
    #endregion
    #region 判断_目标判断
    /// <summary>
    /// Returns whether a unit may be this unit's target; every check must pass, and the last one
    /// only lets a unit that is not the current target through if it is nearer.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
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
        // Only 地面, 低矮 and 低空 collision types can be targeted.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        // Rejects units behind this one: facing right (> 0), any whose x is left of own x minus
        // its 判断_厚度; facing left, the mirror case.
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
        // Distance is taken to the target's edge: range 1 × size 1.2 = 1.2, and a unit 1.5 away
        // with 厚度 0.4 gives 1.1, which passes.
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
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
                // The same edge distance must be strictly smaller than the current target's, so
                // equal distances keep the unit already held.
                if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度)
                {
                    return false;
                }
            }
        }
        return true;
    }
    #endregion
    #region 响应_事件响应
    /// <summary>
    /// ATTACK only plays sound and applies a 0.1 受伤 status, since the damage itself is dealt every
    /// frame in 行动_状态机.
    /// </summary>
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                {
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        if (Data_主属性.生命值_临界状态 < 2)
                        {
                            // Targets flagged 判断_障碍物 use the separate 音效_攻击障碍 set.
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
                }
            case "DEATH_SOUND":
                {
                    输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                    break;
                }
            case "DEATH":
                {
                    // The DEATH event in the animation is what removes the unit from the scene.
                    Destroy(gameObject);
                    break;
                }
        }
    }
    #endregion
}
