/*
 * Drives a projectile that moves each physics step while its hit points last and stretches its box
 * collider over the ground covered since the previous step. 生命值_当前值 works as a hit budget that
 * drops by one for each qualifying contact. At zero, movement and damage stop, dzd_death plays
 * once, and the animation's DEATH frame event destroys the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BAI_魔法玫瑰大子弹ai : MonoBehaviour {
    private void Start() {
        this.Data_主属性.Data_Arm.animation.Play("dzd_stand", -1);
        // One manual step sets height, draw order and collider before the first physics tick.
        this.FixedUpdate();
        this.Data_主属性.Data_Arm.AddEventListener("frameEvent", new DragonBones.ListenerDelegate<DragonBones.EventObject>(this.响应_事件响应));
    }

    private void FixedUpdate() {
        this.Data_主属性.Data_Arm.transform.localPosition = new Vector2(0f, this.Data_主属性.判断_高度);
        // Lower y draws in front: y = 2 gives -100 and y = -1 gives 200.
        this.Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(base.transform.position.y * -100f) + 100;
        if (this.Data_主属性.生命值_当前值 > 0f) {
            base.transform.Translate(this.Data_主属性.移动_方向 * this.Data_主属性.移动_移动速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
        }
        // The box grows by the x distance moved and shifts half of it toward smaller x. Moving
        // from 3.0 to 3.4 gives a width of 0.4 plus thickness and an offset of -0.2.
        float d = Mathf.Abs(base.transform.position.x - this.Data_主属性.碰撞_碰撞箱上位置);
        this.Data_主属性.Data_Col.size = new Vector2(d + this.Data_主属性.碰撞_碰撞箱厚度, this.Data_主属性.Data_Col.size.y);
        this.Data_主属性.Data_Col.offset = new Vector2(-d / 2f, this.Data_主属性.Data_Col.offset.y);
        this.Data_主属性.碰撞_碰撞箱上位置 = base.transform.position.x;
        // 命中 keeps the death animation from restarting every step.
        if (this.Data_主属性.生命值_当前值 <= 0f && !this.命中) {
            this.命中 = true;
            this.Data_主属性.Data_Arm.animation.Play("dzd_death", -1);
            this.Data_主属性.Data_Arm.animation.timeScale = 1f;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (this.Data_主属性.生命值_当前值 > 0f) {
            Data_单位主属性 component = collision.GetComponent<Data_单位主属性>();
            if (component != null && this.判断_目标判断(component)) {
                this.Data_主属性.生命值_当前值 -= 1f;
                输出.输出_伤害(base.gameObject, component.gameObject, this.Data_主属性.攻击_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.魔法, 伤害_弹药类型.直线弹药, false);
                输出.输出_状态(component.gameObject, "受伤", 0.1f);
                输出.输出_音效(this.音效_攻击[UnityEngine.Random.Range(0, this.音效_攻击.Count)]);
            }
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data) {
        // Accepts only living units of another faction that are not flagged 特性_无法被子弹检测 and whose
        // collision type is 地面 or 低空.
        return data.生命值_当前值 > 0f && this.Data_主属性.判断_阵营 != data.判断_阵营 && !data.特性_无法被子弹检测 && (data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低空);
    }

    private void 响应_事件响应(string type, DragonBones.EventObject obj) {
        if (obj.name == "DEATH") {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    public Data_子弹主属性 Data_主属性;

    public bool 命中;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
}
