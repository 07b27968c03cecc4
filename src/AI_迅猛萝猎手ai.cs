/*
 * Runs one unit's behaviour each frame in a fixed order: health check, state machine, animation,
 * then draw order. A repeating scan picks the nearest qualifying enemy in the unit's own row and
 * counts living same-side 迅猛萝 units across rows 1 to 6 into 状态_迅猛萝猎手BUFF. States are plain strings
 * ("stand", "attack"). DragonBones frame events "ATTACK" and "ATTACK_END" deal the hit and send
 * the unit back to stand. The attack timer on Data_主属性 is filled in the state machine and reset by
 * the ATTACK event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;
using UnityEngine.Rendering;

public class AI_迅猛萝猎手ai : MonoBehaviour
{
    //主属性数据
    public Data_单位主属性 Data_主属性;
    //状态数字
    public Text 状态数字;
    //头顶状态挂载区域
    public Canvas 状态标识;
    //音效
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    //状态机_状态_动画
    public string 状态机_当前动画;

    // Start is called before the first frame update
    void Start()
    {
        // The scan starts at the manager's shared 检测_时间点 offset, which then moves on by one
        // frame's deltaTime and wraps to 0 past 检测_时间上限. Units created one after another therefore
        // start their scans at different times. InvokeRepeating finds the method by its name
        // string, so renaming 行动_目标集判断 stops the scan without a compile error.
        var manager = Mannger_游戏管理器.GetMannger;
        //单位集判断
        //搜索数据需等待其他单位全部游戏加载
        InvokeRepeating("行动_目标集判断", manager.检测_时间点, manager.检测_时间间隔);
        manager.检测_时间点 += UnityEngine.Time.deltaTime;
        if (manager.检测_时间点 > manager.检测_时间上限)
        {
            manager.检测_时间点 = 0;
        }

        //默认需求参数设置
        Data_主属性.状态机_状态 = "stand";

        //注册龙骨动画回调
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        //优先触发参数
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // Destroy is deferred by Unity until the end of the frame, so the remaining steps still
        // run once for a unit whose health has reached 0.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    //***行为函数***
    //生命值判断
    void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);
        }
    }
    //层更新
    void 行动_层更新()
    {
        // Lower units get a higher order and draw in front: y = 1.5 gives -150, y = -2 gives 200.
        // The status canvas uses the same value so it stays with its unit.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(-100 * this.transform.position.y);
        状态标识.sortingOrder = (int)(-100 * this.transform.position.y);
    }
    //动画更新
    void 行动_动画更新()
    {
        // With no target the unit faces its forward direction. With a target it turns toward it.
        // When both x values are equal, neither branch runs and the previous facing is kept.
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        }
        else
        {
            if (Data_主属性.判断_当前目标.transform.position.x > this.transform.position.x)
            {
                Data_主属性.判断_当前方向 = 1;
            }
            if (Data_主属性.判断_当前目标.transform.position.x < this.transform.position.x)
            {
                Data_主属性.判断_当前方向 = -1;
            }
        }
        // A negative x scale mirrors the body. For example, facing -1 with size 1.2 gives (-1.2,
        // 1.2, 1.2).
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // An animation restarts only when the state differs from the one last played. Clearing
        // 状态机_当前动画 to "" elsewhere forces a replay. The clip name is the state plus "0", e.g.
        // "attack0".
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int t = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + t, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        //动画节奏调整
        if (Data_主属性.状态机_状态 == "stand")
        {
            // The random factor is rolled again every frame, so playback speed jitters between 0.8
            // and 1.2 times the product of the speed modifiers.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }
    //状态机的切换调整及对应实现
    void 行动_状态机()
    {
        // When the current target is checked, the closer-than-current branch in 判断_目标判断 is skipped
        // (data equals the target), so only health, side, detectability, type, range and row
        // decide.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        //判断基础状态下可以转入的状态,如有需求可以进行多次判断
        switch (Data_主属性.状态机_状态)
        {
            // Only stand can enter attack; 状态改变_攻击 still refuses without a target or a full
            // interval.
            case "stand":
                if (!Data_主属性.特征_无法攻击)
                {
                    状态改变_攻击();
                }
                break;
        }
        //***攻击节奏常规更新***
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 = Data_主属性.攻击_间隔 + UnityEngine.Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        //***判断状态下的执行动作***
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                //***在stand状态***
                //32271004 状态当前持有目标不为空的情况下的方向判定
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (判断_目标判断(Data_主属性.判断_当前目标) == false)
                    {
                        Data_主属性.判断_当前目标 = null;
                    }
                }
                break;
            // If the unit becomes unable to attack mid-swing, it drops to stand and clears the
            // played name so the stand clip fades in next frame.
            case "attack":
                //***在攻击状态***
                if (Data_主属性.特征_无法攻击)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "death":
                //***在死亡状态***
                break;
        }
    }
    //单位集判断
    void 行动_目标集判断()
    {
        //获取检索数据
        if (Data_主属性.判断_行 != 0)
        {
            //目标单位拥有者
            List<Data_单位主属性> list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            //范围内的单位
            if (list.Count > 0)
            {
                // When no target is held, the first candidate is taken. After that, 判断_目标判断 only
                // accepts a unit closer (edge distance) than the current target, so the loop ends
                // on the nearest one; on a tie the earlier unit stays.
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null && 判断_目标判断(list[i]))
                    {
                        Data_主属性.判断_当前目标 = list[i];
                    }
                }
            }
            //范围内的迅猛萝猎手等级
            list = new List<Data_单位主属性>();
            // Rows 1 to 6 are gathered no matter which row this unit is in, so the count covers
            // every listed row.
            if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
            {
                list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
            {
                list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
            {
                list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
            {
                list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
            {
                list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
            {
                list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
            }
            // The count is reset before recounting, so it never builds up across scans.
            Data_主属性.状态_迅猛萝猎手BUFF = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    if (判断_目标判断_迅猛萝(list[i]))
                    {
                        Data_主属性.状态_迅猛萝猎手BUFF++;
                    }
                }
            }

            // The label's x scale carries the facing sign, in the same way as the body's x scale.
            状态数字.text = Data_主属性.状态_迅猛萝猎手BUFF.ToString();
            状态数字.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * 0.02f, 0.02f, 0.02f);
        }
    }
    //攻击状态切换实现
    void 状态改变_攻击()
    {
        // Unlike the timer reset in some units, this transition leaves 攻击_间隔 untouched; the ATTACK
        // event resets it instead.
        if (Data_主属性.判断_当前目标 == null)
        {
            return;
        }
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            return;
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            return;
        }
        状态机_当前动画 = "";
        Data_主属性.状态机_状态 = "attack";
    }
    //刷新类内攻击获取目标情况
    bool 判断_目标判断(Data_单位主属性 data)
    {
        //32271004 死亡判断去除,生命值判断归入判断对象
        if (data.生命值_当前值 <= data.生命值_临界值)
        {
            // A unit at or below its own 临界值 no longer counts as a target, even with health left.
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
        // Only ground, low and low-air collision types can be targeted.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }

        //***检测距离内的目标***
        if (Vector2.Distance(this.transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            // The edge distance is the centre distance minus the target's thickness, and it is
            // compared with the range scaled by size. For example, distance 3 minus thickness 0.5
            // gives 2.5, which is more than 2 × 1.2 = 2.4, so the unit is rejected.
            return false;
        }
        //***检测行内的目标***
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        //***检测当前目标附近更近的目标***
        if (Data_主属性.判断_当前目标 != null)
        {
            // Any other unit passes only if it is strictly closer than the held target.
            if (data != Data_主属性.判断_当前目标)
            {
                if (Vector2.Distance(this.transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(this.transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return true;
    }
    //用于迅猛萝猎手检索人数
    bool 判断_目标判断_迅猛萝(Data_单位主属性 data)
    {
        //32271004 死亡判断去除,生命值判断归入判断对象
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        // This counts same-side units only. It excludes this unit itself and uses health 0 as the
        // cut-off, not 临界值.
        if (Data_主属性.判断_阵营 != data.判断_阵营)
        {
            return false;
        }
        if (data == Data_主属性)
        {
            return false;
        }

        if (data.种族_迅猛萝 == false)
        {
            return false;
        }
        //***检测非允许检测的单位***
        if (data.特性_无法被单位检测)
        {
            return false;
        }

        return true;
    }

    //响应龙骨事件
    void 响应_事件响应(string type, EventObject obj)
    {
        string express = obj.name;
        switch (express)
        {
            case "ATTACK":
                //攻击间隔调整
                Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
                // Without a target the swing still ends normally but deals no damage and plays no
                // sound.
                if (Data_主属性.判断_当前目标 != null)
                {
                    输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战);
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                }
                break;
            case "ATTACK_END":
                // The played name is not cleared here; "stand" differs from "attack", so the stand
                // clip fades in on the next frame anyway.
                Data_主属性.状态机_状态 = "stand";
                break;

        }
    }
}
