/*
 * Drives a unit that fires bursts of projectiles along its row. Each frame, Update checks health
 * and advances a state machine held in 状态机_状态 (stand, then attack_redy, then attack). It also
 * syncs the DragonBones armature's animation, facing and sorting order with the shared Data_主属性. A
 * staggered InvokeRepeating scan picks a target once 攻击_间隔 is full. The armature's ATTACK frame
 * events spawn the projectiles and draw on a 30-round 子弹 magazine; emptying it sends the unit back
 * to attack_redy with a one-unit 填充时间 instead of the first two.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_魔法莲蓬ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 物体_子弹;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    /// <summary>
    /// Time left in attack_redy before switching to attack, counted down with scaled time; set to 2
    /// on first entry and 1 after each emptied magazine.
    /// </summary>
    public float 填充时间;

    /// <summary>
    /// Rounds left in the current burst; each ATTACK event uses one, and reaching 0 refills it to
    /// 30.
    /// </summary>
    public int 子弹;

    /// <summary>
    /// Name of the state whose animation was last started; setting it to "" forces 行动_动画更新 to start
    /// the current state's animation again.
    /// </summary>
    public string 状态机_当前动画;

    void Start()
    {
        Mannger_游戏管理器 MM = Mannger_游戏管理器.GetMannger;
        // The scan starts at the manager's shared offset, which is then pushed forward one frame
        // and wrapped to 0 past 检测_时间上限, so units started in sequence scan at different times.
        InvokeRepeating(nameof(行动_目标集判断), MM.检测_时间点, MM.检测_时间间隔);

        MM.检测_时间点 += Time.deltaTime;
        if (MM.检测_时间点 > MM.检测_时间上限)
        {
            MM.检测_时间点 = 0;
        }

        Data_主属性.状态机_状态 = "stand";

        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        // Runs one full update at once so the stand animation, scale and sorting order are set in
        // the same frame the unit starts.
        Update();
    }
    void Update()
    {
        // Order matters: 行动_状态机 sets 判断_当前方向 and 状态机_状态, which 行动_动画更新 reads in the same frame;
        // Unity's Destroy is deferred, so the later steps still run this frame.
        行动_生命值检测();

        行动_状态机();

        行动_动画更新();

        行动_层更新();
    }
    void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);
        }
    }
    void 行动_层更新()
    {
        // Lower units get higher orders and draw in front; the int cast truncates, so y = 2.35
        // gives -235 and y = -1.5 gives 150.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        // The sign of 判断_当前方向 mirrors the unit on x: direction -1 with 属性修正_尺寸 1.5 gives scale
        // (-1.5, 1.5, 1.5).
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int Index = 0;
            // Animation names are the state plus "0", e.g. "attack_redy0"; fading out the same
            // layer and group replaces the previous state's animation.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + Index, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale =
                Data_主属性.属性修正_全局速度 *
                Data_主属性.属性修正_移动速度 *
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack_redy")
        {
            Data_主属性.Data_Arm.animation.timeScale =
                Data_主属性.属性修正_全局速度 *
                Data_主属性.属性修正_攻击速度 *
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        // Firing plays faster than the other states: with every multiplier at 1 the speed is drawn
        // from 1.3–1.4 each frame, against 0.8–1.2 elsewhere.
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale =
                Data_主属性.属性修正_全局速度 *
                Data_主属性.属性修正_攻击速度 *
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(1.3f, 1.4f);
        }
    }
    void 行动_状态机()
    {
        // A held target is re-checked every frame and dropped once it dies, leaves range or row,
        // or falls behind the facing; new targets come only from the timed scan.
        if (Data_主属性.判断_当前目标 != null && 判断_目标判断(Data_主属性.判断_当前目标) == false)
        {
            Data_主属性.判断_当前目标 = null;
        }

        string Data_当前动画 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        if (Data_主属性.特征_无法攻击 == false)
        {
            if (Data_当前动画 == "stand")
            {
                状态改变_攻击();
            }
        }

        // 攻击_间隔 fills with scaled time up to 攻击_间隔上限; nothing in this class resets it after a
        // shot, so once full it stays full.
        if(Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":

                break;
            case "attack":
                // Losing the ability to attack mid-burst drops the unit to stand, and clearing
                // 状态机_当前动画 restarts the stand animation.
                if (Data_主属性.特征_无法攻击)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }

                break;
            case "attack_redy":
                // The fill uses the same multipliers as 攻击_间隔: 填充时间 2 with 全局 and 攻击 speed both 2
                // and game speed 1 reaches 0 after 0.5 s, then switches to attack.
                if (填充时间 > 0)
                {
                    填充时间 -= Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

                    if (填充时间 <= 0)
                    {
                        Data_主属性.状态机_状态 = "attack";
                    }
                }
                break;
            case "death":
                break;
        }
    }
    void 行动_目标集判断()
    {
        // Scans only while ready to attack and on a nonzero row, taking the first unit in the
        // manager's row list that passes 判断_目标判断.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> ListData = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

            for (int i = 0; i < ListData.Count; i++)
            {
                if (ListData[i] != null && 判断_目标判断(ListData[i]))
                {
                    Data_主属性.判断_当前目标 = ListData[i];
                    break;
                }
            }
        }
    }
    void 状态改变_攻击()
    {
        if(Data_主属性.判断_当前目标 != null)
        {
            if(Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
            {
                if(Data_主属性.状态机_状态 != "attack_redy")
                {
                    状态机_当前动画 = "";
                    // Entering attack_redy loads a full 30-round magazine with a fill time of 2.
                    Data_主属性.状态机_状态 = "attack_redy";
                    子弹 = 30;
                    填充时间 = 2;
                }
            }
        }
    }
    bool 判断_目标判断(Data_单位主属性 data)
    {
        // Distance counts both x and y, and the target must also share 判断_行; 攻击_范围 5 with 属性修正_尺寸
        // 1.2 allows up to 6.
        float 距离 = Vector2.Distance(transform.position, data.transform.position);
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低矮 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }

        // Rejects targets behind the facing; a target at exactly the same x passes in either
        // direction.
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

        if (距离 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 && data.判断_行 == Data_主属性.判断_行)
        {
            return true;
        }

        return false;
    }
    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // 音效_攻击 needs at least one clip: for an empty list Random.Range(0, 0) returns 0
                // and the index throws.
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                // Spawns one unit ahead in the facing direction, unscaled by size, and passes on
                // camp, row and damage, e.g. 攻击_伤害值 20 × 属性修正_伤害值 1.5 = 30.
                Data_子弹主属性 生成的子弹 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1f, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                生成的子弹.判断_阵营 = Data_主属性.判断_阵营;
                生成的子弹.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                生成的子弹.判断_行 = Data_主属性.判断_行;
                生成的子弹.生命值_上限值 = 1;
                生成的子弹.生命值_当前值 = 1;
                生成的子弹.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
                生成的子弹.移动_移动速度 = 15;
                生成的子弹.生命周期 = 0.75f;
                生成的子弹.判断_高度 = 1.4f;
                生成的子弹.碰撞_碰撞箱上位置 = 生成的子弹.transform.position.x;
                生成的子弹.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);

                // When the magazine empties, the unit returns to attack_redy with a fill of 1; the
                // new state differs from 状态机_当前动画, so the next animation update starts
                // attack_redy0.
                子弹--;
                if(子弹 <= 0)
                {
                    Data_主属性.状态机_状态 = "attack_redy";
                    子弹 = 30;
                    填充时间 = 1f;
                }
                break;
            case "ATTACK_END":
                // While a target is still held the state stays attack, so firing goes on until the
                // magazine empties or the target is lost.
                if(Data_主属性.判断_当前目标 == null)
                {
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
}
