/*
 * Waits idle until a unit of another faction enters its trigger, then sets that unit's hit points
 * to zero and travels along x in the direction of its localScale.x. Each such contact drops the
 * speed to 1, after which it eases back toward 6. It is destroyed with a sound and effect as soon
 * as its position overlaps a collider tagged 水路.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Wj_割草机 : MonoBehaviour {
    private void Start() {
        this.Data_Arm.animation.Play("stand0", -1);
    }

    private void Update() {
        this.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(base.transform.position.y * -100f) + 100;
        if (this.启动) {
            // The Lerp factor is the game-scaled delta times 6. At 60 fps and speed 1 it is 0.1,
            // so a speed of 1 becomes 1.5 on the next frame.
            this.速度 = Mathf.Lerp(this.速度, 6f, Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * 6f);
            base.transform.Translate(new Vector3(base.transform.localScale.x, 0f, 0f) * this.速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
        }
        foreach (Collider2D collider2D in Physics2D.OverlapPointAll(base.transform.position + new Vector3(0f, 0f, 0f))) {
            if (collider2D.tag == "水路") {
                List<AudioClip> 音效_水花 = Mannger_游戏管理器.GetMannger.音效_水花;
                if (音效_水花.Count > 0) {
                    输出.输出_音效(音效_水花[UnityEngine.Random.Range(0, 音效_水花.Count)]);
                }
                if (Mannger_游戏管理器.GetMannger.特效_水花 != null) {
                    UnityEngine.Object.Instantiate<GameObject>(Mannger_游戏管理器.GetMannger.特效_水花, base.transform.position + new Vector3(0f, -0.25f, 0f), Quaternion.identity).transform.localScale = new Vector2(0.6f, 0.6f);
                }
                UnityEngine.Object.Destroy(base.gameObject);
                return;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        Data_单位主属性 component = collision.GetComponent<Data_单位主属性>();
        // Acts only on other-faction units whose hit points exceed 生命值_临界值, that have 判断_移动型单位 set
        // and that are not 判断_Boss.
        if (component != null && component.判断_阵营 != this.阵营 && component.生命值_当前值 > component.生命值_临界值 && component.判断_移动型单位 && !component.判断_Boss) {
            component.生命值_当前值 = 0f;
            this.速度 = 1f;
            // The walk animation and attack sound fire on the first contact only.
            if (!this.启动) {
                this.启动 = true;
                this.Data_Arm.animation.Play("walk0", -1);
                输出.输出_音效(this.音效_攻击[UnityEngine.Random.Range(0, this.音效_攻击.Count)]);
            }
        }
    }

    public DragonBones.UnityArmatureComponent Data_Arm;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    public int 阵营 = 1;

    public bool 启动;

    public float 速度 = 6f;
}
