/*
 * Drives a straight-flying projectile that deals magic damage to enemy ground and low-air units
 * and applies a timed debuff with its own effect object. Each hit lowers 生命值_当前值. At zero,
 * FixedUpdate plays the death animation once at a random angle, and the DEATH frame event destroys
 * the object.
 */
using DragonBones;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 能力卡牌/通用单位-魔法柠檬
/// </summary>
public class BAI_魔法柠檬子弹ai : MonoBehaviour
{
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public GameObject 物体_BUFF;

    public Data_子弹主属性 Data_主属性;
    public bool 命中;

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
        // Lower y gives a higher order: y = 2 gives -100 and y = -1 gives 200.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100) + 100;

        if (Data_主属性.生命值_当前值 > 0)
        {
            this.transform.Translate(Data_主属性.移动_方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
        }

        // The collider spans the distance moved since the last step plus the base thickness, e.g.
        // a 0.4 move with thickness 0.2 gives width 0.6 and offset -0.2.
        float Height = Mathf.Abs(this.transform.position.x - Data_主属性.碰撞_碰撞箱上位置);
        Data_主属性.Data_Col.size = new Vector2(Height + Data_主属性.碰撞_碰撞箱厚度, Data_主属性.Data_Col.size.y);
        Data_主属性.Data_Col.offset = new Vector2(-Height / 2, Data_主属性.Data_Col.offset.y);
        Data_主属性.碰撞_碰撞箱上位置 = this.transform.position.x;

        if (Data_主属性.生命值_当前值 <= 0 && 命中 == false)
        {
            命中 = true;
            Data_主属性.Data_Arm.animation.Play("zd_death");

            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * UnityEngine.Random.Range(0f, 360f));
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.生命值_当前值 > 0)
        {
            Data_单位主属性 Data = collision.GetComponent<Data_单位主属性>();
            if (Data != null && 判断_目标判断(Data))
            {
                Data_主属性.生命值_当前值--;
                输出.输出_伤害(this.gameObject, Data.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.魔法, 伤害_弹药类型.直线弹药, false);
                输出.输出_状态(Data.gameObject, "受伤", 0.1f);

                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                // Only immunity to negative effects blocks this debuff; armor and unit traits
                // aren't checked.
                if (!Data.特性_免疫负面效果)
                {
                    // The effect object is made only while the status is inactive, but the
                    // 5-second status is reapplied on every hit. Effect height is unit height
                    // times size plus 0.5.
                    if (Data.状态_魔法柠檬BUFF <= 0)
                    {
                        TX_魔法柠檬Buff obj = Instantiate(物体_BUFF).GetComponent<TX_魔法柠檬Buff>();
                        obj.Data_主属性 = Data;
                        obj.高度 = Data.判断_身高 * Data.属性修正_尺寸 + 0.5f;
                    }
                    输出.输出_状态(Data.gameObject, "魔法柠檬BUFF", 5);
                }
            }
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0))
            return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;
        if (data.特性_无法被子弹检测)
            return false;
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空))
            return false;

        return true;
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
