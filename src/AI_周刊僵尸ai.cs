/*
 * Runs one unit's behaviour every frame on the shared Data_主属性 component: threshold checks on
 * 防具_当前值 and 生命值_当前值 swap or hide armature slots and spawn drop prefabs, then a string state
 * machine over 状态机_状态 moves the unit or deals damage, then the animation and sorting order are
 * synced to the result. Target search runs apart from the frame loop, on a repeating invoke set up
 * in Start, and writes 判断_当前目标, which the state machine reads to pick stand, walk or attack. The
 * "_fn" variant of each state is chosen once 防具_当前值 is no longer positive. DragonBones frame
 * events feed 响应_事件响应, which plays sounds, sets the walking rate, ends the "fn" state and destroys
 * the object.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

// 这里是专门为单位的特殊能力编写的脚本，非单位通用脚本

public class AI_周刊僵尸ai : MonoBehaviour
{
   
    /// <summary>
    /// Every method here reads or writes this component, so the unit's health, 防具 values, state
    /// string, target and modifiers all live on it.
    /// </summary>
    public Data_单位主属性 Data_主属性;

    /// <summary>
    /// The four prefabs below are spawned only when a threshold is crossed and 无尽创建 is false.
    /// </summary>
    public GameObject 掉落物_胳膊;
    public GameObject 掉落物_头部;
    public GameObject 掉落物_眼镜;
    public GameObject 特效_报纸;


    /// <summary>
    /// Holds the state name that last started an animation; comparing it with 状态机_状态 makes FadeIn
    /// fire only when the state changes.
    /// </summary>
    public string 状态机_当前动画;
    /// <summary>
    /// Scales walking translation; the "WALK1" and "WALK2" frame events set it, and the state
    /// machine resets it to 0 in any state other than walk or walk_fn.
    /// </summary>
    public float 移动速率;

    /// <summary>
    /// Each list is indexed with Random.Range(0, Count), so it must hold at least one clip before
    /// its sound is played; an empty list makes the index out of range.
    /// </summary>
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_愤怒 = new List<AudioClip>();
    public List<AudioClip> 音效_报纸 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();

    private void Start()
    {
        //----启动行动-目标集判断----
        var mannger = Mannger_游戏管理器.GetMannger;
        // The first scan is delayed by the manager's shared 检测_时间点 and then repeats every 检测_时间间隔
        // seconds.
        InvokeRepeating("行动_目标集判断", mannger.检测_时间点, mannger.检测_时间间隔);

        //设置管理器检测点
        mannger.检测_时间点 += Time.deltaTime;
        if (mannger.检测_时间点 > mannger.检测_时间上限)
        {
            mannger.检测_时间点 = 0;
        }
        //----启动行动-目标集判断----
        //----动画播放----

        Data_主属性.状态机_状态 = "stand";
        // Frame events authored in the armature's animations arrive here; attack sounds, walk
        // rate, the end of "fn" and destruction all depend on them.
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        //----动画播放----
        
        Update();
    }

    private void Update()
    {
        // Health checks run first so that "fn" or "death" set this frame is seen by the state
        // machine, and the animation update follows so it plays the state just chosen.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    //----------------------------
    //----卡牌独有的特殊能力脚本----
    private void 行动_生命值检测()
    {
        //----状态-切肢----
        if (Data_主属性.防具_临界状态 == 0 && Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.66f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("报纸").displayIndex = 1;
            Data_主属性.防具_临界状态 = 1;
        }

        if (Data_主属性.防具_临界状态 == 1 && Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.33f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("报纸").displayIndex = 2;
            Data_主属性.防具_临界状态 = 2;
        }

        if (Data_主属性.防具_临界状态 == 2 && Data_主属性.防具_当前值 <= 0)
        {
            Data_主属性.Data_Arm.armature.GetSlot("报纸").displayIndex = -1;
            Data_主属性.防具_临界状态 = 3;
            // The "fn" state lasts until the "FN_END" frame event switches it to "stand_fn".
            Data_主属性.状态机_状态 = "fn";
            输出.输出_音效(音效_报纸[Random.Range(0, 音效_报纸.Count)]);
            if (!Data_主属性.无尽创建)
            {
                Data_主属性.状态_周刊僵尸狂暴 = 5;
                Instantiate(特效_报纸, transform.position, Quaternion.identity);
            }
                
        }

        //切右手
        if (Data_主属性.生命值_临界状态 == 0 &&
            (Data_主属性.生命值_当前值) <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("右手").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("报纸手1").displayIndex = -1;
            Data_主属性.生命值_临界状态 = 1;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            if (!Data_主属性.无尽创建)
            {
                var x = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                x.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                x.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
                x.Y落点 = transform.position.y;
                x.尺寸 = Data_主属性.属性修正_尺寸;
            }
              
        }

        //切头部
        if (Data_主属性.生命值_临界状态 == 1 &&
            Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayController = "null";
            Data_主属性.Data_Arm.armature.GetSlot("嘴").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("嘴").displayController = "null";
            Data_主属性.Data_Arm.armature.GetSlot("眼镜").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("眼镜").displayController = "null";
            Data_主属性.生命值_临界状态 = 2;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            // Zeroing 防具_当前值 lets the 防具 stages run to the "fn" state, and later state changes
            // pick the "_fn" variants.
            Data_主属性.防具_当前值 = 0;
            if (!Data_主属性.无尽创建)
            {
                var x = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                x.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                x.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.0f * Data_主属性.属性修正_尺寸);
                x.Y落点 = transform.position.y;
                x.尺寸 = Data_主属性.属性修正_尺寸;

                var y = Instantiate(掉落物_眼镜, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                y.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                y.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.4f * Data_主属性.属性修正_尺寸);
                y.Y落点 = transform.position.y;
                y.尺寸 = Data_主属性.属性修正_尺寸;
            }
                
        }

        // Once stage 2 is reached, health drains at 30 per second times game speed, e.g. from 90
        // to 0 in three seconds at speed 1.
        if (Data_主属性.生命值_临界状态 == 2)
        {
            Data_主属性.生命值_当前值 -= 30 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        // Runs every frame, so 状态机_状态 keeps being set to "death" until the "DEATH" frame event
        // destroys the object.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 3;
        }
        //----状态-切肢----
    }

    private void 行动_层更新()
    {
        // Lower units draw in front: y = 2 gives -200 and y = -1 gives 100; the int cast truncates
        // toward zero.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    //----动画更新----
    private void 行动_动画更新()
    {
        //----单位方向同步----
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        // A negative direction mirrors the unit on x while 属性修正_尺寸 scales it uniformly.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        //----单位方向同步----

        //----动画启动判断----
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            // The name played is the state plus "0", e.g. "walk" becomes "walk0"; the -1 arguments
            // leave fade time and play count to DragonBones defaults.
            var 动画名 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 动画名, -1, -1, 0, null,
                AnimationFadeOutMode.SameLayerAndGroup);
        }
        //----动画启动判断----

        //-更新动画速度
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_fn")
        {
            // The 0.8 to 1.2 random factor is drawn again every frame, so animation speed jitters
            // around the product.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 *
                                                       Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *
                                                       Random.Range(0.8f, 1.2f);
        }

        if (Data_主属性.状态机_状态 == "walk" || Data_主属性.状态机_状态 == "walk_fn" || Data_主属性.状态机_状态 == "fn")
        {
            // Dividing by 属性修正_尺寸 speeds the walk cycle of small units, e.g. size 0.5 doubles it.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 *
                                                       Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 /
                                                       Data_主属性.属性修正_尺寸 *
                                                       Random.Range(0.8f, 1.2f); //单位越小移动速度越快
        }

        if (Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "attack_fn")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 *
                                                       Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *
                                                       Random.Range(0.8f, 1.2f);
        }

        if (Data_主属性.状态机_状态 == "death")
        {
            // The death animation ignores move and attack speed modifiers.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 *
                                                       Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *
                                                       Random.Range(0.8f, 1.2f);
        }

    }

    //----动画更新----

    //----------------------------
    private void 行动_状态机()
    {
        //----检测----
        //目标离开攻击范围后删除目标
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            // A target that died, left range, changed row or stopped being detectable is dropped
            // here; when it is the current target, the closer-target test is skipped.
            Data_主属性.判断_当前目标 = null;
        }
        //----检测----

        //状态机构建
        var _状态_ = Data_主属性.状态机_状态;

        //当可以攻击和移动的时候切换状态
        if (!Data_主属性.特征_无法攻击)
        {
            // Both checks use the snapshot in _状态_, and they cannot both apply: the attack change
            // needs a target and the move change needs none.
            if (_状态_ == "stand" || _状态_ == "walk" || _状态_ == "stand_fn" || _状态_ == "walk_fn")
                状态改变_攻击();
        }
        if (!Data_主属性.特征_无法移动)
        {
            if (_状态_ == "stand" || _状态_ == "stand_fn")
                状态改变_移动();
        }

        // Because this uses the snapshot, a unit entering walk this frame starts with rate 0 and
        // moves only after a WALK frame event sets a rate.
        if (_状态_ != "walk" && _状态_ != "walk_fn")
            移动速率 = 0;

        //执行当前状态
        var 当前状态 = Data_主属性.状态机_状态;
        switch (当前状态)
        {
            //站立状态---站着什么都不干
            case "stand":
                break;

            case "walk":
            case "walk_fn":
                // With movement blocked, or a target present while attacking is blocked, the
                // walking variant falls back to its matching stand state.
                if (Data_主属性.特征_无法移动)
                {
                    if (当前状态 == "walk")
                        Data_主属性.状态机_状态 = "stand";
                    else Data_主属性.状态机_状态 = "stand_fn";
                    break;
                }

                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    if (当前状态 == "walk")
                        Data_主属性.状态机_状态 = "stand";
                    else Data_主属性.状态机_状态 = "stand_fn";
                    break;
                }

                // Movement follows facing direction, and walk_fn moves four times as fast as walk.
                transform.Translate(
                    new Vector2(Data_主属性.判断_当前方向, 0)
                    * (Data_主属性.移动_移动速度 * 移动速率)
                    * (当前状态 == "walk_fn" ? 4f : 1.0f)
                    * Data_主属性.属性修正_移动速度
                    * Data_主属性.属性修正_全局速度
                    * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                break;

            //攻击状态
            case "attack":
                if (Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }

                if (Data_主属性.判断_当前目标 != null)
                {
                    // Damage stops once 生命值_临界状态 reaches 2, the stage where the head slots are
                    // hidden.
                    if (Data_主属性.生命值_临界状态 < 2)
                    {
                        // Damage is applied every frame scaled by deltaTime, so 攻击_伤害值 with all
                        // modifiers at 1 is damage per second.
                        输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject,
                            Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *
                            Data_主属性.属性修正_全局速度 *
                            Data_主属性.属性修正_攻击速度 *
                            Data_主属性.属性修正_伤害值,
                            伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
                        // The next frame's validity check clears a target whose health is not
                        // positive, so this sound normally plays once per kill.
                        if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                        {
                            var 音效随机数 = Random.Range(0, 音效_吞噬.Count);
                            输出.输出_音效(音效_吞噬[音效随机数]);
                        }
                    }

                }
                else Data_主属性.状态机_状态 = "stand";

                break;

            case "attack_fn":
                if (Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand_fn";
                    break;
                }

                
                if (Data_主属性.判断_当前目标 != null)
                {
                    // The target is checked again here so that one which became invalid this frame
                    // takes no damage.
                    if (!判断_目标判断(Data_主属性.判断_当前目标))
                    {
                        Data_主属性.判断_当前目标 = null;
                        break;
                    }

                    if (Data_主属性.生命值_临界状态 < 2)
                    {
                        // The 20 multiplier makes attack_fn deal twenty times the damage rate of
                        // attack.
                        输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject,
                            Data_主属性.攻击_伤害值 * 20 * Time.deltaTime *
                            Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *
                            Data_主属性.属性修正_全局速度 *
                            Data_主属性.属性修正_攻击速度 *
                            Data_主属性.属性修正_伤害值,
                            伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);

                        if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                        {
                            var 音效随机数 = Random.Range(0, 音效_吞噬.Count);
                            输出.输出_音效(音效_吞噬[音效随机数]);
                            break;
                        }
                    }
                }
                else Data_主属性.状态机_状态 = "stand_fn";

                break;

            case "death":
                break;
        }
    }

    //搜索目标方法-单位集
    private void 行动_目标集判断()
    {
        // Row 0 is never scanned.
        if (Data_主属性.判断_行 != 0)
        {
            var 集_测试 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);


            // A candidate replaces the current target only if it is strictly closer, so after the
            // loop the nearest valid unit in the row is kept.
            for (var i = 0; i < 集_测试.Count; i++)
            {
                var data = 集_测试[i];

                //如果存在则进行判断
                if (data != null)
                {
                    if (判断_目标判断(data))
                    {
                        Data_主属性.判断_当前目标 = data; //将检测到的data发送给当前目标
                    }
                }
            }
        }
    }

    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            // A positive 防具_当前值 selects "attack", otherwise "attack_fn".
            if(Data_主属性.防具_当前值 > 0)
                Data_主属性.状态机_状态 = "attack";
            else 
                Data_主属性.状态机_状态 = "attack_fn";
        }
    }

    private void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            // The same 防具 test picks "walk" or "walk_fn".
            if (Data_主属性.防具_当前值 > 0)
                Data_主属性.状态机_状态 = "walk";
            else
                Data_主属性.状态机_状态 = "walk_fn";
        }
            
    }
    
    //--判断--

    //判断方法--目标判断
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // Written as not greater than zero, so a NaN health value is rejected too.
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

        // Only the 地面, 低矮 and 低空 collision types can be targeted.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
            return false;


        // Candidates must lie ahead in the facing direction, with their 判断_厚度 as slack: facing
        // right at x 5 with thickness 0.3, x 4.8 passes and x 4.6 fails.
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (!(data.transform.position.x >= transform.position.x - data.判断_厚度))
                return false;
        }
        else
        {
            if (!(data.transform.position.x <= transform.position.x + data.判断_厚度))
                return false;
        }


        // Edge distance must fit within 攻击_范围 scaled by size, e.g. range 1 and size 1.2 accept a
        // candidate up to 1.2 away after subtracting its thickness.
        if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 <=
              Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 && data.判断_行 == Data_主属性.判断_行)
        )
            return false;


        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                // A strict less-than keeps the current target on ties.
                if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 <
                      Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) -
                      Data_主属性.判断_当前目标.判断_厚度))
                    return false;
            }
        }
        return true;
    }

    //--事件响应--

    //伤害响应
    private void 事件响应_伤害(object[] A)
    {
        // A[2] must hold a boxed int or the cast throws; the value 5 empties 防具_当前值 at once.
        if ((int)A[2] == 5)
        {
            if (Data_主属性.防具_当前值 > 0)
            {
                Data_主属性.防具_当前值 = 0;
            }
        }
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":

                // Sounds and the 输出_状态 call on the target fire only while a target exists and the
                // head slots are still shown.
                if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2)
                {
                    if (Data_主属性.判断_当前目标.判断_障碍物)
                    {
                        var 音效随机数 = Random.Range(0, 音效_攻击障碍.Count);
                        输出.输出_音效(音效_攻击障碍[音效随机数]);
                    }
                    else
                    {
                        var 音效随机数 = Random.Range(0, 音效_攻击.Count);
                        输出.输出_音效(音效_攻击[音效随机数]);
                    }
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject,"受伤",0.1f);
                }

                break;

            case "FN":
                var FN=Random.Range(0,音效_愤怒.Count);
                输出.输出_音效(音效_愤怒[FN]);
                break;

            case "FN_END":
                // Ends the "fn" state; the next state machine pass can switch from "stand_fn" to
                // walk_fn or attack_fn.
                Data_主属性.状态机_状态 = "stand_fn";
                break;

            case "DEATH_SOUND":
                var DEATH_SOUND=Random.Range(0,音效_倒地.Count);
                输出.输出_音效(音效_倒地[DEATH_SOUND]);
                break;

            case "DEATH":
                // Destroying the object also stops the repeating target scan started in Start.
                Destroy(gameObject);
                break;

            case "WALK1":
                // WALK1 and WALK2 alternate the walking rate between full and 0.2 so the step pace
                // follows the walk animation.
                移动速率 = 1.0f;
                break;

            case "WALK2":
                移动速率 = 0.2f;
                break;

            default:
                break;
        }
    }
}
