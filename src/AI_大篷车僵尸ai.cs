/*
 * Controls a wheeled unit that drives forward along its row and damages the valid target in front
 * of it on every frame of contact. A repeating invoke rescans the row for the nearest target.
 * Update then drops targets that stop qualifying, advances the state machine, and matches
 * animation, facing, speed and sort order to Data_主属性. Health bands switch the 车身 and 车顶 slot
 * images, and below a quarter of max health, or after a tire burst, health drains over time. Death
 * plays once through state 4, and the object is removed only when the armature fires its DEATH
 * frame event.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DragonBones;

public class AI_大篷车僵尸ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    /// <summary>
    /// Fragment prefabs spawned once at death with random offsets. Each needs a Data_掉落物主属性
    /// component.
    /// </summary>
    public GameObject 掉落物_碎片1;
    public GameObject 掉落物_碎片2;
    public GameObject 掉落物_碎片3;

    /// <summary>
    /// Every clip list must be non-empty when its sound plays, since an empty list is indexed at 0
    /// and throws.
    /// </summary>
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();
    public List<AudioClip> 音效_碾碎 = new List<AudioClip>();
    public List<AudioClip> 音效_爆胎 = new List<AudioClip>();
    public List<AudioClip> 音效_铁桶 = new List<AudioClip>();

    public string 状态机_当前动画;

    // Start is called before the first frame update
    void Start()
    {
        Mannger_游戏管理器 游戏管理器 = Mannger_游戏管理器.GetMannger;

        // The first scan is delayed by the manager's shared 检测_时间点. Each new unit pushes that
        // value forward by one frame time and wraps it to 0 past 检测_时间上限, so units created on
        // successive frames scan at staggered moments rather than together.
        InvokeRepeating("行动_目标集判断", 游戏管理器.检测_时间点, 游戏管理器.检测_时间间隔);
        游戏管理器.检测_时间点 += Time.deltaTime;
        if (游戏管理器.检测_时间点 > 游戏管理器.检测_时间上限)
        {
            游戏管理器.检测_时间点 = 0;
        }

        Data_主属性.状态机_状态 = "stand";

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

    private void 行动_生命值检测()
    {
        // Bands are fractions of 上限值. With 2000 max, above 1500 is state 0, 900 to 1500 is state
        // 1, 500 to 900 is state 2, and 500 or less is state 3, which shows the same image as
        // state 2. The < 4 guards stop a dead unit from being redrawn.
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_临界状态 < 4 && Data_主属性.生命值_当前值 > Data_主属性.生命值_上限值 * 0.75f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("车身").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("车顶").displayIndex = 0;
            Data_主属性.生命值_临界状态 = 0;
        }
        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_临界状态 < 4 && Data_主属性.生命值_当前值 <= Data_主属性.生命值_上限值 * 0.75f && Data_主属性.生命值_当前值 > Data_主属性.生命值_上限值 * 0.45f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("车身").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("车顶").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }
        if (Data_主属性.生命值_临界状态 != 2 && Data_主属性.生命值_临界状态 < 4 && Data_主属性.生命值_当前值 <= Data_主属性.生命值_上限值 * 0.45f && Data_主属性.生命值_当前值 > Data_主属性.生命值_上限值 * 0.25f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("车身").displayIndex = 2;
            Data_主属性.Data_Arm.armature.GetSlot("车顶").displayIndex = 2;
            Data_主属性.生命值_临界状态 = 2;
        }
        // This band has no != guard, so it rewrites state 3 and both slots every frame while
        // health stays low.
        if (Data_主属性.生命值_临界状态 < 4 && Data_主属性.生命值_当前值 <= Data_主属性.生命值_上限值 * 0.25f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("车身").displayIndex = 2;
            Data_主属性.Data_Arm.armature.GetSlot("车顶").displayIndex = 2;
            Data_主属性.生命值_临界状态 = 3;
        }
        // Drain is 100 health per second at game speed 1, so 500 remaining health lasts about 5
        // seconds. It also covers stand_bt, which 响应_事件响应 sets when BT_END fires.
        if (Data_主属性.生命值_临界状态 == 3 || Data_主属性.状态机_状态 == "stand_bt")
        {
            Data_主属性.生命值_当前值 -= 100 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        // Health at or below zero forces the death state every frame. State 4 limits the sound and
        // fragments to the first such frame, and Destroy waits for the DEATH frame event.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";

            if (Data_主属性.生命值_临界状态 != 4)
            {
                // 音效 死亡
                输出.输出_音效(音效_死亡[Random.Range(0, 音效_死亡.Count)]);

                if (!Data_主属性.无尽创建)
                {
                    Data_掉落物主属性 碎片1 = Instantiate(掉落物_碎片1, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    碎片1.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    // Each fragment gets its own random offset: x from -1.5 to 1.5, and a height
                    // of 1 to 2 times 属性修正_尺寸 above 判断_高度.
                    碎片1.图像.transform.localPosition = new Vector2(Random.Range(-1.5f, 1.5f), Data_主属性.判断_高度 + Random.Range(1.0f, 2.0f) * Data_主属性.属性修正_尺寸);
                    碎片1.Y落点 = transform.position.y;
                    碎片1.尺寸 = Data_主属性.属性修正_尺寸;
                    Data_掉落物主属性 碎片2 = Instantiate(掉落物_碎片2, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    碎片2.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    碎片2.图像.transform.localPosition = new Vector2(Random.Range(-1.5f, 1.5f), Data_主属性.判断_高度 + Random.Range(1.0f, 2.0f) * Data_主属性.属性修正_尺寸);
                    碎片2.Y落点 = transform.position.y;
                    碎片2.尺寸 = Data_主属性.属性修正_尺寸;
                    Data_掉落物主属性 碎片3 = Instantiate(掉落物_碎片3, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    碎片3.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    碎片3.图像.transform.localPosition = new Vector2(Random.Range(-1.5f, 1.5f), Data_主属性.判断_高度 + Random.Range(1.0f, 2.0f) * Data_主属性.属性修正_尺寸);
                    碎片3.Y落点 = transform.position.y;
                    碎片3.尺寸 = Data_主属性.属性修正_尺寸;
                }
                Data_主属性.生命值_临界状态 = 4;
            }
        }
    }

    private void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;

            int 动画编号 = 0;

            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 动画编号.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);

            // Entering the bt animation plays the burst clip once and sets 状态_无法移动. Its BT_END
            // event later moves the state to stand_bt.
            if (状态机_当前动画 == "bt")
            {
                // 音效 爆胎
                输出.输出_音效(音效_爆胎[Random.Range(0, 音效_爆胎.Count)]);

                Data_主属性.状态_无法移动 = true;
            }
        }

        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_bt" || Data_主属性.状态机_状态 == "bt")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk" || Data_主属性.状态机_状态 == "walk_death")
        {
            // Walking rates are divided by 属性修正_尺寸, so a unit at size 2 plays its walk at half the
            // rate of one at size 1 with the same speeds.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            // The death clip ignores the unit's move and attack modifiers.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }

    private void 行动_状态机()
    {
        // A target kept from an earlier scan is re-validated every frame, since it may have died,
        // left range or changed row between scans.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        // This reads 特征_无法移动. The tire burst sets 状态_无法移动, a different field, which this method
        // reads only in the walk_death branch.
        if (!Data_主属性.特征_无法移动 && Data_主属性.状态机_状态 == "stand")
        {
            状态改变_移动();
        }

        if (Data_主属性.状态机_状态 == "walk")
        {
            // Order matters here. Reaching health state 3 switches to walk_death before any other
            // check, and a stop or a target counts only once that is ruled out.
            if (Data_主属性.生命值_临界状态 >= 3)
            {
                Data_主属性.状态机_状态 = "walk_death";
            }
            else if (Data_主属性.特征_无法移动)
            {
                Data_主属性.状态机_状态 = "stand";
            }
            else if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
            {
                Data_主属性.状态机_状态 = "stand";
            }
            else if (Data_主属性.判断_当前目标 != null)
            {
                if (!判断_目标判断(Data_主属性.判断_当前目标))
                {
                    Data_主属性.判断_当前目标 = null;
                    return;
                }
                // Damage is applied per frame and scaled by deltaTime, so it totals 攻击_伤害值 per
                // second with all modifiers at 1: 120 damage at 60 frames per second is 2 per
                // frame. When a hit leaves the target at or below zero health the crush clip
                // plays, and on the next frame the dead target fails 判断_目标判断 and is dropped.
                输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度* Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战);
                if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                {
                    // 音效 碾碎
                    输出.输出_音效(音效_碾碎[Random.Range(0, 音效_碾碎.Count)]);
                }
            }
            else
            {
                // With no target the unit moves along its local x axis in the sign of 判断_当前方向, at
                // 移动_移动速度 per second when every modifier is 1.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.Self);
            }
        }
        else if (Data_主属性.状态机_状态 == "walk_death")
        {
            // Health restored above the 25% mark returns the unit to walk.
            if (Data_主属性.生命值_临界状态 < 3)
            {
                Data_主属性.状态机_状态 = "walk";
            }
            else if (Data_主属性.特征_无法移动)
            {
                Data_主属性.状态机_状态 = "stand";
            }
            else if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
            {
                Data_主属性.状态机_状态 = "stand";
            }
            else if (Data_主属性.判断_当前目标 != null)
            {
                if (!判断_目标判断(Data_主属性.判断_当前目标))
                {
                    Data_主属性.判断_当前目标 = null;
                    return;
                }
                // A target with 特性_扎破轮胎 takes one hit of 攻击_伤害值 times 属性修正_伤害值, not scaled by
                // deltaTime. The unit loses 500 health and sets 状态_无法移动, so this branch fires only
                // once, and later contact falls to the continuous damage below.
                if (Data_主属性.判断_当前目标.特性_扎破轮胎 && !Data_主属性.状态_无法移动)
                {
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                    输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战);
                    // 音效 爆胎
                    输出.输出_音效(音效_爆胎[Random.Range(0, 音效_爆胎.Count)]);
                    Data_主属性.生命值_当前值 -= 500;
                    Data_主属性.状态_无法移动 = true;
                }
                else
                {
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                    输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战);
                    if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                    {
                        // 音效 碾碎
                        输出.输出_音效(音效_碾碎[Random.Range(0, 音效_碾碎.Count)]);
                    }
                }
            }
            else
            {
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.Self);
            }
        }
    }

    private void 行动_目标集判断()
    {
        // Row 0 is skipped, so a unit with 判断_行 of 0 never picks a target here.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> data_单位主属性s = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            // 判断_目标判断 rejects any candidate not strictly closer than the current target. Each
            // accepted unit therefore replaces the previous one, and the loop ends on the nearest.
            // With no target and edge distances 1.2, 0.8 and 0.8, the first 0.8 wins and the tie
            // is rejected.
            for (int i = 0; i < data_单位主属性s.Count; i++)
            {
                if (data_单位主属性s[i] != null && 判断_目标判断(data_单位主属性s[i]))
                {
                    Data_主属性.判断_当前目标 = data_单位主属性s[i];
                }
            }
        }
    }

    private void 状态改变_移动()
    {
        // Only a unit with no target starts walking; with a target it stays in stand.
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }

    private void 事件响应_伤害(object[] A)
    {
        // A[3] must be a boxed int. Values 1 to 3 play a 铁桶 clip.
        int A0 = (int)A[3];

        if (A0 == 2 || A0 == 3 || A0 == 1)
        {
            // 音效 铁桶
            输出.输出_音效(音效_铁桶[Random.Range(0, 音效_铁桶.Count)]);
        }
    }

    /// <summary>
    /// A candidate must be alive, of another faction, detectable, of one of four collision types,
    /// in front, in range, in the same row, and nearer than the current target. Facing right
    /// (direction &gt; 0) rejects units more than their 判断_厚度 behind. Range subtracts 判断_厚度 from
    /// the centre distance, so with 攻击_范围 1 and size 1.5 a unit 1.8 away with thickness 0.4 counts
    /// as 1.4 and is accepted.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        if (Data_主属性.判断_当前方向 > 0 && data.transform.position.x < transform.position.x - data.判断_厚度)
        {
            return false;
        }
        if (Data_主属性.判断_当前方向 <= 0 && data.transform.position.x > transform.position.x + data.判断_厚度)
        {
            return false;
        }
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        // The current target itself passes this check, so it is never rejected for failing to beat
        // its own distance.
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 && Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Accepts units other than the current target that occupy a cell and lie within half the
    /// scaled attack range of that target, measured from the target. The current target must be
    /// set, since its position is read here.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if ((data == Data_主属性.判断_当前目标))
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
        if (!data.判断_占据格子)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        if (Vector2.Distance(Data_主属性.判断_当前目标.transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * 0.5f * Data_主属性.属性修正_尺寸)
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
        // DEATH removes the object, completing the death that began when health reached zero.
        // BT_END leaves the burst animation for stand_bt, which keeps the health drain running.
        string 事件名 = obj.name;
        if (事件名 == "DEATH")
        {
            Destroy(gameObject);
        }
        if (事件名 == "BT_END")
        {
            Data_主属性.状态机_状态 = "stand_bt";
        }
    }
}
