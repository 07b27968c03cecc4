/*
 * Runs one unit's per-frame behaviour: health stages, a string-keyed state machine, DragonBones
 * animation and sorting order, target selection, and summoning up to four companion units into the
 * 舞者僵尸1–4 slots. Update drives health, then state, then animation, then layer, while a staggered
 * InvokeRepeating timer rescans targets. Animation frame events in 响应_事件响应 feed back into the
 * state machine: they end spells, create summons, set the walking pace and destroy the object.
 * Everything reads and writes the shared Data_主属性 component, and the summoned units' own
 * Data_单位主属性 are read to decide walking and slot reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_迪斯科僵尸ai : MonoBehaviour
{
    /// <summary>
    /// Prefab for each summon; 召唤 expects it to carry a Data_单位主属性 and may carry an AI_舞者僵尸ai.
    /// </summary>
    public GameObject 物体_舞者僵尸;
    /// <summary>
    /// Slots for live summons; a null slot is free and is refilled on the next spell.
    /// </summary>
    public Data_单位主属性 舞者僵尸1=null;
    public Data_单位主属性 舞者僵尸2=null;
    public Data_单位主属性 舞者僵尸3=null;
    public Data_单位主属性 舞者僵尸4=null;
    public Data_单位主属性 Data_主属性;
    public GameObject 掉落物_胳膊;
    public GameObject 掉落物_头部;
    public GameObject 掉落物_头发;
    public GameObject 掉落物_眼镜;
    /// <summary>
    /// Each sound list needs at least one clip, since the index is drawn from 0 to Count-1.
    /// </summary>
    public List<AudioClip> 音效_召唤 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    /// <summary>
    /// Name of the animation last faded in; compared with the state each frame so FadeIn runs only
    /// when the state changes.
    /// </summary>
    public string 状态机_当前动画;
    /// <summary>
    /// Pace multiplier for walking and running, set by WALK1/WALK2 frame events and forced to 0
    /// whenever the state leaves walk/run.
    /// </summary>
    public float 移动速率;

    // Start is called before the first frame update
    void Start()
    {
        // The manager's shared 检测_时间点 staggers the first scan: each new unit starts later by one
        // frame's deltaTime, wrapping to 0 past 检测_时间上限, so scans of many units don't land on the
        // same frame.
        Mannger_游戏管理器 m = Mannger_游戏管理器.GetMannger;
        InvokeRepeating("行动_目标集判断", m.检测_时间点, m.检测_时间间隔);
        m.检测_时间点 += Time.deltaTime;
        if (m.检测_时间点 > m.检测_时间上限)
        {
            m.检测_时间点 = 0;
        }
        // Units flagged 特征_无法移动 start standing; others start running in their forward direction.
        if (Data_主属性.特征_无法移动)
        {
            Data_主属性.状态机_状态 = "stand";
        }
        else
        {
            Data_主属性.状态机_状态 = "run";
            Data_主属性.判断_当前方向= Data_主属性.判断_前进方向;
        }     
        // The listener must be registered before any animation plays so SPELL, ATTACK and DEATH
        // events are not missed; Update is then called once to apply scale, animation and sorting
        // immediately.
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        //开场确认图像及参数
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // Order matters: health runs first so death set this frame is seen by the state machine
        // and by the animation update in the same frame.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    /// <summary>
    /// Health has stages 0 (intact), 1 (arm lost), 2 (head lost, draining) and 3 (dead); the stage
    /// checks run in sequence, so one large hit can pass both thresholds in a single frame.
    /// </summary>
    void 行动_生命值检测()
    {
        if (Data_主属性.生命值_临界状态==0)
        {
            // Halfway between 生命值_临界值 and the maximum, e.g. max 270 and 临界值 90 give
            // (270-90)*0.5+90 = 180.
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
            {
                //索引值 为-1 无、为0 正常形态、为1为切割形态，1为断肢形态，2为断肢且断小骨骨折形态
                //更改部件形象至断肢形态
                Data_主属性.Data_Arm.armature.GetSlot("右胳膊").displayIndex = 1;
                // Hiding a slot uses displayIndex -1 and clearing displayController so later
                // animation frames don't switch it back on.
                DragonBones.Slot 前臂 = Data_主属性.Data_Arm.armature.GetSlot("右小胳膊");
                前臂.displayIndex = -1;
                前臂.displayController = "null";
                DragonBones.Slot 右手 = Data_主属性.Data_Arm.armature.GetSlot("右手");
                右手.displayIndex = -1;
                右手.displayController = "null";
                //生命值改变
                Data_主属性.生命值_临界状态 = 1;
                //播放语音
                输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                //创建掉落物                
                if (!Data_主属性.无尽创建)
                {
                    // Drops are skipped for units with 无尽创建; each drop is mirrored by the current
                    // direction and scaled by 属性修正_尺寸, with its image raised to where the part
                    // sat.
                    Data_掉落物主属性 offobj = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    offobj.图像.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    offobj.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.7f * Data_主属性.属性修正_尺寸);
                    offobj.Y落点 = transform.position.y;
                    offobj.尺寸 = Data_主属性.属性修正_尺寸;
                }
            }
        }
        if (Data_主属性.生命值_临界状态 == 1)
        {
            // The *0 factor makes this threshold equal 生命值_临界值 itself, e.g. 90 in the example
            // above.
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
            {
                //索引值 为-1 无、为0 正常形态、为1为切割形态，1为断肢形态，2为断肢且断小骨骨折形态
                //更改部件形象至断肢形态
                DragonBones.Slot 头部 = Data_主属性.Data_Arm.armature.GetSlot("头部");
                头部.displayIndex = -1;
                头部.displayController = "null";
                DragonBones.Slot 嘴 = Data_主属性.Data_Arm.armature.GetSlot("嘴");
                嘴.displayIndex = -1;
                嘴.displayController = "null";
                DragonBones.Slot 眼镜 = Data_主属性.Data_Arm.armature.GetSlot("眼镜");
                眼镜.displayIndex = -1;
                眼镜.displayController = "null";
                DragonBones.Slot 头发 = Data_主属性.Data_Arm.armature.GetSlot("头发");
                头发.displayIndex = -1;
                头发.displayController = "null";
                //生命值改变
                Data_主属性.生命值_临界状态 = 2;
                //播放语音
                输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
                //创建掉落物                
                if (!Data_主属性.无尽创建)
                {
                    //头部
                    Data_掉落物主属性 offobj = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    offobj.图像.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    offobj.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.2f * Data_主属性.属性修正_尺寸);
                    offobj.Y落点 = transform.position.y;
                    offobj.尺寸 = Data_主属性.属性修正_尺寸;
                    //眼镜
                    Data_掉落物主属性 offobj2 = Instantiate(掉落物_眼镜, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    offobj2.图像.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    offobj2.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.4f * Data_主属性.属性修正_尺寸);
                    offobj2.Y落点 = transform.position.y;
                    offobj2.尺寸 = Data_主属性.属性修正_尺寸;
                    //头发
                    Data_掉落物主属性 offobj3 = Instantiate(掉落物_头发, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    offobj3.图像.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    offobj3.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.5f * Data_主属性.属性修正_尺寸);
                    offobj3.Y落点 = transform.position.y;
                    offobj3.尺寸 = Data_主属性.属性修正_尺寸;
                }
            }
        
        }
        if (Data_主属性.生命值_临界状态 == 2)
        {
            // Once headless, the unit loses 60 health per second of scaled game time, regardless
            // of further damage, until the death check below fires.
            Data_主属性.生命值_当前值 -= 60f * Time.deltaTime* Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        //死了
        if (Data_主属性.生命值_当前值 <= 0)
        {
            // Checked every frame, so any source bringing health to 0 or below forces death from
            // any state.
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 3;
        }
        
    }
    /// <summary>
    /// Lower units draw in front: y = 1.5 gives sortingOrder -150, y = -2 gives 200; the int cast
    /// truncates toward zero.
    /// </summary>
    void 行动_层更新()
    {
        //层
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    /// <summary>
    /// Direction always follows 判断_前进方向; the run state uses the negated x scale while all other
    /// states use the positive one.
    /// </summary>
    void 行动_动画更新()
    {
        //方向
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        if (Data_主属性.状态机_状态 == "run")
        {
            Data_主属性.transform.localScale = new Vector3(-Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        }
        else
        {
            Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        }
        //基础初始偏移
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        //切换动画
        if (Data_主属性.状态机_状态!= 状态机_当前动画)
        {
            //状态机
            状态机_当前动画 = Data_主属性.状态机_状态;
            // Animation names are the state plus a variant number, so "run" plays "run0"; the
            // variant is currently always 0.
            int 变体=0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画+ 变体, -1, -1, 0, null, DragonBones.AnimationFadeOutMode.SameLayerAndGroup);
        }
        //速率设定
        //待机
        if (Data_主属性.状态机_状态== "stand")
        {
            // Stand animation speed has no size term, while walk/run below divide by 属性修正_尺寸 so
            // larger units step slower.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        //行走行跑
        if (Data_主属性.状态机_状态 == "walk"|| Data_主属性.状态机_状态 == "run")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度/ Data_主属性.属性修正_尺寸;
        }
        //近战攻击
        if (Data_主属性.状态机_状态 == "attack"|| Data_主属性.状态机_状态 == "spell")
        {
            // Spell shares the attack speed modifier, so attack speed also shortens the summoning
            // animation.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        //死亡
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
    }
    /// <summary>
    /// Each frame: drop an invalid target, try state changes from a snapshot of the state, advance
    /// the attack timer, possibly start a spell, release dead or converted summons, then act on the
    /// resulting state.
    /// </summary>
    void 行动_状态机()
    {
        // Rechecking keeps a target that died, changed row or moved out of range from being
        // attacked.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        //状态机
        string 状态机缓存 = Data_主属性.状态机_状态;
        //攻击检测
        if (Data_主属性.特征_无法攻击 == false)
        {
            // The snapshot keeps the attack and move checks exclusive: attack only changes state
            // with a target, move only without one.
            if (状态机缓存 == "stand" || 状态机缓存 == "walk" || 状态机缓存 == "run")
            {
                状态改变_攻击();
            }
        }
        //移动检测
        if (Data_主属性.特征_无法移动 == false)
        {
            if (状态机缓存 == "stand")
            {
                状态改变_移动();
            }
        }
        //脱离行跑
        if(状态机缓存 != "walk" && 状态机缓存 != "run")
        {
            // Reset here so re-entering walk stays still until the next WALK1/WALK2 event sets a
            // pace.
            移动速率 = 0;
        }
        //状态收尾
        //攻击计数
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The timer stops once it reaches 攻击_间隔上限; only the SPELL event resets it to 0.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度*Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        //召唤判断
        if (Data_主属性.生命值_当前值 > Data_主属性.生命值_临界值 && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 0)
        {
            // A spell starts only when health is above 临界值, the timer is full and at least one
            // usable slot is empty; slot 3 counts only below 最大行数 and slot 4 only above row 1,
            // matching the checks in the SPELL event. It overrides attack or walk mid-action.
            if (舞者僵尸1 == null || 舞者僵尸2 == null || (Data_主属性.判断_行 < Mannger_游戏管理器.GetMannger.最大行数 && 舞者僵尸3 == null) || (Data_主属性.判断_行 > 1 && 舞者僵尸4 == null))
            {
                Data_主属性.状态机_状态 = "spell";
            }
        }
        //回收小舞者
        //判断还活着没，距离过近小于临界值时
        if(舞者僵尸1!=null)
        {
            // A summon frees its slot once its health reaches its own 临界值 or its 判断_阵营 differs
            // from this unit's.
            if(舞者僵尸1.生命值_当前值<=舞者僵尸1.生命值_临界值|| 舞者僵尸1.判断_阵营!= Data_主属性.判断_阵营)
            {
                舞者僵尸1 = null;
            }
        }
        if (舞者僵尸2 != null)
        {
            if (舞者僵尸2.生命值_当前值 <= 舞者僵尸2.生命值_临界值 || 舞者僵尸2.判断_阵营 != Data_主属性.判断_阵营)
            {
                舞者僵尸2 = null;
            }
        }
        if (舞者僵尸3 != null)
        {
            if (舞者僵尸3.生命值_当前值 <= 舞者僵尸3.生命值_临界值 || 舞者僵尸3.判断_阵营 != Data_主属性.判断_阵营)
            {
                舞者僵尸3 = null;
            }
        }
        if (舞者僵尸4 != null)
        {
            if (舞者僵尸4.生命值_当前值 <= 舞者僵尸4.生命值_临界值 || 舞者僵尸4.判断_阵营 != Data_主属性.判断_阵营)
            {
                舞者僵尸4 = null;
            }
        }
        //状态判断
        switch (Data_主属性.状态机_状态)
        {
            // Stand and spell do nothing here; spell has no case and lasts until the SPELL_END
            // event.
            case "stand":
                break;
            case "walk":
                // Walk and run both drop to stand when movement is blocked, or when attacking is
                // disabled but a target is present.
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                if(Data_主属性.特征_无法攻击)
                {
                    if(Data_主属性.判断_当前目标!=null)
                    {
                        Data_主属性.状态机_状态 = "stand";
                        break;
                    }
                }
                //判定只有行走状态时，含有召唤指针的指针游走距离一致
                bool 满足条件 = true;
                // The unit only advances while every live summon is also walking, so the group
                // moves together; with no summons it always moves.
                if (舞者僵尸1 != null )
                {
                    if (舞者僵尸1.状态机_状态 != "walk")
                    {
                        满足条件 = false;
                    }
                }
                if (舞者僵尸2 != null)
                {
                    if (舞者僵尸2.状态机_状态 != "walk")
                    {
                        满足条件 = false;
                    }
                }
                if (舞者僵尸3 != null)
                {
                    if (舞者僵尸3.状态机_状态 != "walk")
                    {
                        满足条件 = false;
                    }
                }
                if (舞者僵尸4 != null)
                {
                    if (舞者僵尸4.状态机_状态 != "walk")
                    {
                        满足条件 = false;
                    }
                }
                if (满足条件)
                {
                    transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime*Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                }
                break;
            case "run":
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                if (Data_主属性.特征_无法攻击)
                {
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        Data_主属性.状态机_状态 = "stand";
                        break;
                    }
                }
                // Running moves 2.5 times faster than walking and ignores the summons' states.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * 2.5f * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                break;
            case "attack":
                if (Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                if (Data_主属性.判断_当前目标 != null)
                {
                    //输出伤害
                    if(Data_主属性.生命值_临界状态 <2)
                    {
                        // Damage is applied continuously as damage-per-second times deltaTime, and
                        // only while the head is intact (临界状态 0 or 1).
                        输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战);
                        // The target becomes invalid next frame, so this sound normally plays
                        // about once per kill.
                        if (Data_主属性.判断_当前目标.生命值_当前值<=0)
                        {
                            输出.输出_音效(音效_吞噬[Random.Range(0, 音效_吞噬.Count)]);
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
    /// <summary>
    /// Called on the staggered timer; units in row 0 never pick targets.
    /// </summary>
    void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> DataList = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < DataList.Count; i++)
            {
                if (DataList[i] != null)
                {
                    if(判断_目标判断(DataList[i]))
                    {
                        // Because 判断_目标判断 rejects anyone not strictly closer than the current
                        // target, the loop ends holding the nearest valid unit, the first found on
                        // ties.
                        Data_主属性.判断_当前目标 = DataList[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// A target found while running starts a spell instead of an attack; otherwise it starts an
    /// attack.
    /// </summary>
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            if (Data_主属性.状态机_状态 == "run")
            {
                Data_主属性.状态机_状态 = "spell";
            }
            else
            {
                Data_主属性.状态机_状态 = "attack";
            }
        }
    }
    /// <summary>
    /// Only leaves stand when no target is present.
    /// </summary>
    void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }
    /// <summary>
    /// Rejects dead, same-camp, undetectable, wrong collision type, behind, out of range, other-row
    /// or not-closer units; e.g. distance 1.5, 判断_厚度 0.4, range 1, size 1.2 gives 1.1 ≤ 1.2, so in
    /// range.
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        //方向初判断
        if (Data_主属性.判断_当前方向 > 0)
        {
            // Facing right at x = 5, a target with 判断_厚度 0.5 is rejected at x = 4.4 and accepted
            // at 4.6; facing left mirrors this.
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
        //距离次判断
        if (Vector2.Distance(transform.position, data.transform.position)- data.判断_厚度  > Data_主属性.攻击_范围* Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        // Edge distances are compared, so a thicker unit slightly farther away can still win.
        if (Data_主属性.判断_当前目标 != null)
        {
            if(data!= Data_主属性.判断_当前目标)
            {
                if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度)
                {
                    return false;
                }
            }
        }
        //都没问题
        return true;
    }
    /// <summary>
    /// Creates one summon at 位置, gives it this unit's direction and camp, and fills slot 序号; values
    /// other than 1–4 fill no slot.
    /// </summary>
    void 召唤(Vector2 位置, int 序号)
    {
        GameObject wjzs = Instantiate(物体_舞者僵尸, 位置, Quaternion.identity);
        Data_单位主属性 wdzs = wjzs.GetComponent<Data_单位主属性>();
        //给主人,计算召唤位置和我的位置相对距离
        AI_舞者僵尸ai ai = wjzs.GetComponent<AI_舞者僵尸ai>();
        if (ai != null)
        {
            ai.主人 = Data_主属性;
            // Offset from the summon to this unit, e.g. slot 1 placed at +2.5 in facing direction
            // gives (-2.5·direction, 0).
            ai.位置偏差 = transform.position - wjzs.transform.position;
        }
        wdzs.判断_前进方向 = Data_主属性.判断_前进方向;
        wdzs.判断_阵营 = Data_主属性.判断_阵营;
        switch (序号)
        {
            case 1:
                舞者僵尸1=wjzs.GetComponent<Data_单位主属性>();
                break;
            case 2:
                舞者僵尸2 = wjzs.GetComponent<Data_单位主属性>();
                break;
            case 3:
                舞者僵尸3 = wjzs.GetComponent<Data_单位主属性>();
                break;
            case 4:
                舞者僵尸4 = wjzs.GetComponent<Data_单位主属性>();
                break;
        }
    }
    //特效事件
    public void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        switch (obj.name)
        {
            // Spawns run in slot order, one per empty slot; 1 and 2 are placed 2.5 units ahead and
            // behind.
            case "SPELL":
                //重置攻击间隔
                Data_主属性.攻击_间隔 = 0;
                //播放召唤语音
                输出.输出_音效(音效_召唤[Random.Range(0, 音效_召唤.Count)]);
                //召唤舞者
                if (舞者僵尸1==null)
                {
                    召唤(transform.position + new Vector3(2.5f* Data_主属性.判断_当前方向, 0, 0),1);
                }
                if (舞者僵尸2 == null)
                {                   
                    召唤(transform.position + new Vector3(-2.5f * Data_主属性.判断_当前方向, 0, 0), 2);
                }
                if (Data_主属性.判断_行 < Mannger_游戏管理器.GetMannger.最大行数 && 舞者僵尸3 == null)
                {
                    // -100 marks that no ground tile was found; the 2×1 box is centred 2 below the
                    // unit, and the first 地图格子 collider not flagged 水中可放置 sets the height 0.8
                    // below that tile.
                    float 地面高度 = -100;
                    Collider2D[] returnData = Physics2D.OverlapBoxAll(transform.position + new Vector3(0, -2, 0), new Vector2(2, 1), 0);
                    for (int i = 0; i < returnData.Length; i++)
                    {
                        if (returnData[i].tag == "地图格子" && returnData[i].GetComponent<Data_地图格子>().格子类型_水中可放置 == false)
                        {
                            地面高度 = returnData[i].transform.position.y-0.8f;
                            break;
                        }
                    }
                    // If no ground tile is found, slot 3 stays empty and the next full timer
                    // retries.
                    if (地面高度 != -100)
                    {
                        //召唤单位
                        Vector2 位置 = transform.position;
                        位置.y = 地面高度;
                        召唤(位置, 3);
                    }
                }
                if (Data_主属性.判断_行 > 1 && 舞者僵尸4==null)
                {
                    float 地面高度 = -100;
                    // Same probe as slot 3, but centred 3 above the unit.
                    Collider2D[] returnData = Physics2D.OverlapBoxAll(transform.position + new Vector3(0, 3, 0), new Vector2(2, 1), 0);
                    for (int i = 0; i < returnData.Length; i++)
                    {
                        if (returnData[i].tag == "地图格子" && returnData[i].GetComponent<Data_地图格子>().格子类型_水中可放置 == false)
                        {
                            地面高度 = returnData[i].transform.position.y - 0.8f;
                            break;
                        }
                    }
                    if (地面高度!= -100)
                    {
                        //召唤单位
                        Vector2 位置 = transform.position;
                        位置.y = 地面高度;
                        召唤(位置, 4);
                    }
                }

                break;
            // Plays the hit sound and sends a 受伤 status on the attack frame; the damage itself is
            // dealt continuously in the state machine.
            case "ATTACK":
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (Data_主属性.生命值_临界状态 < 2)
                    {
                        //判断单位类型
                        if (Data_主属性.判断_当前目标.判断_障碍物)
                        {
                            输出.输出_音效(音效_攻击障碍[Random.Range(0, 音效_攻击障碍.Count)]);
                        }
                        else
                        {
                            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                        }
                        输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤");
                    }
                }
                break;
            // Returns to stand, so the next frame's state machine can choose attack or walk again.
            case "SPELL_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH_SOUND":
                //死法随机
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                break;
            // The object is destroyed only when the death animation reaches this frame, not when
            // health hits 0.
            case "DEATH":
                Destroy(gameObject);
                break;
            // WALK1 and WALK2 alternate the pace between full and 0.2 within the walk cycle.
            case "WALK1":
                移动速率 = 1f;
                break;
            case "WALK2":
                移动速率 = 0.2f;
                break;
        }
    }
}
