/*
 * Drives a unit that drifts sideways in its facing direction while standing and, on each ATTACK
 * frame event from its DragonBones armature, applies the 闹鬼幽灵 status to every valid enemy in its
 * row. Update runs the health check, the state step, the animation update and the sort-order
 * update in that order, and all of them read and write the shared Data_主属性 record. The state
 * string set there decides which animation 行动_动画更新 fades in. The armature's DEATH frame event
 * destroys the object when the death animation reaches it.
 */
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class AI_闹鬼幽灵ai : MonoBehaviour
{

    #region  ———————————————————— 属性▼

    #region  类
    #endregion


    #region  量
    #endregion


    #region  组
    #endregion


    #region  字段
    #endregion


    #region  事件
    #endregion


    #region  属性
    public Data_单位主属性 Data_主属性;
    public string 状态机_当前动画;
    #endregion

    #endregion  ———————————————————— 属性▲

    #region  ———————————————————— 主函数▼

    private void Start()
    {
        // The shared 检测_时间点 staggers the first repeating call of each unit: it grows by one
        // frame's deltaTime per spawn and wraps to 0 past 检测_时间上限, so with 时间点 0.30 and deltaTime
        // 0.02 the next unit starts at 0.32.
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
        Data_主属性.状态机_状态 = "yl_stand";
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // Running Update once here applies the start state, facing, animation and sort order right
        // away, before the first regular frame.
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
    /// Death is only flagged here; removal waits for the DEATH frame event of the death animation.
    /// </summary>
    private void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "yl_death";
            Data_主属性.生命值_临界状态 = 1;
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
            // Caching the state means the fade-in runs once per state change, not every frame; the
            // clip name is the state plus "0", e.g. "yl_stand0", and the -1 arguments leave fade
            // time and play count to the animation data.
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
        if (Data_主属性.状态机_状态 == "yl_stand")
        {
            // The random factor is drawn again every frame, so playback speed jitters between 80%
            // and 120% of the product of the speed modifiers.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度
                * Data_主属性.属性修正_移动速度
                * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度
                * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "yl_death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度
                * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度
                * Random.Range(0.8f, 1.2f);
        }

    }

    private void 行动_状态机()
    {
        //单位供给化判断
        if (Data_主属性.判断_当前目标 != null)
        {
            // A target that has died, moved rows or left range is dropped here before any
            // movement.
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        //动作
        switch (Data_主属性.状态机_状态)
        {
            case "yl_stand":
                if (Data_主属性.特征_无法移动 == false)
                {
                    // Moves along world x at speed × modifiers × game speed per second; a 判断_当前方向
                    // of -1 moves left.
                    transform.Translate(
                        new Vector2(
                            Data_主属性.判断_当前方向, 0)
                            * Data_主属性.移动_移动速度
                            * Data_主属性.属性修正_移动速度
                            * Data_主属性.属性修正_全局速度
                            * Time.deltaTime
                            * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度,
                        Space.World);
                }
                break;
            case "death":
                break;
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
        // Range is measured to the target's edge: distance 3, 厚度 0.5, 攻击_范围 2 and 尺寸 1.2 give 2.5
        // > 2.4, so the unit is rejected.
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

        return true;
    }

    #endregion  ———————————————————— 条件▲

    #region  ———————————————————— 响应▼

    private void 响应_事件响应(string type, EventObject obj)
    {
        //文本分析
        switch (obj.name)
        {
            case "ATTACK"://攻击开始
                List<Data_单位主属性> 单位集 = new List<Data_单位主属性>();
                // The row list is copied so the loop works on a snapshot of the units in this row.
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                bool 需要输出音效 = false;
                for (int i = 0; i < 单位集.Count; i++)
                {
                    if (单位集[i] != null)
                    {
                        if (判断_目标判断(单位集[i]))
                        {
                            输出.输出_状态(单位集[i].gameObject, "闹鬼幽灵", 1);
                            if(需要输出音效 == false)
                            {
                                需要输出音效 = true;
                            }
                        }
                    }
                }
                // Once at least one enemy was affected, the same status is also applied to the
                // ghost itself, only once per attack event.
                if (需要输出音效)
                {
                    输出.输出_状态(gameObject, "闹鬼幽灵", 1);
                }
                
                break;
            case "DEATH"://死亡结尾
                Destroy(gameObject);
                break;
        }
    }
    #endregion  ———————————————————— 响应▲
}
