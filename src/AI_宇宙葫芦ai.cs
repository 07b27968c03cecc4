/*
 * Drives a support unit that spends its own 宇宙能量 one point at a time to refill same-camp units
 * nearby. A repeating scan started in Start picks 判断_当前目标 from the unit's row and the two rows
 * beside it. It prefers ordinary units and falls back to 宇宙葫芦 or 宇宙花 units ahead of it. Each
 * frame, Update shows the energy level, checks for death, revalidates the target and starts a
 * transfer from stand, then syncs animation and sort order. The ATTACK_END frame event returns the
 * unit to stand so the next transfer can begin.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
/// <summary>
/// 不给条件为单位自动攻击
/// </summary>
public class AI_宇宙葫芦ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public GameObject 物体_特效;
    //===========================================================================
    #region 状态机的方法
    public string 状态机_当前动画;
    #endregion

    #region 重载
    void Start()
    {
        Mannger_游戏管理器 mg = Mannger_游戏管理器.GetMannger;

        // The first scan waits 检测_时间点 seconds and then repeats every 检测_时间间隔. The shared offset
        // then moves on by one frame's deltaTime, so the next unit that starts scans at a
        // different moment. The offset wraps to 0 once it passes 检测_时间上限.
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
    /// Shows energy on four slots, one per quarter of 宇宙能量_上限值; displayIndex 0 shows a slot and -1
    /// hides it. Example: 上限 8 and 当前 3 falls in (2, 4], so 能量1 and 能量2 show. A value below 0 or
    /// above 上限 matches no branch, and the slots keep their last state.
    /// </summary>
    private void 行动_生命值检测()
    {

        if (Data_主属性.宇宙能量_当前值 == 0)
        {
            Data_主属性.Data_Arm.armature.GetSlot("能量1").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("能量2").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("能量3").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("能量4").displayIndex = -1;
        }
        if (Data_主属性.宇宙能量_当前值 > 0 && Data_主属性.宇宙能量_当前值 <= Data_主属性.宇宙能量_上限值 * 0.25f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("能量1").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("能量2").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("能量3").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("能量4").displayIndex = -1;
        }
        if (Data_主属性.宇宙能量_当前值 > Data_主属性.宇宙能量_上限值 * 0.25f && Data_主属性.宇宙能量_当前值 <= Data_主属性.宇宙能量_上限值 * 0.5f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("能量1").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("能量2").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("能量3").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("能量4").displayIndex = -1;
        }
        if (Data_主属性.宇宙能量_当前值 > Data_主属性.宇宙能量_上限值 * 0.5f && Data_主属性.宇宙能量_当前值 <= Data_主属性.宇宙能量_上限值 * 0.75f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("能量1").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("能量2").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("能量3").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("能量4").displayIndex = -1;
        }
        if (Data_主属性.宇宙能量_当前值 > Data_主属性.宇宙能量_上限值 * 0.75f && Data_主属性.宇宙能量_当前值 <= Data_主属性.宇宙能量_上限值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("能量1").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("能量2").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("能量3").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("能量4").displayIndex = 0;
        }
        //判断生命是否为0，如果为0将销毁。
        if (Data_主属性.生命值_当前值 <= 0)
        {
            // Destroys the unit as soon as 生命值 is 0 or less, without waiting for the DEATH frame
            // event.
            Destroy(gameObject);
        }
    }
    private void 行动_层更新()
    {
        // Lower units draw in front: y 1.5 gives order -150 and y -2 gives 200. The int cast
        // truncates toward zero.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // A fade-in happens only when the state differs from the last animation played, so setting
        // 状态机_当前动画 to "" forces the same state to replay. The int is appended to the name, so
        // state stand plays the animation stand0.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int hhh = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + hhh,-1,-1,0,null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            // The speed is re-rolled every frame with a random factor from 0.8 to 1.2. Stand uses
            // the move-speed modifier and attack uses the attack-speed modifier.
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
            // A target is kept while it passes either check, so both ordinary and 宇宙葫芦/宇宙花 targets
            // survive revalidation.
            if (!判断_目标判断(Data_主属性.判断_当前目标) && !判断_目标判断_后(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        string temp_状态 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        // Reads the state as it was before this frame's changes, so a transfer starts only from
        // stand. During attack the unit waits for ATTACK_END.
        if (!Data_主属性.特征_无法攻击 && temp_状态 == "stand")
        {
            状态改变_攻击();
        }

        switch (Data_主属性.状态机_状态)
        {
            case "stand": break;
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
        
        // Runs on the InvokeRepeating schedule, not every frame. With no energy, or on row 0, the
        // target is left as it was.
        if (Data_主属性.宇宙能量_当前值 > 0)
        {
            //检查同行以及相邻行的目标
            if (Data_主属性.判断_行!= 0)
            {
                List<Data_单位主属性> temp_list = new List<Data_单位主属性>();

                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行)!= null)
                {
                    
                    temp_list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));}

                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行+1) != null)
                {
                    
                    temp_list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                }

                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行-1) != null)
                {
                    
                    temp_list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                }
                
                // The first pass takes the first ordinary unit, in list order, that passes
                // 判断_目标判断. It does not clear an earlier target when nothing qualifies.
                for (int i = 0; i < temp_list.Count; i++)
                {
                    if (temp_list[i] != null)
                    {
                        if (判断_目标判断(temp_list[i]))
                        {
                            Data_主属性.判断_当前目标 = temp_list[i];
                            break;
                        }

                    }
                }
                //没有找到目标时检查其他宇宙葫芦和宇宙花
                if (Data_主属性.判断_当前目标 == null)
                {
                    // Runs only when no target is set, so a target kept from an earlier scan skips
                    // this fallback to 宇宙葫芦 and 宇宙花 units.
                    for (int i = 0; i < temp_list.Count; i++)
                    {
                        if (temp_list[i] != null)
                        {
                            if (判断_目标判断_后(temp_list[i]))
                            {
                                Data_主属性.判断_当前目标 = temp_list[i];
                                return;
                            }
                        }
                    }

                }

            }

        }
    
    }
    /// <summary>
    /// Needs a target, energy left on this unit and room below the target's cap. It then moves one
    /// point and enters attack. Example: a target at 2 of 3 reaches 3 and is released, so the next
    /// scan picks another. 音效_攻击 must hold at least one clip.
    /// </summary>
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null&&Data_主属性.宇宙能量_当前值>0 && Data_主属性.判断_当前目标.宇宙能量_当前值 < Data_主属性.判断_当前目标.宇宙能量_上限值)
        {
            Data_主属性.宇宙能量_当前值-=1;
            Data_主属性.判断_当前目标.宇宙能量_当前值 += 1;
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
            // The effect appears one unit above the target plus the target's 判断_高度.
            GameObject temp = Instantiate(物体_特效, Data_主属性.判断_当前目标.transform.position + new Vector3(0,1+ Data_主属性.判断_当前目标.判断_高度, 0), Quaternion.identity);
            if (Data_主属性.判断_当前目标.宇宙能量_当前值 >= Data_主属性.判断_当前目标.宇宙能量_上限值)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
    }
    /// <summary>
    /// Accepts only same-camp 宇宙葫芦 or 宇宙花 units, other than itself, that are strictly ahead in the
    /// facing direction and have room for energy. They must lie within 攻击_范围 times 属性修正_尺寸 along x
    /// and at most one row away. Example: range 4 at size 1.5 allows an x gap of up to 6.
    /// </summary>
    private bool 判断_目标判断_后(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        //做是否是自己的判断
        if (data == Data_主属性)
        {
            return false;
        }
        //做是否是不同阵营的判断
        if (Data_主属性.判断_阵营 != data.判断_阵营)
        {
            return false;
        }
        //做是否是隐身状态的判断
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        if (data.标签 != "宇宙葫芦" && data.标签 != "宇宙花")
        {
            return false;
        }
        //判断前后
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (!(data.transform.position.x > transform.position.x))
            {
                return false;
            }
        }
        else
        {
            if (!(data.transform.position.x < transform.position.x))
            {
                return false;
            }
        }

        //做是否是能量满的则不施加的判断
        if (data.宇宙能量_上限值<=0 || data.宇宙能量_当前值 >= data.宇宙能量_上限值)
        {
            return false;
        }
        //做是否是距离范围的判断
        if (Mathf.Abs(transform.position.x - data.transform.position.x) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        //做是否是同行的判断
        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Uses the same rules as 判断_目标判断_后 but rejects 宇宙葫芦 and 宇宙花 and has no facing check, so
    /// ordinary units on either side qualify.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        //做是否是自己的判断
        if (data == Data_主属性)
        {
            return false;
        }
        //做是否是不同阵营的判断
        if (Data_主属性.判断_阵营 != data.判断_阵营)
        {
            return false;
        }
        //做是否是隐身状态的判断
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        if (data.标签 == "宇宙葫芦" || data.标签 == "宇宙花")
        {
            return false;
        }

        //做是否是能量满的则不施加的判断
        if (data.宇宙能量_上限值 <= 0 || data.宇宙能量_当前值 >= data.宇宙能量_上限值)
        {
            return false;
        }
        //做是否是距离范围的判断
        if (Mathf.Abs(transform.position.x - data.transform.position.x) > Data_主属性.攻击_范围*Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        //做是否是同行的判断
        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)
        {
            return false;
        }
        return true;
    }

    #region 动画事件
    /// <summary>
    /// ATTACK_END returns the unit to stand so the next frame can start another transfer; DEATH
    /// destroys the unit.
    /// </summary>
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch ((string)obj.name)
        {
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
    #endregion
}
