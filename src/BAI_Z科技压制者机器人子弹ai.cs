/*
 * Moves a bullet in a straight line each physics step and damages units it touches until its
 * health count runs out. Each step the box collider is stretched back to the previous x, so
 * movement between steps still overlaps the units passed. Each hit costs one health, and a unit
 * with a piercing-blocking armour or trait bounces the bullet and ends it at once. At zero health
 * it plays a bounce or death animation once, and the DEATH frame event destroys it.
 */
using Character;
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class BAI_Z科技压制者机器人子弹ai : MonoBehaviour
{
    public Data_子弹主属性 Data_主属性;

    public bool 命中;
    public bool 弹开;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    // 初始化
    private void Start()
    {
        Data_主属性.Data_Arm.animation.Play("zd_stand", -1);
        // Calling FixedUpdate here places the bullet and sizes its collider before the first
        // frame.
        FixedUpdate();
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
    }

    // 状态
    private void FixedUpdate()
    {
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // The +100 draws the bullet above units at the same y.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100f) + 100;

        if (Data_主属性.生命值_当前值 > 0)
        {
            transform.Translate(Data_主属性.移动_方向 * Data_主属性.移动_移动速度 * UnityEngine.Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
        }

        //(碰撞改变
        float 当前距离 = Mathf.Abs(transform.position.x - Data_主属性.碰撞_碰撞箱上位置);
        // The width covers the distance moved since the last step plus the box thickness, and the
        // offset shifts the box back by half that distance. For example, a move of 0.3 with
        // thickness 0.5 gives width 0.8 and offset -0.15.
        Data_主属性.Data_Col.size = new Vector2(当前距离 + Data_主属性.碰撞_碰撞箱厚度, Data_主属性.Data_Col.size.y);
        Data_主属性.Data_Col.offset = new Vector2(-当前距离 / 2f, Data_主属性.Data_Col.offset.y);
        // Stores this x so the next step can measure the distance travelled.
        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;

        // 命中 makes the end animation start only once.
        if (Data_主属性.生命值_当前值 <= 0 && 命中 == false)
        {
            命中 = true;
            // This timeScale is fixed and not scaled by game speed.
            Data_主属性.Data_Arm.animation.timeScale = 1.25f;
            if (弹开)
            {
                Data_主属性.Data_Arm.animation.Play("zd_tk", -1);
            }
            else
            {
                Data_主属性.Data_Arm.animation.Play("zd_death", -1);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.生命值_当前值 > 0)
        {
            Data_单位主属性 co = collision.GetComponent<Data_单位主属性>();

            if (co != null && 判断_目标判断(co) == true)
            {
                // Health works as a hit count, so a value of 3 lets the bullet pass through three
                // units.
                Data_主属性.生命值_当前值--;
                输出.输出_伤害(gameObject, co.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.直线弹药, false);
                输出.输出_状态(co.gameObject, "受伤", 0.1f);
                // A bounce needs armour with a current value above 0, a non-empty name and
                // 防具_特性_穿透抵挡, or the unit's own 特性_穿透抵挡.
                if ((co.防具_当前值 > 0 && co.防具_名称 != "" && co.防具_特性_穿透抵挡) || co.特性_穿透抵挡)
                {
                    弹开 = true;
                    Data_主属性.生命值_当前值 = 0;
                }
                else
                {
                    // The hit sound plays only when the bullet doesn't bounce.
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                }
            }
        }
    }


    private bool 判断_目标判断(Data_单位主属性 data)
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
        // Only 地面 and 低空 units can be hit.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空)//碰撞类型
        {
            return false;
        }
        return true;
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
