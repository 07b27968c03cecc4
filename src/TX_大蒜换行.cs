/*
 * Moves a unit with a positive 状态_大蒜 vertically to a neighbouring map cell. Start probes for a
 * 地图格子 collider 3 units above and 2 below and picks one at random as 目标Y. Update counts down
 * 状态_大蒜, takes a stunned unit out of its row, and slides it toward 目标Y. When the timer expires, it
 * sets the unit's layer to 11 and destroys this helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TX_大蒜换行 : MonoBehaviour {
    private void Start() {
        this.目标Y = base.transform.position.y;
        List<float> list = new List<float>();
        // Only the first 地图格子 collider at each probe counts, lowered by 0.8; if none is found, 目标Y
        // stays the current y.
        Collider2D[] array = Physics2D.OverlapPointAll(base.transform.position + new Vector3(0f, 3f, 0f));
        for (int i = 0; i < array.Length; i++) {
            if (array[i].tag == "地图格子") {
                list.Add(array[i].transform.position.y - 0.8f);
                break;
            }
        }
        array = Physics2D.OverlapPointAll(base.transform.position + new Vector3(0f, -2f, 0f));
        for (int j = 0; j < array.Length; j++) {
            if (array[j].tag == "地图格子") {
                list.Add(array[j].transform.position.y - 0.8f);
                break;
            }
        }
        if (list.Count > 0) {
            this.目标Y = list[UnityEngine.Random.Range(0, list.Count)];
        }
    }

    private void Update() {
        if (this.目标 == null) {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        if (this.目标.状态_大蒜 > 0f) {
            // Drains 0.4 per second of game time, so a value of 1 lasts 2.5 seconds at speed 1.
            // Vertical movement starts only at 0.3 or below.
            this.目标.状态_大蒜 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * 0.4f;
            if (this.目标.状态_大蒜 <= 0.3f) {
                if (this.目标.状态_大蒜晕眩 > 0f) {
                    // If the unit has moved away from 位置, both states are cleared, so on the next
                    // frame the else branch ends the effect.
                    if (Vector2.Distance(this.位置, this.目标.transform.position) > 0f) {
                        this.目标.状态_大蒜 = 0f;
                        this.目标.状态_大蒜晕眩 = 0f;
                    } else {
                        输出.输出_音效(this.音效_大蒜[UnityEngine.Random.Range(0, this.音效_大蒜.Count)]);
                        // Clearing 状态_大蒜晕眩 first makes the row removal run only once.
                        this.目标.状态_大蒜晕眩 = 0f;
                        Mannger_游戏管理器.GetMannger.单位集_删除(this.目标.判断_行, this.目标);
                        this.目标.判断_行 = 0;
                    }
                }
                if (this.目标.生命值_当前值 > 0f && this.目标.状态_大蒜 > 0f) {
                    if (this.目标.transform.position.y < this.目标Y) {
                        this.目标.transform.Translate(new Vector3(0f, 1f, 0f) * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Time.deltaTime * 5f);
                        // Moves at 5 units per second times game speed and snaps to 目标Y once
                        // within 4 times that frame's scaled delta.
                        if (Mathf.Abs(this.目标.transform.position.y - this.目标Y) <= Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Time.deltaTime * 4f) {
                            this.目标.transform.position = new Vector3(this.目标.transform.position.x, this.目标Y, this.目标.transform.position.z);
                        }
                    }
                    if (this.目标.transform.position.y > this.目标Y) {
                        this.目标.transform.Translate(new Vector3(0f, -1f, 0f) * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Time.deltaTime * 5f);
                        if (Mathf.Abs(this.目标.transform.position.y - this.目标Y) <= Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Time.deltaTime * 4f) {
                            this.目标.transform.position = new Vector3(this.目标.transform.position.x, this.目标Y, this.目标.transform.position.z);
                            return;
                        }
                    }
                }
            }
        } else {
            this.目标.gameObject.layer = 11;
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    public List<AudioClip> 音效_大蒜 = new List<AudioClip>();

    public float 目标Y;

    public Data_单位主属性 目标;

    public Vector2 位置;
}
