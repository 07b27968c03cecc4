/*
 * Runs a ground zombie unit whose shared data lives on Data_主属性. Each frame Update checks health
 * stages, steps a string state machine ("redy", "stand", "walk", "attack", "death"), plays the
 * matching DragonBones animation and sets draw order, in that order. A repeating invoke picks the
 * nearest valid enemy in the same row as the current target. While attacking, damage is dealt
 * every frame scaled by deltaTime. Armature frame events play sounds, end the ready pose, set the
 * walk pace and destroy the unit.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;
using UnityEngine;
using DragonBones;

//AI_舞者僵尸ai.cs
public class AI_舞者僵尸ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;   //唯一的主属性

    public GameObject 掉落物_胳膊;   //掉落物预制
    public GameObject 掉落物_头部;   //掉落物预制

    public Data_单位主属性 主人;   //僵尸吞噬的目标 为空则没有影响 电池主要用到
    public Vector2 位置偏差;        //位置偏差 电池主要用到


    public List<AudioClip> 音效_攻击 = new List<AudioClip>();   //攻击声音集
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();   //攻击声音集

    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();   //攻击声音集
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();   //攻击声音集
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();   //攻击声音集


    public string 状态机_当前动画;          //状态机

    public float 移动速率;

    #region 方法

    //--------------------------------初始化--------------------------------

    void Start()
    {
        Mannger_游戏管理器 M = Mannger_游戏管理器.GetMannger;

        // Schedules target scans with the manager's shared offset as first delay, then moves that
        // offset on by one frame and wraps it to 0 past the limit, so units started later scan at
        // staggered times.
        InvokeRepeating("行动_目标集判断", M.检测_时间点, M.检测_时间间隔); M.检测_时间点 += Time.deltaTime; if (M.检测_时间点 > M.检测_时间上限) { M.检测_时间点 = 0; }


        // The unit starts in "redy"; only the REDY frame event moves it to "stand".
        Data_主属性.状态机_状态 = "redy";                                       //开局登场
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;                    //判断_当前方向



        //将事件与方法关联起来
        Data_主属性.Data_Arm.AddEventListener(
            EventObject.FRAME_EVENT,
            响应_事件响应
        );

        // Runs one pass at once so state, scale and animation are set before the first rendered
        // frame.
        Update();
    }

    //--------------------------------更新--------------------------------

    void Update()
    {
        // Health runs first so "death" is set before the state machine and animation read the
        // state; the state machine runs before the animation so a changed state starts its clip in
        // the same frame.
        行动_生命值检测();        
        行动_状态机();
        行动_动画更新();     
        行动_层更新();
    }

    //生命值状态机
    void 行动_生命值检测()
    {
        // Stage 0 to 1 fires once at the midpoint between the critical value and the maximum, e.g.
        // maximum 270 and critical 90 give (270-90)*0.5+90 = 180.
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("右胳膊").displayIndex = 1;

            // Index -1 hides the slot, and giving it a display controller stops animation
            // keyframes from switching its display back on.
            Slot 右小胳膊 = Data_主属性.Data_Arm.armature.GetSlot("右小胳膊"); 右小胳膊.displayIndex = -1; 右小胳膊.displayController = "null";
            Slot 右手 = Data_主属性.Data_Arm.armature.GetSlot("右手"); 右手.displayIndex = -1; 右手.displayController = "null";

            Data_主属性.生命值_临界状态 = 1;

            输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);


            // Drops are spawned only when 无尽创建 is false; the arm is still hidden either way.
            if (Data_主属性.无尽创建 == false)
            {
                Data_掉落物主属性 T = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();

                // Negative direction mirrors the drop to match the body.
                T.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                // The arm starts 0.7 size units above the body's height offset, the head 2.2, and
                // each falls to the zombie's own y stored in Y落点.
                T.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.7f * Data_主属性.属性修正_尺寸);

                T.Y落点 = transform.position.y;
                T.尺寸 = Data_主属性.属性修正_尺寸;
            }            
        }
        // The factor 0 makes the threshold the critical value itself, e.g. 90; this needs stage 1
        // first, so the head is lost after the arm.
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
        {
            Slot 头部 = Data_主属性.Data_Arm.armature.GetSlot("头部"); 头部.displayIndex = -1; 头部.displayController = "null";
            Slot 嘴 = Data_主属性.Data_Arm.armature.GetSlot("嘴"); 嘴.displayIndex = -1; 嘴.displayController = "null";
            Slot 胡子 = Data_主属性.Data_Arm.armature.GetSlot("胡子"); 胡子.displayIndex = -1; 胡子.displayController = "null";

            Data_主属性.生命值_临界状态 = 2;

            输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);


            if (Data_主属性.无尽创建 == false)
            {
                Data_掉落物主属性 T = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();

                T.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                T.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.2f * Data_主属性.属性修正_尺寸);

                T.Y落点 = transform.position.y;
                T.尺寸 = Data_主属性.属性修正_尺寸;
            }            
        }
        // A headless unit loses 30 health per second at game speed 1, so 90 remaining health
        // drains in 3 seconds.
        if (Data_主属性.生命值_临界状态 == 2)
        {
            Data_主属性.生命值_当前值 -= 30 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            // Stage 3 ends the drain above.
            Data_主属性.生命值_临界状态 = 3;            
        }
    }

    //层
    void 行动_层更新()
    {
        // Lower units draw in front: y 2.5 gives order -250, y -1 gives 100.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    //动画
    void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;   //朝向

        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);

        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // A clip starts only when the state string changes; its name is the state plus "0", e.g.
        // "walk0".
        if (Data_主属性.状态机_状态 != 状态机_当前动画)                   //动作
        {
            状态机_当前动画 = Data_主属性.状态机_状态;

            int T = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + T.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);

        }

        //速度
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "redy")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            // The walk clip is slowed by size, so a size 2 unit animates its steps at half rate.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸;
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

    }

    //状态机
    void 行动_状态机()
    {
        // Drops a target that died, left range or otherwise stopped qualifying; the nearest check
        // is skipped because it is the current target.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }



        // T is read once, so a "stand" unit that switches to "attack" here is still seen as
        // "stand" below, but 状态改变_移动 only walks when there is no target.
        string T = Data_主属性.状态机_状态;
        if (Data_主属性.特征_无法攻击 == false)
        {
            if (T == "stand" || T == "walk")
            {
                状态改变_攻击();
            }

        }
        if (Data_主属性.特征_无法移动 == false)
        {
            if (T == "stand")
            {
                状态改变_移动();
            }
        }
        // The pace is zeroed outside "walk"; only the WALK1 and WALK2 events raise it again.
        if (T != "walk") { 移动速率 = 0; }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;

            case "walk":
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

                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);

                // With a 主人, x is clamped so the zombie stops at 主人's x minus 位置偏差.x; the link is
                // dropped once 主人 is at or below its critical health or changes camp.
                if (主人 != null)
                {
                    if (主人.生命值_当前值 <= 主人.生命值_临界值 || 主人.判断_阵营 != Data_主属性.判断_阵营) { 主人 = null; break; }

                    if (Data_主属性.判断_当前方向 > 0)
                    {
                        if (transform.position.x > 主人.transform.position.x - 位置偏差.x)
                        {
                            transform.position = new Vector2(主人.transform.position.x - 位置偏差.x, transform.position.y);
                            break;
                        }
                    }
                    else
                    {
                        if (transform.position.x < 主人.transform.position.x - 位置偏差.x)
                        {
                            transform.position = new Vector2(主人.transform.position.x - 位置偏差.x, transform.position.y);
                            break;
                        }
                    }
                }

                break;

            case "attack":
                if (Data_主属性.特征_无法攻击 == true)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }

                if (Data_主属性.判断_当前目标 != null)
                {
                    // Stage 2 units stay in "attack" but deal no damage.
                    if (Data_主属性.生命值_临界状态 < 2)
                    {
                        // Damage is a per-second rate: 攻击_伤害值 of 100 deals about 1.67 in a 1/60 s
                        // frame at all factors 1.
                        输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);

                        if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                        {
                            输出.输出_音效(音效_吞噬[UnityEngine.Random.Range(0, 音效_吞噬.Count)]);
                        }
                    }                    
                }
                else
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;

            case "death":

                break;
        }
    }

    //目标集检测
    void 行动_目标集判断()
    {
        // Row 0 means the unit takes part in no row, so no scan is made.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> T = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

            for (int i = 0; i < T.Count; i++)
            {
                if (T[i] != null)
                {
                    // Because 判断_目标判断 rejects any candidate not nearer than the current target,
                    // the loop ends with the nearest valid unit.
                    if (判断_目标判断(T[i]))
                    {
                        Data_主属性.判断_当前目标 = T[i];
                    }
                }
            }
        }        
    }

    #endregion

    #region 状态改变

    //移动进入     
    void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }

    //攻击命令
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            Data_主属性.状态机_状态 = "attack";
        }
    }


    #endregion
    #region 判断

    //目标判断
    bool 判断_目标判断(Data_单位主属性 data)
    {
        bool 生命值;                    //是否有生命值
        bool 阵营相逆;                  //是否合适阵营
        bool 是否无法被单位检测;        //是否可以被检测到
        bool 适合的高度;                //高度合适
        bool 朝向合适;                  //朝向合适
        bool 距离合适;                  //是否在攻击范围内
        bool 行相同;                    //行相同

        生命值 = (data.生命值_当前值 > 0) ? true : false;
        阵营相逆 = (Data_主属性.判断_阵营 != data.判断_阵营) ? true : false;
        是否无法被单位检测 = (data.特性_无法被单位检测) ? false : true;
        适合的高度 = (data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低矮|| data.判断_碰撞类型 == 单位_碰撞类型.低空) ? true : false;
        // The target must be ahead, with its thickness as slack: facing right at x 5 with
        // thickness 0.3, any target at x 4.7 or more passes.
        朝向合适 = (((Data_主属性.判断_当前方向 > 0) && data.transform.position.x >= transform.position.x - data.判断_厚度) || ((Data_主属性.判断_当前方向 <= 0) && data.transform.position.x <= transform.position.x + data.判断_厚度)) ? true : false;
        // Distance is measured to the target's edge: range 1 and size 1.2 with thickness 0.3
        // accept centres up to 1.5 away.
        距离合适 = ((Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度) <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸) ? true : false;
        行相同 = (data.判断_行 == Data_主属性.判断_行) ? true : false;

        if
        (
            生命值 == true &&
            阵营相逆 == true &&
            是否无法被单位检测 == true &&
            适合的高度 == true &&
            朝向合适 == true &&
            距离合适 == true &&
            行相同 == true
        )
        {
            // A new candidate wins only if strictly nearer by edge distance, so ties keep the
            // current target.
            if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)    //离谁更近咬谁
            {
                if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
                {
                    return false;
                }
            }           
            return true;
        }
        return false;
    }

    #endregion

    //事件触发器
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // This event only plays the bite sound and the short hurt status; health loss
                // comes from the "attack" state each frame.
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2)
                {

                    if (Data_主属性.判断_当前目标.判断_障碍物)
                    {
                        输出.输出_音效(音效_攻击障碍[UnityEngine.Random.Range(0, 音效_攻击障碍.Count)]);
                    }
                    else
                    {
                        输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                    }

                     输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                }
                break;

            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[UnityEngine.Random.Range(0, 音效_倒地.Count)]);
                break;

            case "DEATH":
                // The unit is removed only when its death clip reaches this event.
                Destroy(gameObject);
                break;

            case "REDY":
                Data_主属性.状态机_状态 = "stand";
                break;


            case "WALK1":
                // WALK1 and WALK2 alternate the pace within the walk clip, full speed versus a
                // fifth, giving lurching steps.
                移动速率 = 1;
                break;

            case "WALK2":
                移动速率 = 0.2f;
                break;
        }
    }
}
