/*
 * Runs a unit through a per-frame cycle of health check, string-keyed state machine, DragonBones
 * animation sync and sort order, while a staggered repeating timer picks a target from its own
 * row. A full attack cooldown plus a valid target moves it from stand to attack. The animation's
 * ATTACK frame event then fires a bullet or, one time in twenty, switches to attack_cw, and
 * ATTACK_END or ATTACK_CW_END return it to stand. After death, the DEATH_ATTACK frame event deals
 * area damage to foes in its row and both neighbouring rows, and DEATH destroys the object.
 */
using System;
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class AI_燃爆机关豌豆ai : MonoBehaviour
{
    /// <summary>
    /// Shared unit data: the state string, health, cooldown, row, faction and modifiers are all
    /// read and written through this object.
    /// </summary>
    public Data_单位主属性 Data_主属性;
    public GameObject 物体_子弹;
    /// <summary>
    /// Name of the state last faded in; a mismatch with the state string triggers a new FadeIn, and
    /// setting it to "" forces one.
    /// </summary>
    public string 状态机_当前动画;

    void Start()
    {
        // The repeating scan starts after the manager's current offset; the offset then advances
        // by one frame's time and wraps to 0 past the limit, so units spawned together scan at
        // staggered moments.
        var cs = Mannger_游戏管理器.GetMannger;
        InvokeRepeating(nameof(行动_目标集判断), cs.检测_时间点, cs.检测_时间间隔);
        cs.检测_时间点 += Time.deltaTime;
        if(cs.检测_时间点 > cs.检测_时间上限)
        {
            cs.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener(DragonBones.EventObject.FRAME_EVENT, 响应_事件响应);
        // Calling Update once here applies scale, sort order and the first animation before the
        // first rendered frame.
        Update();
    }

    void Update()
    {
        // Health runs first so a unit at 0 is already in death before the state machine could
        // start an attack this frame.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    private void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
        }
    }

    private void 行动_层更新()
    {
        // Lower units draw in front: y = 2.35 gives order -235 and y = 1.0 gives -100; the int
        // cast truncates toward zero.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        // A negative 判断_当前方向 mirrors the sprite along x, while the size modifier applies on all
        // axes.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int point = 0;
            // The animation name is the state string plus 0, so "stand" plays "stand0".
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + point, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            // Playback speed is rerolled every frame, with a 0.8–1.2 random factor on top of the
            // global, move or attack, and game speed factors.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "attack_cw")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }

    private void 行动_状态机()
    {
        // A held target is dropped once it dies, leaves range, falls behind or otherwise fails
        // 判断_目标判断; a new one comes only from the timed scan.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        //状态前检查
        var _state = Data_主属性.状态机_状态;
        //数值控制
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        //数值赋予
        if (!Data_主属性.特征_无法攻击 && "stand" == _state)
        {
            状态改变_攻击();
        }
        //计时器
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The cooldown climbs at speed-scaled frame time and stops at 攻击_间隔上限; an attack needs
            // it at or above that limit.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        //状态后转变
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "attack":
                // If the unit becomes unable to attack mid-swing, it drops to stand, and clearing
                // the cached name makes the stand animation restart.
                if (Data_主属性.特征_无法攻击)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }

                break;
            case "death":
                break;
        }
    }

    private void 行动_目标集判断()
    {
        // Scans only when the cooldown is ready and the row is nonzero; it takes the first valid
        // unit in the row list, and if none qualifies the current target is left as it is.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> _目标集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < _目标集.Count; i++)
            {
                if (_目标集[i] != null)
                {
                    if (判断_目标判断(_目标集[i]))
                    {
                        Data_主属性.判断_当前目标 = _目标集[i];
                        return;
                    }
                }
            }
        }
    }
    private void 状态改变_攻击()
    {
        //判断当前状态
        if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 &&
            Data_主属性.状态机_状态 != "attack")
        {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
            return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;
        if (data.特性_无法被单位检测)
            return false;
        //切换可行走判断
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
            return false;
        //判断目标是否在前方
        if (Data_主属性.判断_当前方向 > 0 && !(data.transform.position.x >= transform.position.x))
            return false;
        if (Data_主属性.判断_当前方向 <= 0 && !(data.transform.position.x <= transform.position.x))
            return false;

        // Uses straight-line distance against range scaled by size: 攻击_范围 5 with size 1.2 allows
        // 6.
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
            return false;

        if (data.判断_行 != Data_主属性.判断_行)
            return false;
        return true;
    }
    //AI行为方法,判断范围目标
    bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        // Area filter for DEATH_ATTACK: unlike 判断_目标判断 it ignores facing and row, admits flying
        // and 伏地 units, and uses only the horizontal gap minus the target's thickness, so a gap of
        // 5 with 厚度 1.5 gives 3.5, within the limit of 4.
        if (data.生命值_当前值 <= 0)
            return false;
        //判断目标是否为同阵营
        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;
        if (data.特性_无法被单位检测)
            return false;
        //切换可行走判断
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)
            return false;

        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 > 4)
            return false;
        return true;
    }
    private void 事件响应_伤害(object[] A)
    {
        // Only physical damage counts: it sets health straight to 0, which the next health check
        // turns into death.
        if ((伤害_属性类型)A[2] == 伤害_属性类型.物理)
        {
            Data_主属性.生命值_当前值 = 0;
        }
    }
    private void 响应_事件响应(string type, EventObject obj)
    {
        //动画帧事件
        switch (obj.name)
        {
            case "ATTACK":

                // The int overload of Random.Range excludes 20, so 0 comes up one time in twenty;
                // that roll skips the shot and plays attack_cw instead.
                if (Random.Range(0, 20) == 0)
                {
                    Data_主属性.状态机_状态 = "attack_cw";
                    输出.输出_音效(音效_死亡[Random.Range(0, 音效_死亡.Count)]);
                }
                else
                {
                    // Resetting the cooldown to within ±0.1 of 0 makes the next shot wait about a
                    // full interval, with slight jitter.
                    Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    // The bullet spawns one unit ahead along the facing, carries this unit's
                    // faction, row and scaled damage, moves at 12 in the facing direction, and
                    // records its spawn x.
                    GameObject _arrow = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1, 0, 0), Quaternion.identity);
                    Data_子弹主属性 arrowdata = _arrow.GetComponent<Data_子弹主属性>();
                    arrowdata.判断_阵营 = Data_主属性.判断_阵营;
                    arrowdata.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                    arrowdata.判断_行 = Data_主属性.判断_行;
                    arrowdata.生命值_上限值 = 1;
                    arrowdata.生命值_当前值 = 1;
                    arrowdata.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
                    arrowdata.移动_移动速度 = 12;
                    arrowdata.判断_高度 = 1.45f;
                    arrowdata.碰撞_碰撞箱上位置 = _arrow.transform.position.x;
                    _arrow.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                }
                break;
            case "ATTACK_CW_END":
                Data_主属性.状态机_状态 = "stand";
                // After attack_cw the cooldown restarts from exactly 0, with no jitter.
                Data_主属性.攻击_间隔 = 0;
                break;
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH_ATTACK":
                Mannger_镜头管理器.GetMannger.震动(0.2f);
                输出.输出_音效(音效_死亡[Random.Range(0, 音效_死亡.Count)]);

                // Collects the own row and the rows on either side; each row list is fetched
                // twice, once for the null test and once to copy.
                List<Data_单位主属性> units = new List<Data_单位主属性>();
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    units.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                {
                    units.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                {
                    units.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                }
                for (int i = 0; i < units.Count; i++)
                {
                    if (units[i] != null)
                    {
                        if (判断_目标判断_范围(units[i]))
                        {
                            // Each foe that passes the area filter takes armor damage, then
                            // regular damage of 1000 times the damage modifier, then a 0.1 受伤
                            // status.
                            输出.输出_防具伤害(gameObject, units[i].gameObject, 1000 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.爆炸, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);
                            输出.输出_伤害(gameObject, units[i].gameObject, 1000 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.爆炸, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, true);
                            输出.输出_状态(units[i].gameObject, "受伤", 0.1f);
                        }
                    }
                }
                break;
            case "DEATH":
                // DEATH is the last frame event; destroying the object also stops its repeating
                // scan.
                Destroy(gameObject);
                break;
        }
    }
    //音效
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();
}
