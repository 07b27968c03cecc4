/*
 * Runs a stationary melee unit with the same Update order: health check, state machine, animation,
 * draw order. It starts in "redy" unless 无尽创建 is set, and the "REDY_END" frame event moves it to
 * "stand". A repeating scan looks only in its own row and runs whether or not the cooldown is
 * full. 判断_目标判断 lets a new candidate replace the held target only when it is strictly closer, so
 * the held target converges on the nearest unit in front. The "ATTACK" event strikes just that one
 * target.
 */
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_急救萝卜ai : MonoBehaviour {

    public Data_单位主属性 Data_主属性;


    public List<AudioClip> 音效_落地 = new List<AudioClip>();

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    public string 状态机_当前动画;

    private void Start() {

        Mannger_游戏管理器 r = Mannger_游戏管理器.GetMannger;

        // Staggers first scan times across instances: each Start advances the shared 检测_时间点 by one
        // frame and wraps it at 检测_时间上限.
        InvokeRepeating("行动_目标集判断", r.检测_时间点, r.检测_时间间隔);
        r.检测_时间点 += Time.deltaTime;
        if (r.检测_时间点 > r.检测_时间上限) {
            r.检测_时间点 = 0;
        }



        // Units created with 无尽创建 skip the "redy" entry clip.
        if(Data_主属性.无尽创建) {
            Data_主属性.状态机_状态 = "stand";
        }else Data_主属性.状态机_状态 = "redy";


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

        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100f);

    }

    private void 行动_动画更新() {

        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画) {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int p = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + p.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "redy" ) {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }

        if (Data_主属性.状态机_状态 == "attack") {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }

    private void 行动_状态机() {

        if (Data_主属性.判断_当前目标 != null) {
            if (!判断_目标判断(Data_主属性.判断_当前目标)) {
                Data_主属性.判断_当前目标 = null;
            }
        }


        string 上一个状态 = Data_主属性.状态机_状态;

        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        if (!Data_主属性.特征_无法攻击) {
            if (上一个状态 == "stand") {
                状态改变_攻击();
            }
        }



        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限) {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }


        switch (Data_主属性.状态机_状态) {


            case "stand":
                if (Data_主属性.判断_当前目标 != null) {
                    if (判断_目标判断(Data_主属性.判断_当前目标)) {

                    } else Data_主属性.判断_当前目标 = null;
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
       

        // Because scanning ignores the cooldown, the held target keeps being refined toward the
        // closest unit while the attack recharges; a 判断_行 of 0 disables scanning.
        if(Data_主属性.判断_行 != 0) {

            List<Data_单位主属性> 目标集 = new List<Data_单位主属性>();

            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null) {
                目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
            }



            if (目标集.Count > 0) {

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
    }

    private void 状态改变_攻击() {
        if (Data_主属性.判断_当前目标 != null) {
            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限) {
                if (Data_主属性.状态机_状态 != "attack") {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "attack";

                }
            }
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data) {

        // Units at or below their 生命值_临界值, rather than 0, are ignored.
        if (data.生命值_当前值 <= data.生命值_临界值) {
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


        // When 判断_当前方向 is positive, units behind by more than their 判断_厚度 are rejected; for
        // example, self at x = 2 and a target at 1.6 with 厚度 0.5 passes because 1.6 ≥ 1.5. A
        // direction of 0 or less mirrors this check.
        if (Data_主属性.判断_当前方向 > 0) {
            if(data.transform.position.x < (transform.position.x - data.判断_厚度)){
                return false;
            }
        }else {
            if (data.transform.position.x > (transform.position.x + data.判断_厚度)) {
                return false;
            }
        }

       

        // Reach uses straight-line distance minus the target's 判断_厚度.
        if (Vector2.Distance(transform.position,data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 ) {
            return false;
        }
        


        if (data.判断_行 != Data_主属性.判断_行) {
            return false;
        }


        // A candidate other than the held target must be strictly closer by edge distance. If the
        // held target is at 3.4 − 0.4 = 3.0 and the candidate at 3.0 − 0.2 = 2.8, the candidate
        // wins; a tie keeps the held target.
        if (Data_主属性.判断_当前目标 != null) {
            if (data !=  Data_主属性.判断_当前目标) {
                if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度) {

                    return false;
                }
            }
        }

        return true;
    }

    private void 响应_事件响应(string type, EventObject obj) {
        switch (obj.name) {
            case "ATTACK":

                // The cooldown restarts at exactly 0, and the sound plays even when no target is
                // held.
                Data_主属性.攻击_间隔 = 0;

                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                if (Data_主属性.判断_当前目标 != null) {
                   
                    // This is a single hit on whichever target is held when the frame event fires,
                    // with no penetration flag.
                    输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.能量, 伤害_弹药类型.常规近战,false);
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                }



                break;

            // The "redy" clip's events play a landing sound and then hand control to "stand".
            case "REDY":
                输出.输出_音效(音效_落地[UnityEngine.Random.Range(0, 音效_落地.Count)]);
                break;

            case "REDY_END":
                Data_主属性.状态机_状态 = "stand";
                break;

            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";
                break;


        }
    }






}
