/*
 * Drives one unit each frame through health checks, a stand/walk/attack/death state machine,
 * DragonBones animation selection and draw-order updates. A repeating timer picks the nearest
 * valid enemy in the unit's row. Animation frame events handled in 响应_事件响应 supply the damage,
 * sounds, walking pace and self-destruction. Falling health removes body parts in stages and can
 * spawn falling limb pieces. All state sits on the shared Data_单位主属性 component, which the manager
 * and other units also read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;

public class AI_Z射线僵尸ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();

    public GameObject 掉落物_胳膊;
    public GameObject 掉落物_头部;

    public string 状态机_当前动画;
    public float 移动速率;

    void Start()
    {
        Mannger_游戏管理器 管理器 = Mannger_游戏管理器.GetMannger;
        // The first scan time comes from the shared manager, which is then advanced by one frame's
        // deltaTime and wrapped to 0 past its limit. Units spawned together therefore start their
        // timed target scans at staggered moments instead of on the same frame.
        InvokeRepeating("行动_目标集判断", 管理器.检测_时间点, 管理器.检测_时间间隔);
        管理器.检测_时间点 += Time.deltaTime;
        if (管理器.检测_时间点 > 管理器.检测_时间上限)
        { 管理器.检测_时间点 = 0; }

        Data_主属性.状态机_状态 = "stand";
        // Without this listener the unit never deals damage, never destroys itself and never
        // walks, since 移动速率 stays 0 until a WALK event sets it.
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // Runs the per-frame logic once right away, so the stand animation, scale and sort order
        // are already applied on the spawn frame.
        Update();
    }

    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    /// <summary>
    /// Stage 0 becomes 1 at the midpoint between the critical value and the maximum. For example,
    /// max 200 and critical 40 give (200-40)*0.5+40 = 120. Stage 1 becomes 2 at the critical value
    /// itself (factor 0, so 40). Checking the stage value first makes each stage fire only once.
    /// </summary>
    private void 行动_生命值检测()
    {
        // 动画事件设定
        if (Data_主属性.生命值_临界状态 == 0
            && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
        {
            // Arm loss switches the right-hand slot to its second display. The falling limb is
            // only spawned when 无尽创建 is false.
            Slot 右手 = Data_主属性.Data_Arm.armature.GetSlot("右手");
            右手.displayIndex = 1;
            右手.displayController = "death0";
            Data_主属性.生命值_临界状态 = 1;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            if (Data_主属性.无尽创建 == false)
            {
                GameObject obj = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity) as GameObject;
                Data_掉落物主属性 数据 = obj.GetComponent<Data_掉落物主属性>();
                // The dropped piece is mirrored to the unit's facing and scaled by its size. Y落点
                // records the ground height the piece bounces on.
                数据.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸
                    , Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                数据.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
                数据.Y落点 = transform.position.y;
                数据.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        if (Data_主属性.生命值_临界状态 == 1
            && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0f + Data_主属性.生命值_临界值)
        {
            Slot 头 = Data_主属性.Data_Arm.armature.GetSlot("头部");
            // A displayIndex of -1 hides the slot, so head, mouth and helmet all vanish together.
            头.displayIndex = -1;
            头.displayController = "null";
            Slot 嘴 = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            嘴.displayIndex = -1;
            嘴.displayController = "null";
            Slot 头盔 = Data_主属性.Data_Arm.armature.GetSlot("Z头盔");
            头盔.displayIndex = -1;
            头盔.displayController = "null";
            Data_主属性.生命值_临界状态 = 2;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            if (Data_主属性.无尽创建 == false)
            {
                GameObject obj = Instantiate(掉落物_头部, transform.position, Quaternion.identity) as GameObject;
                Data_掉落物主属性 数据 = obj.GetComponent<Data_掉落物主属性>();
                数据.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸
                    , Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                数据.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2f * Data_主属性.属性修正_尺寸);
                数据.Y落点 = transform.position.y;
                数据.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        // Once the head is gone, the unit loses 30 health per second of game time until it dies.
        if (Data_主属性.生命值_临界状态 == 2)
        { Data_主属性.生命值_当前值 -= 30 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度; }

        // 死亡
        if (Data_主属性.生命值_当前值 <= 0)
        {
            // Stage 3 ends all stage checks. The object is removed later by the DEATH frame event,
            // not here.
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 3;
        }
    }

    private void 行动_层更新()
    {
        // Units with a smaller y get a higher sortingOrder and draw in front. Scaling by -100
        // keeps a 0.01 height difference as a separate layer, e.g. y=1.25 gives -125.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        // Facing always copies the move direction, and a negative X scale mirrors the whole unit.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // 播放动画
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 扰动动作 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 扰动动作, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        // Playback speed is recomputed every frame with a new random factor from 0.8 to 1.2. For
        // walking it is also divided by size, so larger units step more slowly.
        if (Data_主属性.状态机_状态 == "stand")
        { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f); }
        if (Data_主属性.状态机_状态 == "walk")
        { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * Random.Range(0.8f, 1.2f); }
        if (Data_主属性.状态机_状态 == "attack")
        { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f); }
        if (Data_主属性.状态机_状态 == "death")
        { Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f); }
    }
    
    /// <summary>
    /// Transitions: stand or walk goes to attack when a target exists, and stand goes to walk when
    /// none exists. Walk and attack fall back to stand when a flag blocks them or the target is
    /// lost. Death is never left.
    /// </summary>
    private void 行动_状态机()
    {
        // 目标判断
        if (Data_主属性.判断_当前目标 != null)
        { if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            { Data_主属性.判断_当前目标 = null; } }

        // 状态机
        string 状态 = Data_主属性.状态机_状态;

        // 攻击
        if (Data_主属性.特征_无法攻击 == false)
        {
            if (状态 == "stand" || 状态 == "walk")
            { 状态改变_攻击(); }
        }

        // 移动
        if (Data_主属性.特征_无法移动 == false)
        {
            if (状态 == "stand")
            { 状态改变_移动(); }
        }

        // 移动速度
        if (状态 != "walk")
        { 移动速率 = 0; }

        // 行动
        状态 = Data_主属性.状态机_状态;
        if (状态 == "stand")
        {
            if (Data_主属性.判断_当前目标 != null)
            {
                if (判断_目标判断(Data_主属性.判断_当前目标) == false)
                { Data_主属性.判断_当前目标 = null; return; }
            }
        }

        if (状态 == "walk")
        {
            if (Data_主属性.特征_无法移动) // 无法移动
            { Data_主属性.状态机_状态 = "stand"; return; }
            if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
            { Data_主属性.状态机_状态 = "stand"; return; }
            // Distance per frame = direction × base speed × pace (1 or 0.2 from frame events) ×
            // speed modifiers × deltaTime × game speed.
            transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率
                * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
        }

        if (状态 == "attack")
        {
            if (Data_主属性.特征_无法攻击) // 无法攻击
            { Data_主属性.状态机_状态 = "stand"; return; }
            if (Data_主属性.判断_当前目标 == null) // 没目标空中待机
            { Data_主属性.状态机_状态 = "stand"; return; }
        }
    }

    /// <summary>
    /// Called by the timer. Each accepted candidate in the row replaces the current target, and a
    /// candidate must be strictly closer than the current one to pass, so the loop ends on the
    /// nearest valid unit. Row 0 skips the scan.
    /// </summary>
    private void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < 集.Count; i++)
            {
                if (集[i] != null)
                {
                    if (判断_目标判断(集[i]) == true)
                    { Data_主属性.判断_当前目标 = 集[i]; }
                }
            }
        }
    }

    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        { Data_主属性.状态机_状态 = "attack"; }
    }

    private void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        { Data_主属性.状态机_状态 = "walk"; }
    }

    /// <summary>
    /// Accepts a unit only if all of these hold: it is alive and on another side; it is detectable,
    /// or has a positive Z射线 status; it uses a ground, low or low-air collision type; it is not
    /// behind the facing, with its 厚度 as slack; its distance minus 厚度 is within attack range times
    /// size; it shares the row; and it is no farther than the current target.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
        { return false; }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        { return false; }
        if (data.特性_无法被单位检测)
        {
            if (data.状态_Z射线 <= 0)
            { return false; }
        }
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面
            || data.判断_碰撞类型 == 单位_碰撞类型.低矮
            || data.判断_碰撞类型 == 单位_碰撞类型.低空))
        { return false; }
        // Example: facing right at x=5, a target with 厚度 0.5 passes at any x of 4.5 or more.
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (!(data.transform.position.x >= transform.position.x - data.判断_厚度))
            { return false; }
        }
        else if (!(data.transform.position.x <= transform.position.x + data.判断_厚度))
        { return false; }
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        { return false; }
        if (data.判断_行 != Data_主属性.判断_行)
        { return false; }
        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                // The empty branch lets strictly closer candidates pass and rejects equal or
                // farther ones, so ties keep the current target.
                if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度)
                { }
                else
                { return false; }
            }
        }

        return true;
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        string xingwei = obj.name;
        if (xingwei == "ATTACK")
        {
            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
            if (Data_主属性.判断_当前目标 != null)
            {
                // Bosses skip the Z射线 status of 2, but still get the 0.1 hurt status and energy
                // damage scaled by 属性修正_伤害值.
                if (Data_主属性.判断_当前目标.判断_Boss == false)
                { 输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "Z射线", 2); }
                输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值
                    , 伤害_攻击类型.元素, 伤害_属性类型.能量, 伤害_弹药类型.特殊弹药, false);
            }
        }
        else if (xingwei == "DEATH_SOUND")
        { 输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]); }
        else if (xingwei == "DEATH")
        { Destroy(gameObject); }
        else if (xingwei == "WALK1")
        { 移动速率 = 1; }
        else if (xingwei == "WALK2")
        { 移动速率 = 0.2f; }
    }
}
