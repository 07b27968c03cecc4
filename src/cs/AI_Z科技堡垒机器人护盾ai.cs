/*
 * Runs the shield unit the robot spawns. Once health falls to halfway between the critical value
 * and max, it swaps the shield sprite, and it destroys itself at zero health. It loops its single
 * "hd0" animation at normal speed and sorts 1000 above units at the same height, so it always
 * draws over them. Its position, facing, size and faction are written each frame by the robot's
 * script.
 */
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;

public class AI_Z科技堡垒机器人护盾ai : MonoBehaviour {
    public Data_单位主属性 Data_主属性;

    public string 状态机_当前动画; //状态机状态值

    private void Start() {
        Data_主属性.状态机_状态 = "hd"; //状态机初始化待机

        Update();

    }

    private void Update() {
        行动_生命值检测();
        行动_动画更新();
        行动_层更新();
    }

    //---------------------------------------------------

    private void 行动_生命值检测() {
        // With max 100 and critical 20 the sprite changes once health is at or below 60; it
        // happens only once because the stage must still be 0.
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值) {
            Data_主属性.Data_Arm.armature.GetSlot("护盾").displayIndex = 1;  //血量一半1
            Data_主属性.生命值_临界状态 = 1; //头血状态改变
        }

        if (Data_主属性.生命值_当前值 <= 0) {

            Destroy(gameObject);
            //---------------------护盾死后不运作的部分
        }
    }
     
    //---------------------------------------------------

    //---------------------------------------------------
    private void 行动_层更新() {
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 1000;
    }
    private void 行动_动画更新() { //播放动画
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        //翻转转向

        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        //高度变换

        if (Data_主属性.状态机_状态 != 状态机_当前动画) { //当且仅当 状态改变,播放新状态动画

            状态机_当前动画 = Data_主属性.状态机_状态; //刷新状态机状态
            int pek = 0;//临时的状态机参数
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + pek.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup); //进行动画刷新

        };

        if (Data_主属性.状态机_状态 == "hd") {
            //---------------------------------------------------
            //速率控制
            Data_主属性.Data_Arm.animation.timeScale = 1;
        }
    }
}
