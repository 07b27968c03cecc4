/*
 * Drives one melee unit whose state string lives on the shared Data_单位主属性. A repeating scan picks
 * the nearest enemy in front of it in its row. Each frame Update runs the health check, the state
 * machine, animation sync and the draw-order update, in that order. DragonBones frame events from
 * the armature move the state forward and apply damage: stand → qd → (QD) stand_mz → attack →
 * (ATTACK_END) stand_mz or sq → (SQ) stand, with attack dropping back to stand when the unit can't
 * attack. 状态机_当前动画 holds the last clip started, so a clip is only faded in when the state changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;

public class AI_山竹花ai : MonoBehaviour
{
    [SerializeField]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    public Data_单位主属性 Data_主属性;
    public string 状态机_当前动画;


    /// <summary>
    /// Staggers the scan timers across units. Each new unit starts its repeating scan at the
    /// manager's current 检测_时间点, then pushes that point forward by one frame's delta and wraps it
    /// to 0 past 检测_时间上限, so units spawned together scan on different frames. The direct Update()
    /// call applies the stand state, scale and sorting before the first rendered frame.
    /// </summary>
    void Start()
    {
        Mannger_游戏管理器 Next = Mannger_游戏管理器.GetMannger;
        InvokeRepeating("行动_目标集判断", Next.检测_时间点, Next.检测_时间间隔);
        Next.检测_时间点 += Time.deltaTime;
        if (Next.检测_时间点 >Next.检测_时间上限)
        {
            Next.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", this.响应_事件响应);
        Update();
    }

    /// <summary>
    /// The state machine runs before the animation update, so a state changed this frame gets its
    /// clip faded in on the same frame.
    /// </summary>
    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    private void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    private void 行动_层更新()
    {
        // Lower units draw in front: y = 1.5 gives order -150 and y = -2 gives 200. The int cast
        // truncates toward zero, so units less than 0.01 apart in y can share an order.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    private void 行动_动画更新()
    {
        // The sign of 判断_当前方向 mirrors the sprite horizontally, and all three axes take the size
        // modifier.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // A clip fades in only on a state change. Code that clears 状态机_当前动画 to an empty string
        // forces the same clip to restart on the next frame.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int d = 0;
            // Appending the int 0 makes the clip name the state followed by "0", e.g. "attack0".
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + d, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        // Idle and transition clips follow movement speed and attack follows attack speed. Both
        // get a fresh random 0.8–1.2 jitter every frame, and any other state keeps the last scale
        // set.
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_mz" || Data_主属性.状态机_状态 == "sq" || Data_主属性.状态机_状态 == "qd")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);
        }


        if (Data_主属性.状态机_状态 == "attack" )
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }

    }
    private void 行动_状态机()
    {
        // A target that no longer qualifies (dead, out of range, behind, and so on) is dropped
        // before the states are evaluated, so stand_mz can fall back to sq on this same frame.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null; 
            }
        }

        string 状态机 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        if (Data_主属性.特征_无法攻击 == false)
        {
            if (状态机 == "stand" || 状态机 == "stand_mz")
            {
                状态改变_攻击();
            }
        }


        // The cooldown counts up toward 攻击_间隔上限, scaled by global, attack and game speed. The
        // ATTACK event resets it near zero.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        switch (Data_主属性.状态机_状态)
        {
            // stand moves to the qd clip as soon as a target exists, even before the cooldown is
            // ready. The QD frame event then promotes it to stand_mz.
            case "stand":
                if (Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "qd";
                    break;
                }
                break;
            case "stand_mz":
              
                if (Data_主属性.判断_当前目标 == null)
                {
                    Data_主属性.状态机_状态 = "sq";
                }
                break;
            case "attack":
              
                // Leaving attack while the unit is barred from attacking clears 状态机_当前动画, so the
                // stand clip is faded in again.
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

    /// <summary>
    /// There is no break: each candidate is tested against the current target, and 判断_目标判断 rejects
    /// any that is not strictly closer, so the loop ends holding the nearest valid enemy. Row 0
    /// skips the scan.
    /// </summary>
    private void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 单位集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int a = 0; a < 单位集.Count; a++)
            {
                if (单位集[a] != null)
                {
                    if (判断_目标判断(单位集[a]) == true)
                    {
                        Data_主属性.判断_当前目标 = 单位集[a];                  
                    }
                }

            }
        }
    }
    /// <summary>
    /// This runs only from stand or stand_mz. With a target and a ready cooldown, stand_mz starts
    /// the attack clip while stand goes to qd, so an attack always passes through the qd transition
    /// first.
    /// </summary>
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
            {
                if (Data_主属性.状态机_状态 == "stand_mz")
                {
                        if (Data_主属性.状态机_状态 != "attack")
                        {
                            状态机_当前动画 = "";
                            Data_主属性.状态机_状态 = "attack";
                        }                 
                }
                else
                {
                    Data_主属性.状态机_状态 = "qd"; 
                }
            }

        }

    }

    /// <summary>
    /// Any failed check rejects the unit. A unit passes only if its health is above 生命值_临界值, it is
    /// in another camp and detectable, and its collision type is ground, low or low-air. It must
    /// also be in front of the current facing (equal x passes), within 攻击_范围 × size after
    /// subtracting its thickness, in the same row, and strictly closer than any different existing
    /// target.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= data.生命值_临界值)
        { return false; }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        { return false; }
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        { return false; }
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x)
            {

                return false;
            }
        }
        else
        {
            if (data.transform.position.x > transform.position.x)
            {
                return false;
            }
        }
        // Example: range 2, size 1.5, distance 3.4, thickness 0.5 gives 2.9, which is not above 3,
        // so the unit passes.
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
                float a1 = Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度;
                float a2 = Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度;
                if (a1 >= a2)
                {
                    return false;
                }
            }
        }



        return true;

    }
    /// <summary>
    /// Selects splash victims with the same filters, except that it excludes the current target
    /// itself and measures from that target. It accepts units whose edge is within 0.5 × size of
    /// the target. It dereferences 判断_当前目标, so it is only called while a target exists.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= data.生命值_临界值 || data == Data_主属性.判断_当前目标)
        { return false; }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        { return false; }
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        { return false; }
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x)
            {

                return false;
            }
        }
        else
        {
            if (data.transform.position.x > transform.position.x)
            {
                return false;
            }
        }
        if (Vector2.Distance(Data_主属性.判断_当前目标.transform.position, data.transform.position) - data.判断_厚度 > 0.5f * Data_主属性.属性修正_尺寸)
        {
            return false;
        }

        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }


        return true;
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                {
                    // Each attack frame restarts the cooldown at a random value in -0.05..0.05,
                    // which shifts the next attack slightly.
                    Data_主属性.攻击_间隔 = Random.Range(-0.05f,0.05f);
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        float b = 0.5f;
                        // Damage rises as the horizontal gap to the target's edge shrinks. With
                        // range 4, a gap of 3 gives b = 1, 1.5 gives 2.5 and 0.8 gives 5, while 4
                        // or more stays 0.5. Only the x gap is used here, whereas targeting used
                        // full 2D distance.
                        float a = Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_厚度;
                        if (a < Data_主属性.攻击_范围 * 1)
                        {
                            b = 1;
                        }
                        if (a < Data_主属性.攻击_范围 * 0.50f)
                        {
                            b = 2.5f;
                        }
                        if (a < Data_主属性.攻击_范围 * 0.25f)
                        {
                            b = 5;
                        }


                        // The main target gets two hits of half base damage each, differing only
                        // in the final flag.
                        输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * 0.5f * Data_主属性.属性修正_伤害值 * b, 伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.直线弹药,false);
                        输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * 0.5f * Data_主属性.属性修正_伤害值 * b, 伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.直线弹药,true);
                        输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                        List<Data_单位主属性> 单位集 = new List<Data_单位主属性>();
                        
                        // The row list is copied into a new list, and a null row list leaves that
                        // copy empty.
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                        {
                            单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                        }

                        int y = 0;

                        // Splash hits at most two extra units, at a quarter of base damage per
                        // hit. It uses the same distance multiplier, measured from this unit
                        // rather than from the main target.
                        for (int a1 = 0; a1 < 单位集.Count; a1++)
                        {
                            if (单位集[a1] != null)
                            {
                                if (判断_目标判断_范围(单位集[a1]) == true)
                                {
                                    b = 0.5f;
                                    float 距离 = Mathf.Abs(transform.position.x - 单位集[a1].transform.position.x) - 单位集[a1].判断_厚度;
                                    if (距离 < Data_主属性.攻击_范围 * 1)
                                    {
                                        b = 1;
                                    }
                                    if (距离 < Data_主属性.攻击_范围 * 0.50f)
                                    {
                                        b = 2.5f;
                                    }
                                    if (距离 < Data_主属性.攻击_范围 * 0.25f)
                                    {
                                        b = 5;
                                    }

                                    输出.输出_伤害(this.gameObject, 单位集[a1].gameObject, Data_主属性.攻击_伤害值 * 0.25f * Data_主属性.属性修正_伤害值 * b, 伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.直线弹药, false);
                                    输出.输出_伤害(this.gameObject, 单位集[a1].gameObject, Data_主属性.攻击_伤害值 * 0.25f * Data_主属性.属性修正_伤害值 * b, 伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.直线弹药, true);
                                    输出.输出_状态(单位集[a1].gameObject, "受伤", 0.1f);
                                    y += 1;
                                    if (y >= 2)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            // After a swing the unit returns to stand_mz to wait for the cooldown if it still has
            // a target. Otherwise it plays sq, whose SQ event resets it to stand.
            case "ATTACK_END":
             
                if (Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "stand_mz";
                }
                else
                {
                    Data_主属性.状态机_状态 = "sq"; 
                }
                break;
            case "QD":
                {
                    Data_主属性.状态机_状态 = "stand_mz";
                }
                break;
            case "SQ":
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "DEATH":
                {
                    Destroy(this.gameObject);
                }
                break;
        }
    }

}
