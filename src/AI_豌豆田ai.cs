/*
 * Runs a stationary support unit that does not shoot. Each frame it checks health, steps the state
 * machine and syncs the armature's scale, animation, speed and sorting order. Moving from "stand"
 * to "attack" needs a target and a full cooldown in Data_主属性. When the armature fires its "ATTACK"
 * frame event, the unit scans its own row for same-side pea units in horizontal range and gives
 * each of them a named status. Its 判断_厚度 value is then 0 if any ally matched and 0.25 if none did.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI_豌豆田ai : MonoBehaviour {
    //基础属性
    public Data_单位主属性 Data_主属性;
    //动画状态机
    public string 状态机_当前动画;

    void Start() {
        Mannger_游戏管理器 manngerClone = Mannger_游戏管理器.GetMannger;
        InvokeRepeating("行动_目标集判断" , manngerClone.检测_时间点 , manngerClone.检测_时间间隔);
        manngerClone.检测_时间点 += Time.deltaTime;
        if (manngerClone.检测_时间点 > manngerClone.检测_时间上限) {
            manngerClone.检测_时间点 = 0;
        }

        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent" , 响应_事件响应);

        Update();
    }
    void Update() {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    void 行动_生命值检测() {
        if (Data_主属性.生命值_当前值 <= 0) {
            Destroy(gameObject);
        }
    }
    void 行动_层更新() {
        // The +10 draws this unit in front of other units at the same y.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100) + 10;
    }
    void 行动_动画更新() {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸 , Data_主属性.属性修正_尺寸 , Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0 , Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画) {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 参量_动画增 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 参量_动画增.ToString() , -1 , -1 , 0 , null , DragonBones.AnimationFadeOutMode.SameLayerAndGroup);
        }

        if (Data_主属性.状态机_状态 == "stand") {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f , 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack") {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f , 1.2f);
        }

    }
    void 行动_状态机() {
        // The state is read before 状态改变_攻击 may change it, so the switch below sees the state from
        // the start of the frame.
        string 参量_状态副本 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        if (Data_主属性.特征_无法攻击 == false && 参量_状态副本 == "stand") {
            状态改变_攻击();
        }

        switch (参量_状态副本) {
            case "stand":
                break;
            case "attack":
                break;
            case "death":
                break;
            default:
                break;
        }


    }
    void 状态改变_攻击() {
        if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack") {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }
    bool 判断_目标判断_范围(Data_单位主属性 data) {
        // Comparing with Data_主属性 keeps the unit from affecting itself.
        if (data.生命值_当前值 <= 0 || data == Data_主属性) {
            return false;
        }
        if (Data_主属性.判断_阵营 != data.判断_阵营 ) {
            return false;
        }
        // Only units marked as peas on the same side qualify.
        if(data.种族_豌豆 == false) {
            return false;
        }
        if (data.特性_无法被单位检测 || data.特性_非实体单位) {
            return false;
        }
        // Only horizontal distance counts, in both directions, so allies behind the unit qualify
        // as well, unlike the shooters' forward-only check.
        if (Mathf.Abs( this.transform.position.x - data.transform.position.x ) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸) {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行) {
            return false;
        }

        return true;
    }

    void 响应_事件响应(string type , DragonBones.EventObject obj) {
        switch (obj.name) {
            case "ATTACK":
                // The 0.25 default stays only if the loop below finds no match.
                Data_主属性.判断_厚度 = 0.25f;
                List<Data_单位主属性> 参量_作用目标集 = new List<Data_单位主属性>();
                // The row's list is copied into a new list, and a null result leaves the list
                // empty so the loop does nothing.
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null) {
                    参量_作用目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }

                for (int i = 0; i < 参量_作用目标集.Count; i++) {
                    if (参量_作用目标集[i] != null && 判断_目标判断_范围(参量_作用目标集[i]) == true) {
                        // Any single match sets the value to 0, however many allies follow.
                        Data_主属性.判断_厚度 = 0f;
                        // Every matching ally gets the status, passing 3f where the godfather's
                        // Buff passes 1.
                        输出.输出_状态(参量_作用目标集[i].gameObject, "豌豆田BUFF" , 3f);
                    }
                }
                break;
        }
    }
}
