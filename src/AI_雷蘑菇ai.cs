/*
 * Runs an attacking plant that strikes one enemy per attack with lightning. A repeating scan,
 * started at a staggered offset taken from the game manager, looks through the plant's row and the
 * rows above and below for the nearest valid target whenever the attack interval is full. Each
 * frame, Update rechecks the held target and enters "attack" once a target and a full interval are
 * both present; it also sets animation, speed and draw order. The animation's "ATTACK" frame event
 * deals the damage, plays a sound and spawns the hit effect, and "ATTACK_END" returns the plant to
 * "stand".
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
public class AI_雷蘑菇ai : MonoBehaviour
{
    //-------------------------------------------------------主属性
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public GameObject 物体_子弹;
    //-------------------------------------------------------特征属性
    public string 状态机_当前动画;
    private void Start()
    {
        Mannger_游戏管理器 临时_游戏管理器 = Mannger_游戏管理器.GetMannger;
        // The first scan is delayed by a time point shared on the game manager. Each new plant
        // advances that point by one frame's deltaTime and wraps it to 0 past its limit, so the
        // scans of many plants fall on different frames.
        InvokeRepeating("行动_目标集判断", 临时_游戏管理器.检测_时间点, 临时_游戏管理器.检测_时间间隔);
        临时_游戏管理器.检测_时间点 += Time.deltaTime;
        if (临时_游戏管理器.检测_时间点 > 临时_游戏管理器.检测_时间上限)
        {
            临时_游戏管理器.检测_时间点 = 0;
        }
        if (Mannger_游戏管理器.GetMannger.游戏属性_白天 && !Data_主属性.特性_使用咖啡豆)
        {
            Data_主属性.状态机_状态 = "sj";//睡够动画
        }
        else
        {
            Data_主属性.状态机_状态 = "stand";//站立
        }
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        Update();
    }
    private void Update()
    {
        行动_生命值检测();//单位 、植物与僵尸 。非草坪植物和僵尸生命值的变化情况是不同的。
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    private void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0) // 角色死亡方式:1、特殊伤害2、常规伤害
        {
            Destroy(gameObject);
        }
    }
    private void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);

    }
    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向
        * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)//通过状态机调整角色行动
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int i = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + i, -1.0f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);//执行“换动画”
        }
        //--------------动画速度
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "sj" || Data_主属性.状态机_状态 == "xl")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度
                * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度
                * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }
    private void 行动_状态机()
    {
        // A target that died, left range or became undetectable is dropped here, so 状态改变_攻击 cannot
        // start an attack on it.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        string 临时_状态机_状态 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        if (!Data_主属性.特征_无法攻击 && 临时_状态机_状态 == "stand")
        {
            状态改变_攻击();
        }
        // Unlike the sun plant, the interval fills in every state, including "sj".
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限 )
        {
            Data_主属性.攻击_间隔 += UnityEngine.Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                if(Data_主属性.判断_当前目标 != null)
                {
                    if(!判断_目标判断(Data_主属性.判断_当前目标))
                    {
                        Data_主属性.判断_当前目标 = null;
                    }
                }
                break;
            case "attack":
                if (Data_主属性.特征_无法攻击)
                {
                    // Clearing the remembered animation makes the next animation step fade in
                    // whatever the state is now.
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "death":
                break;
        }
    }
    private void 行动_目标集判断()
    {
        // Scans run only when the plant is ready to attack; between attacks the held target is
        // only rechecked, not replaced.
        if(Data_主属性.攻击_间隔>=Data_主属性.攻击_间隔上限)
        {
            if (Data_主属性.判断_行 != 0)
            {
                List<Data_单位主属性> 临时_目标集 = new List<Data_单位主属性>();

                // 单位集_获取 may return null for a row, e.g. the one above the top row, hence each
                // check before AddRange.
                if(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行)!=null)
                {
                    临时_目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                if(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1)!=null)
                {
                    临时_目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                }
                if(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1)!=null)
                {
                    临时_目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                }
                // Every candidate passes through 判断_目标判断, which rejects any unit that is not
                // nearer than the one currently held, so after the loop the target is the nearest
                // valid unit.
                for (int i = 0; i < 临时_目标集.Count; i++)
                {
                    if (临时_目标集[i] != null)
                    {
                        if (判断_目标判断(临时_目标集[i]))
                        {
                            Data_主属性.判断_当前目标 = 临时_目标集[i];
                        }
                    }
                }
            }
        }
    }
    private void 状态改变_攻击()
    {
        if(Data_主属性.判断_当前目标 != null)
        {
            if(Data_主属性.攻击_间隔>=Data_主属性.攻击_间隔上限&&Data_主属性.状态机_状态!="attack")
            {
                状态机_当前动画 = "";
                Data_主属性.状态机_状态 = "attack";
            }
        }
    }
    /// <summary>
    /// Checks in order: alive, other faction, detectable, one of the four collision types ground,
    /// low, low-air and flying, and in range. If another target is already held, the unit must also
    /// be strictly nearer, measured as centre distance minus thickness. Example: with range 3 and
    /// scale 1, a unit 3.4 away on x with thickness 0.5 is in range, since 2.9 ≤ 3.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)//返回值true继续攻击次目标，返回值false选择新目标或不攻击。
    {
        if (!(data.生命值_当前值 > 0))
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && (data.判断_碰撞类型 != 单位_碰撞类型.低矮) && (data.判断_碰撞类型 != 单位_碰撞类型.低空) && (data.判断_碰撞类型 != 单位_碰撞类型.飞行))
        {
            return false;
        }
        // The range grows with the plant's scale, and the row gap of at most one matches the three
        // rows the scan gathers.
        if (!((Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度) <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 && Mathf.Abs(data.判断_行 - Data_主属性.判断_行) <= 1))//启动_左边递增攻击范围
        {
            return false;
        }
        if (Data_主属性.判断_当前目标 != null)
        {
            // The held target itself skips the distance test, so rechecking it can still return
            // true.
            if (data != Data_主属性.判断_当前目标)
            {
                if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度
                < Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
                {
                    return false;
                }
            }
        }
        return true;
    }
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // Restarting from a small random value instead of 0 spreads the next attacks of
                // several plants slightly apart.
                Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.05f, 0.05f);

                // If the target was dropped before this event, the interval is still reset but no
                // damage is dealt.
                if (Data_主属性.判断_当前目标 != null)
                {
                    bool 判断_防具 = false;
                    // For armor that guards only the front or only part of the body, the armor
                    // takes damage first, and the flag passed to 输出_伤害 records this.
                    if (Data_主属性.判断_当前目标.防具_特性_仅前端保护 || Data_主属性.判断_当前目标.防具_特性_仅局部保护)
                    {
                        判断_防具 = true;
                        输出.输出_防具伤害(gameObject, Data_主属性.判断_当前目标.gameObject
                            , Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值,
                            伤害_攻击类型.元素, 伤害_属性类型.闪电, 伤害_弹药类型.特殊弹药);
                    }
                    // The hit effect appears at the target's position, not at the plant's.
                    Instantiate(物体_子弹, Data_主属性.判断_当前目标.transform.position, Quaternion.identity);
                    输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.闪电, 伤害_弹药类型.特殊弹药, 判断_防具);
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                }
                break;
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "XL_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                Destroy(gameObject);//销毁自身
                break;
        }
    }

}
