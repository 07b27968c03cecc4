/*
 * Drives a straight bullet that damages qualifying units of another 阵营 it touches, may freeze
 * them, and then plays a spun death animation before removing itself. FixedUpdate moves it and
 * stretches its trigger over the distance just covered. OnTriggerEnter2D spends one point of
 * bullet life per hit. At 0 life zd_death starts once, and its DEATH frame event destroys the
 * object. Touching a same-阵营 unit flagged 特性_点燃豌豆 freezes that unit without using up life.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class BAI_寒冰豌豆子弹ai : MonoBehaviour
{
    public Data_子弹主属性 Data_主属性;

    public bool 命中;

    // Start is called before the first frame update
    void Start()
    {
        Data_主属性.Data_Arm.animation.Play("zd_stand", -1);
        // Runs one step right away so the art height and trigger size are set before the first
        // drawn frame.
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
            transform.Translate(Data_主属性.移动_方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
        }

        //设置碰撞箱
        float tx = Mathf.Abs(transform.position.x - Data_主属性.碰撞_碰撞箱上位置);

        // Example: moving from x = 2.0 to 2.4 with 碰撞_碰撞箱厚度 0.2 gives tx 0.4, width 0.6 and offset
        // -0.2, so the box spans 1.9 to 2.5 when the body's local x runs along world +x.
        Data_主属性.Data_Col.size = new Vector2(tx + Data_主属性.碰撞_碰撞箱厚度, Data_主属性.Data_Col.size.y);
        Data_主属性.Data_Col.offset = new Vector2(-tx / 2, Data_主属性.Data_Col.offset.y);

        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;

        //死亡
        if (Data_主属性.生命值_当前值 <= 0 && 命中 == false)
        {
            // 命中 keeps this branch to one run; the death animation plays 1.5 times faster and the
            // art gets a random roll.
            命中 = true;
            Data_主属性.Data_Arm.animation.Play("zd_death", -1);
            Data_主属性.Data_Arm.animation.timeScale = 1.5f;

            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * Random.Range(0f, 360f));
        }
    }

    //受击
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_冰冻 = new List<AudioClip>();

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A spent bullet ignores further contacts, so its life equals the number of units it can
        // hit.
        if (Data_主属性.生命值_当前值 > 0)
        {
            Data_单位主属性 data_单位主属性 = collision.GetComponent<Data_单位主属性>();

            if (data_单位主属性 != null)
            {
                if (判断_目标判断(data_单位主属性))
                {
                    // Each hit costs one life point; with more points left the bullet keeps flying
                    // and can hit again.
                    Data_主属性.生命值_当前值 -= 1;

                    bool vb = false;

                    // vb is true when the bullet is on the side the unit faces. Example: a unit
                    // facing +1 at x = 5 and a bullet at x = 4.8 gives vb true. Here vb only gates
                    // freezing, not the damage call.
                    if (data_单位主属性.防具_特性_仅前端保护)
                    {
                        if (data_单位主属性.判断_当前方向 > 0 && this.transform.position.x <= data_单位主属性.transform.position.x
                            || data_单位主属性.判断_当前方向 < 0 && this.transform.position.x >= data_单位主属性.transform.position.x)
                        {
                            vb = true;
                        }
                    }

                    输出.输出_伤害(this.gameObject, data_单位主属性.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.直线弹药);
                    输出.输出_状态(data_单位主属性.gameObject, "受伤", 0.1f);
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                    // Freezing needs the unit free of freeze and debuff immunity. With active
                    // armour (防具_当前值 > 0 and a non-empty 防具_名称), armour immune to freezing blocks
                    // it unless vb is true.
                    if (data_单位主属性.特性_免疫冰冻 == false && data_单位主属性.特性_免疫负面效果 == false)
                    {
                        if (data_单位主属性.防具_当前值 > 0 && data_单位主属性.防具_名称 != "")
                        {
                            if (data_单位主属性.防具_特性_免疫冰冻 == false || vb)
                            {
                                // The freeze sound plays only when the unit isn't already frozen,
                                // while the 冰冻 status of 5 is applied on every qualifying hit.
                                if (data_单位主属性.状态_冰冻 <= 0)
                                {
                                    输出.输出_音效(音效_冰冻[Random.Range(0, 音效_冰冻.Count)]);
                                }

                                输出.输出_状态(data_单位主属性.gameObject, "冰冻", 5);
                            }
                        }
                        else
                        {
                            if (data_单位主属性.状态_冰冻 <= 0)
                            {
                                输出.输出_音效(音效_冰冻[Random.Range(0, 音效_冰冻.Count)]);
                            }

                            输出.输出_状态(data_单位主属性.gameObject, "冰冻", 5);
                        }
                    }
                }



                // No unit can pass both this and the enemy check, since one requires another 阵营
                // and this one the same 阵营. A same-阵营 unit flagged 特性_点燃豌豆 is frozen while the
                // bullet lives, and no life is spent.
                if (Data_主属性.生命值_当前值 > 0 && 判断_目标判断_火焰附着(data_单位主属性) && data_单位主属性.特性_免疫冰冻 == false)
                {
                    if (data_单位主属性.状态_冰冻 <= 0)
                    {
                        输出.输出_音效(音效_冰冻[Random.Range(0, 音效_冰冻.Count)]);
                    }

                    输出.输出_状态(data_单位主属性.gameObject, "冰冻", 5);
                }
            }
        }
    }

    //目标判断
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // Hit test for units of another 阵营: alive, detectable, and of collision type 地面 or 低空.
        // There is no row or distance check, because contact comes from the trigger.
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        return true;
    }

    private bool 判断_目标判断_火焰附着(Data_单位主属性 data)
    {
        // Uses the same filters as 判断_目标判断 but requires the same 阵营 and 特性_点燃豌豆.
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 != data.判断_阵营)
        {
            return false;
        }
        if (data.特性_无法被子弹检测)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        if (data.特性_点燃豌豆 == false)
        {
            return false;
        }
        return true;
    }

    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        switch (obj.name)
        {
            case "DEATH":

                // Removal waits for the DEATH frame event of zd_death.
                Destroy(this.gameObject);

                break;

            default:

                break;
        }
    }
}
