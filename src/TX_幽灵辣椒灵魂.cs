/*
 * Moves toward 目标, aiming from a point 0.5 below itself at the target's position raised by its
 * 判断_高度. Speed starts at 4 and grows by 15 per second of game time, up to 20. Within 0.25 of the
 * aim point it plays a sound, spawns 物体_特效, adds 强度 to the target's 灵魂 (capped at 10) and destroys
 * itself. It also destroys itself if the target is gone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TX_幽灵辣椒灵魂 : MonoBehaviour {
    private void Start() {
    }

    public void Update() {
        if (this.目标 == null) {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        this.speed += 15f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        if (this.speed > 20f) {
            this.speed = 20f;
        }
        base.transform.Translate((this.目标.transform.position + new Vector3(0f, this.目标.Data_主属性.判断_高度) - (base.transform.position + new Vector3(0f, -0.5f))).normalized * this.speed * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
        if (Vector2.Distance(base.transform.position + new Vector3(0f, -0.5f), this.目标.transform.position + new Vector3(0f, this.目标.Data_主属性.判断_高度)) < 0.25f) {
            输出.输出_音效(this.音效_灵魂[UnityEngine.Random.Range(0, this.音效_灵魂.Count)]);
            UnityEngine.Object.Instantiate<GameObject>(this.物体_特效, this.目标.transform.position + new Vector3(0f, this.目标.Data_主属性.判断_高度 + 0.5f, 0f), Quaternion.identity);
            this.目标.灵魂 += this.强度;
            if (this.目标.灵魂 > 10f) {
                this.目标.灵魂 = 10f;
            }
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    public List<AudioClip> 音效_灵魂 = new List<AudioClip>();

    public AI_幽灵辣椒ai 目标;

    public GameObject 物体_特效;

    public float 强度;

    public float speed = 4f;
}
