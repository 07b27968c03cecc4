/*
 * Runs a unit that spends itself in one strike. A repeating scan finds the nearest valid enemy in
 * its row, and Update then switches to "attack". DragonBones frame events run the rest: WALK
 * events toggle movement and flying collision, ATTACK deals area damage to enemies in the row and
 * zeroes the unit's own health, and DEATH removes the object. All shared state lives in Data_主属性.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_窝瓜ai : MonoBehaviour
{
    private void Start()
    {
        // In endless mode the spawn position is replaced before 位置 is captured, so the first move
        // target is the spawn point.
        if (Data_主属性.无尽创建)
        {
            transform.position = Data_主属性.初始位置;
        }
        位置 = transform.position;
        // The scan starts with no delay here. The shared 检测_时间点 is still advanced by one frame and
        // wrapped to 0 past 检测_时间上限 for the units that use it as their first-scan delay.
        Mannger_游戏管理器 _管理器 = Mannger_游戏管理器.GetMannger;
        InvokeRepeating("行动_目标集判断", 0, _管理器.检测_时间间隔);
        _管理器.检测_时间点 += Time.deltaTime;
        if (_管理器.检测_时间点 > _管理器.检测_时间上限)
        {
            _管理器.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        // Frame events from the armature drive the attack sequence through 响应_事件响应.
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        // One immediate frame of logic applies the stand clip, facing and sort order on the spawn
        // frame.
        Update();
    }

    private void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    private void 行动_生命值检测()
    {
        // Removal waits for "stand". The ATTACK event zeroes health while the state is "attack",
        // and nothing in this class sets "stand" again, so in that case the DEATH frame event
        // removes the object.
        if (Data_主属性.生命值_当前值 <= 0 && Data_主属性.状态机_状态 == "stand")
        {
            Destroy(gameObject);
        }
    }
    private void 行动_层更新()
    {
        // Sort order is -100 per unit of y, so lower units draw in front, plus 100 once 攻击 is set.
        // For example, y = 1.5 gives -150, or -50 while attacking.
        if (攻击)
        {
            Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 100;
        }
        else
        {
            Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
        }
    }
    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // A clip restarts only when the state changes. The clip name is the state with 0 appended,
        // e.g. "attack0", and clearing 状态机_当前动画 to "" forces a replay.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            DragonBones.AnimationFadeOutMode tmp_循环否 = DragonBones.AnimationFadeOutMode.SameLayerAndGroup;
            int tmp_轨道 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + tmp_轨道, -1, -1, 0, null, tmp_循环否);
        }
        // Playback speed is recomputed every frame from the speed modifiers and game speed, with a
        // fresh random factor between 0.8 and 1.2 each time.
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }
    private void 行动_状态机()
    {
        // A target that no longer passes 判断_目标判断 is dropped before anything uses it.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }
        string tmp_状态 = Data_主属性.状态机_状态;
        // Facing is frozen once 攻击 is set, so the unit keeps its direction for the rest of the
        // attack.
        if (!攻击)
        {
            if (Data_主属性.判断_当前目标 == null)
            {
                Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
            }
            else
            {
                if (transform.position.x > Data_主属性.判断_当前目标.transform.position.x)
                {
                    Data_主属性.判断_当前方向 = -1;
                }
                else
                {
                    Data_主属性.判断_当前方向 = 1;
                }
            }
        }
        // This uses the state from before this frame's changes. 状态改变_攻击 here needs only a target,
        // not a full 攻击_间隔.
        if (!Data_主属性.特征_无法攻击 && tmp_状态 == "stand")
        {
            状态改变_攻击();
        }
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "attack":
                Data_主属性.特征_无敌 = true;
                if (移动)
                {
                    // The unit snaps onto 位置 when the remaining distance fits in one frame's step
                    // and otherwise takes a normalized step, so it never overshoots.
                    if (Vector2.Distance(transform.position, 位置) <= Data_主属性.移动_移动速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度)
                    {
                        transform.position = 位置;
                    }
                    else
                    {
                        transform.Translate((位置 - (Vector2)transform.position).normalized * Data_主属性.移动_移动速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
                    }
                }
                // 位置 is refreshed after moving, so movement chases the target's previous-frame
                // position and stays on the last known spot if the target is lost.
                if (Data_主属性.判断_当前目标 != null)
                {
                    位置 = Data_主属性.判断_当前目标.transform.position;
                }
                break;
            case "death":
                break;
            default:
                break;
        }
    }
    private void 行动_目标集判断()
    {
        // The scan runs only with a full 攻击_间隔 and a nonzero row. Every accepted candidate
        // overwrites the target, and a candidate is accepted only if it is strictly closer than
        // the current one, so the loop ends on the nearest.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> tmp_集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < tmp_集.Count; i++)
            {
                if (tmp_集[i] != null)
                {
                    if (判断_目标判断(tmp_集[i]))
                    {
                        Data_主属性.判断_当前目标 = tmp_集[i];
                    }
                }
            }
        }
    }
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null && Data_主属性.状态机_状态 != "attack")
        {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }
    /// <summary>
    /// Edge distance is the center distance minus the candidate's 判断_厚度, and it must be within
    /// 攻击_范围 × 属性修正_尺寸. For example, range 1.5 with size 2 allows 3, so a unit 3.4 away with 厚度 0.5
    /// measures 2.9 and passes.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= data.生命值_临界值)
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.飞行)
        {
            return false;
        }
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 || data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        // While another target is held, a candidate must be strictly closer by edge distance; on a
        // tie the current target is kept.
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Splash test for the ATTACK event. It uses the same filters but a fixed center-distance
    /// radius of 2 × 属性修正_尺寸, with no thickness and no nearest comparison.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= data.生命值_临界值)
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.飞行)
        {
            return false;
        }
        if (Vector2.Distance(transform.position, data.transform.position) > 2 * Data_主属性.属性修正_尺寸 || data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }
    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                Data_主属性.生命值_当前值 = 0;
                // The row list is copied into a snapshot, so damage calls that change the
                // manager's list do not disturb the loop, and a null row yields no targets.
                List<Data_单位主属性> tmp_目标集 = new List<Data_单位主属性>();
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    tmp_目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                for (int i = 0; i < tmp_目标集.Count; i++)
                {
                    if (tmp_目标集[i] != null)
                    {
                        if (判断_目标判断_范围(tmp_目标集[i]))
                        {
                            var tmp_目标Data = tmp_目标集[i];
                            bool tmp_仅前端保护 = false;
                            if (tmp_目标Data.防具_特性_仅前端保护)
                            {
                                tmp_仅前端保护 = true;
                            }
                            // Targets with 判断_体型 of at most 1 take 1.5 × 攻击_伤害值; larger targets
                            // take the base value.
                            if (tmp_目标Data.判断_体型 <= 1)
                            {
                                输出.输出_伤害(gameObject, tmp_目标Data.gameObject, Data_主属性.攻击_伤害值 * 1.5f, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, tmp_仅前端保护);
                            }
                            else
                            {
                                输出.输出_伤害(gameObject, tmp_目标Data.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, tmp_仅前端保护);
                            }
                            输出.输出_状态(tmp_目标Data.gameObject, "受伤", 0.1f);
                        }
                    }
                }
                // Collision returns to ground after the strike, undoing the flying type set by
                // WALK1.
                Data_主属性.判断_碰撞类型 = 单位_碰撞类型.地面;
                // In water there is no shake or sound, and 特性_可下水 is switched off instead.
                if (Data_主属性.判断_在水中)
                {
                    Data_主属性.特性_可下水 = false;
                }
                else
                {
                    Mannger_镜头管理器.GetMannger.震动(0.2f);
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                }
                break;
            case "ZB":
                输出.输出_音效(音效_准备攻击[Random.Range(0, 音效_准备攻击.Count)]);
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
            // WALK0 stops movement. WALK1 starts it, switches to flying collision and sets 攻击,
            // which freezes facing and raises the sort order.
            case "WALK0":
                移动 = false;
                break;
            case "WALK1":
                Data_主属性.判断_碰撞类型 = 单位_碰撞类型.飞行;
                移动 = true;
                攻击 = true;
                break;
            default:
                break;
        }
    }

    public Data_单位主属性 Data_主属性;
    /// <summary>
    /// Move destination during "attack": it starts at the spawn position and then follows the
    /// current target.
    /// </summary>
    public Vector2 位置;
    public bool 移动;
    public bool 攻击;
    public List<AudioClip> 音效_准备攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    /// <summary>
    /// Name of the state whose clip was last faded in.
    /// </summary>
    public string 状态机_当前动画;
}
