/*
 * Runs a unit that hits every valid enemy near it in its row. A repeating scan picks a target once
 * the attack cooldown is full. Each frame the unit checks health, moves the state machine from
 * "stand" to "attack", and refreshes animation and draw order. Armature frame events then land the
 * hit on "ATTACK" and return to "stand". Target, cooldown and state all live on the shared
 * Data_主属性.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class AI_大锤菇ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public List<AudioClip> 音效_攻击=new List<AudioClip>();

    public string 状态机_当前动画;

    private void Start()
    {
        Mannger_游戏管理器 单例_游戏管理器 = Mannger_游戏管理器.GetMannger;
        // The first scan starts at the manager's shared 检测_时间点. That value then advances by one
        // frame's deltaTime and wraps to 0 past 检测_时间上限, so units spawned on successive frames
        // scan at staggered times.
        InvokeRepeating("行动_目标集判断", 单例_游戏管理器.检测_时间点, 单例_游戏管理器.检测_时间间隔);
        单例_游戏管理器.检测_时间点 += Time.deltaTime;
        if (单例_游戏管理器.检测_时间点 > 单例_游戏管理器.检测_时间上限)
        {
            单例_游戏管理器.检测_时间点 = 0f;
        }
        // Starts in "sj" only by day without 特性_使用咖啡豆; otherwise in "stand", the only state from
        // which 行动_状态机 starts an attack.
        if (Mannger_游戏管理器.GetMannger.游戏属性_白天&&!Data_主属性.特性_使用咖啡豆)
        {
            Data_主属性.状态机_状态 = "sj";
        }
        else
        {
            Data_主属性.状态机_状态 = "stand";
        }
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        Update();
    }

    private void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    private void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0f)
        {
            Object.Destroy(base.gameObject);
        }
    }

    private void 行动_层更新()
    {
        // Lower y draws in front: y = 2.5 gives sortingOrder -250, and y = -1 gives 100.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100f);
    }

    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度);
        // The clip restarts only when the state differs from the last one faded in, so clearing
        // 状态机_当前动画 to "" forces a replay. Clip names are the state plus "0", e.g. "attack0".
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int layer = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + layer.ToString(), -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        // The time scale is re-randomised by 0.8–1.2 every frame. Idle states use movement speed
        // and "attack" uses attack speed.
        if (Data_主属性.状态机_状态 == "stand"||Data_主属性.状态机_状态=="sj"||Data_主属性.状态机_状态=="xl")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }

    private void 行动_状态机()
    {
        // A target that no longer passes 判断_目标判断 is dropped first, so 状态改变_攻击 below can only start
        // against a still-valid target.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }
        string 状态机_状态 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        if (!Data_主属性.特征_无法攻击&&状态机_状态=="stand")
        {
            状态改变_攻击();
        }
        // The cooldown fills by scaled deltaTime up to 攻击_间隔上限. Example: with 上限 2 and every
        // multiplier 1 it takes 2 seconds; the ATTACK event resets it near zero.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        string text;
        text = Data_主属性.状态机_状态;
        if (!(text == "stand"))
        {
            if (!(text == "attack"))
            {
                return;
            }
            if (Data_主属性.特征_无法攻击)
            {
                状态机_当前动画 = "";
                Data_主属性.状态机_状态 = "stand";
            }
        }
    }

    private void 行动_目标集判断()
    {
        // Runs on the InvokeRepeating schedule, only with a full cooldown and a row other than 0.
        // It takes the first unit that passes 判断_目标判断; when none passes, an existing target is
        // left for 行动_状态机 to clear.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限&&Data_主属性.判断_行!=0)
        {
            List<Data_单位主属性> 局部_敌方集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);            
            for (int i = 0; i < 局部_敌方集.Count; i++)
            {
                if (局部_敌方集[i] != null && 判断_目标判断(局部_敌方集[i]))
                {
                    Data_主属性.判断_当前目标 = 局部_敌方集[i];
                    break;
                }
            }
        }
    }

    private void 状态改变_攻击()
    {        
        if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack")
        {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }

    /// <summary>
    /// Tests in order: alive, other faction, detectable, collision type 地面, 低矮 or 伏地, on the facing
    /// side (equal x passes), straight-line distance within 攻击_范围 × 属性修正_尺寸, and same row. Example:
    /// 范围 2 with 尺寸 1.5 accepts targets up to 3 away.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0f))
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮&& data.判断_碰撞类型 != 单位_碰撞类型.伏地)
        {
            return false;
        }
        if(Data_主属性.判断_当前方向 > 0f)
        {
            if (data.transform.position.x < transform.position.x)
            {
                return false;
            }
        }
        else if (data.transform.position.x > transform.position.x)
        {
            return false;
        }
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }

    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0f))
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)
        {
            return false;
        }
        if (Data_主属性.判断_当前方向 > 0f)
        {
            if (data.transform.position.x < transform.position.x)
            {
                return false;
            }
        }
        else if (data.transform.position.x > transform.position.x)
        {
            return false;
        }
        // Differs from 判断_目标判断 only by 1.2 times the reach, so in the example above the landed hit
        // reaches 3.6.
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * 1.2 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        // "ATTACK" lands the hit and keeps the state. "ATTACK_END" falls through to the last line
        // and returns to "stand", and "XL_END" also returns to "stand". "DEATH" destroys the unit,
        // and other names do nothing.
        string a = obj.name;
        if (!(a == "ATTACK"))
        {
            if (!(a == "ATTACK_END"))
            {
                if (a == "XL_END")
                {
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }
                if (a == "DEATH")
                {
                    Object.Destroy(base.gameObject);
                }
                return;
            }
        }
        else
        {
            // Restarting from a random ±0.05 offsets repeated swings slightly.
            Data_主属性.攻击_间隔 = Random.Range(-0.05f, 0.05f);
            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
            List<Data_单位主属性> 局部_敌方集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < 局部_敌方集.Count; i++)
            {
                if (局部_敌方集[i] != null && 判断_目标判断_范围(局部_敌方集[i]))
                {
                    // Every enemy in reach is hit, not only the chosen target. Units with 判断_体型 at
                    // most 1 take 1.5× damage plus a 2-second 眩晕, while larger units take base
                    // damage. Example: 攻击_伤害值 100 with 修正 1 gives 150 versus 100. Every hit unit
                    // also gets a 0.1-second 受伤.
                    if (局部_敌方集[i].判断_体型 <= 1)
                    {
                        输出.输出_伤害(this.gameObject, 局部_敌方集[i].gameObject, Data_主属性.攻击_伤害值 * 1.5f * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战);
                        输出.输出_状态(局部_敌方集[i].gameObject, "眩晕", 2f);
                    }
                    else
                    {
                        输出.输出_伤害(this.gameObject, 局部_敌方集[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战);
                    }
                    输出.输出_状态(局部_敌方集[i].gameObject, "受伤", 0.1f);
                }
            }
            return;
        }
        Data_主属性.状态机_状态 = "stand";
    }
}
