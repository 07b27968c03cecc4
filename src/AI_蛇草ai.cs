/*
 * Drives a melee unit that bites the nearest enemy ahead of it in its own row and can survive
 * lethal damage. A staggered repeating scan keeps 判断_当前目标 at the closest valid unit. Update runs
 * health, state, animation and sorting each frame, and DragonBones frame events deal damage and
 * end the attack and spell states. 状态_蛇草头 multiplies damage and, through 头改变, picks which of two
 * head slot sets are shown. On a lethal hit, 事件响应_伤害 first tries to retreat 3 units backwards onto
 * a map tile, otherwise drops a head, and refills health.
 */
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class AI_蛇草ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public string 状态机_当前动画;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_逃跑 = new List<AudioClip>();
    // Start is called before the first frame update
    void Start()
    {
        Mannger_游戏管理器 Mannger_ = Mannger_游戏管理器.GetMannger;
        // The first scan waits for the manager's shared 检测_时间点, which is then advanced by one
        // frame and wrapped to 0 past 检测_时间上限, so units started in sequence scan at staggered
        // offsets.
        InvokeRepeating("行动_目标集判断", Mannger_.检测_时间点, Mannger_.检测_时间间隔);
        Mannger_.检测_时间点 += Time.deltaTime;
        if (Mannger_.检测_时间点 > Mannger_.检测_时间上限)
        {
            Mannger_.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        // Head slots are set before the first frame, so the model shows the right number of heads
        // from the start.
        头改变();
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        // Calling Update once applies scale, height, animation and sorting before the first
        // rendered frame.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // The state machine may change 状态机_状态 before 行动_动画更新 reads it, so a new animation starts
        // the same frame. Destroy is deferred until after the update, so the later steps still
        // run.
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

    /// <summary>
    /// 蛇草需要修改头部显隐性以使“后继”蛇草模型可开启
    /// </summary>
    public void 头改变()
    {
        //尝试关闭后继蛇草模型避免模型重叠且不美观
        if (Data_主属性.状态_蛇草头 == 1)
        {
            // With one head, both slot sets (suffix 1 and suffix 11) are hidden. displayIndex -1
            // removes the image. The string "null" as displayController lets only an animation
            // state named "null" switch the slot, so the normal animations cannot show it again.
            Slot 左眼1 = Data_主属性.Data_Arm.armature.GetSlot("左眼1");
            左眼1.displayIndex = -1; //关闭左眼1的图像
            左眼1.displayController = "null";

            Slot 右眼1 = Data_主属性.Data_Arm.armature.GetSlot("右眼1");
            右眼1.displayIndex = -1;
            右眼1.displayController = "null";

            Slot 头部1 = Data_主属性.Data_Arm.armature.GetSlot("头部1");
            头部1.displayIndex = -1;
            头部1.displayController = "null";

            Slot 舌头1 = Data_主属性.Data_Arm.armature.GetSlot("舌头1");
            舌头1.displayIndex = -1;
            舌头1.displayController = "null";

            Slot 身体1 = Data_主属性.Data_Arm.armature.GetSlot("身体1");
            身体1.displayIndex = -1;
            身体1.displayController = "null";

            Slot 左眼11 = Data_主属性.Data_Arm.armature.GetSlot("左眼11");
            左眼11.displayIndex = -1;
            左眼11.displayController = "null";

            Slot 右眼11 = Data_主属性.Data_Arm.armature.GetSlot("右眼11");
            右眼11.displayIndex = -1;
            右眼11.displayController = "null";

            Slot 头部11 = Data_主属性.Data_Arm.armature.GetSlot("头部11");
            头部11.displayIndex = -1;
            头部11.displayController = "null";

            Slot 舌头11 = Data_主属性.Data_Arm.armature.GetSlot("舌头11");
            舌头11.displayIndex = -1;
            舌头11.displayController = "null";

            Slot 身体11 = Data_主属性.Data_Arm.armature.GetSlot("身体11");
            身体11.displayIndex = -1;
            身体11.displayController = "null";
        }

        if (Data_主属性.状态_蛇草头 == 2)
        {
            // Two heads: the suffix-1 slots show their first display, and a null displayController
            // hands them back to animation control. The suffix-11 slots stay hidden and locked.
            Slot 左眼11 = Data_主属性.Data_Arm.armature.GetSlot("左眼1");
            左眼11.displayIndex = 0;
            左眼11.displayController = null;

            Slot 右眼11 = Data_主属性.Data_Arm.armature.GetSlot("右眼1");
            右眼11.displayIndex = 0;
            右眼11.displayController = null;

            Slot 头部11 = Data_主属性.Data_Arm.armature.GetSlot("头部1");
            头部11.displayIndex = 0;
            头部11.displayController = null;

            Slot 舌头11 = Data_主属性.Data_Arm.armature.GetSlot("舌头1");
            舌头11.displayIndex = 0;
            舌头11.displayController = null;

            Slot 身体11 = Data_主属性.Data_Arm.armature.GetSlot("身体1");
            身体11.displayIndex = 0;
            身体11.displayController = null;

            Slot 左眼1 = Data_主属性.Data_Arm.armature.GetSlot("左眼11");
            左眼1.displayIndex = -1;
            左眼1.displayController = "null";

            Slot 右眼1 = Data_主属性.Data_Arm.armature.GetSlot("右眼11");
            右眼1.displayIndex = -1;
            右眼1.displayController = "null";

            Slot 头部1 = Data_主属性.Data_Arm.armature.GetSlot("头部11");
            头部1.displayIndex = -1;
            头部1.displayController = "null";

            Slot 舌头1 = Data_主属性.Data_Arm.armature.GetSlot("舌头11");
            舌头1.displayIndex = -1;
            舌头1.displayController = "null";

            Slot 身体1 = Data_主属性.Data_Arm.armature.GetSlot("身体11");
            身体1.displayIndex = -1;
            身体1.displayController = "null";
        }

        if (Data_主属性.状态_蛇草头 == 3)
        {
            // Three heads show both sets. Any value other than 1, 2 or 3 leaves the slots as they
            // were.
            Slot 左眼11 = Data_主属性.Data_Arm.armature.GetSlot("左眼1");
            左眼11.displayIndex = 0;
            左眼11.displayController = null;

            Slot 右眼11 = Data_主属性.Data_Arm.armature.GetSlot("右眼1");
            右眼11.displayIndex = 0;
            右眼11.displayController = null;

            Slot 头部11 = Data_主属性.Data_Arm.armature.GetSlot("头部1");
            头部11.displayIndex = 0;
            头部11.displayController = null;

            Slot 舌头11 = Data_主属性.Data_Arm.armature.GetSlot("舌头1");
            舌头11.displayIndex = 0;
            舌头11.displayController = null;

            Slot 身体11 = Data_主属性.Data_Arm.armature.GetSlot("身体1");
            身体11.displayIndex = 0;
            身体11.displayController = null;

            Slot 左眼1 = Data_主属性.Data_Arm.armature.GetSlot("左眼11");
            左眼1.displayIndex = 0;
            左眼1.displayController = null;

            Slot 右眼1 = Data_主属性.Data_Arm.armature.GetSlot("右眼11");
            右眼1.displayIndex = 0;
            右眼1.displayController = null;

            Slot 头部1 = Data_主属性.Data_Arm.armature.GetSlot("头部11");
            头部1.displayIndex = 0;
            头部1.displayController = null;

            Slot 舌头1 = Data_主属性.Data_Arm.armature.GetSlot("舌头11");
            舌头1.displayIndex = 0;
            舌头1.displayController = null;

            Slot 身体1 = Data_主属性.Data_Arm.armature.GetSlot("身体11");
            身体1.displayIndex = 0;
            身体1.displayController = null;
        }
    }

    //----------------------------------------行动-------------------------

    void 行动_层更新()
    {
        // Lower units draw in front: y = 1.5 gives order -150 and y = -2 gives 200.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        //完成动画状态切换
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int i = 0;
            // The animation name is the state plus "0", e.g. "spell0". Clearing 状态机_当前动画 elsewhere
            // forces a replay of the same state.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + i, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        //完成动画速度切换
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "spell")
        {
            // stand and spell play at move speed and attack plays at attack speed, each scaled by
            // a random factor between 0.8 and 1.2 that is re-rolled every frame.
            Data_主属性.Data_Arm.animation.timeScale = 1 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = 1 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }

    }
    /// <summary>
    /// 根据状态机当前状态，自动执行各行动代码
    /// </summary>
    void 行动_状态机()
    {
        // The current target always passes the "nearer than current" rule, so this re-check only
        // drops it for death, camp, detection, collision type, facing, range or row.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }
        string 行动_状态机 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        //--------------------------静止
        if (!Data_主属性.特征_无法攻击 && 行动_状态机 == "stand")
        {
            状态改变_攻击();
        }
        // Cooldown only grows here. No waiting state follows an attack: ATTACK_END returns to
        // stand, and the next attack starts as soon as the cooldown is full.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        switch (行动_状态机)
        {
            case "stand":
                break;
            case "attack":
                if (Data_主属性.特征_无法攻击)
                {
                    // Clearing the cached animation makes stand fade in again even if it matches
                    // what was last played.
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
    /// <summary>
    /// 判断目标集的单位合法性
    /// </summary>
    void 行动_目标集判断()
    {
        // Only the own row is read, and its list must not be null. The loop does not stop at the
        // first match: once a target is set, 判断_目标判断 accepts only units strictly nearer, so the
        // last assignment is the nearest. With gaps of 2 then 1, the second unit wins.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 目标集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < 目标集.Count; i++)
            {
                if (目标集[i] != null)
                {
                    if (判断_目标判断(目标集[i]))
                    {
                        Data_主属性.判断_当前目标 = 目标集[i];
                    }
                }
            }
        }
    }

    //--------------------------运行程序

    void 状态改变_攻击()
    {
        // This excludes only attack; the caller already limits it to stand.
        if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack")
        {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }

    /// <summary>
    /// 判断目标类中的单位是否满足当前类可攻击条件
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0))
            return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营)             // 阵营合法性
            return false;
        if (data.特性_无法被单位检测)      // 隐身单位
            return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) //是否识别其他碰撞类型单位
            return false;
        // Only units on the facing side count. A positive direction needs target x ≥ own x, and
        // any other direction needs target x ≤ own x, so a unit at the same x passes either way.
        if (Data_主属性.判断_当前方向 > 0)                          // 方向合法性
        {
            if (!(data.transform.position.x >= transform.position.x))
                return false;
        }
        else if (!(data.transform.position.x <= transform.position.x))
            return false;
        // Reach is the horizontal distance to the target's near edge, and the target must be in
        // the same row. Example: dx 3, 判断_厚度 0.5, range 2 and size 1.25 give 2.5 ≤ 2.5, so the
        // target is accepted.
        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 && data.判断_行 == Data_主属性.判断_行))//矩形攻击范围判断
            return false;
        if (Data_主属性.判断_当前目标 != null)
        {
            // Ties keep the existing target, because a new unit must be strictly nearer by the
            // same edge-distance measure.
            if (!(data == Data_主属性.判断_当前目标 || Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 < Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_厚度))
                return false;
        }
        return true;
    }

    //--------------------------响应,只允许修改数据，不允许修改类内任何方法
    /// <summary>
    /// 响应单位受到伤害
    /// </summary>
    void 事件响应_伤害(object[] A)
    {
        // Nothing happens while health is above zero, and A is not read.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            bool 事件_可搜寻到安全的地面土 = false;
            Data_单位主属性 目标 = null;
            // Probes the point 3 units behind the unit, opposite 判断_前进方向: facing 1 at x 5 probes x
            // 2.
            Collider2D[] COs = Physics2D.OverlapPointAll(transform.position + new Vector3(Data_主属性.判断_前进方向 * -3f, 0, 0));
            for (int i = 0; i < COs.Length; i++)
            {
                bool 操作_跳出 = false;
                // Only the first map tile hit is used, because every path through this branch ends
                // the outer loop.
                if (COs[i].tag == "地图格子")
                {
                    // Units standing on the tile are looked for 0.5 below its position.
                    Collider2D[] CO = Physics2D.OverlapPointAll(COs[i].transform.position + new Vector3(0, -0.5f, 0));
                    for (int o = 0; o < CO.Length; o++)
                    {
                        if (CO[o].tag == "单位")
                        {
                            Data_单位主属性 s = CO[o].GetComponent<Data_单位主属性>();
                            if (s != null)
                            {
                                // A unit that occupies the tile and passes 种植判断_普通 blocks the
                                // retreat. The outer loop then ends before health is refilled,
                                // which leaves the head-loss step below.
                                if (s.判断_占据格子 && s.种植判断_普通)
                                {
                                    操作_跳出 = true;
                                    break;
                                }
                                else
                                {
                                    // Otherwise a unit with 底座_水承载 becomes the carrier; if several
                                    // match, the last one found is used.
                                    if (s.底座_水承载)
                                    {
                                        事件_可搜寻到安全的地面土 = true;
                                        目标 = s;
                                    }
                                }
                            }
                        }
                    }

                    if (操作_跳出)
                    {
                        break;
                    }
                    else
                    {
                        if (事件_可搜寻到安全的地面土 && 目标 != null)
                        {
                            // On a carrier, the unit is raised to the carrier's 判断_身高 and added to
                            // its 承载单位. Without a carrier, 特性_可下水 is cleared.
                            Data_主属性.特性_可下水 = true;
                            Data_主属性.判断_高度 = 目标.判断_身高;
                            目标.承载单位.Add(Data_主属性);
                        }
                        else
                        {
                            Data_主属性.特性_可下水 = false;
                        }
                    }

                    // Only x changes, so row and depth stay the same. Health is refilled, and
                    // spell plays until SPELL_END returns to stand. 音效_逃跑 needs at least one clip.
                    transform.position = new Vector3(COs[i].transform.position.x, transform.position.y, transform.position.z);
                    Data_主属性.生命值_当前值 = Data_主属性.生命值_上限值;
                    Data_主属性.状态机_状态 = "spell";
                    输出.输出_音效(音效_逃跑[UnityEngine.Random.Range(0, 音效_逃跑.Count)]);
                    break;
                }
            }

            // Runs when no tile was found or the retreat was blocked. For example, 3 heads become
            // 2, the suffix-11 slots are hidden and health is refilled. At 1 head, health stays at
            // zero and 行动_生命值检测 destroys the unit on the next frame.
            if (Data_主属性.生命值_当前值 <= 0 && Data_主属性.状态_蛇草头 > 1)
            {
                Data_主属性.状态_蛇草头 -= 1;
                头改变();
                Data_主属性.生命值_当前值 = Data_主属性.生命值_上限值;
            }
        }

    }

    void 响应_事件响应(string type, EventObject obj)
    {
        if (obj.name == "ATTACK")
        {
            // The cooldown restarts near zero even when the target is gone; in that case no sound
            // or damage follows.
            Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
            if (Data_主属性.判断_当前目标 != null)
            {
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                // Each bite deals two hits of 攻击_伤害值 × 属性修正_伤害值 × head count: one physical cut and
                // one venom element. Base 10, modifier 1 and 3 heads give 30 per hit.
                输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值 * Data_主属性.状态_蛇草头,
                    伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
                输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值 * Data_主属性.状态_蛇草头,
                    伤害_攻击类型.元素, 伤害_属性类型.毒液, 伤害_弹药类型.啃食近战, false);
                输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
            }
        }
        else if (obj.name == "SPELL_END")
        {
            Data_主属性.状态机_状态 = "stand";
        }
        else if (obj.name == "ATTACK_END")
        {
            // Checking the state stops a late ATTACK_END from overwriting a spell that a retreat
            // started during the attack.
            if (Data_主属性.状态机_状态 == "attack")
            {
                Data_主属性.状态机_状态 = "stand";
            }
        }
        else if (obj.name == "DEATH")
        {
            Destroy(gameObject);
        }

    }

}
