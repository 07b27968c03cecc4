/*
 * Runs a melee unit with a single "attack" state on the per-frame cycle of health check, state
 * machine, armature update and draw order. While standing, a repeating poll picks the first unit
 * in its row within reach on either side, and a full attack interval then starts the attack clip.
 * The clip's "ATTACK" event damages units in reach in list order. It stops at the first wheeled
 * unit that can still move: that unit is switched to "bt", and this unit's health drops to 0 so
 * the next health check destroys it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
/* 所属类型：地面植物
说明：
纯近战范围伤害，可穿透仅前端或仅局部保护的防具
埋于地面，被轮胎单位碾过时使其爆胎并自毁
*/

public class AI_荆棘地刺ai : MonoBehaviour
{

    // 主数据

    public Data_单位主属性 Data_主属性;
    // 声明 纯“主数据”
    public string 状态机_当前动画;
    // 声明 “主数据”与副数据

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    //**********************
    private void Start()
    {   // 检测时间初始化和计算
        Data_主属性.状态机_状态 = "stand";
        Mannger_游戏管理器 mag = Mannger_游戏管理器.GetMannger;
        // The first poll is delayed by the manager's shared offset, which is then advanced so
        // later units poll at different moments.
        InvokeRepeating("行动_目标集判断", mag.检测_时间点, mag.检测_时间间隔);
        mag.检测_时间点 += Time.deltaTime;
        if (mag.检测_时间点 > mag.检测_时间上限)
        { mag.检测_时间点 = 0f; }
        Data_主属性.Data_Arm.AddEventListener("frameEvent", this.响应_事件响应);
        Update();
    }



    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    //**********************
    private void 行动_生命值检测()
    {   //生命值检测
        if (Data_主属性.生命值_当前值 <= 0f)
        {
            Destroy(gameObject);
        }
    }

    private void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100f);
    }

    private void 行动_动画更新()
    {   //动画
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 主体编号 = 0;
            string 动画名称 = 状态机_当前动画 + (主体编号).ToString();
            Data_主属性.Data_Arm.animation.FadeIn(动画名称, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }

    private void 行动_状态机()
    {   //状态机
        //判断是否失去目标
        //AI_当前方向不自动判定，由外部调控

        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }
        string 状态机_ = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        //状态类型判断
        if (Data_主属性.特征_无法攻击 == false)
        {
            if (状态机_ == "stand")
            {
                状态改变_攻击();

            }
        }
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        switch (状态机_)
        {
            case "stand":

                break;
            case "attack":
                if (Data_主属性.特征_无法攻击 == true)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "death":
                break;
        }
    }

    /// <summary>
    /// Polling happens only in "stand", so the target stays fixed while an attack clip plays,
    /// though 行动_状态机 can still clear it.
    /// </summary>
    private void 行动_目标集判断()
    {   //目标集判断
        //只有stand有目标集
        if (Data_主属性.状态机_状态 == "stand")
        {
            if (Data_主属性.判断_行 != 0)
            {
                List<Data_单位主属性> 单位集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                // The first match in list order becomes the target; nearer units later in the list
                // are not preferred.
                for (int 单位序列 = 0; 单位序列 < 单位集.Count; 单位序列++)
                {
                if (单位集[单位序列] != null)
                {
                    // 逐个进行目标判断

                    if (判断_目标判断(单位集[单位序列]))
                    {
                        Data_主属性.判断_当前目标 = 单位集[单位序列];
                        break;
                    }
                }
                }
            }
        }
    }

    void 状态改变_攻击()
    {   //状态机 - 攻击

        if (Data_主属性.判断_当前目标 != null)
        {
            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
            {
                if (Data_主属性.状态机_状态 != "attack")
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "attack";
                }
            }
        }
    }

    /// <summary>
    /// There is no facing test, so units on either side count. Only ground and low collision types
    /// qualify, and reach is measured after subtracting the unit's thickness. Example: 攻击_范围 1 and
    /// size 1 accept a unit 0.3 thick at 1.3 away.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {   //目标判断
        // 依次排除
        if (data.生命值_当前值 <= 0) { return false; }
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }
        if (data.特性_无法被单位检测) { return false; }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮) { return false; }
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸) { return false; }
        if (data.判断_行 != Data_主属性.判断_行) { return false; }
        return true; 
    }

    private void 响应_事件响应(string type, EventObject obj)
    {   //事件响应器
        //这是状态改变的核心
        //************************
        switch (obj.name)
        {
            case "ATTACK":
                // The interval restarts at exactly 0, so the next attack waits the full cap.
                Data_主属性.攻击_间隔 = 0f;
                List<Data_单位主属性> 单位集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                for (int 序列 = 0; 序列 < 单位集.Count; 序列++)
                {
                    if (单位集[序列] != null)
                    {
                        // 逐个进行目标判断

                        if (判断_目标判断(单位集[序列]))
                        {
                            bool 穿透 = false;
                            // Units with front-only or partial protection get 穿透 true.
                            if (单位集[序列].防具_特性_仅前端保护 || 单位集[序列].防具_特性_仅局部保护)
                            {
                                穿透 = true;
                            }
                            输出.输出_伤害(gameObject, 单位集[序列].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值,
                                    伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, 穿透);
                            输出.输出_状态(单位集[序列].gameObject, "受伤", 0.1f);
                            // A wheeled unit that can still move is set to "bt" after taking its
                            // damage. This unit's health is then set to 0 and the loop stops, so
                            // units later in the list are not hit.
                            if(单位集[序列].判断_轮胎 && !单位集[序列].状态_无法移动)
                            {
                                单位集[序列].状态机_状态 = "bt";
                                Data_主属性.生命值_当前值 = 0f;
                                break;
                            }
                        }
                    }
                }
                // The sound plays after the loop, including when a wheeled unit ended it early.
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                break;
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// The array is unpacked positionally as float, int, int, int, bool, GameObject. Each cast
    /// needs that exact boxed type in that slot or throws InvalidCastException, and slot 5 must be
    /// a GameObject.
    /// </summary>
    private void 事件响应_伤害(object [] A)
    {   //对象事件响应器，该方法响应=>单位被伤害事件
        //注意：返回该事件只能包含：主数据，所以传参顺序必须按照：
        //float, int, int ,int，bool ,gameobject
        float A_1 = (float)A[0];
        int A_2 = (int)A[1];
        int A_3 =(int)A[2];
        int A_4 = (int)A[3];
        bool A_5 = (bool)A[4];
        // Only the GameObject slot is used, and it follows the same wheel rule as the "ATTACK"
        // event.
        Data_单位主属性 A_6 = ((GameObject)A[5]).GetComponent<Data_单位主属性>();
        if (A_6 != null)
        {
            if (A_6.判断_轮胎 && !A_6.状态_无法移动)
            {
                A_6.状态机_状态 = "bt";
                Data_主属性.生命值_当前值 = 0f;
            }
        }
    }
}
