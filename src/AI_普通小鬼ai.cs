/*
 * Controls one small melee enemy. Each frame it checks health and sheds an arm and then its head,
 * and it advances a stand, walk, attack and death state machine held in the shared Data_主属性
 * component. It also updates facing, animation speed and sorting order. Target choice runs on a
 * timer rather than every frame, storing the nearest eligible enemy in the same row, which the
 * state machine then attacks or drops. DragonBones frame events close the loop by setting stride
 * speed, playing bite sounds and destroying the object once the death animation signals its end.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class AI_普通小鬼ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 掉落物_胳膊;
    public GameObject 掉落物_头部;

    /// <summary>
    /// The state most recently faded in; comparing against it stops FadeIn from restarting the same
    /// animation every frame.
    /// </summary>
    public string 状态机_当前动画;
    /// <summary>
    /// Set to 1 by WALK1 and 0.2 by WALK2, and zeroed outside walk. Movement is scaled by it, so
    /// stepping follows the animation.
    /// </summary>
    public float 移动速率;

    /// <summary>
    /// Random.Range(0, Count) picks the clip, so each list used must hold at least one clip.
    /// </summary>
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    private void Start()
    {
        Mannger_游戏管理器 mannger = Mannger_游戏管理器.GetMannger;
        // The first scan is delayed by the manager's shared offset. Advancing that offset by a
        // frame and wrapping it at its limit spreads units' scans across the interval.
        InvokeRepeating("行动_目标集判断",mannger.检测_时间点,mannger.检测_时间间隔);
        mannger.检测_时间点 += Time.deltaTime;
        if (mannger.检测_时间点 > mannger.检测_时间上限)
        {
            mannger.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT,响应_事件响应);
        // Calling the per-frame logic here sets the state, pose and order before anything is
        // drawn.
        Update();
    }

    private void Update()
    {
        // Checking health before the state machine lets a unit at 0 health enter death in the same
        // frame.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    private void 行动_生命值检测()
    {
        // The arm threshold is the midpoint between the critical value and the maximum; for max
        // 100 and critical 20 it is 80*0.5+20 = 60.
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.50f + Data_主属性.生命值_临界值)
        {
            Slot Slot_右手 = Data_主属性.Data_Arm.armature.GetSlot("右手");
            Slot_右手.displayIndex = 1;
            Slot_右手.displayController = "death0";
            Data_主属性.生命值_临界状态 = 1;
            // In this unit the limb sound and the arm drop are not gated by endless spawning; only
            // the head drop is.
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);

            Data_掉落物主属性 胳膊 = GameObject.Instantiate(掉落物_胳膊, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
            胳膊.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, 1 * Data_主属性.属性修正_尺寸, 1 * Data_主属性.属性修正_尺寸);
            // The arm spawns 0.25 above body height, scaled by size, and gets the unit's y as its
            // landing line.
            胳膊.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.25f * Data_主属性.属性修正_尺寸);
            胳膊.Y落点 = transform.position.y;
            胳膊.尺寸 = Data_主属性.属性修正_尺寸;
        }
        ;

        // Zero times the span leaves just the critical value, so with critical 20 the head goes at
        // 20 or less.
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.00f + Data_主属性.生命值_临界值)
        {
            Slot Slot_头部 = Data_主属性.Data_Arm.armature.GetSlot("头部");
            // Setting index -1 hides the head and mouth.
            Slot_头部.displayIndex = -1;
            Slot_头部.displayController = "null";

            Slot Slot_嘴 = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            Slot_嘴.displayIndex = -1;
            Slot_嘴.displayController = "null";
            Data_主属性.生命值_临界状态 = 2;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 头 = GameObject.Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                头.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, 1 * Data_主属性.属性修正_尺寸, 1 * Data_主属性.属性修正_尺寸);
                // The head spawns 1.1 above body height, scaled by size.
                头.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 1.1f * Data_主属性.属性修正_尺寸);
                头.Y落点 = transform.position.y;
                头.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        ;

        if (Data_主属性.生命值_临界状态 == 2)
        {
            // Without a head the unit drains 30 health per second, adjusted by game speed.
            Data_主属性.生命值_当前值 -= 30 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            // State 3 stops any further threshold or drain step.
            Data_主属性.生命值_临界状态 = 3;
        }
    }
    private void 行动_层更新()
    {
        // The order is y times -100 truncated, so a unit at y = 0.5 (-50) draws in front of one at
        // y = 1 (-100).
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    private void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        // Facing is applied by flipping x scale; size multiplies every axis.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, 1 * Data_主属性.属性修正_尺寸, 1 * Data_主属性.属性修正_尺寸);

        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 变化动画 = 0;
            // The name passed is state plus "0", e.g. "attack0".
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 变化动画, -1);
        }

        if (Data_主属性.状态机_状态 == "stand")
        {
            // Every frame a fresh ±20% random factor is applied.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            // Dividing by size slows the walk cycle for larger units.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }
    private void 行动_状态机()
    {
        // A held target that no longer passes the check is cleared here, so the switch below sees
        // the lost target.
        if (Data_主属性.判断_当前目标 != null && 判断_目标判断(Data_主属性.判断_当前目标) == false)//目标丢失
        {
            Data_主属性.判断_当前目标 = null;
        }


        // Transitions are decided from this snapshot of the state at the start of the frame.
        string 当前状态机 = Data_主属性.状态机_状态;

        if (Data_主属性.特征_无法攻击 == false)
        {
            if (当前状态机 == "stand" || 当前状态机 == "walk")
            {
                状态改变_攻击();
            }
        }
        if (Data_主属性.特征_无法移动 == false)
        {
            if (当前状态机 == "stand")
            {
                状态改变_移动();
            }
        }

        if (当前状态机 != "walk")
        {
            // Any state other than walk clears the stride, so a later walk waits for a WALK event
            // before it moves.
            移动速率 = 0;
        }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
            {
            }
            break;

            case "walk":
            {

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
                // Speed per second is the move speed times the stride, modifiers and game speed;
                // stride 0 means no motion.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
            }
            break;

            case "attack":
            {
                if (Data_主属性.特征_无法攻击 == true)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                if (Data_主属性.判断_当前目标 != null)
                {

                    // A headless unit keeps its attack state but does no damage.
                    if (Data_主属性.生命值_临界状态 < 2)
                    {
                        // Damage flows continuously as a per-second rate times frame time; bite
                        // frames only add sound and the 受伤 state.
                        输出.输出_伤害(gameObject,Data_主属性.判断_当前目标.gameObject,Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值,伤害_攻击类型.切割,伤害_属性类型.物理,伤害_弹药类型.啃食近战);

                        if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                        {
                            // Plays the devour sound once the target's health is at or below 0
                            // after this hit.
                            输出.输出_音效(音效_吞噬[Random.Range(0,音效_吞噬.Count)]);
                        }

                    }
                }
                else
                {
                    Data_主属性.状态机_状态 = "stand";
                }
            }
            break;


            case "death":
            {
            }
            break;

        }
    }
    private void 行动_目标集判断()
    {
        // A unit in row 0 skips scanning.
        if (Data_主属性.判断_行 == 0)
        {
            return;
        }
        List<Data_单位主属性> 目标集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
        for (int 小行 = 0; 小行 < 目标集.Count; 小行++)
        {
            if (目标集[小行] != null)
            {
                // Each accepted unit becomes the held target, and later ones must be strictly
                // closer to replace it, so the nearest valid unit remains.
                if (判断_目标判断(目标集[小行]))
                {
                    Data_主属性.判断_当前目标 = 目标集[小行];
                }
            }
        }
    }
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            Data_主属性.状态机_状态 = "attack";
        }
    }
    private void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }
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

        // Other collision types are ignored.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }

        // Units behind are refused, allowing the target's thickness as slack: facing left at x =
        // 0, a target at x = 0.3 with thickness 0.5 is still accepted.
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x - data.判断_厚度)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > transform.position.x + data.判断_厚度)
            {
                return false;
            }
        }



        // Range is scaled by size and compared to edge distance: range 0.8 at size 0.5 allows 0.4,
        // so a target 1 away with thickness 0.5 fails.
        if (Vector2.Distance(transform.position,data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 || data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }

        if (Data_主属性.判断_当前目标 != null)
        {

            if (data != Data_主属性.判断_当前目标)
            {
                // Equal edge distances keep the current target, which avoids switching between
                // tied candidates.
                if (Vector2.Distance(transform.position,data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position,Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度)
                {
                    return false;
                }

            }
        }


        return true;
    }
    private void 响应_事件响应(string type,EventObject obj)
    {
        switch (obj.name)
        {
            case "DEATH":
            {
                // The end of the death animation removes the object.
                Destroy(gameObject);
            }
            break;

            case "ATTACK":
            {
                // Bite sounds and the 受伤 state only apply while the target exists and the head is
                // on.
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2)
                {
                    if (Data_主属性.判断_当前目标.判断_障碍物 == true)
                    {
                        输出.输出_音效(音效_攻击障碍[Random.Range(0, 音效_攻击障碍.Count)]);
                    }
                    else
                    {
                        输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    }
                    // Sends the 受伤 state with 0.1 to the target on each bite frame.
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject,"受伤",0.1f);
                }
            }
            break;

            case "DEATH_SOUND":
            {
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
            }
            break;

            // Fast and slow step phases of the walk animation.
            case "WALK1":
            {
                移动速率 = 1f;
            }
            break;

            case "WALK2":
            {
                移动速率 = 0.2f;
            }
            break;
        }
    }
}
