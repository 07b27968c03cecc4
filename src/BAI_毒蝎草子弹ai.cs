/*
 * Moves a piercing straight bullet that hits only ground and low-air enemies and loses one health
 * point per hit. Each hit deals piercing physical damage. For living units that are not immune, it
 * applies 毒蝎草毒素 for 5, and it spawns the 物体_BUFF effect object when the unit is not already
 * poisoned. The bullet is destroyed immediately when its health reaches zero, with no death
 * animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class BAI_毒蝎草子弹ai : MonoBehaviour
{
    public Data_子弹主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    /// <summary>
    /// The prefab must carry TX_毒蝎草Buff, which receives the struck unit and a display height.
    /// </summary>
    public GameObject 物体_BUFF;

    public bool 命中 = false;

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
            transform.Translate(Data_主属性.移动_方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
        }

        // The collider spans the x distance moved since the last step plus its thickness, shifted
        // left by half the moved distance.
        float 速度 = Mathf.Abs(transform.position.x - Data_主属性.碰撞_碰撞箱上位置);

        Data_主属性.Data_Col.size = new Vector2(速度 + Data_主属性.碰撞_碰撞箱厚度, Data_主属性.Data_Col.size.y);
        Data_主属性.Data_Col.offset = new Vector2(-速度/2, Data_主属性.Data_Col.offset.y);
        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;

        if (Data_主属性.生命值_当前值 <= 0 && !命中)
        {
            命中 = true;
            // The bullet is destroyed directly, so the DEATH listener registered in Start is not
            // what ends this bullet.
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.生命值_当前值 > 0)
        {
            Data_单位主属性 data = collision.GetComponent<Data_单位主属性>();

            if (data != null)
            {
                
                if (判断_目标判断(data))
                {
                    // Each enemy touched costs one point, so the starting health sets how many
                    // enemies the bullet pierces.
                    Data_主属性.生命值_当前值 -= 1;
                    输出.输出_伤害(gameObject, data.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.直线弹药, false);
                    输出.输出_状态(data.gameObject, "受伤", 0.1f);
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                    // Because && binds tighter than ||, this reads as either live named armour
                    // with 防具_特性_穿透抵挡, or a unit with 特性_穿透抵挡. Either case stops the bullet and
                    // skips the poison.
                    if (data.防具_当前值 > 0 && data.防具_名称 != "" && data.防具_特性_穿透抵挡 || data.特性_穿透抵挡)
                    {
                        Data_主属性.生命值_当前值 = 0;
                        return;
                    }

                    if (data.判断_生物 && !data.特性_免疫负面效果)
                    {
                       // The effect object is spawned only when 状态_毒蝎草毒素 is at most 0, so a unit
                       // that is already poisoned gets no second effect object.
                       if(data.状态_毒蝎草毒素 <= 0)
                        {
                            TX_毒蝎草Buff TT = Instantiate(物体_BUFF).GetComponent<TX_毒蝎草Buff>();
                            TT.Data_主属性 = data;
                            // The effect is placed 0.5 above the scaled height. With 身高 2 and 尺寸
                            // 1.5, that gives 3.5.
                            TT.高度 = data.判断_身高 * data.属性修正_尺寸 + 0.5f;
                        }

                        输出.输出_状态(data.gameObject, "毒蝎草毒素", 5f);
                    }
                }

            }
        }
    }


    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0))
            return false;

        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;

        if (data.特性_无法被子弹检测)
            return false;

        // Only the 地面 and 低空 collision types pass, and there is no height check.
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空))
            return false;

        return true;
    }

    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        if (obj.name == "DEATH")
        {
             Destroy(gameObject);
        }
    }
}
