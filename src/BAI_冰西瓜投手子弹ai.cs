/*
 * Moves a lobbed projectile each physics step: it rises and falls under constant gravity, spins,
 * and travels sideways. Flight ends when it touches its locked target or reaches the ground. At
 * that point it plays the death animation once and deals full damage and 冰冻 to the locked target
 * if it is still in contact. Unless that target had 特性_投掷阻挡, it then deals 40% splash damage and
 * 冰冻 to other qualifying units within 2.5 in x, in its own row and the rows on either side. Three
 * separate checks decide which target stays locked, which one is hit, and which ones take splash.
 */
using Character;
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class BAI_冰西瓜投手子弹ai : MonoBehaviour
{
    public Data_子弹主属性 Data_主属性;

    public bool 命中;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_冰冻 = new List<AudioClip>();
    /// <summary>
    /// When set, the splash damage is skipped.
    /// </summary>
    public bool 投掷阻挡;

    // 初始化
    private void Start()
    {
        Data_主属性.Data_Arm.animation.Play("zd_stand", -1);
        FixedUpdate();
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
    }

    // 状态
    private void FixedUpdate()
    {
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100f) + 100;

        if (Data_主属性.生命值_当前值 > 0)
        {
            // Height integrates the vertical speed, and the next line applies a gravity of 60 per
            // game-second squared. For example, a start speed of 30 peaks after 0.5 s at about
            // 7.5.
            Data_主属性.判断_高度 += Data_主属性.移动_高度速度 * UnityEngine.Time.deltaTime*Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.判断_速度倍率;
            Data_主属性.移动_高度速度 -= 60 * UnityEngine.Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.判断_速度倍率;

            if (Data_主属性.判断_当前目标 != null)
            {
                // Touching the locked target ends the flight. A target that stops qualifying is
                // released, but the flight continues.
                if (判断_目标判断_碰撞(Data_主属性.判断_当前目标) == true)
                {
                    Data_主属性.生命值_当前值 = 0;
                }
                else
                if (判断_目标判断_存活(Data_主属性.判断_当前目标) == false)
                {
                    Data_主属性.判断_当前目标 = null;
                }
            }

            // Reaching the ground ends the flight and clamps the height at 0.
            if (Data_主属性.判断_高度 <= 0)
            {
                Data_主属性.判断_高度 = 0;
                Data_主属性.生命值_当前值 = 0;
            }

            // The bullet spins at 600 degrees per game-second, against the facing sign.
            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * -Data_主属性.判断_当前方向 * 600 * UnityEngine.Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
            transform.Translate(Data_主属性.移动_方向 * Data_主属性.移动_移动速度 * UnityEngine.Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
        }

        //(碰撞改变
        float 当前距离 = Mathf.Abs(transform.position.x - Data_主属性.碰撞_碰撞箱上位置);
        // The collider is stretched over the distance travelled this step, as in the straight
        // bullet. For example, a move of 0.3 with thickness 0.5 gives width 0.8.
        Data_主属性.Data_Col.size = new Vector2(当前距离 + Data_主属性.碰撞_碰撞箱厚度, Data_主属性.Data_Col.size.y);
        Data_主属性.Data_Col.offset = new Vector2(-当前距离 / 2f, Data_主属性.Data_Col.offset.y);
        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;

        if (Data_主属性.生命值_当前值 <= 0 && 命中 == false)
        {
            命中 = true;
            Data_主属性.Data_Arm.animation.Play("zd_death", -1);
            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
            // The locked target is damaged only if it still passes the contact check. A ground
            // landing away from it gives splash only.
            if (Data_主属性.判断_当前目标 != null && 判断_目标判断_碰撞(Data_主属性.判断_当前目标) == true)
            {
                if (Data_主属性.判断_当前目标.特性_投掷阻挡)
                {
                    投掷阻挡 = true;
                }
                bool 仅前端为空 = false;
                // Front-only armour takes separate armour damage, and true is then passed to the
                // main damage call.
                if (Data_主属性.判断_当前目标.防具_特性_仅前端保护)
                {
                    仅前端为空 = true;
                    输出.输出_防具伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.投掷弹药);
                }
                输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.投掷弹药, 仅前端为空);
                输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                if (Data_主属性.判断_当前目标.特性_免疫冰冻 == false)
                {
                    // 冰冻 is applied unless the armour blocks freezing and still has value. The
                    // front-only armour case always lets it through.
                    if (!(Data_主属性.判断_当前目标.防具_特性_免疫冰冻 && Data_主属性.判断_当前目标.防具_当前值 > 0) || 仅前端为空)
                    {
                        // The freeze sound plays only for a unit not yet frozen.
                        if (Data_主属性.判断_当前目标.状态_冰冻 <= 0)
                        {
                            输出.输出_音效(音效_冰冻[Random.Range(0, 音效_冰冻.Count)]);
                        }
                        输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "冰冻", 5);
                    }
                }
            }

            if (投掷阻挡 == false)
            {
                // The three row lists are copied into one snapshot, and null rows are skipped.
                List<Data_单位主属性> 该列单位 = new List<Data_单位主属性>();
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    该列单位.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行+1) != null)
                {
                    该列单位.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行+1));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行-1) != null)
                {
                    该列单位.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行-1));
                }
                for (int i = 0; i < 该列单位.Count; i++)
                {
                    if (该列单位[i] != null && 判断_目标判断(该列单位[i]) == true)
                    {
                        bool 仅前端为空 = false;
                        if (该列单位[i].防具_特性_仅前端保护)
                        {
                            仅前端为空 = true;
                            // Splash deals 0.4 times the damage, so 50 damage gives 20.
                            输出.输出_防具伤害(gameObject, 该列单位[i].gameObject, Data_主属性.攻击_伤害值 * 0.4f, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);
                        }
                        输出.输出_伤害(gameObject, 该列单位[i].gameObject, Data_主属性.攻击_伤害值 * 0.4f, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, 仅前端为空);
                        输出.输出_状态(该列单位[i].gameObject, "受伤", 0.1f);

                        if (该列单位[i].特性_免疫冰冻 == false)
                        {
                            if (!(该列单位[i].防具_特性_免疫冰冻 && 该列单位[i].防具_当前值 > 0) || 仅前端为空)
                            {
                                if (该列单位[i].状态_冰冻 <= 0)
                                {
                                    输出.输出_音效(音效_冰冻[Random.Range(0, 音效_冰冻.Count)]);
                                }
                                输出.输出_状态(该列单位[i].gameObject, "冰冻", 5);
                            }
                        }
                    }
                }
            }
        }
    }

    private bool 判断_目标判断_存活(Data_单位主属性 data)
    {
        if (data.生命值_当前值 > 0 == false)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营) //阵营
        {
            return false;
        }
        if (data.特性_无法被子弹检测)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)//碰撞类型
        {
            return false;
        }
        return true;
    }
    private bool 判断_目标判断_碰撞(Data_单位主属性 data)
    {
        if (data.生命值_当前值 > 0 == false)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营) //阵营
        {
            return false;
        }
        // Contact needs the bullet's height between the target's base and its base plus 身高 times
        // size plus 1. For example, base 0, 身高 3 and size 1 accept heights from 0 to 4.
        if (Data_主属性.判断_高度 >= data.判断_高度 && Data_主属性.判断_高度 <= data.判断_高度 + data.判断_身高 * data.属性修正_尺寸 + 1)//高度
        {

        }
        else
        {
            return false;
        }
        if (data.特性_无法被子弹检测)
        {
            return false;
        }
        // Only this check accepts 飞行, so a flying unit can be hit on contact but is never kept as
        // a lock or splashed.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)//碰撞类型
        {
            return false;
        }
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 <= 1.5f)//距离
        {
            return true;
        }
        return false;
    }
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // The locked target is excluded here so the splash doesn't hit it a second time.
        if ( data.生命值_当前值 > 0 && data != Data_主属性.判断_当前目标)
        {

        }
        else
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营) //阵营
        {
            return false;
        }
        if (data.特性_无法被子弹检测)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)//碰撞类型
        {
            return false;
        }
        // A row difference of 1 or less matches the three rows collected for splash.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 <= 2.5f && Mathf.Abs(data.判断_行 - Data_主属性.判断_行) <= 1)//距离
        {
            return true;
        }
        return false;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.生命值_当前值 > 0)
        {
            Data_单位主属性 co = collision.GetComponent<Data_单位主属性>();

            if (co != null)
            {
                if (判断_目标判断_碰撞(co) == true)
                {
                    // The first unit in contact becomes the lock, but a 投掷阻挡 unit replaces an
                    // existing lock. Zero health then ends the flight on the next FixedUpdate.
                    if (Data_主属性.判断_当前目标 == null || co.特性_投掷阻挡)
                    {
                        Data_主属性.判断_当前目标 = co;

                        if (co.特性_投掷阻挡)
                        {
                            投掷阻挡 = true;
                        }
                        Data_主属性.生命值_当前值 = 0;
                    }
                }
            }
        }
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
}
