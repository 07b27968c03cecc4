using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_毒爆菇ai : MonoBehaviour
{
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public Data_单位主属性 Data_主属性;
    public GameObject 物体_BUFF;
    // Use this for initialization
    void Start()
    {

        
        if (Mannger_游戏管理器.GetMannger.游戏属性_白天&&!Data_主属性.特性_使用咖啡豆)
        {
            Data_主属性.状态机_状态 = "sj";
        }
        else
        {
            Data_主属性.状态机_状态 = "attack";
        }
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        Update();
    }
    // Update is called once per frame
    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0 )
        {
            if (Data_主属性.状态机_状态 == "sj")
            {
                Destroy(gameObject);
            }
            else
            {
                Data_主属性.状态机_状态 = "death";
            }
        }
    }
    void 行动_层更新()
    {
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100)+1000;
        }
        else
        {
            Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
        }
    }
    void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 动画循环 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 动画循环, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "sj" || Data_主属性.状态机_状态 == "xl")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度
                * UnityEngine.Random.Range(0.8f, 1.2f);

        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度
                * UnityEngine.Random.Range(0.8f, 1.2f);

        }
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度  * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度
                * UnityEngine.Random.Range(1.3f, 1.4f);

        }
    }
    void 行动_状态机()
    {
    
        string 当前状态 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        switch (当前状态)
        {
            case "stand":
                break;
            case "attack":
                break;
            case "death":

                break;
        }
    }

    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;
        if (data.特性_无法被单位检测) return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空&& data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.伏地) return false;

        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        return true;
    }
    public string 状态机_当前动画;
    void 响应_事件响应(string type, EventObject obj)
    {

        switch (obj.name)
        {
            case "ATTACK":
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                List<Data_单位主属性> 目标集_Ds = new List<Data_单位主属性>();
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    目标集_Ds.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                {
                    目标集_Ds.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                {
                    目标集_Ds.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                }
                for (int i = 0; i < 目标集_Ds.Count; i++)
                {
                    if (目标集_Ds[i] != null
                        && 判断_目标判断(目标集_Ds[i]))
                    {

                        输出.输出_伤害(gameObject, 目标集_Ds[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.毒液, 伤害_弹药类型.范围伤害, true);
                        输出.输出_状态(目标集_Ds[i].gameObject, "受伤",0.1f);

                        if (目标集_Ds[i].判断_生物 && !目标集_Ds[i].特性_免疫负面效果)
                        {
                            if (目标集_Ds[i].状态_毒爆菇BUFF <= 0)
                            {
                                TX_毒爆菇Buff td = Instantiate(物体_BUFF).GetComponent<TX_毒爆菇Buff>();
                                td.Data_主属性 = 目标集_Ds[i];
                                td.高度 = 目标集_Ds[i].判断_身高 * 目标集_Ds[i].属性修正_尺寸;
                            }
                            输出.输出_状态(目标集_Ds[i].gameObject, "毒爆菇BUFF", 8);
                        }
                    }
                }
                Data_主属性.状态机_状态 = "death";
                break;
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "death";
                break;
            case "XL_END":
                Data_主属性.状态机_状态 = "attack";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
}
