/*
 * Runs a stationary unit whose body and mouth sprites show its remaining health, and which answers
 * certain hits by spawning 特效_大蒜 on the attacker. Each frame it picks a health band, removes
 * itself at zero health, and updates scale, animation and draw order.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.SceneManagement;
public class AI_大蒜ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 特效_大蒜;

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

    private void 行动_生命值检测()
    {
        // Bands split the span above 生命值_临界值: with cap 400 and 临界值 100, over 298 shows index 0,
        // over 199 up to 298 index 1, and over 100 up to 199 index 2; at or below 100 the last
        // band stays. Healing can move the display back up.
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值-Data_主属性.生命值_临界值) * 0.66f+ Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 0;
            Data_主属性.生命值_临界状态 = 0;
            Data_主属性.Data_Arm.armature.GetSlot("嘴").displayIndex = 0;
        }
        if (Data_主属性.生命值_临界状态 != 1)
        {
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f+ Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 1;
                Data_主属性.生命值_临界状态 = 1;
                Data_主属性.Data_Arm.armature.GetSlot("嘴").displayIndex = 1;
            }
        }
        if (Data_主属性.生命值_临界状态 != 2)
        {
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 2;
                Data_主属性.生命值_临界状态 = 2;
                Data_主属性.Data_Arm.armature.GetSlot("嘴").displayIndex = 2;
            }
        }
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);
        }
    }
    public string 状态机_当前动画;
    private void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * (-100));
    }
    private void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 0, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }
    private void 事件响应_伤害(object[] A)
    {
        // Index 5 holds the attacker and index 3 the damage type; only type 0 counts.
        GameObject 执行者 = (GameObject)A[5];
        int 伤害类型 = (int)A[3];
        if (伤害类型 == 0)
        {
            Data_单位主属性 G = 执行者.GetComponent<Data_单位主属性>(); if (G != null)
            {
                // Each qualifying call adds one scaled frame to the attacker's 状态_大蒜, so build-up
                // depends on how often hits arrive. Reaching 0.6 clamps it, sets 状态_大蒜晕眩 to 1 and
                // blocks further build-up while that stays above 0.
                if (G.特性_可被大蒜换行 && G.状态_大蒜晕眩 <= 0)
                {
                    G.状态_大蒜 += Time.deltaTime  * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
                    if (G.状态_大蒜 >= 0.6f)
                    {
                        G.状态_大蒜 = 0.6f; G.状态_大蒜晕眩 = 1;
                        // The effect spawns at this unit's x and the attacker's y, and receives
                        // the attacker and its position.
                        TX_大蒜换行 newGO = Instantiate(特效_大蒜, new Vector2(transform.position.x, G.transform.position.y), Quaternion.identity).GetComponent<TX_大蒜换行>();
                        newGO.目标 = G; newGO.位置 = G.transform.position;
                    }
                }
            }
        }
    }
}
