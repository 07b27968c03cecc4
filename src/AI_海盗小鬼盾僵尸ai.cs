/*
 * Drives a zombie unit carrying an iron-gate shield, which loses the gate, then an arm, then its
 * head as its armor and health fall, and finally dies. Each frame it checks those thresholds, runs
 * a string-based state machine (stand, walk, attack, the shielded "_zl" variants, death), picks
 * and speeds up DragonBones animations, and sets its draw order. Finding a target happens on a
 * repeating timer whose start time is staggered through the game manager. All unit state sits in
 * Data_主属性, and DragonBones frame events feed back in to set walking pace, play hit sounds and
 * destroy the object.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_海盗小鬼盾僵尸ai : MonoBehaviour
{
    /// <summary>
    /// Shared unit data (health, armor, state string, target, direction, modifiers); every method
    /// here reads and writes this instead of its own fields.
    /// </summary>
    public Data_单位主属性 Data_主属性;
    /// <summary>
    /// Each list needs at least one clip whenever its sound plays, because the index comes from
    /// Random.Range(0, Count).
    /// </summary>
    public List<AudioClip> 音效_攻击 = new List<AudioClip>(), 音效_攻击障碍 = new List<AudioClip>(), 音效_吞噬 = new List<AudioClip>(), 音效_断肢 = new List<AudioClip>(), 音效_倒地 = new List<AudioClip>();
    /// <summary>
    /// Each prefab must carry Data_掉落物主属性, since the GetComponent result is used without a check.
    /// </summary>
    public GameObject 掉落物_胳膊,掉落物_头部,掉落物_铁门1,掉落物_铁门2;
    /// <summary>
    /// Name of the animation last faded in; a state string different from it triggers a new fade.
    /// </summary>
    public string 状态机_当前动画;
    /// <summary>
    /// Set to 1 or 0.2 by the WALK1/WALK2 frame events, so the walk translation follows the gait.
    /// </summary>
    public float 移动速率;

    void Start()
    {
        Mannger_游戏管理器 管理器 = Mannger_游戏管理器.GetMannger;
        // Each new unit starts scanning at the shared time point, then pushes that point on by one
        // frame, wrapping to 0 past the limit. With a point of 0.5 and a delta of 0.02, the next
        // unit starts at 0.52, which spreads scans over frames.
        InvokeRepeating("行动_目标集判断", 管理器.检测_时间点, 管理器.检测_时间间隔);
        管理器.检测_时间点 += Time.deltaTime;
        if (管理器.检测_时间点 > 管理器.检测_时间上限)
        {
            管理器.检测_时间点 = 0;
        }

        // Becomes stand_zl at the first animation update while armor is above 0.
        Data_主属性.状态机_状态 = "stand";

        // Routes animation frame events (ATTACK, WALK1, DEATH and others) into 响应_事件响应.
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        // Runs one tick at once so the state, animation, scale and sort order are set before the
        // first rendered frame.
        Update();
    }

    void Update()
    {
        // Health runs first so armor loss or death changes the state before the state machine, and
        // the state machine runs before the animation update so a new state is animated in the
        // same frame.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    void 行动_生命值检测()
    {
        // Runs once, as the flag moves from 0 to 1: it hides the gate slot and, unless 无尽创建, drops
        // two gate pieces.
        if (Data_主属性.防具_临界状态 == 0 && Data_主属性.防具_当前值 <= 0)
        {
            Data_主属性.Data_Arm.armature.GetSlot("铁栅门").displayIndex = -1;
            Data_主属性.防具_临界状态 = 1;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            if (Data_主属性.无尽创建 == false)
            {
                    Data_掉落物主属性 掉落物01 = Instantiate(掉落物_铁门1, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    掉落物01.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    // Pieces sit 0.9 ahead in the facing direction and 0.7 and 1.1 times the size
                    // above the body height; Y落点 is the unit's own y.
                    掉落物01.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * 0.9f, Data_主属性.判断_高度 + 0.7f * Data_主属性.属性修正_尺寸);
                    掉落物01.Y落点 = transform.position.y;
                    掉落物01.尺寸 = Data_主属性.属性修正_尺寸;
                    Data_掉落物主属性 掉落物02 = Instantiate(掉落物_铁门2, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    掉落物02.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    掉落物02.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * 0.9f, Data_主属性.判断_高度 + 1.1f * Data_主属性.属性修正_尺寸);
                    掉落物02.Y落点 = transform.position.y;
                    掉落物02.尺寸 = Data_主属性.属性修正_尺寸;
                // Plain stand no longer matches the current "_zl" animation and is not turned back
                // into a shielded variant once armor is 0, so the unshielded animation fades in.
                Data_主属性.状态机_状态 = "stand";
            }
        }
        // Arm threshold halfway between 临界值 and 上限值; with a limit of 200 and a critical value of
        // 50 it fires at 150 * 0.5 + 50 = 125.
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
        {
            Slot 右手 = Data_主属性.Data_Arm.armature.GetSlot("右手");
            右手.displayIndex = 1;
            右手.displayController = "death0";
            Data_主属性.生命值_临界状态 = 1;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            if (Data_主属性.无尽创建 == false)
            {
                Data_掉落物主属性 掉落物03 = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                掉落物03.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                掉落物03.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
                掉落物03.Y落点 = transform.position.y; 掉落物03.尺寸 = Data_主属性.属性修正_尺寸;

            }
        }
        // The * 0 term leaves just 临界值 (50 in the example above), and it needs stage 1, so the arm
        // always falls first; one big hit can pass both stages in the same call.
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
        {
            Slot 瞎子 = Data_主属性.Data_Arm.armature.GetSlot("头部");
            瞎子.displayIndex = -1;
            瞎子.displayController = "null";
            Slot 嘴 = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            嘴.displayIndex = -1;
            嘴.displayController = "null";
            Data_主属性.生命值_临界状态 = 2;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            // With armor zeroed, a gate still standing passes the armor check on the next frame
            // and is dropped too.
            Data_主属性.防具_当前值 = 0;
            if (Data_主属性.无尽创建 == false)
            {
                Data_掉落物主属性 掉落物04 = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                掉落物04.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                掉落物04.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2 * Data_主属性.属性修正_尺寸);
                掉落物04.Y落点 = transform.position.y; 掉落物04.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        if (Data_主属性.生命值_临界状态 == 2)
        {
            // A headless zombie loses 30 health per second, scaled by game speed, until it dies.
            Data_主属性.生命值_当前值 -= 30 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        // Flag 3 stops the drain above; the object is destroyed later by the DEATH frame event.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 3;
        }
    }
    void 行动_层更新()
    {
        // Lower units draw in front: y = -2.5 gives order 250, y = 1 gives -100.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        // The sign of the x scale mirrors the sprite toward the facing direction.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            // The shielded variants are swapped in only when the state changes, so while armor is
            // above 0 the state machine sees the "_zl" names.
            if (Data_主属性.状态机_状态 == "stand" && Data_主属性.防具_当前值 > 0)
                Data_主属性.状态机_状态 = "stand_zl";
            if (Data_主属性.状态机_状态 == "walk" && Data_主属性.防具_当前值 > 0)
                Data_主属性.状态机_状态 = "walk_zl";
            if (Data_主属性.状态机_状态 == "attack" && Data_主属性.防具_当前值 > 0)
                Data_主属性.状态机_状态 = "attack_zl";

            状态机_当前动画 = Data_主属性.状态机_状态;
            // The int 0 is appended to the name, so walk_zl plays "walk_zl0"; other animations in
            // the same layer and group fade out.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 0, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_zl")
        {
            // timeScale is recomputed every frame with a random factor of 0.8 to 1.2.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk" || Data_主属性.状态机_状态 == "walk_zl")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * Random.Range(0.8f, 1.2f);
        }

        if (Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "attack_zl")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }

        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }
    void 行动_状态机()
    {
        // Drops a target that now fails the checks, such as one that died or left range.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }
        string 状态 = Data_主属性.状态机_状态;
        // Both checks read the snapshot in 状态. Attack needs a target and walking needs none, so at
        // most one of them fires.
        if (Data_主属性.特征_无法攻击 == false)
        {
            if (状态 == "stand" || 状态 == "walk" || 状态 == "stand_zl" || 状态 == "walk_zl")
            {
                状态改变_攻击();
            }
        }
        if (Data_主属性.特征_无法移动 == false)
        {
            if (状态 == "stand" || 状态 == "stand_zl")
            {
                状态改变_移动();
            }
        }

        //速率管理
        if (状态 != "walk" && 状态 != "walk_zl")
        {
            // Clears the gait pace outside walking so an old WALK1 value can't move the unit
            // before the next event.
            移动速率 = 0;
        }
        switch (Data_主属性.状态机_状态)
        {
            #region 状态_站立
            case "stand":
                break;
            #endregion
            #region 状态_移动
            case "walk":
            case "walk_zl":
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                if (Data_主属性.特征_无法攻击)
                {
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        Data_主属性.状态机_状态 = "stand";
                        break;
                    }
                }
                transform.Translate(new Vector2(Data_主属性.判断_当前方向 , 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime *Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                break;
            #endregion
            #region 状态_攻击
            case "attack":
            case "attack_zl":
                if (Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                if (Data_主属性.判断_当前目标 != null)
                {
                    // Stage 2 means headless: the unit stays in attack but deals no damage and
                    // plays no sound.
                    if (Data_主属性.生命值_临界状态 < 2)
                    {
                        // Damage flows every frame, scaled by deltaTime, so 攻击_伤害值 is a per-second
                        // rate before the modifiers.
                        输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战);
                        if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                        {
                            输出.输出_音效(音效_吞噬[Random.Range(0, 音效_吞噬.Count)]);
                        }
                    }
                }
                else
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            #endregion
        }
    }
    void 行动_目标集判断()
    {
        // Row 0 means the unit has no row yet, so no scan happens.
        if (Data_主属性.判断_行 == 0) return;
        List<Data_单位主属性> 单位集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
        // Every valid candidate overwrites the target, and 判断_目标判断 turns down any not strictly
        // closer than the current one. The nearest unit by edge distance wins, and on a tie the
        // earlier one stays.
        for (int i = 0; i < 单位集.Count; i++)
        {
            if (单位集[i] != null && 判断_目标判断(单位集[i]))
            {
                Data_主属性.判断_当前目标 = 单位集[i];
            }
        }
    }
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            Data_主属性.状态机_状态 = "attack";
        }
    }
    void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;
        if (data.特性_无法被单位检测 == true) return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) return false;

        // A target more than its own thickness behind the facing side is ignored.
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x - data.判断_厚度) return false;
        }
        else
        {
            if (data.transform.position.x > transform.position.x + data.判断_厚度) return false;
        }

        // The distance is measured to the target's edge: with a centre gap of 1.4 and a thickness
        // of 0.3 it is 1.1, within a range of 1 times size 1.2.
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 || data.判断_行 != Data_主属性.判断_行) return false;

        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 && Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度) return false;

        return true;
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        string eventType = obj.name;
        switch (eventType)
        {
            case "ATTACK":
                // Only the sound and a 0.1 受伤 state come from this event; the damage itself comes
                // from the attack state.
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2)
                {
                    if (Data_主属性.判断_当前目标.判断_障碍物)
                    {
                        输出.输出_音效(音效_攻击障碍[Random.Range(0, 音效_攻击障碍.Count)]);
                    }
                    else
                    {
                        输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    }
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                }
                break;
            case "DEATH":
                // Ends the death animation by removing the unit.
                Destroy(gameObject);
                break;
            case "WALK1":
                移动速率 = 1;
                break;
            case "WALK2":
                移动速率 = 0.2f;
                break;
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                break;
        }
    }
}
