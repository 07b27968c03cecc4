/*
 * Drives one shooting unit: a repeating scan picks the first valid enemy ahead in its row, and
 * whenever the unit stands with a target, the state machine switches to "attack". Each ATTACK
 * frame event of that animation spawns a bullet carrying the unit's faction, damage and row.
 * ATTACK_END returns to "stand", so the cycle repeats while a target remains. Health, facing,
 * animation and draw order are updated each frame in the same way as AI_无赖花ai.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;
public class AI_机枪豌豆ai: MonoBehaviour
{
    #region 全局属性
    [SerializeField]
    public Data_单位主属性 Data_主属性;

    public GameObject 物体_子弹;
    public string 状态机_当前动画;

    [Space(10)]
    [SerializeField]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    [SerializeField]
    public List<AudioClip> 音效_过热 = new List<AudioClip>();

    #endregion
    // Start is called before the first frame update
    void Start()
    {
        Mannger_游戏管理器 mannger_ = Mannger_游戏管理器.GetMannger;
        // The scan's start is staggered by the shared counter, which advances by one frame and
        // wraps past 检测_时间上限.
        InvokeRepeating("行动_目标集判断", mannger_.检测_时间点, mannger_.检测_时间间隔);
        mannger_.检测_时间点 += Time.deltaTime;
        if (mannger_.检测_时间点 > mannger_.检测_时间上限)
        {
            mannger_.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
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
    #region 行动类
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
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 权重_ = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 权重_.ToString(), -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        // "stand_tc" counts as idle for playback speed, and 状态改变_攻击 never leaves it for "attack".
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_tc")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            // Shooting plays at a fixed 1.5 times the scaled attack speed, without the random
            // factor used for idle.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * 1.5f;
        }
    }

    void 行动_状态机()
    {
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        string 状态_当前_ = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        if (Data_主属性.特征_无法攻击 == false && 状态_当前_ == "stand")
        {
            // No cooldown is checked, so while a target exists the fire rate follows the attack
            // animation's length and playback speed.
            状态改变_攻击();
        }
        switch (状态_当前_)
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
            default:
                break;
        }
    }
    void 行动_目标集判断()
    {
        // The scan runs whatever the attack cooldown is and keeps the first valid unit in list
        // order, not the nearest one.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> list_ = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < list_.Count; i++)
            {
                if (list_[i] != null)
                {
                    if (判断_目标判断(list_[i]))
                    {
                        Data_主属性.判断_当前目标 = list_[i];
                        return;
                    }
                }
            }
        }
    }
    void 状态改变_攻击()
    {
        // The "attack" and "stand_tc" checks stop a running attack from being restarted; from the
        // state machine this is reached only in "stand".
        if (Data_主属性.判断_当前目标 != null && Data_主属性.状态机_状态 != "attack" && Data_主属性.状态机_状态 != "stand_tc")
        {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }
    /// <summary>
    /// Applies the same target rules as AI_无赖花ai, without the nearness comparison, so any valid
    /// unit can replace the current target.
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > transform.position.x)
            {
                return false;
            }
        }
        if (Vector2.Distance(transform.position,data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }
    void 响应_事件响应(string type, EventObject obj)
    {
        string 事件名 = obj.name;
        switch (事件名)
        {
            case "ATTACK":
                Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                // The bullet spawns one unit ahead along the facing direction and is set up with 1
                // hit point, flying at speed 12 at height 1.2, with the unit's modified damage.
                GameObject 实例_ = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1, 0, 0), Quaternion.identity);
                Data_子弹主属性 data = 实例_.GetComponent<Data_子弹主属性>();
                data.判断_阵营 = Data_主属性.判断_阵营;
                data.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                data.判断_行 = Data_主属性.判断_行;
                data.生命值_上限值 = 1;
                data.生命值_当前值 = 1;
                data.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
                data.移动_移动速度 = 12;
                data.判断_高度 = 1.2f;
                data.碰撞_碰撞箱上位置 = data.transform.position.x;
                // The bullet is mirrored by the facing sign and scaled by the unit's size
                // modifier, like the unit itself.
                实例_.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                break;
            case "ATTACK_END":
                // Returning to "stand" lets the next frame's state machine start another attack if
                // the target is still valid.
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
            default:
                break;
        }
    }
    #endregion
}
