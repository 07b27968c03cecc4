/*
 * Keeps a unit idling and uses a cooldown, which freezing restarts, to toggle its 火焰1 slot and
 * 特性_点燃豌豆. Each frame it checks health and the cooldown, then updates scale, animation and sort
 * order.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.Rendering;
//火炬树桩
public class AI_火炬树桩ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public string 状态机_当前动画;

    public float 火焰冷却;

    void Start()
    {

        Data_主属性.状态机_状态 = "stand";

        Update();
    }
    void Update()
    {
        行动_生命值检测();

        行动_动画更新();
        行动_层更新();
    }

    void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);
        }


        if (Data_主属性.状态_冰冻 > 0)
        {
            // Freezing pins the cooldown at 10, so the countdown only begins once 状态_冰冻 drops to 0
            // or less.
            火焰冷却 = 10;
        }

        if (火焰冷却 > 0)
        {
            火焰冷却 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            Slot solt = Data_主属性.Data_Arm.armature.GetSlot("火焰1");
            solt.displayIndex = -1;
            // A non-null controller name keeps animations from changing this slot's display back
            // until the controller is reset to null below.
            solt.displayController = "null";
            Data_主属性.特性_点燃豌豆 = false;
        }
        // On the frame the countdown crosses zero, both blocks run, so the flame returns that same
        // frame.
        if (火焰冷却 <= 0)
        {
            Slot solt = Data_主属性.Data_Arm.armature.GetSlot("火焰1");
            solt.displayController = null;
            Data_主属性.特性_点燃豌豆 = true;
        }

    }

    void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(gameObject.transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);


        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int number = 0;

            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + number.ToString(), -1.0f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);

        }

        if (Data_主属性.状态机_状态 == "stand")//待机
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }

    }
}
