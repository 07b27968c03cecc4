/*
 * Drives a stationary, row-bound attacking unit that poisons its enemies. A repeating timer picks
 * the first valid enemy in the unit's row once the attack cooldown is ready. Each frame, Update
 * switches stand to attack and advances the cooldown, then syncs animation, scale and draw order.
 * DragonBones frame events carry the actual strike: every valid enemy in the row is poisoned, and
 * the animation's end returns the unit to stand.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_毒樟木ai : MonoBehaviour
{
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public Data_单位主属性 Data_主属性;
    public GameObject 物体_BUFF;
    // Use this for initialization
    void Start()
    {
        Mannger_游戏管理器 m = Mannger_游戏管理器.GetMannger;
        // Each new unit starts its scan at the manager's shared offset, which then grows by one
        // frame's time and wraps to zero past the limit, so scans of different units are spread
        // over time.
        InvokeRepeating("行动_目标集判断", m.检测_时间点, m.检测_时间间隔);
        m.检测_时间点 += Time.deltaTime;
        if (m.检测_时间点 > m.检测_时间上限)
        {
            m.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // Runs one frame's logic right away, so state, scale and sorting are set before the first
        // rendered frame.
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
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);
        }
    }
    void 行动_层更新()
    {
        // Lower units draw in front; for example, y = 1.5 gives order -150 and y = -2 gives order
        // 200.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        // A negative direction mirrors the sprite horizontally; size scales all three axes evenly.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 动画循环 = 0;
            // Plays the animation named after the state with 0 appended, for example "attack0". It
            // fades in only when the state differs from the last one played.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 动画循环, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            // Picks a fresh random factor each frame, so playback speed jitters between 80% and
            // 120% of the scaled rate.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度
                * UnityEngine.Random.Range(0.8f, 1.2f);

        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度
                * UnityEngine.Random.Range(0.8f, 1.2f);

        }
    }
    void 行动_状态机()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            // Drops a target that died, left the row, moved behind the unit or went out of range.
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        string 当前状态 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        if (Data_主属性.特征_无法攻击 == false)
        {
            if (当前状态 == "stand")
            {
                状态改变_攻击();
            }
        }
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The cooldown fills at the unit's global speed times its attack speed times the game
            // speed.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        switch (当前状态)
        {
            case "stand":
                break;
            case "attack":
                if (Data_主属性.特征_无法攻击)
                {
                    // Clearing the remembered animation forces the stand animation to fade in
                    // again on the next update.
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "death":

                break;
        }
    }
    void 行动_目标集判断()
    {
        // Row 0 is skipped, and no scan happens until the cooldown is full.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限
           && Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 目标集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

            for (int i = 0; i < 目标集.Count; i++)
            {
                // Keeps the first match in list order, not the nearest one.
                if (目标集[i] != null && 判断_目标判断(目标集[i]) == true)
                {
                    Data_主属性.判断_当前目标 = 目标集[i];
                    break;
                }
            }
        }
    }
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null
           && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            if (Data_主属性.状态机_状态 != "attack")
            {
                状态机_当前动画 = "";
                Data_主属性.状态机_状态 = "attack";
            }
        }
    }
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;
        if (data.特性_无法被单位检测) return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) return false;
        // Only targets on the facing side count. With direction > 0, anything left of the unit is
        // rejected.
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x) return false;
        }
        else
        {
            if (data.transform.position.x > transform.position.x) return false;
        }
        // The range scales with size; for example, a range of 2 at size 1.5 reaches 3 units.
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行) return false;
        return true;
    }
    /// <summary>
    /// The last animation this script started; an empty string means the next update must replay.
    /// </summary>
    public string 状态机_当前动画;
    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // A small random restart makes successive attacks drift apart in time.
                Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                // The strike hits every valid enemy in the row, not only the current target.
                List<Data_单位主属性> 目标集_Ds = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                for (int i = 0; i < 目标集_Ds.Count; i++)
                {
                    if (目标集_Ds[i] != null
                        && 判断_目标判断(目标集_Ds[i]))
                    {
                        if (目标集_Ds[i].判断_生物 && !目标集_Ds[i].特性_免疫负面效果)
                        {
                            // Spawns the buff visual only for a target not already poisoned. Its
                            // height is the target's height times its size.
                            if (目标集_Ds[i].状态_毒樟木毒素 <= 0)
                            {
                                TX_毒樟木Buff td = Instantiate(物体_BUFF).GetComponent<TX_毒樟木Buff>();
                                td.Data_主属性 = 目标集_Ds[i];
                                td.高度 = 目标集_Ds[i].判断_身高 * 目标集_Ds[i].属性修正_尺寸;
                            }
                            // Sets or refreshes the poison state to 5, so repeated hits renew it
                            // rather than adding new visuals.
                            输出.输出_状态(目标集_Ds[i].gameObject, "毒樟木毒素", 5);
                        }
                    }
                }
                break;
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
}
