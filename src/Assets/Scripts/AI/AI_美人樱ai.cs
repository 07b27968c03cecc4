/*
 * Runs a support unit that applies the 美人樱BUFF status to allies. A staggered repeating scan looks
 * for an eligible ally in its own and adjacent rows, and Update then enters "attack" once 攻击_间隔 is
 * full. The ATTACK frame event gives the status to every eligible ally within two rows and range,
 * spawning a visual effect only for those without a buff yet. ATTACK_END returns to stand.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_美人樱ai : MonoBehaviour
{
    private void Start()
    {
        Mannger_游戏管理器 _管理器 = Mannger_游戏管理器.GetMannger;
        // The shared 检测_时间点 delays the first scan and advances one frame per spawn, so units
        // spawned in different frames scan at offset times.
        InvokeRepeating("行动_目标集判断", _管理器.检测_时间点, _管理器.检测_时间间隔);
        _管理器.检测_时间点 += Time.deltaTime;
        if (_管理器.检测_时间点 > _管理器.检测_时间上限)
        {
            _管理器.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        // One immediate Update applies the stand clip and sort order on the spawn frame.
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
        if (Data_主属性.生命值_当前值 <= 0)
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
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            DragonBones.AnimationFadeOutMode tmp_循环否 = DragonBones.AnimationFadeOutMode.SameLayerAndGroup;
            int tmp_轨道 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + tmp_轨道, -1, -1, 0, null, tmp_循环否);
        }
        if (Data_主属性.状态机_状态 == "stand")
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
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }
        string tmp_状态 = Data_主属性.状态机_状态;
        // Facing is always the forward direction. Targets are chosen by horizontal gap, so facing
        // plays no part in selection.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        if (!Data_主属性.特征_无法攻击 && tmp_状态 == "stand")
        {
            状态改变_攻击();
        }
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "attack":
                // If casting becomes disallowed mid-attack, the unit returns to stand and clears
                // the cache so the stand clip replays.
                if (Data_主属性.特征_无法攻击)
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
    private void 行动_目标集判断()
    {
        // Rows 行, 行+1 and 行−1 are gathered, skipping null lists, and the first ally that passes
        // wins. 判断_目标判断 itself accepts a row gap of up to 2.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            List<Data_单位主属性> tmp_集 = new List<Data_单位主属性>();
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
            {
                tmp_集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
            {
                tmp_集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
            {
                tmp_集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
            }
            for (int i = 0; i < tmp_集.Count; i++)
            {
                if (tmp_集[i] != null)
                {
                    if (判断_目标判断(tmp_集[i]))
                    {
                        Data_主属性.判断_当前目标 = tmp_集[i];
                        return;
                    }
                }
            }
        }
    }
    private void 状态改变_攻击()
    {
        // A cast needs a triggering ally and a full 攻击_间隔.
        if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack")
        {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }
    /// <summary>
    /// An ally can trigger a cast only if it is alive and not this unit, meets the 美人樱BUFF, 种植判断_普通
    /// and sex-flag checks, shares this unit's camp, is detectable, and lies within range and two
    /// rows.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (data == Data_主属性)
        {
            return false;
        }
        // An ally whose 状态_美人樱BUFF exceeds 1 cannot trigger a cast; at 1 or below it can.
        if (data.状态_美人樱BUFF > 1)
        {
            return false;
        }
        if (!data.种植判断_普通)
        {
            return false;
        }
        // At least one of 判断_雄性 or 判断_雌性 must be set.
        if (!data.判断_雄性 && !data.判断_雌性)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 != data.判断_阵营)
        {
            return false;
        }
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        // Only the horizontal gap counts. For example, range 2 with size 1.5 allows |Δx| up to 3,
        // and the row gap may be at most 2.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 || Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 2)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Test for the actual cast. It ignores 状态_美人樱BUFF, so allies that already have the buff are
    /// included, and it also skips units with 特性_非实体单位.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (data == Data_主属性)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 != data.判断_阵营)
        {
            return false;
        }
        if (!data.种植判断_普通)
        {
            return false;
        }
        if (!data.判断_雄性 && !data.判断_雌性)
        {
            return false;
        }
        if (data.特性_无法被单位检测 || data.特性_非实体单位)
        {
            return false;
        }
        if (Mathf.Abs(transform.position.x - data.transform.position.x) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 || Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 2)
        {
            return false;
        }
        return true;
    }
    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // A random reset between -0.1 and 0.1 makes the next cast come roughly 攻击_间隔上限
                // later.
                Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                // Five rows, 行−2 through 行+2, are gathered into one snapshot with null lists
                // skipped before any status is applied.
                List<Data_单位主属性> tmp_目标集 = new List<Data_单位主属性>();
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    tmp_目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                {
                    tmp_目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                {
                    tmp_目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 2) != null)
                {
                    tmp_目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 2));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 2) != null)
                {
                    tmp_目标集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 2));
                }
                for (int i = 0; i < tmp_目标集.Count; i++)
                {
                    if (tmp_目标集[i] != null)
                    {
                        if (判断_目标判断_范围(tmp_目标集[i]))
                        {
                            var tmp_目标Data = tmp_目标集[i];
                            // The effect is spawned only for allies with no buff yet (at most 0)
                            // and is placed at the ally's 判断_身高 × 属性修正_尺寸.
                            if (tmp_目标Data.状态_美人樱BUFF <= 0)
                            {
                                TX_美人樱Buff tmp_BUFF = Instantiate(物体_BUFF).GetComponent<TX_美人樱Buff>();
                                tmp_BUFF.Data_主属性 = tmp_目标Data;
                                tmp_BUFF.高度 = tmp_目标Data.判断_身高 * tmp_目标Data.属性修正_尺寸;
                            }
                            // The 6-second status call is made for every valid ally, including
                            // those that did not get a new effect object.
                            输出.输出_状态(tmp_目标Data.gameObject, "美人樱BUFF", 6f);
                        }
                    }
                }
                break;
            case "ATTACK_END":
                // The cache still holds "attack", so the next animation update fades the stand
                // clip in.
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
            default:
                break;
        }
    }

    public Data_单位主属性 Data_主属性;
    /// <summary>
    /// Prefab instantiated for each newly buffed ally; it must carry a TX_美人樱Buff component.
    /// </summary>
    public GameObject 物体_BUFF;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public string 状态机_当前动画;
}
