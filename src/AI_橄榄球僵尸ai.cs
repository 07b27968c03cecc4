/*
 * Moves one unit along its 判断_行, stops beside the nearest valid unit of another 阵营 in front of it,
 * and deals continuous damage to that unit. As 防具 and 生命值 values fall, it changes or hides
 * armature slots and spawns debris. Start staggers a repeating target scan through the game
 * manager's timing fields and hooks the DragonBones frame events. Each frame, Update then runs the
 * health checks, the state machine, the animation step and the sort order, in that order. The
 * 状态机_状态 string ("stand", "walk", "attack", "death") in Data_主属性 links the state machine to the
 * animation code. Armature frame events set the walking pace, play sounds and destroy the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_橄榄球僵尸ai : MonoBehaviour
{
    //主属性初始化
    public Data_单位主属性 Data_主属性;

    //音效列表
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_头盔 = new List<AudioClip>();

    //状态机参数
    public GameObject 掉落物_胳膊;
    /// <summary>
    /// Prefabs spawned as debris when the matching slots are hidden; each must carry a Data_掉落物主属性
    /// component.
    /// </summary>
    public GameObject 掉落物_头部;
    public GameObject 掉落物_头盔;

    /// <summary>
    /// Last state whose animation was started; compared with 状态机_状态 so that a new clip fades in
    /// only when the state changes.
    /// </summary>
    public string 状态机_当前动画;
    /// <summary>
    /// Footstep multiplier on walking distance. WALK1 and WALK2 frame events set it to 1 or 0.2,
    /// and it is reset to 0 outside "walk", so movement pulses with the step cycle.
    /// </summary>
    public float 移动速率;

    private void Start()
    {
        Mannger_游戏管理器 a_管理器 = Mannger_游戏管理器.GetMannger;
        // Each new unit starts its scan at the manager's current offset, then pushes that offset
        // on by one frame time, which spreads many units' scans across frames. The offset wraps to
        // 0 once it passes 检测_时间上限.
        InvokeRepeating("行动_目标集判断", a_管理器.检测_时间点, a_管理器.检测_时间间隔); a_管理器.检测_时间点 += Time.deltaTime;
        if (a_管理器.检测_时间点 > a_管理器.检测_时间上限) a_管理器.检测_时间点 = 0;

        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener(DragonBones.EventObject.FRAME_EVENT, this.响应_事件响应);

        // Runs one frame of logic at once, so the first state and animation are set before the
        // first rendered frame.
        Update();
    }

    private void Update()
    {
        // Order matters: the health checks can switch the state to "death" before the state
        // machine reads it, and the animation step then picks up whatever state the machine left.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    private void 行动_生命值检测()
    {
        //头盔碎裂检测
        if (Data_主属性.防具_临界状态 == 0 && Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.66f)
        {
            // The 头盔 slot has three stages. With 防具_上限值 300, its display changes at 198 and 99 and
            // it is hidden at 0. The checks run in sequence within one call, so a large drop can
            // pass through several stages at once.
            Data_主属性.Data_Arm.armature.GetSlot("头盔").displayIndex = 1;
            Data_主属性.防具_临界状态 = 1;
        }
        if (Data_主属性.防具_临界状态 == 1 && Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.33f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头盔").displayIndex = 2;
            Data_主属性.防具_临界状态 = 2;
        }
        if (Data_主属性.防具_临界状态 == 2 && Data_主属性.防具_当前值 <= 0)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头盔").displayIndex = -1;
            Data_主属性.防具_临界状态 = 3;
            输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
            // Debris spawns only when 无尽创建 is false. Its image is mirrored to the current facing
            // and lifted above the body by an offset scaled with unit size, and it is told to land
            // at this unit's y.
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 a = Instantiate(掉落物_头盔, this.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                a.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                a.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.9f * Data_主属性.属性修正_尺寸);
                a.Y落点 = this.transform.position.y;
                a.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }

        //胳膊断裂检测
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
        {
            // This threshold sits halfway between 生命值_临界值 and full health: with 上限值 100 and 临界值
            // 20, the slots change at 60 or less.
            Slot a = Data_主属性.Data_Arm.armature.GetSlot("右胳膊");
            a.displayIndex = 1;
            a.displayController = "death0";
            Slot b = Data_主属性.Data_Arm.armature.GetSlot("右小胳膊");
            b.displayIndex = -1;
            b.displayController = "null";
            Slot c = Data_主属性.Data_Arm.armature.GetSlot("右手");
            c.displayIndex = -1;
            c.displayController = "null";
            Data_主属性.生命值_临界状态 = 1;
            输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 d = Instantiate(掉落物_胳膊, this.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                d.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                d.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.9f * Data_主属性.属性修正_尺寸);
                d.Y落点 = this.transform.position.y;
                d.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }

        //头部断裂检测
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
        {
            // The threshold expression reduces to 生命值_临界值 itself and only applies after the
            // previous stage. Zeroing 防具_当前值 here makes the three 头盔 checks above cascade to stage
            // 3 on the next call.
            Slot a = Data_主属性.Data_Arm.armature.GetSlot("头部");
            a.displayIndex = -1;
            a.displayController = "null";
            Slot b = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            b.displayIndex = -1;
            b.displayController = "null";
            Data_主属性.生命值_临界状态 = 2;
            输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
            Data_主属性.防具_当前值 = 0;
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 c = Instantiate(掉落物_头部, this.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                c.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                c.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.4f * Data_主属性.属性修正_尺寸);
                c.Y落点 = this.transform.position.y;
                c.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }

        //躯干削血处理
        if (Data_主属性.生命值_临界状态 == 2)
        {
            // At this stage the unit loses 60 health per second at game speed 1, so 20 remaining
            // health lasts about a third of a second. Attacks also stop at this stage.
            Data_主属性.生命值_当前值 -= 60 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        //滞后赋值
        if (Data_主属性.生命值_当前值 <= 0)
        {
            // Setting stage 3 stops the drain above; the object is removed only by the DEATH frame
            // event.
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 3;
        }
    }

    private void 行动_层更新()
    {
        // Lower units draw in front: y 1.5 gives sorting order -150, and y -2 gives 200.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        //方向判断
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        // Facing is copied from 判断_前进方向 every frame, and its sign flips the whole unit
        // horizontally.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度);

        //状态机_动画机
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;

            int zz = 0;
            // Clips are named after the state plus "0", so "walk" plays "walk0". Fading out the
            // same layer and group replaces the previous clip.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + zz.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        //动画速度随速度调整
        if (Data_主属性.状态机_状态 == "stand")
        {
            // Playback speed is re-rolled every frame with a random factor of 0.8 to 1.2. The
            // "walk" speed is divided by size, so larger units step more slowly, and "death"
            // ignores the movement and attack modifiers.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }

    //状态机-行动
    private void 行动_状态机()
    {
        // A target that has died, become undetectable, left range or been beaten by a closer unit
        // is dropped here, before any transition.
        if(Data_主属性.判断_当前目标 != null)
            if (!判断_目标判断(Data_主属性.判断_当前目标))
                Data_主属性.判断_当前目标 = null;

        //将便于使用的参数赋值
        String a = Data_主属性.状态机_状态;
        // Transitions test the state read before either call. With a target, "stand" or "walk"
        // becomes "attack". Without one, "stand" becomes "walk", and "walk" stays as it is.
        if (!Data_主属性.特征_无法攻击)
        {
            if (a == "stand" || a == "walk")
            {
                状态改变_攻击();
            }
        }
        if(!Data_主属性.特征_无法移动)
        {
            if (a == "stand")
            {
                状态改变_移动();
            }
        }

        if(a != "walk")
            移动速率 = 0f;

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                //待机-待机发生事件
                if(Data_主属性.判断_当前目标 != null)
                    if (!判断_目标判断(Data_主属性.判断_当前目标))
                        Data_主属性.判断_当前目标 = null;
                break;
            // Walking stops when movement is blocked, or when a target exists but attacking is
            // blocked; in that case the unit waits rather than passing the target.
            case "walk":
                //行走-行走发生事件
                if (Data_主属性.特征_无法移动)
                    Data_主属性.状态机_状态 = "stand";
                else if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                    Data_主属性.状态机_状态 = "stand";
                else
                    transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.Self);
                break;
            case "attack":
                //攻击-攻击发生事件
                if (Data_主属性.特征_无法攻击)
                    Data_主属性.状态机_状态 = "stand";
                else
                {
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        if (Data_主属性.生命值_临界状态 < 2)
                        {
                            // Damage is a per-second rate spread over frames by deltaTime, so the
                            // total does not depend on frame rate. Once 生命值_临界状态 reaches 2, no
                            // damage is dealt.
                            输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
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
                }
                break;
            case "death":
                break;
        }
    }

    //攻击-检测目标
    private void 行动_目标集判断()
    {
        // Row 0 is skipped. Each accepted candidate must be strictly closer than the current
        // target, so after the loop the target is the nearest valid unit in the row. This scan
        // never clears a target.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> b = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int a = 0; a < b.Count; a++)
            {
                if (b[a] != null)
                    if (判断_目标判断(b[a]))
                        Data_主属性.判断_当前目标 = b[a];
            }
        }
    }

    //转换状态机_攻击
    private void 状态改变_攻击()
    {
        if((Data_主属性.判断_当前目标) != null)
        {
            Data_主属性.状态机_状态 = "attack";
        }
    }

    //转换状态机_移动
    private void 状态改变_移动()
    {
        if ((Data_主属性.判断_当前目标) == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }

    //目标判断_判断目标
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        //判断生命值，如果已经死亡则跳过
        if (data.生命值_当前值 <= 0)
            return false;
        //如果是己方目标，忽略
        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;
        //如果目标具备隐身属性
        if (data.特性_无法被单位检测)
            return false;
        //如果目标不是地面突击，忽略
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
            return false;
        //如果目标不在正面方向上，忽略
        if (Data_主属性.判断_当前方向 > 0)
        {
            // A unit counts as in front if its x lies no more than its own 判断_厚度 behind this unit,
            // judged by the sign of the facing.
            if (!(data.transform.position.x >= this.transform.position.x - data.判断_厚度))
                return false;
        }
        else
        {
            if (!(data.transform.position.x <= this.transform.position.x + data.判断_厚度))
                return false;
        }
        //判断目标与最大距离的特化判断
        if (!(Vector2.Distance(this.transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))
            return false;
        //如果目标不在同一行，忽略
        if (data.判断_行 != Data_主属性.判断_行)
            return false;
        //如果已经锁定了当前目标，且该目标比已锁定的目标距离更远，忽略
        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                // A different candidate replaces the locked target only if its distance minus
                // thickness is strictly smaller, so ties keep the current target.
                if (!(Vector2.Distance(this.transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(this.transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
                    return false;
            }
        }

        //如果没被阻断，返回TRUE
        return true;
    }

    //事件响应_伤害
    private void 事件响应_伤害(object[] A)
    {
        //A[0]    伤害来源对象
        //A[1]    受伤害对象
        //A[2]    伤害输出数值
        //A[3]    伤害属性类型
        //A[4]    弹药类型///0真伤、1普通、2破甲、3腐蚀

        int B = (int)A[3];

        // Plays a 音效_头盔 clip when A[3] holds 1, 2 or 3 and 防具_当前值 is still above 0.
        if (B == 2 || B == 3 || B == 1)
        {
            if (Data_主属性.防具_当前值 > 0)
            {
                输出.输出_音效(音效_头盔[UnityEngine.Random.Range(0, 音效_头盔.Count)]);
            }
        }
    }

    //响应_动画事件
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                if (Data_主属性.判断_当前目标 != null)
                {
                    // The ATTACK event only adds a sound and a 0.1-second "受伤" status on the
                    // target. The health loss itself comes from the per-frame damage in the
                    // "attack" state.
                    if (Data_主属性.生命值_临界状态 < 2)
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
                }
                break;
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[UnityEngine.Random.Range(0, 音效_倒地.Count)]);
                break;
            case "DEATH":
                // Destroying the object ends all its logic, including the repeating target scan.
                Destroy(this.gameObject);
                break;
            //Foot step
            case "WALK1":
                移动速率 = 1f;
                break;
            case "WALK2":
                移动速率 = 0.2f;
                break;
        }
    }
}
