/*
 * Runs a static blocker with no movement or attack: every frame it swaps the 路障 slot's display to
 * show damage, destroys itself at 0 HP, and keeps its facing, animation and draw order current.
 */
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;

/// <summary>
/// 控制对象移动的AI
/// </summary>
public class AI_路障ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public string 状态机_当前动画;

    private void Start()
    {
        //移动模式
        Data_主属性.状态机_状态 = "stand";
        //开局刷新状态机
        Update();
    }

    private void Update()
    {
        行动_生命值检测();
        行动_动画更新();
        行动_层更新();
    }

    ///////////////////////////////////

    /// <summary>
    /// 生命值监控
    /// </summary>
    private void 行动_生命值检测()
    {
        if (Data_主属性.生命值_临界状态 == 0)
        {
            // Thresholds sit at 66% and 33% of the span above 生命值_临界值: with 上限值 1000 and 临界值 200
            // they are 728 and 464.
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("路障").displayIndex = 1;
                Data_主属性.生命值_临界状态 = 1;
            }
        }
        // 临界状态 makes each swap happen once and in order; a large hit can pass both thresholds in
        // one frame.
        if (Data_主属性.生命值_临界状态 == 1)
        {
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("路障").displayIndex = 2;
                Data_主属性.生命值_临界状态 = 2;
            }
        }
        //死亡监控
        if (Data_主属性.生命值_当前值 <= 0)
        {
            // The object is destroyed at once, with no death animation.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 层级更新
    /// </summary>
    private void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    /// <summary>
    /// 动画更新
    /// </summary>
    private void 行动_动画更新()
    {
        //自动换向
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        //状态刷新
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            const int layer = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + layer, -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
    }
}
