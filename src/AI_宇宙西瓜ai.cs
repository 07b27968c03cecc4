/*
 * Drives a ranged unit that lobs a bullet at the nearest enemy in its row and then spends one
 * point of 宇宙能量 to reload. 攻击_间隔 fills each frame toward 攻击_间隔上限. Once it is full, a repeating
 * scan picks 判断_当前目标, preferring the closest ordinary enemy and falling back to the closest
 * obstacle. Update starts an attack from stand, and frame events carry the cycle on. ATTACK fires
 * and resets the interval, ATTACK_END moves to stand_tz, stand_tz waits for energy before tz, and
 * TZ_END returns to stand.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
/// <summary>
/// 不给条件为单位自动攻击
/// </summary>
public class AI_宇宙西瓜ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 物体_子弹;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public bool 填装状态 = true;
    //===========================================================================
    #region 状态机的方法
    public string 状态机_当前动画;
    #endregion

    #region 重载
    void Start()
    {
        Mannger_游戏管理器 mg = Mannger_游戏管理器.GetMannger;

        // Uses the same staggered schedule as the other units: the shared offset advances with
        // each unit that starts and wraps at 检测_时间上限.
        InvokeRepeating("行动_目标集判断", mg.检测_时间点, mg.检测_时间间隔);
        mg.检测_时间点 = mg.检测_时间点 + Time.deltaTime;
        if (mg.检测_时间点 > mg.检测_时间上限)
        {
            mg.检测_时间点 = 0;
        }

        //初始化动画

        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);//事件开始
        //初始化状态机
        Update();
    }
    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    #endregion
    /// <summary>
    /// Sets displayIndex 1 on one lamp per energy point, up to three: 灯1 first, then 灯11, then 灯. A
    /// negative value matches no branch and leaves the lamps unchanged.
    /// </summary>
    private void 行动_生命值检测()
    {

        if (Data_主属性.宇宙能量_当前值 == 0)
        {
            Data_主属性.Data_Arm.armature.GetSlot("灯1").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("灯11").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("灯").displayIndex = 0;
        }
        if (Data_主属性.宇宙能量_当前值 == 1)
        {
            Data_主属性.Data_Arm.armature.GetSlot("灯1").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("灯11").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("灯").displayIndex = 0;

        }
        if (Data_主属性.宇宙能量_当前值 == 2)
        {
            Data_主属性.Data_Arm.armature.GetSlot("灯1").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("灯11").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("灯").displayIndex = 0;

        }
        if (Data_主属性.宇宙能量_当前值 >= 3)
        {
            Data_主属性.Data_Arm.armature.GetSlot("灯1").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("灯11").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("灯").displayIndex = 1;

        }
        //判断生命是否为0，如果为0将销毁。
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);
        }
    }
    private void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0,Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int hhh = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + hhh, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        // The reload states share the stand speed formula, which uses the move-speed modifier.
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_tz"||Data_主属性.状态机_状态=="tz")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);

        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }

    private void 行动_状态机()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            if (!判断_目标判断(Data_主属性.判断_当前目标) && !判断_目标判断_障碍物(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        string temp_状态 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        // Only a plain stand frame may start an attack, so stand_tz and tz always finish first.
        if (!Data_主属性.特征_无法攻击 && temp_状态 == "stand" && 填装状态)
        {
            状态改变_攻击();
        }
        // Fills at deltaTime times the speed modifiers. Example: a cap of 2 with all modifiers at
        // 1 takes 2 seconds. The random reset after firing makes the next wait 1.8 to 2.2 seconds.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        switch (Data_主属性.状态机_状态)
        {
            case "stand":break;
            // Stays here while energy is 0, so the unit cannot fire again until energy arrives.
            // Otherwise it spends one point and plays tz.
            case "stand_tz":
                if (Data_主属性.宇宙能量_当前值 <= 0)
                {
                    break;
                }
                Data_主属性.宇宙能量_当前值-=1;
                Data_主属性.状态机_状态 = "tz";
                break;
            case "attack":
                ///如果无法攻击则切换为stand
                if (Data_主属性.特征_无法攻击)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }

                break;
            case "death": break;
        }
    }
    /// <summary>
    /// 在此进行目标集判断
    /// </summary>
    private void 行动_目标集判断()
    {
        
        // Scans only once the interval is full and the unit is on a nonzero row. It reads only its
        // own row, and that list must be non-null here.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            //检查同行的目标
            if (Data_主属性.判断_行 != 0)
            {
                List<Data_单位主属性> temp_list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                for (int i = 0; i < temp_list.Count; i++)
                {
                    if (temp_list[i] != null)
                    {
                        // A valid ordinary enemy replaces the target only if it is nearer than a
                        // current ordinary target, so the loop ends on the closest one. An
                        // obstacle is taken only when no target is set, or when the current target
                        // is itself an obstacle and the candidate is nearer. Within a scan, an
                        // ordinary enemy displaces an obstacle target, never the reverse.
                        if (判断_目标判断(temp_list[i]))
                        {
                            Data_主属性.判断_当前目标 = temp_list[i];
                        }
                        if (Data_主属性.判断_当前目标 == null)
                        {
                            if (判断_目标判断_障碍物(temp_list[i]))
                            {
                                Data_主属性.判断_当前目标 = temp_list[i];
                            }
                        }
                        else if (Data_主属性.判断_当前目标.判断_障碍物&&判断_目标判断_障碍物(temp_list[i]))
                        {
                            Data_主属性.判断_当前目标 = temp_list[i];
                        }
                        
                       
                    }
                }

            }

        }

    }
    /// <summary>
    /// Enters attack only with a target and a full interval; clearing the remembered animation
    /// makes the attack animation play.
    /// </summary>
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            if (Data_主属性.状态机_状态 != "attack")
            {
                状态机_当前动画 = "";
                Data_主属性.状态机_状态 = "attack";
            }
        }
    }
    /// <summary>
    /// Accepts a live, detectable enemy obstacle on the same row, of ground or low collision type,
    /// not behind the unit. It must be within 攻击_范围 times 属性修正_尺寸 by straight-line distance.
    /// Against an existing target, it must be nearer after each 判断_厚度 is subtracted: distance 5
    /// with thickness 1 gives 4, which beats a target at 4.5 with thickness 0.
    /// </summary>
    private bool 判断_目标判断_障碍物(Data_单位主属性 data)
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
        if (!data.判断_障碍物)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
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
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标 && !(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Works like the obstacle check but rejects obstacles and requires 生命值 above 生命值_临界值 rather
    /// than above 0. The nearer-than test applies only against an ordinary current target, so any
    /// valid enemy displaces an obstacle target.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= data.生命值_临界值)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.特性_无法被单位检测||data.判断_障碍物)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮)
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
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        //做正中心的判断
        if (Data_主属性.判断_当前目标 != null)
        {
            if (!Data_主属性.判断_当前目标.判断_障碍物&&data != Data_主属性.判断_当前目标 && !(Vector2.Distance(transform.position, data.transform.position)- data.判断_厚度 < Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
            {
                return false;
            }
        }
        return true;
    }
    #region 动画事件
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch ((string)obj.name)
        {
            case "ATTACK":
                // The aim point defaults to 10 units ahead and moves to the target's x when a
                // target is set.
                float temp点 = transform.position.x + Data_主属性.判断_当前方向 * 10;
                // Restarting the interval near 0 holds off the next scan and attack until it fills
                // again.
                Data_主属性.攻击_间隔 = Random.Range(-0.2f, 0.2f);
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                Data_子弹主属性 temp_子弹= Instantiate(物体_子弹, transform.position + new Vector3(0, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                temp_子弹.判断_阵营 = Data_主属性.判断_阵营;
                temp_子弹.攻击_伤害值 = Data_主属性.攻击_伤害值* Data_主属性.属性修正_伤害值;
                temp_子弹.生命值_上限值 = 1;
                temp_子弹.生命值_当前值 = 1;
                temp_子弹.判断_当前方向 = Data_主属性.判断_当前方向;
                temp_子弹.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);

                if (Data_主属性.判断_当前目标 != null)
                {
                    temp点 = Data_主属性.判断_当前目标.transform.position.x;
                }
                temp_子弹.判断_行 = Data_主属性.判断_行;
                temp_子弹.判断_速度倍率 = Random.Range(0.8f,1.2f);
                temp_子弹.判断_高度 = 2.5f * Data_主属性.属性修正_尺寸;
                temp_子弹.移动_高度速度 = 30 - temp_子弹.判断_高度;
                // Horizontal speed is 0.95 of the x gap times the random multiplier. Example: a
                // target 8 units away with multiplier 1 gives 7.6. At size 1, 移动_高度速度 is 30 minus
                // the launch height 2.5, which is 27.5.
                temp_子弹.移动_移动速度 =  Mathf.Abs(temp_子弹.transform.position.x- temp点) *0.95f*temp_子弹.判断_速度倍率;

                temp_子弹.碰撞_碰撞箱上位置 = temp_子弹.transform.position.x ;

                temp_子弹.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);

                break;

            case "ATTACK_END":

                // After firing, the unit reloads through stand_tz and tz before it may attack
                // again.
                Data_主属性.状态机_状态 = "stand_tz";
                break;
            case "TZ_END":

                Data_主属性.状态机_状态 = "stand";
                填装状态 = true;
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
    #endregion
}
