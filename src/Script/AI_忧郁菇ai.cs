/*
 * Runs a stationary attacker as a per-frame state machine over the shared Data_单位主属性 record:
 * Update checks health, chooses the state, then syncs animation and draw order. A repeating timer
 * scans the unit's own row and both neighbouring rows once the attack cooldown is full, and the
 * state machine moves from "stand" to "attack" when a target is held. Damage is dealt only when
 * the armature fires its "ATTACK" frame event, which hits every valid unit in those three rows
 * rather than just the held target.
 */
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_忧郁菇ai : MonoBehaviour {

    public Data_单位主属性 Data_主属性;

    public GameObject 物体_子弹;

    public List<AudioClip> 音效_发射 = new List<AudioClip>();

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    public string 状态机_当前动画;

    private void Start() {

        Mannger_游戏管理器 r = Mannger_游戏管理器.GetMannger;

        // Each instance starts its scan at the manager's current 检测_时间点 and then pushes that point
        // forward by one frame, wrapping to 0 past 检测_时间上限, so units created one after another
        // scan on staggered frames.
        InvokeRepeating("行动_目标集判断", r.检测_时间点, r.检测_时间间隔);
        r.检测_时间点 += Time.deltaTime;
        if (r.检测_时间点 > r.检测_时间上限) {
            r.检测_时间点 = 0;
        }




        // In "sj" the state machine never starts an attack, because attacks begin only from
        // "stand"; within this class only a frame event such as "XL_END" moves it to "stand".
        if (Mannger_游戏管理器.GetMannger.游戏属性_白天 && !Data_主属性.特性_使用咖啡豆) {
            Data_主属性.状态机_状态 = "sj";
        } else {
            Data_主属性.状态机_状态 = "stand";
        }


        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        Update();
    }

    private void Update() {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    private void 行动_生命值检测() {


        if (Data_主属性.生命值_当前值 <= 0) {
            Destroy(gameObject);
        }
    }

    private void 行动_层更新() {

        // Lower units draw in front: y = 1.5 gives order -150 and y = 2 gives -200.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100f);

    }

    private void 行动_动画更新() {

        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0,Data_主属性.判断_高度);

        // A new clip starts only when the state changes or 状态机_当前动画 has been cleared to ""; its
        // name is the state plus "0", e.g. "attack0".
        if (Data_主属性.状态机_状态 != 状态机_当前动画) {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int p = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + p.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        // The 0.8–1.2 factor is re-rolled every frame, so playback speed jitters around the
        // product of the modifiers.
        if(Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "sj" || Data_主属性.状态机_状态 == "xl") {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }

        if (Data_主属性.状态机_状态 == "attack") {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }

    private void 行动_状态机() {

        if(Data_主属性.判断_当前目标 != null) {
            if (!判断_目标判断(Data_主属性.判断_当前目标)) {
                Data_主属性.判断_当前目标 = null;
            }
        }


        string 上一个状态 = Data_主属性.状态机_状态;

        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        if (!Data_主属性.特征_无法攻击) {
            if(上一个状态 == "stand") {
                状态改变_攻击();
            }
        }



        // Cooldown grows with scaled time up to 攻击_间隔上限; with a cap of 1.5 and every modifier at 1
        // it refills in 1.5 seconds, and both scanning and attacking wait on it.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限) {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }


        switch (Data_主属性.状态机_状态) {


            case "stand":
                if (Data_主属性.判断_当前目标 != null) {
                    if (判断_目标判断(Data_主属性.判断_当前目标)) {
                        
                    }else Data_主属性.判断_当前目标 = null;
                }
                break;


            case "attack":

                if (Data_主属性.特征_无法攻击) {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }
                break;


            case "death":

                break;
        }
    }

    private void 行动_目标集判断() {

        // A null row list is skipped, and the first unit that passes 判断_目标判断, in the order own
        // row, row +1, row -1, becomes 判断_当前目标.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 0) {

            List<Data_单位主属性> 目标集 = new List<Data_单位主属性>();

            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null) {
                目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
            }

            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null) {
                目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
            }


            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null) {
                目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
            }

            for (int i = 0; i < 目标集.Count; i++) {
                if (目标集[i] != null) {
                    if (判断_目标判断(目标集[i])) {

                        Data_主属性.判断_当前目标 = 目标集[i];

                        break;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Clearing 状态机_当前动画 makes 行动_动画更新 play the attack clip from its start.
    /// </summary>
    private void 状态改变_攻击() {
        if(Data_主属性.判断_当前目标 != null) {
            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限) {
                if (Data_主属性.状态机_状态 != "attack") {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "attack";

                }
            }
        }
    }

    /// <summary>
    /// Horizontal reach example: self at x = 0, target at x = 5 with 判断_厚度 0.5, 攻击_范围 4 and 属性修正_尺寸
    /// 1 gives 5 − 0.5 = 4.5 &gt; 4, so the target is rejected; a row difference of 2 or more is
    /// rejected too.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data) {

        if (data.生命值_当前值 <= 0) {
            return false;
        }

        if (Data_主属性.判断_阵营 == data.判断_阵营) {
            return false;

        }


        if (data.特性_无法被单位检测) {
            return false;
        }

        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) {
            return false;
        }


        if(Mathf.Abs( transform.position.x - data.transform.position.x ) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 ) {
            return false;
        }

        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1) {
            return false;
        }

        return true;
    }

    private void 响应_事件响应(string type, EventObject obj) {
        switch (obj.name) {
            case "ATTACK":

                // Restarting the cooldown at a value in −0.05..0.05 spreads later attacks slightly
                // apart in time.
                Data_主属性.攻击_间隔 = Random.Range(-0.05f, 0.05f);

                List<Data_单位主属性> 目标集 = new List<Data_单位主属性>();

                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null) {
                    目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }

                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null) {
                    目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                }


                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null) {
                    目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                }


                // Every qualifying unit in the three rows is hit, and an attack sound plays once
                // per unit hit.
                for (int i = 0; i < 目标集.Count; i++) {
                    if (目标集[i] != null) {
                        if (判断_目标判断(目标集[i])) {

                            bool 穿透效果 = false;
                            // Units whose armour covers only the front or only part of them take
                            // separate armour damage, and the main hit is then sent with 穿透效果 set.
                            if (目标集[i].防具_特性_仅前端保护 || 目标集[i].防具_特性_仅局部保护 ) {
                                穿透效果 = true;
                                输出.输出_防具伤害(gameObject, 目标集[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.毒液, 伤害_弹药类型.直线弹药);
                            }

                            输出.输出_伤害(gameObject, 目标集[i].gameObject , Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.毒液,伤害_弹药类型.直线弹药, 穿透效果);
                            输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0,音效_攻击.Count)]);
                            输出.输出_状态(目标集[i].gameObject, "受伤", 0.1f);
                        }
                    }
                }



                break;

            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";
                break;

            case "XL_END":
                Data_主属性.状态机_状态 = "stand";
                break;

            case "DEATH":
                Destroy(gameObject);
                break;

        }
    }
}
