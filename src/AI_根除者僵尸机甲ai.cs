/*
 * Drives a boss unit through a string-keyed state machine held in Data_主属性.状态机_状态 and turns
 * DragonBones animation frame events into its real effects. Update runs health checks, then state
 * transitions and walking, then animation sync, then draw-order sorting, in that order. 状态改变_攻击
 * only chooses an attack and switches state. Projectiles, melee hits, summons, debris and
 * self-destruction happen later in 响应_事件响应, when the matching named frame event fires, and the
 * "_END" events return the unit to "stand". 枪炮攻击位置, 枪炮攻击高度, 移动速率 and Data_主属性.判断_当前目标 carry data
 * from the state machine to those event handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;//序列导入

public class AI_根除者僵尸机甲ai : MonoBehaviour
{
    /// <summary>
    /// Shared unit data that every method reads and writes: state string, health, facing, row,
    /// modifiers and the DragonBones armature (Data_Arm).
    /// </summary>
    public Data_单位主属性 Data_主属性;
    /// <summary>
    /// Prefab that Start spawns once per qualifying row, so hits landing on that row's y are
    /// redirected to this unit.
    /// </summary>
    public GameObject 物体_伤害判断;
    /// <summary>
    /// Prefabs picked at random, three at a time, by the ATTACK_ZH frame event.
    /// </summary>
    public List<GameObject> 召唤僵尸 = new List<GameObject>();
    public GameObject 子弹_枪炮;
    public GameObject 子弹_导弹;
    public GameObject 特效_召唤;
    /// <summary>
    /// Ground point aimed at by the gun attack. It is chosen in 状态改变_攻击 case 0, read by each
    /// ATTACK_QP event, and moved 0.3 further forward after every shot, so repeated shots sweep
    /// along the ground.
    /// </summary>
    public Vector3 枪炮攻击位置;
    /// <summary>
    /// Target's 判断_高度 captured together with 枪炮攻击位置; ATTACK_QP bullets descend toward this height.
    /// </summary>
    public float 枪炮攻击高度;

    /// <summary>
    /// Debris prefabs spawned by the DEATH_SOUND and DEATH_BIG events.
    /// </summary>
    public GameObject 掉落物_碎片1;
    public GameObject 掉落物_碎片2;
    public GameObject 掉落物_碎片3;
    public GameObject 掉落物_碎片4;
    public GameObject 掉落物_碎片5;
    public GameObject 掉落物_碎片6;
    public GameObject 掉落物_碎片7;

    /// <summary>
    /// Each list is indexed with Random.Range(0, Count) when played, so a list that gets played
    /// must hold at least one clip.
    /// </summary>
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();
    public List<AudioClip> 音效_召唤 = new List<AudioClip>();
    public List<AudioClip> 音效_近战攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_枪炮攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_导弹攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_铁桶 = new List<AudioClip>();
    public List<AudioClip> 音效_脚步 = new List<AudioClip>();


    /// <summary>
    /// Name of the state whose animation was last started. 行动_动画更新 compares it with the live state
    /// so that a fade-in starts only on a change.
    /// </summary>
    public string 状态机_当前动画;
    /// <summary>
    /// Walk speed multiplier driven by animation events: WALK1 sets it to 1, WALK0 to 0.2, and
    /// 行动_状态机 sets it to 0 in any state other than "walk". Movement therefore pulses with the gait
    /// instead of staying constant.
    /// </summary>
    public float 移动速率;

    //行动
    void Start()
    {
        // Starts idle; 行动_动画更新 sees that this differs from 状态机_当前动画 and fades in "stand0" on the
        // first tick.
        Data_主属性.状态机_状态 = "stand";

        //适应boss集
        var obj = FindObjectsOfType<Data_行单位集主属性>();
        for (int a = 0; a < obj.Length; a++)
        {
            if (Mathf.Abs(obj[a].transform.position.y - transform.position.y) > 1 && obj[a].transform.position.y - transform.position.y < 6 && obj[a].transform.position.y - transform.position.y > -1)
            {
                // The proxy keeps this unit's x and takes the row's y. It follows this transform,
                // shares its camp, points 替受伤害_判定点 at this unit's data and is flagged as a boss.
                GameObject target = Instantiate(物体_伤害判断, new Vector3(transform.position.x, obj[a].transform.position.y), Quaternion.identity);
                Data_单位主属性 data = target.GetComponent<Data_单位主属性>();
                target.GetComponent<AI_替受伤害跟随ai>().目标 = transform;
                data.判断_阵营 = Data_主属性.判断_阵营;
                data.替受伤害_判定点 = Data_主属性;
                data.判断_Boss = true;
            }
        }
        // Every named frame event from the armature goes to 响应_事件响应. This is how attacks,
        // footsteps and death effects are timed to the animation.
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        // Runs one full tick at once, so health, state, animation and sorting are set before the
        // first rendered frame.
        Update();
    }
    void Update()
    {
        // Health runs first, so a unit that drops to zero health enters "death" before the state
        // machine acts in the same frame.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    /// <summary>
    /// Swaps the 身体, 右后脚 and 右前脚 slots to damage display 1 and then 2 as health falls, using
    /// 生命值_临界状态 so each stage fires once and only in order. Thresholds sit 66% and 33% of the way
    /// from 生命值_临界值 up to 生命值_上限值. Example: 上限 1000 and 临界值 200 give (800 × 0.66) + 200 = 728 and
    /// (800 × 0.33) + 200 = 464.
    /// </summary>
    void 行动_生命值检测()
    {
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;

            Data_主属性.Data_Arm.armature.GetSlot("右后脚").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;

            Data_主属性.Data_Arm.armature.GetSlot("右前脚").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 2;
            Data_主属性.生命值_临界状态 = 2;

            Data_主属性.Data_Arm.armature.GetSlot("右后脚").displayIndex = 2;
            Data_主属性.生命值_临界状态 = 2;

            Data_主属性.Data_Arm.armature.GetSlot("右前脚").displayIndex = 2;
            Data_主属性.生命值_临界状态 = 2;
        }
        // Checked every frame, so the unit is forced back into "death" even after another method
        // changes the state.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
        }
    }
    /// <summary>
    /// Sorting order is -100 × y, truncated to int, so a unit lower on screen draws in front.
    /// Example: y 2.5 gives -250 and y -1 gives 100.
    /// </summary>
    void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        // Facing follows 判断_前进方向 every frame. The negative x scale mirrors the whole unit when the
        // direction is negative.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        // Raises the armature by 判断_高度 inside the unit, so the sprite's height is separate from
        // its ground position.
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // The attack cooldown grows by scaled time until it reaches 攻击_间隔上限 and can overshoot by
        // one frame's step. 状态改变_攻击 only acts once it is at or above the cap.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int a = 0;
            // Animation names are the state plus "0", for example "walk0" or "attack_qp0". The
            // fade replaces whatever plays in the same layer and group.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + a, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }


        if (Data_主属性.状态机_状态 == "stand")
        {
            // timeScale is recomputed each frame with a fresh 0.8–1.2 random factor, so playback
            // speed jitters while the state lasts.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            // The walk speed is divided by 属性修正_尺寸, so a larger unit steps more slowly. Example:
            // 尺寸 2 halves the step rate against 尺寸 1.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack_qp" || Data_主属性.状态机_状态 == "attack_dd" || Data_主属性.状态机_状态 == "attack_jz" || Data_主属性.状态机_状态 == "attack_zh")
        {
            // All four attack states play 1.3–1.4 times faster and are scaled by 属性修正_攻击速度 rather
            // than 属性修正_移动速度.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(1.3f, 1.4f);
        }

        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }
    void 行动_状态机()
    {
        // Drops the stored target once it no longer passes 判断_目标判断, for example when it has died
        // or moved behind the unit, so movement can resume.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        // Snapshot of the state before any transition. Move and attack both test the snapshot, but
        // each attack case rechecks the live state, so a switch to "walk" here stops any attack
        // from starting in the same frame.
        string ai = Data_主属性.状态机_状态;
        if (Data_主属性.特征_无法移动 == false && ai == "stand")
        {
            状态改变_移动();
        }
        if (Data_主属性.特征_无法攻击 == false && ai == "stand")
        {
            状态改变_攻击();
        }
        // Outside "walk" the pulse multiplier is cleared, so a WALK event left over from a
        // previous walk cycle cannot move the unit.
        if (ai != "walk")
        {
            移动速率 = 0;
        }
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "walk":

                // Walking stops when movement is disabled, or when attacking is disabled and a
                // target is held.
                if (Data_主属性.特征_无法移动 == true)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                if (Data_主属性.特征_无法攻击 == true && Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                // The walk stops at fixed x limits: facing right, it walks only while x < -12.5;
                // facing left, only while x > 10.5. Example: facing right at x -12.5 switches back
                // to "stand".
                if (Data_主属性.判断_当前方向 > 0 && transform.position.x >= -12.5f || Data_主属性.判断_当前方向 < 0 && transform.position.x <= 10.5f)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                // Horizontal step along the facing, scaled by base speed, 移动速率, the speed
                // modifiers, frame time and game speed. When 移动速率 is 0 the unit does not move.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                break;
            case "attack":
                break;
            case "death":
                break;
        }


    }
    /// <summary>
    /// Scans this unit's own row (skipped when 判断_行 is 0) and leaves the last valid unit found as
    /// the current target.
    /// </summary>
    void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            var target0 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int a = 0; a < target0.Count; a++)
            {
                if (target0[a] != null)
                {
                    if (判断_目标判断(target0[a]) == true)
                    {
                        Data_主属性.判断_当前目标 = target0[a];
                    }
                }
            }
        }
    }
    /// <summary>
    /// Gathers units from rows 1 to 6, keeps those that pass 判断_目标判断, and picks one at random as
    /// the current target. If none qualify, the target stays null. ATTACK_DD calls it when no
    /// target is held.
    /// </summary>
    void 导弹判定()
    {
        List<Data_单位主属性> target0 = new List<Data_单位主属性>();
        List<Data_单位主属性> target1 = new List<Data_单位主属性>();
        if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
        {
            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
        }
        if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
        {
            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
        }
        if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
        {
            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
        }
        if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
        {
            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
        }
        if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
        {
            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
        }
        if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
        {
            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
        }
        for (int a = 0; a < target1.Count; a++)
        {
            if (target1[a] != null)
            {
                if (判断_目标判断(target1[a]) == true)
                {
                    target0.Add(target1[a]);
                }
            }
        }
        if (target0.Count > 0)
        {
            Data_主属性.判断_当前目标 = target0[UnityEngine.Random.Range(0, target0.Count)];
        }
    }

    /// <summary>
    /// Runs only from "stand" and only once the cooldown is full. Random.Range(0, 4) on ints gives
    /// 0–3, so gun, missile, melee and summon each have a one-in-four chance. A roll whose
    /// conditions fail leaves the unit standing, and a new roll comes on a later frame.
    /// </summary>
    void 状态改变_攻击()
    {
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            int target = UnityEngine.Random.Range(0, 4);
            switch (target)
            {
                case 0:
                    //枪炮
                    if (Data_主属性.状态机_状态 == "stand")
                    {
                        // Gun candidates come from rows 1 to 6 and must be valid targets more than
                        // 12 units away in x, so the gun covers only distant enemies.
                        List<Data_单位主属性> target0 = new List<Data_单位主属性>();
                        List<Data_单位主属性> target1 = new List<Data_单位主属性>();
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
                        }
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
                        }
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
                        }
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
                        }
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
                        }
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
                        }
                        for (int a = 0; a < target1.Count; a++)
                        {
                            if (target1[a] != null)
                            {
                                if (判断_目标判断(target1[a]) == true)
                                {
                                    if (Mathf.Abs(transform.position.x - target1[a].transform.position.x) > 12)
                                        target0.Add(target1[a]);
                                }
                            }
                        }
                        if (target0.Count > 0)
                        {
                            int aas = UnityEngine.Random.Range(0, target0.Count);
                            // Gun and missile reset the cooldown as soon as they are chosen, and
                            // again on their _END events.
                            Data_主属性.攻击_间隔 = 0;
                            // The aim starts 3 units short of the target along the facing (toward
                            // this unit). Example: facing +1 with the target at x 20 aims at x 17.
                            // Each ATTACK_QP then advances the aim by 0.3.
                            枪炮攻击位置 = target0[aas].transform.position + new Vector3(Data_主属性.判断_当前方向 * -3, 0);
                            枪炮攻击高度 = target0[aas].判断_高度;
                            Data_主属性.状态机_状态 = "attack_qp";
                        }
                    }
                    break;
                case 1:
                    //导弹
                    if (Data_主属性.状态机_状态 == "stand")
                    {
                        List<Data_单位主属性> target0 = new List<Data_单位主属性>();
                        List<Data_单位主属性> target1 = new List<Data_单位主属性>();
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
                        }
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
                        }
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
                        }
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
                        }
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
                        }
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
                        }
                        for (int a = 0; a < target1.Count; a++)
                        {
                            if (target1[a] != null)
                            {
                                if (判断_目标判断(target1[a]) == true)
                                {
                                    target0.Add(target1[a]);
                                }
                            }
                        }
                        if (target0.Count > 0)
                        {
                            Data_主属性.攻击_间隔 = 0;
                            // The missile target is stored now; ATTACK_DD re-picks only if it has
                            // been cleared by then.
                            Data_主属性.判断_当前目标 = target0[UnityEngine.Random.Range(0, target0.Count)];
                            Data_主属性.状态机_状态 = "attack_dd";
                        }
                    }
                    break;  
                case 2:
                    //近战
                    if (Data_主属性.状态机_状态 == "stand")
                    {
                        // Melee scans this row and the two rows numbered below it. It starts on
                        // the first unit inside melee range, and the cooldown is only reset when
                        // ATTACK_JZ_END fires.
                        List<Data_单位主属性> target1 = new List<Data_单位主属性>();
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                        }
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行-1) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行-1));
                        }
                        if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行-2) != null)
                        {
                            target1.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行-2));
                        }

                        for (int a = 0; a < target1.Count; a++)
                        {
                            if (target1[a] != null)
                            {
                                if (判断_目标判断_近战范围(target1[a]) == true)
                                {
                                    Data_主属性.状态机_状态 = "attack_jz";
                                    return;
                                }
                            }
                        }
                    }
                    break;
                case 3:
                    //召唤
                    if (Data_主属性.状态机_状态 == "stand")
                    {
                        // Summon needs no target check; whether anything spawns is decided when
                        // ATTACK_ZH fires.
                        Data_主属性.状态机_状态 = "attack_zh";
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Starts walking only when no target is held and the unit is still on the outer side of the x
    /// limits that 行动_状态机 checks in "walk".
    /// </summary>
    void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            if (Data_主属性.判断_当前方向 > 0 && transform.position.x < -12.5f || Data_主属性.判断_当前方向 < 0 && transform.position.x > 10.5f)
            {
                Data_主属性.状态机_状态 = "walk";
            }
        }
    }
    /// <summary>
    /// A unit is valid when it is alive, belongs to another camp, is detectable, has one of the
    /// five listed collision types, and is not behind this unit per 判断_当前方向. A unit at exactly the
    /// same x passes.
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
        if (data.特性_无法被单位检测 == true)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)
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
        return true;
    }
    /// <summary>
    /// Melee rule: alive, another camp, detectable, not behind, and of type 低矮, 伏地 or 地面. The held
    /// 判断_当前目标 is always excluded.
    /// </summary>
    bool 判断_目标判断_近战范围(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (data == Data_主属性.判断_当前目标)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.特性_无法被单位检测 == true)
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地 && data.判断_碰撞类型 != 单位_碰撞类型.地面)
        {
            return false;
        }
        // The distance counts from the target's near edge: |dx| minus 判断_厚度 must not exceed 10 ×
        // 属性修正_尺寸. Example: 尺寸 1, dx 11, 厚度 2 gives 9, which is within range.
        if ((Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度) > 10 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Expects A[3] to hold a boxed int. Damage types 1, 2 and 3 play a random 音效_铁桶 clip; other
    /// values do nothing.
    /// </summary>
    void 事件响应_伤害(object[] A)
    {
        int 伤害类型 = (int)A[3];
        if (伤害类型 == 2 || 伤害类型 == 3 || 伤害类型 == 1)
        {
            输出.输出_音效(音效_铁桶[UnityEngine.Random.Range(0, 音效_铁桶.Count)]);
        }
    }
    /// <summary>
    /// Dispatches armature frame events by event name. Attack events create the effects of the
    /// attack that 状态改变_攻击 chose, and _END events close the attack.
    /// </summary>
    void 响应_事件响应(string type, EventObject obj)
    {
        string name = obj.name;
        switch (name)
        {
            case "ATTACK_QP":
                {
                    输出.输出_音效(音效_枪炮攻击[UnityEngine.Random.Range(0, 音效_枪炮攻击.Count)]);
                    // Each gun shot spawns 7 units ahead and 3 up and deals 0.2× the base damage
                    // scaled by 属性修正_伤害值.
                    GameObject p_obj0 = Instantiate(子弹_枪炮, transform.position + new Vector3(Data_主属性.判断_当前方向 * 7, 3, 0), Quaternion.identity);
                    Data_子弹主属性 data = p_obj0.gameObject.GetComponent<Data_子弹主属性>();
                    data.判断_阵营 = Data_主属性.判断_阵营;
                    data.攻击_伤害值 = Data_主属性.攻击_伤害值 * 0.2f * Data_主属性.属性修正_伤害值;
                    data.判断_行 = Data_主属性.判断_行;
                    data.生命值_上限值 = 1;
                    data.生命值_当前值 = 1;
                    data.移动_移动速度 = 25;
                    data.判断_高度 = 10;
                    // Direction is the ground vector toward the current aim point. The bullet
                    // starts at height 10 and flies at speed 25.
                    data.移动_方向 = (枪炮攻击位置 - data.transform.position).normalized;
                    // Vertical speed is the height drop divided by flight time (distance / speed),
                    // so the bullet reaches 枪炮攻击高度 as it arrives. Example: height 10 to 0 over
                    // distance 50 at speed 25 takes 2 s, giving -5.
                    data.移动_高度速度 = -((data.判断_高度 - 枪炮攻击高度) / (Vector3.Distance(枪炮攻击位置, data.transform.position) / data.移动_移动速度));                                                                      //高度差/时间
                    data.碰撞_碰撞箱上位置 = data.transform.position.x;                                                                                                                       //碰撞区域设定
                    data.transform.localScale = new Vector3(Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸 * 1f, Data_主属性.属性修正_尺寸);
                    // Points the sprite from its own raised position to the target's raised
                    // position, then turns it 90° about z to match the sprite's orientation.
                    data.Data_Arm.transform.up = ((枪炮攻击位置 + new Vector3(0, 枪炮攻击高度)) - (data.transform.position + new Vector3(0, data.判断_高度))).normalized;
                    data.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * 90);
                    枪炮攻击位置 += new Vector3(Data_主属性.判断_当前方向 * 0.3f, 0);
                    break;
                }
            case "ATTACK_DD":
                {
                    // Falls back to a random valid target from rows 1 to 6. If there is still
                    // none, no missile is fired.
                    if (Data_主属性.判断_当前目标 == null)
                    {
                        导弹判定();
                    }
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        输出.输出_音效(音效_导弹攻击[UnityEngine.Random.Range(0, 音效_导弹攻击.Count)]);
                        GameObject p_obj0 = Instantiate(子弹_导弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 2, 3, 0), Quaternion.identity);
                        Data_子弹主属性 data = p_obj0.gameObject.GetComponent<Data_子弹主属性>();
                        data.判断_阵营 = Data_主属性.判断_阵营;
                        // Missiles deal 1.5× base damage, start 2 ahead at height 8, move at speed
                        // 20, and use the same height-over-time descent as the gun, aimed at the
                        // held target.
                        data.攻击_伤害值 = Data_主属性.攻击_伤害值 * 1.5f * Data_主属性.属性修正_伤害值;
                        data.判断_行 = Data_主属性.判断_行;
                        data.生命值_上限值 = 1;
                        data.生命值_当前值 = 1;
                        data.移动_移动速度 = 20;
                        data.判断_高度 = 8;
                        data.移动_方向 = (Data_主属性.判断_当前目标.transform.position - data.transform.position).normalized;

                        data.移动_高度速度 = -((data.判断_高度 - Data_主属性.判断_当前目标.判断_高度) / (Vector3.Distance(Data_主属性.判断_当前目标.transform.position, data.transform.position) / data.移动_移动速度));                                                                      //高度差/时间
                        data.碰撞_碰撞箱上位置 = data.transform.position.x;                                                                                                                       //碰撞区域设定
                        data.transform.localScale = new Vector3(Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸 * 1f, Data_主属性.属性修正_尺寸);
                        data.Data_Arm.transform.up = ((Data_主属性.判断_当前目标.transform.position + new Vector3(0, Data_主属性.判断_当前目标.判断_高度)) - (data.transform.position + new Vector3(0, data.判断_高度))).normalized;
                        data.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * 90);
                    }
                    break;
                }
            case "ATTACK_JZ":
                {
                    输出.输出_音效(音效_近战攻击[UnityEngine.Random.Range(0, 音效_近战攻击.Count)]);
                    // Melee shakes the camera and hits every unit in range across the three rows
                    // for 3× base damage, applying the 受伤 status for 0.1.
                    Mannger_镜头管理器.GetMannger.震动(0.15f);
                    List<Data_单位主属性> target0 = new List<Data_单位主属性>();
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                    {
                        target0.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                    }
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                    {
                        target0.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                    }
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 2) != null)
                    {
                        target0.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 2));
                    }
                    for (int a = 0; a < target0.Count; a++)
                    {
                        if (target0[a] != null)
                        {
                            if (判断_目标判断_近战范围(target0[a]) == true)
                            {
                                输出.输出_伤害(gameObject, target0[a].gameObject, Data_主属性.攻击_伤害值 * 3f * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战, false);
                                输出.输出_状态(target0[a].gameObject, "受伤", 0.1f);
                            }
                        }
                    }
                    break;
                }
            case "ATTACK_ZH":
                {
                    // Only tiles tagged 地图格子 within 5 units of this x are used. With no such tile,
                    // or an empty 召唤僵尸 list, nothing spawns and no sound plays.
                    GameObject[] qqq = GameObject.FindGameObjectsWithTag("地图格子");
                    List<GameObject> 范围内格子 = new List<GameObject>();
                    for (int a = 0; a < qqq.Length; a++)
                    {
                        if (Mathf.Abs(qqq[a].transform.position.x - transform.position.x) <= 5)
                        {
                            范围内格子.Add(qqq[a]);
                        }
                    }
                    if (范围内格子.Count > 0)
                    {
                        if (召唤僵尸.Count > 0)
                        {
                            输出.输出_音效(音效_召唤[UnityEngine.Random.Range(0, 音效_召唤.Count)]);
                            // Three summons, each a random prefab on a random nearby tile placed 1
                            // unit lower, with a spawn effect. Each copies this unit's camp and
                            // forward direction.
                            for (int a = 0; a < 3; a++)
                            {
                                GameObject obj0 = Instantiate(召唤僵尸[UnityEngine.Random.Range(0, 召唤僵尸.Count)], 范围内格子[UnityEngine.Random.Range(0, 范围内格子.Count)].transform.position + new Vector3(0, -1), Quaternion.identity);
                                Instantiate(特效_召唤, obj0.transform.position, Quaternion.identity);
                                Data_单位主属性 obj0_data = obj0.GetComponent<Data_单位主属性>();
                                obj0_data.判断_阵营 = Data_主属性.判断_阵营;
                                obj0_data.判断_前进方向 = Data_主属性.判断_前进方向;
                            }
                        }
                    }
                    break;
                }
            // The B event applies the same range check over the same three rows as melee, but
            // deals 1× base damage along with a lighter shake and a footstep sound.
            case "B":
                {
                    Mannger_镜头管理器.GetMannger.震动(0.125f);
                    输出.输出_音效(音效_脚步[UnityEngine.Random.Range(0, 音效_脚步.Count)]);
                    List<Data_单位主属性> target0 = new List<Data_单位主属性>();
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                    {
                        target0.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                    }
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                    {
                        target0.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                    }
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 2) != null)
                    {
                        target0.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 2));
                    }
                    for (int a = 0; a < target0.Count; a++)
                    {
                        if (target0[a] != null)
                        {
                            if (判断_目标判断_近战范围(target0[a]) == true)
                            {
                                输出.输出_伤害(gameObject, target0[a].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战, false);
                                输出.输出_状态(target0[a].gameObject, "受伤", 0.1f);
                            }
                        }
                    }
                    break;
                }
            // Plays a death sound and throws five pieces of debris: 碎片1 at a random x offset of ±8
            // and two each of 碎片2 and 碎片3 at ±5, all 5–8 × 尺寸 above 判断_高度. Each piece lands at
            // this unit's y and is mirrored to the facing.
            case "DEATH_SOUND":
                {
                    Mannger_镜头管理器.GetMannger.震动(0.075f);
                    输出.输出_音效(音效_死亡[UnityEngine.Random.Range(0, 音效_死亡.Count)]);
                    Data_掉落物主属性 data_1 = Instantiate(掉落物_碎片1, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data_1.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data_1.图像.transform.localPosition = new Vector2(UnityEngine.Random.Range(-8f, 8f), Data_主属性.判断_高度 + UnityEngine.Random.Range(5f, 8f) * Data_主属性.属性修正_尺寸);
                    data_1.Y落点 = transform.position.y;
                    data_1.尺寸 = Data_主属性.属性修正_尺寸;

                    Data_掉落物主属性 data_2 = Instantiate(掉落物_碎片2, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data_2.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data_2.图像.transform.localPosition = new Vector2(UnityEngine.Random.Range(-5f, 5f), Data_主属性.判断_高度 + UnityEngine.Random.Range(5f, 8f) * Data_主属性.属性修正_尺寸);
                    data_2.Y落点 = transform.position.y;
                    data_2.尺寸 = Data_主属性.属性修正_尺寸;

                    Data_掉落物主属性 data_3 = Instantiate(掉落物_碎片3, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data_3.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data_3.图像.transform.localPosition = new Vector2(UnityEngine.Random.Range(-5f, 5f), Data_主属性.判断_高度 + UnityEngine.Random.Range(5f, 8f) * Data_主属性.属性修正_尺寸);
                    data_3.Y落点 = transform.position.y;
                    data_3.尺寸 = Data_主属性.属性修正_尺寸;

                    Data_掉落物主属性 data_4 = Instantiate(掉落物_碎片2, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data_4.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data_4.图像.transform.localPosition = new Vector2(UnityEngine.Random.Range(-5f, 5f), Data_主属性.判断_高度 + UnityEngine.Random.Range(5f, 8f) * Data_主属性.属性修正_尺寸);
                    data_4.Y落点 = transform.position.y;
                    data_4.尺寸 = Data_主属性.属性修正_尺寸;

                    Data_掉落物主属性 data_5 = Instantiate(掉落物_碎片3, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data_5.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data_5.图像.transform.localPosition = new Vector2(UnityEngine.Random.Range(-5f, 5f), Data_主属性.判断_高度 + UnityEngine.Random.Range(5f, 8f) * Data_主属性.属性修正_尺寸);
                    data_5.Y落点 = transform.position.y;
                    data_5.尺寸 = Data_主属性.属性修正_尺寸;
                    break;
                }
            // Second death burst with 碎片4, 碎片6, 碎片5 and 碎片7 at fixed x offsets of 4, -4, 2 and -6,
            // raised 3–5 × 尺寸 above 判断_高度.
            case "DEATH_BIG":
                {
                    Mannger_镜头管理器.GetMannger.震动(0.075f);
                    输出.输出_音效(音效_死亡[UnityEngine.Random.Range(0, 音效_死亡.Count)]);
                    Data_掉落物主属性 data_6 = Instantiate(掉落物_碎片4, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data_6.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data_6.图像.transform.localPosition = new Vector2(4, Data_主属性.判断_高度 + UnityEngine.Random.Range(3f, 5f) * Data_主属性.属性修正_尺寸);
                    data_6.Y落点 = transform.position.y;
                    data_6.尺寸 = Data_主属性.属性修正_尺寸;

                    Data_掉落物主属性 data_7 = Instantiate(掉落物_碎片6, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data_7.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data_7.图像.transform.localPosition = new Vector2(-4, Data_主属性.判断_高度 + UnityEngine.Random.Range(3f, 5f) * Data_主属性.属性修正_尺寸);
                    data_7.Y落点 = transform.position.y;
                    data_7.尺寸 = Data_主属性.属性修正_尺寸;

                    Data_掉落物主属性 data_8 = Instantiate(掉落物_碎片5, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data_8.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data_8.图像.transform.localPosition = new Vector2(2, Data_主属性.判断_高度 + UnityEngine.Random.Range(3f, 5f) * Data_主属性.属性修正_尺寸);
                    data_8.Y落点 = transform.position.y;
                    data_8.尺寸 = Data_主属性.属性修正_尺寸;

                    Data_掉落物主属性 data_9 = Instantiate(掉落物_碎片7, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data_9.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data_9.图像.transform.localPosition = new Vector2(-6, Data_主属性.判断_高度 + UnityEngine.Random.Range(3f, 5f) * Data_主属性.属性修正_尺寸);
                    data_9.Y落点 = transform.position.y;
                    data_9.尺寸 = Data_主属性.属性修正_尺寸;
                    break;
                }
            case "DEATH":
                {
                    // Removes the boss at the end of its death animation, so the earlier death
                    // events must come before this one in the animation.
                    Destroy(gameObject);
                    break;
                }
            // Returns to "stand" without resetting the cooldown, unlike the per-attack _END events
            // below.
            case "ATTACK_END":
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
            case "ATTACK_QP_END":
                {
                    Data_主属性.攻击_间隔 = 0;
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
            case "ATTACK_JZ_END":
                {
                    Data_主属性.攻击_间隔 = 0;
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
            case "ATTACK_ZH_END":
                {
                    Data_主属性.攻击_间隔 = 0;
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
            case "ATTACK_DD_END":
                {
                    Data_主属性.攻击_间隔 = 0;
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
            // WALK1 and WALK0 set the pulse that the walk translation multiplies by, so movement
            // speed follows the gait.
            case "WALK1":
                {
                    移动速率 = 1;
                    break;
                }
            case "WALK0":
                {
                    移动速率 = 0.2f;
                    break;
                }

            // Event names not listed above are ignored.
            default:
                return;
        }
    }
}
