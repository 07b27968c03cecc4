/*
 * Runs a unit that restores health to same-faction units near it in its row and applies 天使棉BUFF to
 * them. A repeating scan picks such a unit once the cooldown is full, and each frame moves "stand"
 * to "attack". The armature's "ATTACK" frame event then heals and applies the status to every
 * qualifying unit in reach, and "ATTACK_END" returns to "stand". State, target and cooldown live
 * on the shared Data_主属性.
 */
using DragonBones;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AI_天使棉ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public List<AudioClip> 音效_攻击=new List<AudioClip>();
    public List<AudioClip> 音效_治疗 = new List<AudioClip>();

    public GameObject 物体_BUFF;
    public GameObject 物体_治疗;

    public string 状态机_当前动画;

    private void Start()
    {
        Mannger_游戏管理器 单例_游戏管理器 = Mannger_游戏管理器.GetMannger;
        // Scan start times are staggered through the manager's shared 检测_时间点. That value advances
        // by one frame's deltaTime and wraps to 0 past 检测_时间上限.
        InvokeRepeating("行动_目标集判断", 单例_游戏管理器.检测_时间点, 单例_游戏管理器.检测_时间间隔);
        单例_游戏管理器.检测_时间点 += Time.deltaTime;
        if (单例_游戏管理器.检测_时间点 > 单例_游戏管理器.检测_时间上限)
        {
            单例_游戏管理器.检测_时间点 = 0f;
        }
        Data_主属性.状态机_状态 = "stand";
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
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    private void 行动_层更新()
    {
        // The +10 draws this unit in front of others at the same y: y = 1 gives -90 instead of
        // -100.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100f)+10;
    }

    private void 行动_动画更新()
    {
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
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }

    private void 行动_状态机()
    {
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
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // Fills the cooldown by deltaTime scaled by global, attack and game speed until
            // 攻击_间隔上限.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        string text = Data_主属性.状态机_状态;
        if (!(text == "stand"))
        {
            if (text == "attack" && Data_主属性.特征_无法攻击)
            {
                状态机_当前动画 = "";
                Data_主属性.状态机_状态 = "stand";
            }
        }
    }

    private void 行动_目标集判断()
    {
        // There is no row-0 check here. A null row list leaves the copy empty, so nothing is
        // picked; otherwise the first unit passing 判断_目标判断 becomes the target.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            List<Data_单位主属性> 局部_目标单位集 = new List<Data_单位主属性>();
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
            {
                局部_目标单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
            }
            for (int i = 0; i < 局部_目标单位集.Count; i++)
            {
                if (局部_目标单位集[i] != null && 判断_目标判断(局部_目标单位集[i]))
                {
                    Data_主属性.判断_当前目标 = 局部_目标单位集[i];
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
    /// A target must be alive, not this unit, of the same faction, detectable, in the same row, and
    /// within 攻击_范围 × 属性修正_尺寸 horizontally. Facing and vertical distance are not checked. Example:
    /// 范围 3 with 尺寸 1 accepts units whose x differs by up to 3.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 > 0f && data != Data_主属性)
        {
            if (Data_主属性.判断_阵营 != data.判断_阵营)
            {
                return false;
            }
            if (data.特性_无法被单位检测)
            {
                return false;
            }
            if (Math.Abs(base.transform.position.x - data.transform.position.x) <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
            {
                if (data.判断_行 != Data_主属性.判断_行)
                {
                    return false;
                }
                return true;
            }
        }
        return false;
    }

    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        // Uses the same reach as 判断_目标判断, but also skips 特性_非实体单位 units.
        if (data.生命值_当前值 > 0f && data != Data_主属性)
        {
            if (Data_主属性.判断_阵营 != data.判断_阵营)
            {
                return false;
            }
            if (data.特性_无法被单位检测|| data.特性_非实体单位)
            {
                return false;
            }
            if (Math.Abs(base.transform.position.x - data.transform.position.x) <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
            {
                if (data.判断_行 != Data_主属性.判断_行)
                {
                    return false;
                }
                return true;
            }
        }
        return false;
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        string a = obj.name;
        if (!(a == "ATTACK"))
        {
            if (!(a == "ATTACK_END"))
            {
                if (a == "DEATH")
                {
                    UnityEngine.Object.Destroy(base.gameObject);
                }
                return;
            }
        }
        else
        {
            // The cooldown restarts from a random value in ±0.1.
            Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
            List<Data_单位主属性> 局部_目标单位集 = new List<Data_单位主属性>();
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
            {
                局部_目标单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
            }
            for (int i = 0; i < 局部_目标单位集.Count; i++)
            {
                if (局部_目标单位集[i] != null && 判断_目标判断_范围(局部_目标单位集[i]))
                {
                    // A new 物体_BUFF instance is spawned only for units whose 状态_天使棉BUFF is not
                    // positive, so repeat casts on units that already have it add no second
                    // instance. Its 高度 is 判断_身高 × 属性修正_尺寸.
                    if (局部_目标单位集[i].状态_天使棉BUFF <= 0)
                    {
                        TX_天使棉Buff component = UnityEngine.Object.Instantiate(物体_BUFF).GetComponent<TX_天使棉Buff>();
                        component.Data_主属性 = 局部_目标单位集[i];
                        component.高度 = 局部_目标单位集[i].判断_身高 * 局部_目标单位集[i].属性修正_尺寸;
                    }
                    // Heals only units below their maximum, adding 300 and then clamping. Example:
                    // 900 of 1000 becomes 1200 and is cut back to 1000, while 500 of 1000 becomes
                    // 800. The heal effect and sound play only when a heal happens.
                    if (局部_目标单位集[i].生命值_当前值 < 局部_目标单位集[i].生命值_上限值)
                    {
                        局部_目标单位集[i].生命值_当前值 += 300f;
                        Instantiate(物体_治疗, 局部_目标单位集[i].transform.position, Quaternion.identity);
                        输出.输出_音效(音效_治疗[UnityEngine.Random.Range(0, 音效_治疗.Count)]);
                        if (局部_目标单位集[i].生命值_当前值 > 局部_目标单位集[i].生命值_上限值)
                        {
                            局部_目标单位集[i].生命值_当前值 = 局部_目标单位集[i].生命值_上限值;
                        }
                    }
                    // The 8-second status is applied to every unit in reach, whether healed or
                    // not.
                    输出.输出_状态(局部_目标单位集[i].gameObject, "天使棉BUFF", 8f);
                }
            }
            return;
        }
        Data_主属性.状态机_状态 = "stand";
    }
}
