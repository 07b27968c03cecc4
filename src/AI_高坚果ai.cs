/*
 * Runs a passive unit with no targeting or attacks. Each frame it counts down a hit-freeze timer,
 * swaps body sprites by health band, destroys itself at zero health, plays its stand animation and
 * sets its draw order. 事件响应_伤害 receives damage details and, for cutting hits, starts a half-second
 * freeze during which the animation time scale is held at 0.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class AI_高坚果ai : MonoBehaviour
{
    #region 初始化

    public Data_单位主属性 Data_主属性;//此角色的主属性

    public string 状态机_当前动画;

    /// <summary>
    /// Seconds of animation freeze left, counted down by game-speed-scaled time.
    /// </summary>
    public float 受伤;
    void Start()
    {
        Data_主属性.状态机_状态 = "stand";

        Update();
    }



    #endregion

    #region 轮询

    void Update()
    {
        行动_生命值检测();
        行动_动画更新();
        行动_层更新();
    }
    #endregion

    #region 行动
    void 行动_生命值检测()
    {
        if (受伤 > 0)
        {
            受伤 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        
        //生命值判定
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体1").displayIndex = 0;
            Data_主属性.生命值_临界状态 = 0;
        }
        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体1").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }
        // The lowest band also swaps the mouth and eye displays; the eye's displayController is
        // set to the string "null", not to null.
        if (Data_主属性.生命值_临界状态 != 2 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体1").displayIndex = 2;
            Data_主属性.Data_Arm.armature.GetSlot("嘴").displayIndex = 1;
            Slot temp = Data_主属性.Data_Arm.armature.GetSlot("眼睛");
            temp.displayIndex = 2;
            temp.displayController = "null";
            Data_主属性.生命值_临界状态 = 2;
        }

        //死亡判定
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(this.gameObject);
        }
    }
    void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
        
    }
    void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        //动画状态更新
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int k = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + k, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        // This comes after the stand speed is set, so the freeze overrides it.
        if (受伤 > 0)
        {
            Data_主属性.Data_Arm.animation.timeScale = 0;
        }
        
    }
    #endregion

    void 事件响应_伤害(object[] A)
    {
        // The fourth argument is read as the attack type; each 切割 hit resets the freeze to 0.5
        // rather than adding to it.
        if ((伤害_攻击类型) A[3] == 伤害_攻击类型.切割)
        {
            受伤 = 0.5f;
        }


    }
}
