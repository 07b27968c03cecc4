/*
 * Simulates a lobbed durian whose height follows a gravity arc while its art spins and its body
 * moves along 移动_方向 until it lands or reaches its target. The target is either preset in 判断_当前目标
 * or taken from a trigger contact, and 判断_目标判断_碰撞 decides whether that target is within reach.
 * Detonation runs once under 命中 and deals blunt damage to a target that is still in reach. Unless
 * a throw-blocking unit was struck, it also spreads 榴莲毒素 to nearby living enemies in the bullet's
 * row and the two rows next to it. The DEATH frame event then destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class BAI_榴莲投手子弹ai : MonoBehaviour
{
    public Data_子弹主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public bool 命中 = false;
    /// <summary>
    /// This is set when the struck unit has 特性_投掷阻挡, and it suppresses the splash poisoning.
    /// </summary>
    public bool 投掷阻挡 = false;
    void Start()
    {
        Data_主属性.Data_Arm.animation.Play("zd_stand", -1);

        FixedUpdate();

        Data_主属性.Data_Arm.AddEventListener(DragonBones.EventObject.FRAME_EVENT, 响应_事件响应);
    }

    void FixedUpdate()
    {

        //zd_stand

        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 100;

        if (Data_主属性.生命值_当前值 > 0)
        {
            // The height first changes by the current vertical speed, and then gravity of 60 per
            // second lowers that speed; both are scaled by game speed and 判断_速度倍率. With speed 10,
            // a step of 0.02 and multipliers of 1, the height rises 0.2 and the speed becomes 8.8.
            Data_主属性.判断_高度 += Data_主属性.移动_高度速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.判断_速度倍率;
            Data_主属性.移动_高度速度 -= 60 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.判断_速度倍率;

            if (Data_主属性.判断_当前目标 != null)
            {
                // A target within reach detonates the bullet at once. A target that fails the
                // validity test is dropped, while one that is only out of reach is kept.
                if (判断_目标判断_碰撞(Data_主属性.判断_当前目标))
                {
                    Data_主属性.生命值_当前值 = 0;
                }
                else
                    if (!判断_目标判断_存活(Data_主属性.判断_当前目标))
                {
                    Data_主属性.判断_当前目标 = null;
                }
            }
            

            // Landing also detonates the bullet, even when it has no target.
            if (Data_主属性.判断_高度 <= 0)
            {
                Data_主属性.判断_高度 = 0;
                Data_主属性.生命值_当前值 = 0;

            }

            // The art spins at 600 degrees per second, with the sign set by 判断_当前方向.
            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * -1 * Data_主属性.判断_当前方向 * 600 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);

            transform.Translate(Data_主属性.移动_方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
        }

        // The collider spans the x distance moved this step plus its thickness, shifted left by
        // half the moved distance.
        float 速度 = Mathf.Abs(transform.position.x - Data_主属性.碰撞_碰撞箱上位置);

        Data_主属性.Data_Col.size = new Vector2(速度 + Data_主属性.碰撞_碰撞箱厚度, Data_主属性.Data_Col.size.y);
        Data_主属性.Data_Col.offset = new Vector2(-速度 / 2, Data_主属性.Data_Col.offset.y);
        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;

        if (Data_主属性.生命值_当前值 <= 0 && !命中)
        {
            命中 = true;
            Data_主属性.Data_Arm.animation.Play("zd_death", -1);
            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

            // Direct damage is dealt only if the target is still within reach at detonation. A
            // target lost in between takes none.
            if (Data_主属性.判断_当前目标 != null && 判断_目标判断_碰撞(Data_主属性.判断_当前目标))
            {
                if (Data_主属性.判断_当前目标.特性_投掷阻挡)
                {
                    投掷阻挡 = true;
                }

                bool 额外伤害 = false;

                // Front-only armour takes a separate armour hit, and the main damage call is then
                // made with the 额外伤害 flag set to true.
                if (Data_主属性.判断_当前目标.防具_特性_仅前端保护)
                {
                    额外伤害 = true;
                    输出.输出_防具伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.投掷弹药);
                }

                

                输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.投掷弹药, 额外伤害);
                输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);

                // Poison lasting 5 is applied only to living units that are not immune to negative
                // effects.
                if (Data_主属性.判断_当前目标.判断_生物 && !Data_主属性.判断_当前目标.特性_免疫负面效果)
                {
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "榴莲毒素", 5);
                }
            }

            if (!投掷阻挡)
            {
                // The pool gathers units from row 判断_行 and from the rows above and below it. A row
                // whose set is null adds nothing.
                List<Data_单位主属性> 敌群 = new List<Data_单位主属性>();

                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    敌群.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }

                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行+1) != null)
                {
                    敌群.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行+1));
                }

                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行-1) != null)
                {
                    敌群.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行-1));
                }

                // Null entries are skipped. 判断_目标判断 limits the splash to units within 2.5 in x
                // after thickness and at most one row away, and it ignores height.
                for (int i = 0; i < 敌群.Count; i++)
                {
                    if (敌群[i] != null)
                    {
                        if (判断_目标判断(敌群[i]))
                        {
                            if (敌群[i].判断_生物 && !敌群[i].特性_免疫负面效果)
                            {
                                输出.输出_状态(敌群[i].gameObject, "榴莲毒素", 5);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// This validity test has no distance or height check. It only decides whether the current
    /// target should be dropped.
    /// </summary>
    bool 判断_目标判断_存活(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0))
            return false;

        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;

        if (data.特性_无法被子弹检测)
            return false;

        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.飞行 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.伏地))
            return false;

        return true;
    }

    bool 判断_目标判断_碰撞(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0))
            return false;

        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;

        // The height window reaches 1 above the unit's scaled top.
        if (!(Data_主属性.判断_高度 >= data.判断_高度 && Data_主属性.判断_高度 <= data.判断_高度 + (data.判断_身高 * data.属性修正_尺寸) + 1))
            return false;

        if (data.特性_无法被子弹检测)
            return false;

        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.飞行 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.伏地))
            return false;

        // Horizontal reach is |dx| minus the unit's 厚度, and it must be at most 1.5. For example,
        // dx 2 with 厚度 0.6 gives 1.4, which passes.
        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 <= 1.5f))
            return false;

        return true;
    }

    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0))
            return false;

        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;

        if (data.特性_无法被子弹检测)
            return false;

        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.飞行 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.伏地))
            return false;

        // The splash reach is wider at 2.5. For example, dx 3 with 厚度 0.6 gives 2.4, which passes.
        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 <= 2.5f))
            return false;

        // A row difference above 1 is rejected, so only the same row and its neighbours qualify.
        if(Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)
            return false;

        return true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.生命值_当前值 > 0)
        {
            Data_单位主属性 data = collision.GetComponent<Data_单位主属性>();

            if (data != null)
            {
                // A new contact is taken only when there is no target yet, or when the unit blocks
                // throws. This lets a blocker replace the current target.
                if (Data_主属性.判断_当前目标 == null || data.特性_投掷阻挡)
                {
                    if (判断_目标判断_碰撞(data))
                    {
                        Data_主属性.判断_当前目标 = data;

                        if (data.特性_投掷阻挡)
                        {
                            投掷阻挡 = true;
                        }

                        // Zero health here makes the next FixedUpdate run the detonation against
                        // this target.
                        Data_主属性.生命值_当前值 = 0;
                    }
                    
                }
            }
        }
    }

    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        if (obj.name == "DEATH")
        {
             Destroy(gameObject);
        }
    }
}
