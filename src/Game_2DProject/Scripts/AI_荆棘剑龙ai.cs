/*
 * Runs a unit that has both a ranged and a melee attack. Each frame it removes itself at zero
 * health, steps a string-keyed state machine, fits the DragonBones armature's scale, clip and
 * speed to the state, and sets draw order from height. A repeating poll, staggered through an
 * offset shared on the game manager, picks a target in the unit's row, preferring the nearest
 * enemy behind over the first one in front. With a target and a full attack interval, a target
 * ahead leads to "attack" and one behind to "attack_jz". Armature frame events then fire the
 * bullet or deal melee damage, reset the interval and return the unit to "stand".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

/* AI行为列表

行动_生命值检测        在Update()，若生命值小于等于0，则移除自身

行动_状态机            在Update()，状态机，有几种状态：
                        Stand
                        Attack ，远程攻击
                        Attack_JZ，近战
                        Death，说明：可以继续添加状态

行动_动画更新          在Update()，播放选定动画，每个状态读取不同子动画

行动_层更新            在Update()，根据自身坐标的高度调整层

行动_目标集判断        定时轮询，优先身后的目标，判断是否有可攻击的目标，该物体数量越多，卡顿的可能性越高

状态改变_攻击          状态机-Stand调用，如有可以攻击的目标且攻击间隔达到则变为攻击状态

判断_目标判断_身后     判断身后是否有可攻击的目标

响应_事件响应          该方法用于监听DB动画系统的物体帧事件，即抛出的物体事件
*/

public class AI_荆棘剑龙ai : MonoBehaviour
{

    // 主数据

    public Data_单位主属性 Data_主属性;
    public UnityEngine.GameObject 物体_子弹;
    // 声明 纯“主数据”
    public string 状态机_当前动画;
    // 声明 “主数据”与副数据

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    /// <summary>
    /// Both clip lists are indexed with Random.Range(0, Count), whose upper bound is exclusive, so
    /// every clip can play and each list needs at least one entry.
    /// </summary>
    public List<AudioClip> 音效_近战 = new List<AudioClip>();
    //**********************
    private void Start()
    {   // 检测时间初始化和计算
        Data_主属性.状态机_状态 = "stand";
        Mannger_游戏管理器 mag = Mannger_游戏管理器.GetMannger;
        // The first poll waits the manager's shared 检测_时间点 seconds, then repeats every 检测_时间间隔.
        // Each unit that starts pushes that shared offset forward by one frame's time and wraps it
        // to 0 past 检测_时间上限, so later units poll at staggered moments instead of on the same
        // frame.
        InvokeRepeating("行动_目标集判断", mag.检测_时间点, mag.检测_时间间隔);
        mag.检测_时间点 += Time.deltaTime;
        if (mag.检测_时间点 > mag.检测_时间上限)
        { mag.检测_时间点 = 0f; }
        // Armature frame events go to 响应_事件响应, which is where attacks land and attack states end.
        Data_主属性.Data_Arm.AddEventListener("frameEvent", this.响应_事件响应);
        Update();
    }



    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    //**********************
    private void 行动_生命值检测()
    {   //生命值检测
        if (Data_主属性.生命值_当前值 <= 0f)
        {
            Destroy(gameObject);
        }
    }

    private void 行动_层更新()
    {
        // Lower units draw in front: y = 2.35 gives sortingOrder -235 and y = -1 gives 100. The
        // int cast truncates, so units less than 0.01 apart in y can share an order.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100f);
    }

    private void 行动_动画更新()
    {   //动画
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // A clip starts only when the state differs from the last clip played. Code that switches
        // state clears 状态机_当前动画 so the new clip ("attack" becomes "attack0") is faded in.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 主体编号 = 0;
            string 动画名称 = 状态机_当前动画 + (主体编号).ToString();
            Data_主属性.Data_Arm.animation.FadeIn(动画名称, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            // Speed is recomputed every frame with a fresh 0.8–1.2 factor, so with all multipliers
            // at 1 the clip rate jitters between 0.8x and 1.2x from frame to frame.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "attack_jz")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,1.2f);
        }
    }

    private void 行动_状态机()
    {   //状态机
        //判断是否失去目标
        //AI_当前方向不自动判定，由外部调控

        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标) && !判断_目标判断_身后(Data_主属性.判断_当前目标))
        {
            // A target is kept while it passes either the front check or the behind check. Failing
            // both clears it so a later poll can choose again.
            Data_主属性.判断_当前目标 = null;
        }
        // The switch below uses this snapshot, so on a frame where 状态改变_攻击 starts an attack, the
        // switch still takes the "stand" case.
        string 状态机_ = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        //状态类型判断
        if (Data_主属性.特征_无法攻击 == false)
        {
            if (状态机_ == "stand")
            {
                状态改变_攻击();

            }
        }
        // The interval grows only while below its cap and can overshoot it by one step. For
        // example, cap 2, value 1.99 and step 0.05 give 2.04, which counts as ready.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        switch (状态机_)
        {
            case "stand":

                break;
            case "attack":
                if (Data_主属性.特征_无法攻击 == true)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "attack_jz":
                if (Data_主属性.特征_无法攻击 == true)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "death":
                break;
        }
    }

    /// <summary>
    /// This runs from InvokeRepeating, not every frame, and only while the attack interval is full,
    /// so targets are chosen only when an attack could start.
    /// </summary>
    private void 行动_目标集判断()
    {   //目标集判断
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            if (Data_主属性.判断_行 != 0)
            {
                List<Data_单位主属性> 单位集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                // There is no break here. 判断_目标判断_身后 rejects any unit not strictly nearer than the
                // current target, so the loop ends on the nearest unit behind. A nearer unit
                // behind also replaces a current target in front.
                for (int 单位序列 = 0; 单位序列 < 单位集.Count; 单位序列++)
                {
                if (单位集[单位序列] != null)
                        // 逐个进行目标判断
                    
                        if (判断_目标判断_身后(单位集[单位序列]))
                        {
                            Data_主属性.判断_当前目标 = 单位集[单位序列];
                        }
                    
                }
                // Units in front are scanned only when no target was found or kept. The first
                // match in list order wins, not the nearest.
                if (Data_主属性.判断_当前目标 == null)
                {
                    for (int 单位序列 = 0; 单位序列 < 单位集.Count; 单位序列++)
                    {
                        if (单位集[单位序列] != null)
                            // 逐个进行目标判断

                            if (判断_目标判断(单位集[单位序列]))
                            {
                                Data_主属性.判断_当前目标 = 单位集[单位序列];
                                break;
                            }

                    }
                }
            }
        }
    }

    void 状态改变_攻击()
    {   //状态机 - 攻击

        if (Data_主属性.判断_当前目标 != null)
        {
            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
            {
                // 前朝向判断
                bool 朝向 = true;
                // Example: facing +1 at x = 5, a target at x = 7 or 5 counts as ahead and leads to
                // "attack", while one at x = 3 leads to "attack_jz". Facing -1 mirrors this.
                if (Data_主属性.判断_当前方向 > 0)
                {
                    if (Data_主属性.判断_当前目标.transform.position.x >= transform.position.x)
                    {
                        朝向 = true;
                    }
                    else
                    {
                        朝向 = false;
                    }
                }
                else
                {
                    if (Data_主属性.判断_当前目标.transform.position.x <= transform.position.x)
                    {
                        朝向 = true;
                    }
                    else
                    {
                        朝向 = false;
                    }
                }
                if (朝向)
                {
                    if (Data_主属性.状态机_状态 != "attack")
                    {
                        状态机_当前动画 = "";
                        Data_主属性.状态机_状态 = "attack";
                    }
                }
                else
                {
                    if (Data_主属性.状态机_状态 != "attack_jz")
                    {
                        状态机_当前动画 = "";
                        Data_主属性.状态机_状态 = "attack_jz";
                    }
                }




            }
        }
    }

    /// <summary>
    /// A unit passes if it is alive, of another faction, detectable, of ground, low or low-air
    /// collision type, on the facing side (equal x counts) and in the same row.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {   //目标判断
        // 依次排除
        if (data.生命值_当前值 <= 0) { return false; }
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }
        if (data.特性_无法被单位检测) { return false; }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) { return false; }
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x) { return false; }
        }
        else
        {
            if (data.transform.position.x > transform.position.x) { return false; }
        }
        // Example: 攻击_范围 6 with 属性修正_尺寸 1.5 accepts units up to 9 away centre to centre. Unlike
        // the behind and melee checks, thickness is not subtracted here.
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸) { return false; }
        if (data.判断_行 != Data_主属性.判断_行) { return false; }
        return true;
    }
    /// <summary>
    /// This uses the same filters as the front check, but the unit must be more than its thickness
    /// behind and within 4 scaled units after subtracting thickness. It must also be strictly
    /// nearer than any current target.
    /// </summary>
    private bool 判断_目标判断_身后(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0) { return false; }
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }
        if (data.特性_无法被单位检测) { return false; }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) { return false; }
        if (Data_主属性.判断_当前方向 > 0)
        {
            // Example: facing +1 at x = 10, a unit 0.5 thick at x = 9.6 or 9.5 is rejected and one
            // at 9.4 passes.
            if (data.transform.position.x >= transform.position.x - data.判断_厚度) { return false; }
        }
        else
        {
            if (data.transform.position.x <= transform.position.x + data.判断_厚度) { return false; }
        }

        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > 4f * Data_主属性.属性修正_尺寸) { return false; }
        if (data.判断_行 != Data_主属性.判断_行) { return false; }


        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度) { return false; }
            }
        }
        return true;

    }

    /// <summary>
    /// This decides who the "ATTACK_JZ" event hits. It matches the behind check but includes the
    /// thickness boundary, reaches 4.4 instead of 4 and skips the current-target comparison, so a
    /// unit chosen by the behind check is still hit if it has not moved.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {   //目标判断
        if (data.生命值_当前值 <= 0) { return false; }
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }
        if (data.特性_无法被单位检测) { return false; }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) { return false; }
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x > transform.position.x - data.判断_厚度) { return false; }
        }
        else
        {
            if (data.transform.position.x < transform.position.x + data.判断_厚度) { return false; }
        }

        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > 4.4f * Data_主属性.属性修正_尺寸) { return false; }
        if (data.判断_行 != Data_主属性.判断_行) { return false; }
        return true;

    }

    private void 响应_事件响应(string type, EventObject obj)
    {   //事件响应器
        //这是状态改变的核心
        //************************
        switch (obj.name)
        {
            case "ATTACK":
                // The interval restarts at a random value in -0.1..0.1 rather than 0, so units
                // sharing a cap drift apart; -0.1 adds 0.1 of waiting.
                Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);

                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                Data_子弹主属性 子弹 = UnityEngine.Object.Instantiate<GameObject>(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1f, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                子弹.判断_阵营 = Data_主属性.判断_阵营;
                子弹.攻击_伤害值 = Data_主属性.攻击_伤害值;
                子弹.判断_行 = Data_主属性.判断_行;
                子弹.生命值_上限值 = 1;
                子弹.生命值_当前值 = 1;
                子弹.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
                子弹.移动_移动速度 = 12;
                子弹.判断_高度 = UnityEngine.Random.Range(1.5f, 1.7f);
                // 最后来一步，刷新子弹的碰撞箱数据
                子弹.碰撞_碰撞箱上位置 = 子弹.transform.position.x;

                子弹.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);

                break;
            case "ATTACK_JZ":
                Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
                输出.输出_音效(音效_近战[UnityEngine.Random.Range(0, 音效_近战.Count)]);

                // Hits are dealt over a copy of the row's list. A null list from the manager
                // leaves the copy empty, so nothing is hit.
                List<Data_单位主属性> 单位集_近战 = new List<Data_单位主属性>();
                if ( Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    单位集_近战.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                for (int 序列 = 0; 序列 < 单位集_近战.Count; 序列++)
                {
                    
                    if (单位集_近战[序列] != null)
                        // 逐个进行目标判断

                        if (判断_目标判断_范围(单位集_近战[序列]))
                    {
                        bool 穿透 = false;
                        if (单位集_近战[序列].防具_特性_仅前端保护)
                        {
                            穿透 = true;
                            输出.输出_防具伤害(gameObject, 单位集_近战[序列].gameObject, Data_主属性.攻击_伤害值 * 6 * Data_主属性.属性修正_伤害值,
                                    伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.常规近战);
                        }
                        // Every unit passing the range check is hit, not only the target. Damage
                        // is 攻击_伤害值 x 6 x 属性修正_伤害值 (e.g. 10 x 6 x 1.2 = 72), and each hit adds
                        // "受伤" for 0.1.
                        输出.输出_伤害(gameObject, 单位集_近战[序列].gameObject, Data_主属性.攻击_伤害值 * 6 * Data_主属性.属性修正_伤害值,
                                伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.常规近战, 穿透);
                        输出.输出_状态(单位集_近战[序列].gameObject, "受伤", 0.1f);
                    }
                }
                break;
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
            default:
                break;
        }

    }



}
