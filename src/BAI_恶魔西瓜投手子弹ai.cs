/*
 * Drives a spinning lobbed bullet that locks onto a unit it meets. When it ends, it hits that unit
 * in full and splashes 40% of the damage over three rows, cursing each unit it hits. FixedUpdate
 * applies gravity and keeps or drops the locked 判断_当前目标. It ends the bullet when that target
 * passes the collision test or the bullet reaches the ground. Ending sets life to 0, the one-time
 * death branch deals the damage, and the DEATH frame event destroys the object. A unit with
 * 特性_投掷阻挡 takes the direct hit and cancels the splash.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class BAI_恶魔西瓜投手子弹ai : MonoBehaviour
{
    public Data_子弹主属性 Data_主属性;

    // Start is called before the first frame update
    void Start()
    {
        Data_主属性.Data_Arm.animation.Play("zd_stand", -1);
        // One immediate step positions the art and sizes the collider before the first drawn
        // frame.
        FixedUpdate();

        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
    }

    void FixedUpdate()
    {
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 100;

        //移动
        if (Data_主属性.生命值_当前值 > 0)
        {
            // Example: 移动_高度速度 10, a step of 0.02 and both multipliers at 1 raise the height by
            // 0.2 and drop the speed to 8.8.
            Data_主属性.判断_高度 += Data_主属性.移动_高度速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.判断_速度倍率;
            Data_主属性.移动_高度速度 -= 60 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.判断_速度倍率;

            // Each step rechecks the lock. A target still passing the collision test ends the
            // bullet; one no longer valid is cleared, so a later contact can take over.
            if (Data_主属性.判断_当前目标 != null)
            {
                if (判断_目标判断_碰撞(Data_主属性.判断_当前目标))
                {
                    Data_主属性.生命值_当前值 = 0;
                }
                else if (判断_目标判断_存活(Data_主属性.判断_当前目标) == false)
                {
                    Data_主属性.判断_当前目标 = null;
                }
            }

            // Landing also ends the bullet; with no locked target only the splash happens.
            if (Data_主属性.判断_高度 <= 0)
            {
                Data_主属性.判断_高度 = 0;
                Data_主属性.生命值_当前值 = 0;
            }

            // Spins the art at 600 degrees per second, with the sign taken from -判断_当前方向.
            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * -Data_主属性.判断_当前方向 * 600 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
            transform.Translate(Data_主属性.移动_方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
        }

        //设置碰撞箱
        float tx = Mathf.Abs(transform.position.x - Data_主属性.碰撞_碰撞箱上位置);

        // Widens the collider by the x distance covered since the last step and shifts it by half
        // that, e.g. tx 0.4 with thickness 0.2 gives width 0.6 and offset -0.2.
        Data_主属性.Data_Col.size = new Vector2(tx + Data_主属性.碰撞_碰撞箱厚度, Data_主属性.Data_Col.size.y);
        Data_主属性.Data_Col.offset = new Vector2(-tx / 2, Data_主属性.Data_Col.offset.y);

        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;

        //死亡
        if (Data_主属性.生命值_当前值 <= 0 && 命中 == false)
        {
            // Life stays at or below 0, so 命中 keeps the payload to a single run.
            命中 = true;
            Data_主属性.Data_Arm.animation.Play("zd_death", -1);

            // 音效_攻击 needs at least one clip or the random index throws.
            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

            // The collision test runs again here, so a target that has left the height window or
            // reach takes no direct hit.
            if (Data_主属性.判断_当前目标 != null && 判断_目标判断_碰撞(Data_主属性.判断_当前目标))
            {
                if (Data_主属性.判断_当前目标.特性_投掷阻挡)
                {
                    // A blocking target sets 投掷阻挡, which skips the splash below.
                    投掷阻挡 = true;
                }

                bool vb = false;

                // Front-only armour also takes the damage through 输出_防具伤害, and vb = true goes to
                // the main call.
                if (Data_主属性.判断_当前目标.防具_特性_仅前端保护)
                {
                    vb = true;
                    输出.输出_防具伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.投掷弹药);
                }

                输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.投掷弹药, vb);
                输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);

                // A curse effect object is spawned only if the unit has no curse yet and is
                // neither 非实体 nor immune to debuffs. Its height is body height times size, e.g.
                // 判断_身高 2 × 属性修正_尺寸 1.5 = 3.
                if (Data_主属性.判断_当前目标.状态_恶魔坚果墙诅咒 <= 0)
                {
                    if (Data_主属性.判断_当前目标.特性_非实体单位 == false && Data_主属性.判断_当前目标.特性_免疫负面效果 == false)
                    {
                        TX_恶魔坚果墙诅咒Buff tb = Instantiate(物体_BUFF).GetComponent<TX_恶魔坚果墙诅咒Buff>();

                        tb.Data_主属性 = Data_主属性.判断_当前目标;

                        tb.高度 = Data_主属性.判断_当前目标.判断_身高 * Data_主属性.判断_当前目标.属性修正_尺寸;
                    }
                }

                // The curse status of 3 is set on the direct target even when no effect object was
                // spawned.
                输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "恶魔坚果墙诅咒", 3);
            }

            if (投掷阻挡 == false)
            {
                // Gathers units of rows 行, 行+1 and 行-1; a row for which the manager returns null
                // adds nothing.
                List<Data_单位主属性> data_单位主属性s = new List<Data_单位主属性>();

                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    data_单位主属性s.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                {
                    data_单位主属性s.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                {
                    data_单位主属性s.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                }

                for (int i = 0; i < data_单位主属性s.Count; i++)
                {
                    if (data_单位主属性s[i] != null && 判断_目标判断(data_单位主属性s[i]))
                    {
                        bool vb = false;

                        if (data_单位主属性s[i].防具_特性_仅前端保护)
                        {
                            vb = true;
                            // Splash units take 0.4 of 攻击_伤害值, e.g. 50 becomes 20.
                            输出.输出_防具伤害(this.gameObject, data_单位主属性s[i].gameObject, Data_主属性.攻击_伤害值 * 0.4f, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);
                        }

                        输出.输出_伤害(this.gameObject, data_单位主属性s[i].gameObject, Data_主属性.攻击_伤害值 * 0.4f, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, vb);
                        输出.输出_状态(data_单位主属性s[i].gameObject, "受伤", 0.1f);

                        if (data_单位主属性s[i].状态_恶魔坚果墙诅咒 <= 0)
                        {
                            if (data_单位主属性s[i].特性_非实体单位 == false && data_单位主属性s[i].特性_免疫负面效果 == false)
                            {
                                TX_恶魔坚果墙诅咒Buff tb = Instantiate(物体_BUFF).GetComponent<TX_恶魔坚果墙诅咒Buff>();

                                tb.Data_主属性 = data_单位主属性s[i];

                                tb.高度 = data_单位主属性s[i].判断_身高 * data_单位主属性s[i].属性修正_尺寸;
                            }
                        }

                        // Splashed units get a curse status of 2, against 3 for the direct target.
                        输出.输出_状态(data_单位主属性s[i].gameObject, "恶魔坚果墙诅咒", 2);
                    }
                }
            }
        }
    }

    //目标判断
    private bool 判断_目标判断_存活(Data_单位主属性 data)
    {
        // Decides whether the lock is kept: the unit must be alive, of another 阵营, detectable, and
        // of one of five collision types. No height or distance check applies.
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.特性_无法被子弹检测)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)
        {
            return false;
        }

        return true;
    }

    private bool 判断_目标判断_碰撞(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        // Height window: the bullet's height runs from the unit's 判断_高度 up to that plus 判断_身高 ×
        // 属性修正_尺寸 + 1. For example, a unit at 0 with 身高 2 and 尺寸 1 gives 0 to 3.
        if (!(Data_主属性.判断_高度 >= data.判断_高度 && Data_主属性.判断_高度 <= data.判断_高度 + data.判断_身高 * data.属性修正_尺寸 + 1))
        {
            return false;
        }
        if (data.特性_无法被子弹检测)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)
        {
            return false;
        }
        // Horizontal reach: the x distance minus 判断_厚度 must be at most 1.5.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 > 1.5f)
        {
            return false;
        }
        return true;
    }

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // Excludes the locked target, which already took the full direct hit.
        if (!(data.生命值_当前值 > 0 && data != Data_主属性.判断_当前目标))
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.特性_无法被子弹检测)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)
        {
            return false;
        }
        // Splash reach: the x distance minus 判断_厚度 must be at most 2.5, and the unit must be no
        // more than one row away.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 > 2.5f || Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)
        {
            return false;
        }
        return true;
    }

    //受击
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    /// <summary>
    /// Prefab instantiated for each new curse effect; it must carry TX_恶魔坚果墙诅咒Buff.
    /// </summary>
    public UnityEngine.GameObject 物体_BUFF;

    /// <summary>
    /// 命中 guards the one-time death branch; 投掷阻挡 is set by a blocking target and skips the splash.
    /// </summary>
    public bool 命中;
    public bool 投掷阻挡;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.生命值_当前值 > 0)
        {
            Data_单位主属性 data_单位主属性 = collision.GetComponent<Data_单位主属性>();

            if (data_单位主属性 != null)
            {
                // A contact can take the lock when none is held, and a unit with 特性_投掷阻挡 replaces
                // an existing lock.
                if (Data_主属性.判断_当前目标 == null || data_单位主属性.特性_投掷阻挡)
                {
                    if (判断_目标判断_碰撞(data_单位主属性))
                    {
                        Data_主属性.判断_当前目标 = data_单位主属性;

                        if (data_单位主属性.特性_投掷阻挡)
                        {
                            投掷阻挡 = true;
                        }

                        // Zeroing life makes the next FixedUpdate run the death branch against the
                        // newly locked target.
                        Data_主属性.生命值_当前值 = 0;
                    }
                }
            }
        }
    }

    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        switch (obj.name)
        {
            case "DEATH":

                // The object remains until the DEATH frame event of zd_death.
                Destroy(this.gameObject);

                break;

            default:

                break;
        }
    }
}
