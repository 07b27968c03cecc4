using DragonBones;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_沉默苹果ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    // Use this for initialization
    void Start()
    {
        Data_主属性.状态机_状态 = "stand";
        Update();
    }
    // Update is called once per frame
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
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 动画循环 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 动画循环, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度
                * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }
    public bool 被吃掉;
    void 事件响应_伤害(object[] A)
    {
        GameObject 攻击 = (GameObject)A[5];
        if (!被吃掉)
        {
            if ((int)A[3] == 0)
            {
                if (Data_主属性.生命值_当前值 <= 0)
                {
                    Data_单位主属性 攻击单位 = 攻击.GetComponent<Data_单位主属性>();
                    if (攻击单位 != null&& !攻击单位.特性_免疫食物中毒)
                    {
                        攻击单位.状态_沉默苹果沉默 = 1;
                        被吃掉 = true;
                        Destroy(gameObject);
                    }
                }
            }
        }
    }
    public string 状态机_当前动画;
}
