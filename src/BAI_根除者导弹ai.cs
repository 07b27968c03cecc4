/*
 * Drives a homing missile that steers toward 判断_当前目标 on each physics step, moves across the plane,
 * changes its height at a constant rate and stretches its trigger collider over the distance it
 * travelled. A trigger contact with a valid enemy costs the missile one health point and deals
 * explosive physical damage to that enemy. When health reaches zero, from hits or from falling to
 * height 0, the detonation effects run once, guarded by 命中. The DragonBones DEATH frame event then
 * destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class BAI_根除者导弹ai : MonoBehaviour
{
    public Data_子弹主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public bool 命中 = false;

    void Start()
    {
        // Running one physics step here places the art and sizes the collider at spawn. The
        // frame-event listener is added after that step.
        Data_主属性.Data_Arm.animation.Play("dd_stand", -1);

        FixedUpdate();

        Data_主属性.Data_Arm.AddEventListener(DragonBones.EventObject.FRAME_EVENT, 响应_事件响应);
    }

    void FixedUpdate()
    {
        //dd_stand

        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // Objects lower on screen draw in front: y = 2 gives order -100, and y = -1 gives order
        // 200.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 100;

        if (Data_主属性.生命值_当前值 > 0)
        {
            if (Data_主属性.判断_当前目标 != null)
            {
                // The direction is re-aimed at the target every step, which makes the missile home
                // in. Without a target it keeps its last direction.
                Data_主属性.移动_方向 = (Data_主属性.判断_当前目标.transform.position - transform.position).normalized;
            }

            transform.Translate(Data_主属性.移动_方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);

            Data_主属性.判断_高度 += Data_主属性.移动_高度速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            // Reaching the ground counts as detonation, and the height is clamped to 0.
            if (Data_主属性.判断_高度 <= 0)
            {
                Data_主属性.生命值_当前值 = 0;
                Data_主属性.判断_高度 = 0;
            }

            if (Data_主属性.判断_当前目标 != null)
            {
                // The art's up axis is pointed from its drawn position (the ground point raised by
                // the height) toward the target. An extra 90-degree turn about z is then added.
                Data_主属性.Data_Arm.transform.up = (Data_主属性.判断_当前目标.transform.position - (transform.position + new Vector3(0, Data_主属性.判断_高度))).normalized;
                Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * 90);
            }
        }

        // The collider is widened by the x distance moved since the last step and shifted left by
        // half that distance. Moving 0.4 with a thickness of 0.2 gives width 0.6 and offset -0.2,
        // which covers the path when travelling toward positive x.
        float 速度 = Mathf.Abs(transform.position.x - Data_主属性.碰撞_碰撞箱上位置);

        Data_主属性.Data_Col.size = new Vector2(速度 + Data_主属性.碰撞_碰撞箱厚度, Data_主属性.Data_Col.size.y);
        Data_主属性.Data_Col.offset = new Vector2(-速度 / 2, Data_主属性.Data_Col.offset.y);
        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;

        // 命中 makes the sound, shake, death animation and random spin happen only once. 音效_攻击 must
        // hold at least one clip.
        if (Data_主属性.生命值_当前值 <= 0 && !命中)
        {
            命中 = true;
            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
            Mannger_镜头管理器.GetMannger.震动(0.05f);
            Data_主属性.Data_Arm.animation.Play("dd_death", -1);
            Data_主属性.Data_Arm.animation.timeScale = 1;
            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * Random.Range(0f, 360f));
        }
    }

    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0))
            return false;

        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;

        // A unit is hit only if the missile's height lies between the unit's base and 3 above its
        // scaled top. With base 0, 身高 2 and 尺寸 1, heights 0 to 5 are accepted.
        if (!(Data_主属性.判断_高度 >= data.判断_高度 && Data_主属性.判断_高度 <= data.判断_高度 + (data.判断_身高 * data.属性修正_尺寸) + 3))
            return false;

        if (data.特性_无法被子弹检测)
            return false;

        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空 || data.判断_碰撞类型 == 单位_碰撞类型.飞行 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.伏地))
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
                if (判断_目标判断(data))
                {
                    // Each qualifying contact costs one health point, so the starting health sets
                    // how many units one missile can hit.
                    Data_主属性.生命值_当前值 -= 1;
                    输出.输出_伤害(gameObject, data.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.爆炸, 伤害_属性类型.物理, 伤害_弹药类型.直线弹药, false);
                    输出.输出_状态(data.gameObject, "受伤", 0.1f);
                }
            }
        }
    }

    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        // Destruction waits for the DEATH event so the death animation can play.
        if (obj.name == "DEATH")
        {
            Destroy(gameObject);
        }
    }

}
