/*
 * Drives a lobbed projectile that arcs under gravity, stops on entering a unit's hit window or on
 * landing, then deals splash damage. While 生命值_当前值 is positive, height and vertical speed are
 * integrated each step; contact or landing sets the count to zero. The first FixedUpdate that sees
 * zero runs the impact once, guarded by 命中. The impact damages 判断_当前目标 if it still overlaps, then,
 * unless a 特性_投掷阻挡 unit was hit, deals 40% to other valid units up to one row away. The DEATH
 * frame event destroys the object.
 */
using DragonBones;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BAI_西瓜投手子弹ai : MonoBehaviour
{
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    public Data_子弹主属性 Data_主属性;
    public bool 命中;
    public bool 投掷阻挡;

    // Start is called before the first frame update
    void Start()
    {
        Data_主属性.Data_Arm.animation.Play("zd_stand");

        FixedUpdate();

        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
    }

    void FixedUpdate()
    {
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100) + 100;

        if (Data_主属性.生命值_当前值 > 0)
        {
            // Gravity of 60 per second squared: with vertical speed 20, step 0.02 and both
            // multipliers 1, height rises by 0.4 and speed drops to 18.8.
            Data_主属性.判断_高度 += Data_主属性.移动_高度速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.判断_速度倍率;
            Data_主属性.移动_高度速度 -= 60f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.判断_速度倍率;

            // A held target ends the flight once the shot is inside its hit window. If the target
            // dies or stops qualifying, it is dropped and the shot flies on.
            if(Data_主属性.判断_当前目标 != null)
            {
                if(判断_目标判断_碰撞(Data_主属性.判断_当前目标))
                    Data_主属性.生命值_当前值 = 0;
                else if (!判断_目标判断_存活(Data_主属性.判断_当前目标))
                    Data_主属性.判断_当前目标 = null;
            }
           
            // Landing also ends the flight, with or without a target.
            if (Data_主属性.判断_高度 <= 0)
            {
                Data_主属性.判断_高度 = 0;
                Data_主属性.生命值_当前值 = 0;
            }

            // Spins the art at 600 degrees per second, with the sign set by 判断_当前方向.
            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * -Data_主属性.判断_当前方向 * 600 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度,Space.World);
            this.transform.Translate(Data_主属性.移动_方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);        
        }

        float Height = Mathf.Abs(this.transform.position.x - Data_主属性.碰撞_碰撞箱上位置);
        Data_主属性.Data_Col.size = new Vector2(Height + Data_主属性.碰撞_碰撞箱厚度, Data_主属性.Data_Col.size.y);
        Data_主属性.Data_Col.offset = new Vector2(-Height / 2, Data_主属性.Data_Col.offset.y);
        Data_主属性.碰撞_碰撞箱上位置 = this.transform.position.x;

        if (Data_主属性.生命值_当前值 <= 0 && 命中 == false)
        {
            命中 = true;
            Data_主属性.Data_Arm.animation.Play("zd_death");

            输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

            // The primary hit re-checks overlap, so a target that moved out of reach takes no
            // direct damage.
            if (Data_主属性.判断_当前目标 != null && 判断_目标判断_碰撞(Data_主属性.判断_当前目标))
            {
                if(Data_主属性.判断_当前目标.特性_投掷阻挡)
                {
                    投掷阻挡 = true;
                }

                bool Trigger = false;
                // Front-only armor gets a separate armor-damage call, and Trigger tells 输出_伤害 that
                // one was made.
                if (Data_主属性.判断_当前目标.防具_特性_仅前端保护)
                {
                    Trigger = true;
                    输出.输出_防具伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.投掷弹药);  
                }
                输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.投掷弹药, Trigger);
                输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
            }

            // Splash gathers units from the shot's row and the rows above and below, skipping rows
            // for which the manager returns null. Each unit takes 40% of the damage, e.g. 50
            // becomes 20.
            if (!投掷阻挡)
            {
                List<Data_单位主属性> AllData = new List<Data_单位主属性>();
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                    AllData.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                    AllData.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                    AllData.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));

                for (int i = 0; i < AllData.Count; i++)
                {
                    if (AllData[i] != null && 判断_目标判断(AllData[i]))
                    {
                        bool Trigger = false;
                        if (AllData[i].防具_特性_仅前端保护)
                        {
                            Trigger = true;
                            输出.输出_防具伤害(this.gameObject, AllData[i].gameObject, Data_主属性.攻击_伤害值 * 0.4f, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);
                        }
                        输出.输出_伤害(this.gameObject, AllData[i].gameObject, Data_主属性.攻击_伤害值 * 0.4f, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, Trigger);
                        输出.输出_状态(AllData[i].gameObject, "受伤", 0.1f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A looser test used to keep a target: the unit must be alive, an enemy, detectable and of one
    /// of five collision types, with no height or distance check.
    /// </summary>
    private bool 判断_目标判断_存活(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0))
            return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;
        if (data.特性_无法被子弹检测)
            return false;
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || 
              data.判断_碰撞类型 == 单位_碰撞类型.飞行 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.伏地))
            return false;
      
        return true;
    }

    /// <summary>
    /// Hit window: the shot's height must lie between the unit's height and that height plus its
    /// scaled height plus 1, e.g. 0 to 3 for a unit at 0 with 身高 2 and size 1. The horizontal gap
    /// minus 判断_厚度 must also be at most 1.5.
    /// </summary>
    private bool 判断_目标判断_碰撞(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0))
            return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;
        if (!(Data_主属性.判断_高度 >= data.判断_高度 &&
              Data_主属性.判断_高度 <= data.判断_高度 + data.判断_身高 * data.属性修正_尺寸 + 1))
            return false;
        if (data.特性_无法被子弹检测)
            return false;
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 ||
              data.判断_碰撞类型 == 单位_碰撞类型.飞行 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.伏地))
            return false;
        if (!((Mathf.Abs(this.transform.position.x - data.transform.position.x) - data.判断_厚度) <= 1.5f))
            return false;

        return true;
    }

    /// <summary>
    /// The splash filter excludes 判断_当前目标 so the primary target isn't hit twice. It reaches 2.5
    /// beyond a unit's thickness and at most one row away.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0 && data != Data_主属性.判断_当前目标))
            return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;
        if (data.特性_无法被子弹检测)
            return false;
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 ||
              data.判断_碰撞类型 == 单位_碰撞类型.飞行 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.伏地))
            return false;
        if (!((Mathf.Abs(this.transform.position.x - data.transform.position.x) - data.判断_厚度) <= 2.5f) ||
            Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)
            return false;

        return true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.生命值_当前值 > 0)
        {
            Data_单位主属性 Data = collision.GetComponent<Data_单位主属性>();
            if (Data != null)
            {
                // A new contact is considered only while no target is held, though a
                // throw-blocking unit can replace an existing one.
                if (Data_主属性.判断_当前目标 == null || Data.特性_投掷阻挡)
                {
                    if (判断_目标判断_碰撞(Data))
                    {
                        Data_主属性.判断_当前目标 = Data;
                        if (Data.特性_投掷阻挡)
                        {
                            投掷阻挡 = true;
                        }
                        // Zeroing the count stops the flight; the impact is then run by the next
                        // FixedUpdate.
                        Data_主属性.生命值_当前值 = 0;
                    }
                }               
            }
        }
    }

    /// <summary>
    /// 参数1：事件类型
    /// 参数2：事件信息
    /// </summary>
    private void 响应_事件响应(string type, EventObject obj)
    {
        if (obj.name == "DEATH")
        {
            Destroy(this.gameObject);
        }
    }
}
