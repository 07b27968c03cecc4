/*
 * Updates a stationary unit each frame. It counts down a hit-freeze timer, shows or hides the "护盾"
 * slot from 状态_宇宙坚果BUFF, and sets the lamp slots and 特性_免疫碾压秒杀 from 宇宙能量_当前值. It also swaps the
 * "身体" display across three health bands and keeps animation and draw order current.
 */
using DragonBones;
using UnityEngine;

public class AI_宇宙坚果ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public string 状态机_当前动画;

    public float 受伤;

    private void Start()
    {
        Data_主属性.状态机_状态 = "stand";
        Update();
    }

    private void Update()
    {
        行动_生命值检测();
        行动_动画更新();
        行动_层更新();
    }

    private void 行动_生命值检测()
    {
        // 受伤 is set to 0.5 by 事件响应_伤害 and drains with game speed; while it is positive, 行动_动画更新
        // freezes the animation.
        if (受伤 > 0f)
        {
            受伤 -=Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        // Display index -1 hides the "护盾" slot, and 0 shows it.
        if (Data_主属性.状态_宇宙坚果BUFF > 0f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("护盾").displayIndex = 0;
        }
        else
        {
            Data_主属性.Data_Arm.armature.GetSlot("护盾").displayIndex = -1;
        }
        // Energy 0 lights no lamp and clears 特性_免疫碾压秒杀. Energy 1, 2, and 3 or more light one, two
        // and three lamps with it set. Negative values change nothing.
        if (Data_主属性.宇宙能量_当前值 == 0)
        {
            Data_主属性.特性_免疫碾压秒杀 = false;
            Data_主属性.Data_Arm.armature.GetSlot("灯1").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("灯3").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("灯2").displayIndex = 0;
        }
        if (Data_主属性.宇宙能量_当前值 == 1)
        {
            Data_主属性.特性_免疫碾压秒杀 = true;
            Data_主属性.Data_Arm.armature.GetSlot("灯1").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("灯3").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("灯2").displayIndex = 0;
        }
        if (Data_主属性.宇宙能量_当前值 == 2)
        {
            Data_主属性.特性_免疫碾压秒杀 = true;
            Data_主属性.Data_Arm.armature.GetSlot("灯1").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("灯3").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("灯2").displayIndex = 0;
        }
        if (Data_主属性.宇宙能量_当前值 >= 3)
        {
            Data_主属性.特性_免疫碾压秒杀 = true;
            Data_主属性.Data_Arm.armature.GetSlot("灯1").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("灯3").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("灯2").displayIndex = 1;
        }
        // Bands split the span above 生命值_临界值 at 66% and 33%. Example: 上限 4000 with 临界值 1000 gives
        // a 3000 span, so above 2980 the body uses display 0, above 1990 up to 2980 uses 1, and at
        // most 1990 uses 2. The 临界状态 checks swap the slot only on a band change, and healing moves
        // it back up.
        if (Data_主属性.生命值_临界状态!=0&&Data_主属性.生命值_当前值 >(Data_主属性.生命值_上限值-Data_主属性.生命值_临界值) *0.66f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 0;
            Data_主属性.生命值_临界状态 = 0;
        }
        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }
        if (Data_主属性.生命值_临界状态 != 2 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 2;
            Data_主属性.生命值_临界状态 = 2;
        }
        if (Data_主属性.生命值_当前值 <= 0f)
        {
            Object.Destroy(base.gameObject);
        }
    }

    private void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100f);
    }

    private void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int layer = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + layer.ToString(), -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        // This runs after the "stand" time scale is set, so a recent hit overrides it and holds
        // the animation still.
        if (受伤 > 0f)
        {
            Data_主属性.Data_Arm.animation.timeScale = 0f;
        }
    }

    private void 事件响应_伤害(object[] A)
    {
        // Only damage events whose A[3] is 0 start the half-second freeze.
        if ((int)A[3] == 0)
        {
            受伤 = 0.5f;
        }
    }
}
