/*
 * Drives a support unit that spawns allied copies of 物体_召唤物 on nearby placeable cells when it is
 * created, then periodically casts a buff on friendly normal-planted mushrooms. Start picks the
 * initial state from daytime and 特性_使用咖啡豆, does the summoning and hooks the armature's frame
 * events. Update then runs the health check, state machine, animation and draw order each frame.
 * Once the attack interval is full, a repeating scan over rows 1 to 6 looks for any qualifying
 * ally, which lets the state machine enter "attack". The ATTACK frame event then buffs every
 * qualifying ally in those rows.
 */
using UnityEngine;
using System.Collections.Generic;
using DragonBones;
using UnityEngine.UI;

public class AI_国王菇ai : MonoBehaviour
{
    private void Start()
    {
        Mannger_游戏管理器 manager = Mannger_游戏管理器.GetMannger;
        // The first scan is delayed by the manager's shared counter, which advances by one frame's
        // deltaTime per spawned unit and wraps to zero past 检测_时间上限, staggering the scans of units
        // spawned together.
        InvokeRepeating("行动_目标集判断", manager.检测_时间点, manager.检测_时间间隔);

        manager.检测_时间点 += Time.deltaTime;
        if (manager.检测_时间点 > manager.检测_时间上限)
        {
            manager.检测_时间点 = 0;
        }

        // In daytime without 特性_使用咖啡豆 the unit starts in "sj". The attack interval does not charge
        // in that state, so the unit does not cast while it stays in "sj".
        if (Mannger_游戏管理器.GetMannger.游戏属性_白天 && !Data_主属性.特性_使用咖啡豆)
        {
            Data_主属性.状态机_状态 = "sj";
        }
        else
        {
            Data_主属性.状态机_状态 = "stand";

        }
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        // Units created with 无尽创建 skip summoning entirely.
        if (!Data_主属性.无尽创建)
        {
            // -100 marks that no cell was found; a matching cell sets a to its y minus 0.5.
            float a = -100f;
            Vector2 b = new Vector2();

            // Each probe is a flat box 2 wide and 0 high, centred here 2.5 to the right. The later
            // probes are centred 2.5 to the left, 2 below and 3 above.
            Collider2D[] c = Physics2D.OverlapBoxAll(transform.position + new Vector3(2.5f, 0, 0), new Vector2(2f, 0f), 0);
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i].tag == "地图格子")
                {
                    // Only the first collider in the results that is tagged 地图格子 and allows ground
                    // placement is used; the rest are ignored.
                    if (c[i].GetComponent<Data_地图格子>().格子类型_地面可放置)
                    {
                        a = c[i].transform.position.y - 0.5f;
                        b = c[i].transform.position;
                        break;
                    }
                }
            }
            if (a != -100f)
            {
                // The summon point is the cell centre lowered by half a unit, so a cell at (4, 3)
                // yields (4, 2.5).
                b.y = a;
                召唤(b);
            }


            a = -100f;
            b = new Vector2();

            c = Physics2D.OverlapBoxAll(transform.position + new Vector3(-2.5f, 0, 0), new Vector2(2f, 0f), 0);
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i].tag == "地图格子")
                {
                    if (c[i].GetComponent<Data_地图格子>().格子类型_地面可放置)
                    {
                        a = c[i].transform.position.y - 0.5f;
                        b = c[i].transform.position;
                        break;
                    }
                }
            }
            if (a != -100f)
            {
                b.y = a;
                召唤(b);
            }


            a = -100f;
            b = new Vector2();
            c = Physics2D.OverlapBoxAll(transform.position + new Vector3(0, -2, 0), new Vector2(2f, 0f), 0);
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i].tag == "地图格子")
                {
                    if (c[i].GetComponent<Data_地图格子>().格子类型_地面可放置)
                    {
                        a = c[i].transform.position.y - 0.5f;
                        b = c[i].transform.position;
                        break;
                    }
                }
            }
            if (a != -100f)
            {
                b.y = a;
                召唤(b);
            }


            a = -100f;
            b = new Vector2();
            c = Physics2D.OverlapBoxAll(transform.position + new Vector3(0, 3, 0), new Vector2(2f, 0f), 0);
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i].tag == "地图格子")
                {
                    if (c[i].GetComponent<Data_地图格子>().格子类型_地面可放置)
                    {
                        a = c[i].transform.position.y - 0.5f;
                        b = c[i].transform.position;
                        break;
                    }
                }
            }
            if (a != -100f)
            {
                b.y = a;
                召唤(b);
            }

        }


        // Runs one full update during Start so the chosen state's animation, scale and sort order
        // apply immediately.
        Update();
    }

    private void 召唤(Vector2 位置)
    {
        // Placement is refused when any unit at the point both occupies a cell and is a normal
        // plant. Other units at the point do not block it.
        var 列表 = Physics2D.OverlapPointAll(位置);
        for (int i = 0; i < 列表.Length; i++)
        {
            if (列表[i].tag == "单位")
            {
                var data = 列表[i].GetComponent<Data_单位主属性>();
                if (data.判断_占据格子 && data.种植判断_普通)
                {
                    return;
                }
            }
        }

        Data_单位主属性 单位 = Instantiate(物体_召唤物, 位置, Quaternion.identity).GetComponent<Data_单位主属性>();
        // The summon inherits the caster's forward direction and faction.
        单位.判断_前进方向 = Data_主属性.判断_前进方向;
        单位.判断_阵营 = Data_主属性.判断_阵营;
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
            Destroy(this.gameObject);
        }
    }


    private void 行动_层更新()
    {
        // Lower units draw in front: y = 2 gives sort order -200, y = 0.5 gives -50.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // Other methods set 状态机_当前动画 to "" to force a replay even when the state name is
        // unchanged. The animation played is the state name plus "0", for example "sj0".
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int state = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + state, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        // The idle-like states play at movement speed and attack plays at attack speed. Both use a
        // random 0.8 to 1.2 factor that is redrawn every frame.
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "sj" || Data_主属性.状态机_状态 == "xl")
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
        // Target validity is rechecked each frame, so an ally that dies or changes faction is
        // dropped.
        if (Data_主属性.判断_当前目标 != null)
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }

        string state_current = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        if (!Data_主属性.特征_无法攻击)
        {
            if (state_current == "stand")
            {
                状态改变_攻击();
            }
        }

        // Charging is frozen while the unit is in "sj".
        if (Data_主属性.状态机_状态 != "sj")
        {
            if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
            {
                Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            }
        }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "attack":
                {
                    // An attack in progress is cancelled as soon as the unit can no longer attack.
                    if (Data_主属性.特征_无法攻击)
                    {

                        状态机_当前动画 = "";
                        Data_主属性.状态机_状态 = "stand";
                    }
                    break;
                }
            case "death":
                break;
        }
    }

    private void 行动_目标集判断()
    {
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            // Rows 1 to 6 are concatenated, skipping any row whose list is null, and the combined
            // list is scanned in row order.
            List<Data_单位主属性> 列表1 = new List<Data_单位主属性>();

            if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
                列表1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
            if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
                列表1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
            if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
                列表1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
            if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
                列表1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
            if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
                列表1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
            if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
                列表1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));



            for (int i1 = 0; i1 < 列表1.Count; i1++)
            {

                if (列表1[i1] != null)
                {
                    // Any qualifying ally serves as the target. It only triggers the attack and is
                    // not read by the ATTACK event, which buffs every match.
                    if (判断_目标判断(列表1[i1]))
                    {
                        Data_主属性.判断_当前目标 = 列表1[i1];
                        return;
                    }
                }
            }
        }
    }

    private void 状态改变_攻击()
    {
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
    /// An ally qualifies when it is alive, is not the caster itself, is a normal-planted mushroom
    /// of the same faction and can be detected by units. Unlike 判断_目标判断_范围, this check does not
    /// exclude 特性_非实体单位.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0 || data == Data_主属性)
        {
            return false;
        }

        if (!data.种族_蘑菇 || !data.种植判断_普通)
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

        return true;
    }

    /// <summary>
    /// Applies the same checks as 判断_目标判断 and also rejects 特性_非实体单位. It decides which allies
    /// receive the buff.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0 || data == Data_主属性)
        {
            return false;
        }

        if (Data_主属性.判断_阵营 != data.判断_阵营 || !data.种植判断_普通 || !data.种族_蘑菇)
        {
            return false;
        }

        if (data.特性_无法被单位检测 || data.特性_非实体单位)
        {
            return false;
        }

        return true;
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                {
                    // The cooldown restarts near zero with a ±0.1 jitter so that several casters
                    // do not cast in lockstep.
                    Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
                    List<Data_单位主属性> 列表1 = new List<Data_单位主属性>();

                    if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
                        列表1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
                        列表1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
                        列表1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
                        列表1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
                        列表1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
                        列表1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));

                    for (int i = 0; i < 列表1.Count; i++)
                    {
                        if (列表1[i] != null)
                            if (判断_目标判断_范围(列表1[i]))
                            {
                                // 物体_BUFF is created only when the ally's 状态_国王菇BUFF is not
                                // positive, so recasting on an already buffed ally adds no second
                                // visual. 输出_状态 is still called with "国王菇BUFF" and 10 for every
                                // match.
                                if (列表1[i].状态_国王菇BUFF <= 0)
                                {
                                    TX_国王菇Buff Buff_Temp;
                                    Buff_Temp = Instantiate(物体_BUFF).GetComponent<TX_国王菇Buff>();
                                    Buff_Temp.Data_主属性 = 列表1[i];
                                    // The visual's height is the ally's 身高 times its size, so 身高 2
                                    // at size 1.5 gives 3.
                                    Buff_Temp.高度 = 列表1[i].判断_身高 * 列表1[i].属性修正_尺寸;
                                }
                                输出.输出_状态(列表1[i].gameObject, "国王菇BUFF", 10);
                            }
                    }
                    break;
                }

            case "ATTACK_END":
                {
                    // Returning to "stand" lets the next full interval trigger another cast.
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }

            case "XL_END":
                {
                    // XL_END also returns the unit to "stand".
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }

            case "DEATH":
                {
                    Destroy(this.gameObject);
                    break;
                }
        }
    }
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public Data_单位主属性 Data_主属性;
    public GameObject 物体_BUFF;
    public GameObject 物体_召唤物;
    /// <summary>
    /// Name of the animation last faded in, compared against the current state every frame.
    /// </summary>
    public string 状态机_当前动画;
}
