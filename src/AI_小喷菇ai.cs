/*
 * Runs one unit's behaviour on a string state machine kept in Data_主属性.状态机_状态, and each frame
 * plays the DragonBones animation that matches the current state. Start staggers a repeating
 * target scan using a counter shared through the game manager, picks the first state, sets the
 * growth limits and subscribes to armature frame events; after that, Update runs the health check,
 * state machine, animation and sorting in that order. The scan stores the first valid enemy found
 * in the unit's row. The state machine switches to "attack" once that target exists and 攻击_间隔 is
 * full. The ATTACK frame event fires 物体_子弹, while the timer 成长时间 leads through "cz" and the CZ
 * event to growth in size and damage.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_小喷菇ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 物体_子弹;
    /// <summary>
    /// Name of the state whose animation was last faded in; setting it to "" makes the same state
    /// fade in again on the next animation update.
    /// </summary>
    public string 状态机_当前动画;
    /// <summary>
    /// Counts CZ events; stand only changes to "cz" while this is below 2, so at most two growth
    /// steps start from stand.
    /// </summary>
    public int 成长层数;
    public float 成长体型;
    /// <summary>
    /// Set by the CZ event and cleared nowhere in this class, so the "cz" case only enlarges the
    /// unit after at least one CZ event has fired.
    /// </summary>
    public bool 开始成长;
    public float 成长时间;
    void Start()
    {
        // Each unit's first scan is delayed by the shared 检测_时间点, which then advances by one frame
        // delta and wraps to 0 above 检测_时间上限, so units created in sequence begin scanning at
        // different offsets.
        Mannger_游戏管理器 current = Mannger_游戏管理器.GetMannger;
        InvokeRepeating("行动_目标集判断", current.检测_时间点, current.检测_时间间隔);
        current.检测_时间点 += Time.deltaTime;
        if (current.检测_时间点 > current.检测_时间上限)
        {
            current.检测_时间点 = 0;
        }

        // In daytime without 特性_使用咖啡豆 the unit starts in "sj", where the attack and growth timers
        // and the target scan are all held.
        if (Mannger_游戏管理器.GetMannger.游戏属性_白天 && !Data_主属性.特性_使用咖啡豆)
        {
            Data_主属性.状态机_状态 = "sj";
        }
        else
        {
            Data_主属性.状态机_状态 = "stand";
        }
        // Growth cap is 1.3 times the starting size, e.g. size 1.0 gives a cap of 1.3.
        成长体型 = Data_主属性.属性修正_尺寸 * 1.3f;
        成长时间 = 180;
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // Calling Update here applies scale, animation and sorting during the Start frame, so the
        // first frame is not drawn with defaults.
        Update();
    }
    void Update()
    {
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
        // Lower y gives a higher order, so units lower on screen draw in front, e.g. y = 2.5 gives
        // -250 and y = -1 gives 100.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        // The sign of the X scale mirrors the unit to its facing, e.g. direction -1 and size 1.2
        // give (-1.2, 1.2, 1.2).
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            // The animation name is the state with the digit 0 appended, e.g. "attack0"; the fade
            // only runs when the state differs from the one last played.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 0,-1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        // These four states play at movement speed and attack plays at attack speed, each with a
        // fresh 0.8–1.2 random factor every frame; other states keep the last timeScale.
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "sj" || Data_主属性.状态机_状态 == "xl" || Data_主属性.状态机_状态 == "cz")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }
    void 行动_状态机()
    {
        // A stored target is dropped as soon as it fails any check, such as dying or leaving
        // range, so 状态改变_攻击 never starts an attack on a stale target.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null; 
        }
        string data = Data_主属性.状态机_状态;
        // Facing is reset every frame to the forward direction before 判断_目标判断 uses it for the
        // ahead-of-unit test.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        if (Data_主属性.特征_无法攻击 == false && data == "stand")
        {
            状态改变_攻击();
        }
        // Both timers stop in "sj"; the growth timer runs on the movement-speed modifier, so with
        // every multiplier at 1 the first growth comes after 180 seconds.
        if (Data_主属性.状态机_状态 != "sj")
        {
            if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
            {
                Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            }
            if (成长时间 > 0)
            {
                成长时间 -= Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            }
        }
        switch (Data_主属性.状态机_状态)
        {
            case ("stand"):
                // The state stays "cz" until the CZ_END frame event puts it back to stand.
                if (成长层数 < 2 && 成长时间 <= 0)
                {
                    Data_主属性.状态机_状态 = "cz";
                }
                break;
            case ("attack"):
                if (Data_主属性.特征_无法攻击 == true)
                {
                    // Clearing the stored animation makes stand fade in again even if stand was
                    // the last state played.
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case ("cz"):
                if (开始成长 && Data_主属性.属性修正_尺寸 < 成长体型)
                {
                    // Size grows by 2 per second times game speed and is clamped to the cap, e.g.
                    // 1.2 plus 0.2 gives 1.4, which is clamped to 1.3.
                    Data_主属性.属性修正_尺寸 += 2f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
                    if (Data_主属性.属性修正_尺寸 > 成长体型)
                    {
                        Data_主属性.属性修正_尺寸 = 成长体型;
                    }
                }
                break;
            case ("death"):
                break;
        }
    }
    void 行动_目标集判断()
    {
        // The scan runs only outside "sj", with a full interval and a non-zero row; it keeps the
        // first match in list order and leaves the old target untouched when nothing matches.
        if (Data_主属性.状态机_状态 != "sj" && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> planlist = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < planlist.Count; i++)
            {      
                if (planlist[i] != null && 判断_目标判断(planlist[i]))
                {
                    Data_主属性.判断_当前目标 = planlist[i];
                    break;
                }
            }
        }
    }
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack")
        {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }
    /// <summary>
    /// A target must be alive, of another faction, detectable, of collision type 地面, 低矮 or 低空, not
    /// behind the unit along its facing, within range and in the same row; a facing of 0 counts as
    /// left.
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0))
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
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
        // The target's 判断_厚度 is taken off the distance, e.g. distance 3, thickness 0.5 and range
        // 2.5 give 2.5 ≤ 2.5, which passes.
        if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围))
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }
    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case ("ATTACK"):
                // The interval restarts at a random value in -0.1 to 0.1, so consecutive shots
                // drift slightly apart in time.
                Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
                // The integer Random.Range excludes its upper bound, so every clip can be picked;
                // the list needs at least one clip.
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                // The projectile spawns 0.25 units ahead along the facing.
                Data_子弹主属性 Data_子弹 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 0.25f, 0, 0),Quaternion.identity).GetComponent<Data_子弹主属性>();
                Data_子弹.判断_阵营 = Data_主属性.判断_阵营;
                // Projectile damage is 攻击_伤害值 times 属性修正_伤害值.
                Data_子弹.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                Data_子弹.生命值_上限值 = 1f;
                Data_子弹.生命值_当前值 = 1f;
                Data_子弹.移动_方向 = new Vector2(Data_主属性.判断_当前方向,0);
                Data_子弹.移动_移动速度 = 12.0f;
                Data_子弹.判断_高度 = 0.1f;
                Data_子弹.生命周期 = 0.75f;
                Data_子弹.碰撞_碰撞箱上位置 = Data_子弹.transform.position.x;
                Data_子弹.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                break;
            case ("ATTACK_END"):
                Data_主属性.状态机_状态 = "stand";
                break;
            case ("XL_END"):
                Data_主属性.状态机_状态 = "stand";
                break;
            case ("CZ_END"):
                Data_主属性.状态机_状态 = "stand";
                // After growing, the unit's collision type is set to 地面.
                Data_主属性.判断_碰撞类型 = 单位_碰撞类型.地面;
                break;
            case ("CZ"):
                输出.输出_音效(音效_长大[Random.Range(0, 音效_长大.Count)]);
                成长层数++;
                // 攻击_初始伤害值 doubles on each CZ event, e.g. 20 becomes 40 and then 80.
                Data_主属性.攻击_初始伤害值 *= 2;
                成长时间 = 180;
                // The timer resets to 180 and the new cap is 1.3 times the current size, so each
                // growth step scales from the size already reached.
                成长体型 = Data_主属性.属性修正_尺寸 * 1.3f;
                开始成长 = true;
                break;
            case ("DEATH"):
                Destroy(gameObject);
                break;
        }
    }
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_长大 = new List<AudioClip>();
}
