/*
 * Runs a melee unit that walks toward enemies in its row, attacks the nearest valid one in front
 * of it, and every second or so grants nearby allies in three rows a 黑暗骑士守护 status with a visible
 * buff. Update runs the health check, the state step, the animation update and the sort-order
 * update in that order, all on the shared Data_主属性 record. Health bands swap the head sprite, and
 * at the critical value the head is removed, debris is spawned and health drains until death.
 * Frame events from the DragonBones armature time the hits, the walk steps, the end of an attack
 * and the destruction of the object, while a repeating check picks the target and applies the
 * buff.
 */
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class AI_黑暗骑士僵尸ai : MonoBehaviour
{

    #region  ———————————————————— 属性▼

    #region  类
    #endregion


    #region  量
    #endregion


    #region  组
    #endregion


    #region  字段
    /// <summary>
    /// Each list must hold at least one clip, since a random index is drawn from its count when the
    /// sound plays.
    /// </summary>
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();

    /// <summary>
    /// Countdown to the next ally buff pulse; it is lowered in 行动_状态机 and refilled to 1 when a
    /// pulse fires.
    /// </summary>
    public float 间隔 = 1.0f;
    #endregion


    #region  事件
    #endregion


    #region  属性
    public Data_单位主属性 Data_主属性;
    public GameObject 掉落物_碎片1;
    public GameObject 掉落物_碎片2;
    public GameObject 掉落物_碎片3;
    public GameObject 掉落物_碎片4;
    public GameObject 掉落物_身体;
    public GameObject 掉落物_头部;

    /// <summary>
    /// Prefab for the buff visual spawned on an ally that does not already carry 黑暗骑士守护.
    /// </summary>
    public GameObject 物体_BUFF;
    public string 状态机_当前动画;
    /// <summary>
    /// Step gate for walking: the WALK1 frame event sets it to 1 and WALK2 sets it to 0, so the
    /// unit only moves during the stepping part of the walk cycle.
    /// </summary>
    public float 移动速率;
    #endregion

    #endregion  ———————————————————— 属性▲

    #region  ———————————————————— 主函数▼

    private void Start()
    {
        // The shared 检测_时间点 offsets the first call of each unit's repeating target check; it grows
        // by one frame's deltaTime per spawn and wraps to 0 past 检测_时间上限.
        Mannger_游戏管理器 game = Mannger_游戏管理器.GetMannger;
        InvokeRepeating(
            "行动_目标集判断", 
            game.检测_时间点, 
            game.检测_时间间隔
            );
        game.检测_时间点 += Time.deltaTime;
        if(game.检测_时间点 > game.检测_时间上限)
        {
            game.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // Running Update once applies the start state, facing, animation and sort order before the
        // first regular frame.
        Update();
    }

    private void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    #endregion  ———————————————————— 主函数▲

    #region  ———————————————————— 行动▼


    /// <summary>
    /// 生命值_临界状态 tracks the phase: 0, 1 and 2 are health bands shown by head display index 0, 1 and
    /// 2, 3 means the head is off and health drains, and 4 means dead. Bands lie between 临界值 and
    /// 上限值: with 上限值 1000 and 临界值 200 the span is 800, so above 728 is phase 0, 465–728 is phase 1,
    /// 201–464 is phase 2, and 200 or less is phase 3.
    /// </summary>
    private void 行动_生命值检测()
    {
        //第三阶段持续掉血
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_临界状态 < 3)
        {
            if (Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
            {
                // The first check lets a unit that is healed above the 66% mark go back to phase
                // 0.
                Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 0;
                Data_主属性.生命值_临界状态 = 0;
            }
        }
        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_临界状态 < 3)
        {
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值
                && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 1;
                Data_主属性.生命值_临界状态 = 1;
            }
        }
        if (Data_主属性.生命值_临界状态 != 2)
        {
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值
                && Data_主属性.生命值_当前值 > 0 + Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 2;
                Data_主属性.生命值_临界状态 = 2;
            }
        }
        if (Data_主属性.生命值_临界状态 < 3)
        {
            // The 0.00f factor makes this threshold equal to 临界值 itself; reaching it happens only
            // once, because phase 3 fails the < 3 guard afterwards.
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.00f + Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = -1;
                Data_主属性.生命值_临界状态 = 3;
                输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

                // Debris is skipped for units created with 无尽创建 set.
                if(Data_主属性.无尽创建 == false)
                {
                    //碎片1
                    Data_掉落物主属性 效果_碎片1 = Instantiate(掉落物_碎片1, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    效果_碎片1.图像.localScale = new Vector3(
                        Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸,
                        Data_主属性.属性修正_尺寸,
                        Data_主属性.属性修正_尺寸);
                    效果_碎片1.图像.transform.localPosition = new Vector2(
                        Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸 * 0.75f,
                        Data_主属性.判断_高度 + 2.6f * Data_主属性.属性修正_尺寸);
                    效果_碎片1.Y落点 = transform.position.y;
                    效果_碎片1.尺寸 = Data_主属性.属性修正_尺寸;
                    //碎片2
                    Data_掉落物主属性 效果_碎片2 = Instantiate(掉落物_碎片2, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    效果_碎片2.图像.localScale = new Vector3(
                        Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸,
                        Data_主属性.属性修正_尺寸,
                        Data_主属性.属性修正_尺寸);
                    效果_碎片2.图像.transform.localPosition = new Vector2(
                        Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸 * -0.75f,
                        Data_主属性.判断_高度 + 3.2f * Data_主属性.属性修正_尺寸);
                    效果_碎片2.Y落点 = transform.position.y;
                    效果_碎片2.尺寸 = Data_主属性.属性修正_尺寸;
                    //碎片3
                    Data_掉落物主属性 效果_碎片3 = Instantiate(掉落物_碎片3, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    效果_碎片3.图像.localScale = new Vector3(
                        Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸,
                        Data_主属性.属性修正_尺寸,
                        Data_主属性.属性修正_尺寸);
                    效果_碎片3.图像.transform.localPosition = new Vector2(
                        Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸 * -0.75f,
                        Data_主属性.判断_高度 + 2.6f * Data_主属性.属性修正_尺寸);
                    效果_碎片3.Y落点 = transform.position.y;
                    效果_碎片3.尺寸 = Data_主属性.属性修正_尺寸;
                    //碎片4
                    Data_掉落物主属性 效果_碎片4 = Instantiate(掉落物_碎片4, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    效果_碎片4.图像.localScale = new Vector3(
                        Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸,
                        Data_主属性.属性修正_尺寸,
                        Data_主属性.属性修正_尺寸);
                    效果_碎片4.图像.transform.localPosition = new Vector2(
                        Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸 * 0.75f,
                        Data_主属性.判断_高度 + 3.2f * Data_主属性.属性修正_尺寸);
                    效果_碎片4.Y落点 = transform.position.y;
                    效果_碎片4.尺寸 = Data_主属性.属性修正_尺寸;
                    //身体
                    Data_掉落物主属性 效果_身体 = Instantiate(掉落物_身体, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    效果_身体.图像.localScale = new Vector3(
                        Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸,
                        Data_主属性.属性修正_尺寸,
                        Data_主属性.属性修正_尺寸);
                    效果_身体.图像.transform.localPosition = new Vector2(
                        Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸 * 0,
                        Data_主属性.判断_高度 + 2.5f * Data_主属性.属性修正_尺寸);
                    效果_身体.Y落点 = transform.position.y;
                    效果_身体.尺寸 = Data_主属性.属性修正_尺寸;
                    //头部
                    Data_掉落物主属性 效果_头部 = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    效果_头部.图像.localScale = new Vector3(
                        Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸,
                        Data_主属性.属性修正_尺寸,
                        Data_主属性.属性修正_尺寸);
                    效果_头部.图像.transform.localPosition = new Vector2(
                        Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸 * 0,
                        Data_主属性.判断_高度 + 2.9f * Data_主属性.属性修正_尺寸);
                    效果_头部.Y落点 = transform.position.y;
                    效果_头部.尺寸 = Data_主属性.属性修正_尺寸;
                }
            }
        }
        if (Data_主属性.生命值_临界状态 == 3)
        {
            // Drain is 60 per second at game speed 1, so a unit cut off at 临界值 200 dies in about
            // 3.3 seconds unless healed.
            Data_主属性.生命值_当前值 -= 60 * Time.deltaTime
                * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        //死亡判断
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            // Phase 4 fails every < 3 guard above, so no head swap or debris happens after death.
            Data_主属性.生命值_临界状态 = 4;
        }
    }

    private void 行动_层更新()
    {
        // Lower units get a higher order and draw on top: y = -2 gives 200, y = 1.5 gives -150.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * (-100));
    }

    private void 行动_动画更新()
    {
        //控制方向
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        transform.localScale = new Vector3(
            Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸,
            Data_主属性.属性修正_尺寸,
            Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(
            0,
            Data_主属性.判断_高度);

        //动画状态机切换
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            // The fade-in runs once per state change; the clip is the state plus "0", e.g.
            // "attack0", with fade time and play count left to the animation data.
            状态机_当前动画 = Data_主属性.状态机_状态;
            System.Int32 number = 0;
            Data_主属性.Data_Arm.animation.FadeIn(
                状态机_当前动画 + number.ToString(),
                -1,
                -1,
                0,
                null,
                AnimationFadeOutMode.SameLayerAndGroup
                );
        }

        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度
                * Data_主属性.属性修正_移动速度
                * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度
                * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            // Walk playback is divided by 尺寸, so a unit at size 2 steps at half speed; the random
            // factor redraws every frame for a ±20% jitter.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度
                * Data_主属性.属性修正_移动速度
                * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度
                / Data_主属性.属性修正_尺寸
                * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度
                * Data_主属性.属性修正_攻击速度
                * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度
                * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度
                * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度
                * Random.Range(0.8f, 1.2f); ;
        }
    }

    private void 行动_状态机()
    {

        //单位供给化判断
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        //状态机更新
        string 状态机_状态未来 = Data_主属性.状态机_状态;

        //攻击
        if (Data_主属性.特征_无法攻击 == false)
        {
            switch (状态机_状态未来)
            {
                case "stand":
                    状态改变_攻击();
                    break;
                case "walk":
                    状态改变_攻击();
                    break;
            }
        }
        //移动
        if (Data_主属性.特征_无法移动 == false)
        {
            switch (状态机_状态未来)
            {
                case "stand":
                    状态改变_移动();
                    break;
            }
        }

        //行走攻击打断
        if (状态机_状态未来 != "walk")
        {
            移动速率 = 0;
        }

        //间隔
        if (间隔 > 0)
        {
            // The countdown runs faster with higher global and attack speed; at all modifiers 1 it
            // drops from 1 to 0 in one second.
            间隔 -= Time.deltaTime
            * Data_主属性.属性修正_全局速度
            * Data_主属性.属性修正_攻击速度
                * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        //动作
        switch (Data_主属性.状态机_状态)
        {
            case "stand":

                break;
            case "walk":
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                // A unit that has a target but cannot attack stops instead of walking past or into
                // it.
                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                // 移动速率 is 0 or 1, so this moves only between the WALK1 and WALK2 events.
                transform.Translate(
                    new Vector2(
                        Data_主属性.判断_当前方向, 0)
                        * Data_主属性.移动_移动速度
                        * 移动速率
                        * Data_主属性.属性修正_移动速度
                        * Data_主属性.属性修正_全局速度
                        * Time.deltaTime
                        * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度,
                    Space.World);
                break;
            case "attack":
                // Leaving the attack otherwise waits for the ATTACK_END frame event.
                if (Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "death":
                break;
        }

    }

    /// <summary>
    /// Called by InvokeRepeating, not every frame, and skipped while the unit is in row 0. Because
    /// 判断_目标判断 only accepts a candidate closer than the stored target, each accepted unit replaces
    /// the last and the loop ends on the nearest valid enemy.
    /// </summary>
    void 行动_目标集判断()
    {
        //通过transform目标集判断去判断单位主属性的当前目标
        if (Data_主属性.判断_行 != 0)
        {
            //攻击
            List<Data_单位主属性> 单位集_攻击 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < 单位集_攻击.Count; i++)
            {
                if (单位集_攻击[i] != null)
                {
                    if (判断_目标判断(单位集_攻击[i]))
                    {
                        Data_主属性.判断_当前目标 = 单位集_攻击[i];
                    }
                }
            }

            //效果

            if (间隔 <= 0)
            {
                // The pulse gathers the own row and both neighbours; rows missing from the manager
                // add nothing.
                间隔 = 1;

                List<Data_单位主属性> 单位集_效果 = new List<Data_单位主属性>();

                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    单位集_效果.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                {
                    单位集_效果.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                {
                    单位集_效果.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                }
                for (int i = 0; i < 单位集_效果.Count; i++)
                {
                    if (单位集_效果[i] != null)
                    {
                        if (判断_目标判断_范围(单位集_效果[i]))
                        {
                            // The visual is only spawned when the ally has no active 黑暗骑士守护, while
                            // the status call below runs for every ally in range and refreshes it.
                            if (单位集_效果[i].状态_黑暗骑士守护 <= 0)
                            {
                                TX_黑暗骑士守护Buff 黑暗骑士守护buff = Instantiate(物体_BUFF).GetComponent<TX_黑暗骑士守护Buff>();
                                黑暗骑士守护buff.Data_主属性 = 单位集_效果[i];
                                // The buff sits at a quarter of the ally's scaled height.
                                黑暗骑士守护buff.高度 = 单位集_效果[i].判断_身高 * 单位集_效果[i].属性修正_尺寸 * 0.25f;
                            }
                            输出.输出_状态(单位集_效果[i].gameObject, "黑暗骑士守护", 2f);

                        }
                    }
                }
            }

        }

    }

    private void 状态改变_攻击()
    {
        //如果目标不等于空，进入攻击
        if (Data_主属性.判断_当前目标 != null && Data_主属性.状态机_状态 != "attack")
        {
            // Clearing the cached animation forces 行动_动画更新 to fade in "attack0" on the next
            // update.
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }

    private void 状态改变_移动()
    {
        //如果无目标，进入移动
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }

    //////////////////
    //状态机 结束   //
    //////////////////

    #endregion  ———————————————————— 行动▲

    #region  ———————————————————— 条件▼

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
        if (
            !(data.判断_碰撞类型 == 单位_碰撞类型.地面
            || data.判断_碰撞类型 == 单位_碰撞类型.低矮
            || data.判断_碰撞类型 == 单位_碰撞类型.低空))
        {
            return false;
        }
        // The target must be in front: facing right, a unit at x 4.6 with 厚度 0.5 is still accepted
        // by a knight at x 5, since 4.6 ≥ 4.5; facing left mirrors this.
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (!(data.transform.position.x >= transform.position.x - data.判断_厚度))
            {
                return false;
            }
        }
        else
        {
            if (!(data.transform.position.x <= transform.position.x + data.判断_厚度))
            {
                return false;
            }
        }
        if ((Vector2.Distance((Vector2)transform.position, (Vector2)data.transform.position)
            - data.判断_厚度)
            > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        //只要单位主属性所存储的当前目标之间的距离比自身大，则全都接受
        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                if (
                !((Vector2.Distance((Vector2)transform.position, (Vector2)data.transform.position)
                - data.判断_厚度)
                < (Vector2.Distance((Vector2)transform.position, (Vector2)Data_主属性.判断_当前目标.transform.position)
                - Data_主属性.判断_当前目标.判断_厚度)))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Selects allies for the buff pulse: alive, same faction, detectable, not 非实体单位, within 2.25
    /// times the attack range and at most one row away. With 攻击_范围 2 and 尺寸 1 the reach is 4.5
    /// measured to the ally's edge.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 != data.判断_阵营)
        {
            return false;
        }
        if (data.特性_无法被单位检测 || data.特性_非实体单位)
        {
            return false;
        }
        if
            ((Vector2.Distance((Vector2)transform.position, (Vector2)data.transform.position)
            - data.判断_厚度)
            > Data_主属性.攻击_范围 * 2.25f * Data_主属性.属性修正_尺寸
            || Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)
        {
            return false;
        }
        return true;
    }

    #endregion  ———————————————————— 条件▲

    #region  ———————————————————— 响应▼

    private void 响应_事件响应(string type, EventObject obj)
    {
        //文本分析
        switch (obj.name)
        {
            case "ATTACK"://攻击
                // Once the head is off, attack events do nothing, so the unit can no longer deal
                // damage.
                if (Data_主属性.生命值_临界状态 < 3)
                {
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    if(Data_主属性.判断_当前目标 != null)
                    {
                        // Damage is the base value times its modifier and is sent only when a
                        // target is still held at the hit frame; the sound plays either way.
                        输出.输出_伤害(
                            gameObject,
                            Data_主属性.判断_当前目标.gameObject,
                            Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值,
                            伤害_攻击类型.切割,
                            伤害_属性类型.物理,
                            伤害_弹药类型.常规近战,
                            false
                            );
                        输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                    }
                    
                }
                break;
            case "ATTACK_END"://攻击结尾
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH"://死亡结尾
                // Destroying here lets the death animation play up to its DEATH frame first.
                Destroy(gameObject);
                break;
            case "WALK1"://移动开始
                移动速率 = 1;
                break;
            case "WALK2"://移动结尾
                移动速率 = 0;
                break;
        }
    }

    #endregion  ———————————————————— 响应▲
}
