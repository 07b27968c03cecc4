/*
 * Picks an enemy target on a repeating timer, runs a string-keyed state machine every frame, and
 * deals damage when the DragonBones armature raises animation frame events. Start schedules
 * 行动_目标集判断 through InvokeRepeating and moves the manager's shared 检测_时间点 offset forward, so units
 * started later get a different first delay. Update runs a fixed order: health check, state
 * transitions, animation sync, then sort order. All live state sits on Data_主属性 (状态机_状态, 判断_当前目标,
 * 攻击_间隔). Damage happens only in the "ATTACK" frame event; the attack states just keep the aim
 * marker alive.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DragonBones;

public class AI_狙击豌豆ai : MonoBehaviour
{
    #region 数据值
    public Data_单位主属性 Data_主属性;

    [Header("子弹单位")]
    public GameObject 物体_子弹;
    [Header("瞄准标志单位")]
    public GameObject 物体_瞄准标志;

    [Header("绘制音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    [Header("当前动作")]
    public string 状态机_当前动画;
    #endregion

    #region 基本响应
    void Start()
    {
        Mannger_游戏管理器 mannger = Mannger_游戏管理器.GetMannger;

        // The first call waits 检测_时间点 and later calls repeat every 检测_时间间隔. The shared offset then
        // grows by one frame's deltaTime and wraps to 0 once it passes 检测_时间上限. With a cap of 0.05
        // and 0.02 frames, units get delays of 0, 0.02, 0.04 and 0.06, and the fourth unit sets
        // the offset back to 0.
        InvokeRepeating("行动_目标集判断", mannger.检测_时间点, mannger.检测_时间间隔);

        //刷新计时器
        mannger.检测_时间点 += Time.deltaTime;
        if (mannger.检测_时间点 > mannger.检测_时间上限)
        {
            mannger.检测_时间点 = 0;
        }


        Data_主属性.状态机_状态 = "stand";

        // Frame events named "ATTACK", "ATTACK_END" and "DEATH" are handled in 响应_事件响应, and any
        // other name is ignored.
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);

        Update();
    }
    #endregion

    #region 行动响应
    /// <summary>
    /// Transitions run before the animation sync, so a state change fades in its animation in the
    /// same frame. Destroy takes effect at the end of the frame, so the later steps still run after
    /// the health check fires.
    /// </summary>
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
        // A higher y gives a lower sorting order, so units lower on screen draw in front. For
        // example, y = 1.25 gives -125 and y = -0.5 gives 50, and the int cast truncates toward
        // zero.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        // The sign of 判断_当前方向 mirrors the x scale to face left or right, and 属性修正_尺寸 scales all
        // axes evenly.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        //当前动画与状态机 更新
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            Debug.Log(1);
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 层级 = 0;
            // The animation name is the state plus layer 0, so "attack" plays "attack0". The -1
            // values for fade time and play times take the armature data's own defaults.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 层级, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        //游戏速度
        if (Data_主属性.状态机_状态 == "stand" ||
            Data_主属性.状态机_状态 == "redy" || Data_主属性.状态机_状态 == "redy_s" || Data_主属性.状态机_状态 == "redy_x")
        {
            // Idle and aim states scale playback by movement speed, and attack states scale it by
            // attack speed. A new random factor from 0.8 to 1.2 is drawn every frame. Other
            // states, such as "death", keep the last timeScale they were given.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "attack_s" || Data_主属性.状态机_状态 == "attack_x")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }
    void 行动_状态机()
    {
        //目标判断
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        string _状态 = Data_主属性.状态机_状态;

        // Facing is reset to 判断_前进方向 every frame, so the front/back test in 判断_目标判断 always uses
        // the forward direction.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        //攻击状态转换
        if (!Data_主属性.特征_无法攻击)
        {
            if (_状态 == "stand" ||
            _状态 == "redy" || _状态 == "redy_s" || _状态 == "redy_x")
            {
                状态改变_攻击();
            }
        }

        // The timer only counts up while it is below the cap, so it can overshoot by at most one
        // frame's step. With a cap of 2 and every speed at 1, it fills in about 120 frames at 60
        // fps.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        switch (Data_主属性.状态机_状态)
        {
            case ("stand"):
                // The state is picked by comparing rows: a smaller target row gives "redy_s", an
                // equal row gives "redy", and a larger row gives "redy_x". Exactly one of the
                // three applies.
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (Data_主属性.判断_当前目标.判断_行 < Data_主属性.判断_行)
                    {
                        Data_主属性.状态机_状态 = "redy_s";
                    }
                    if (Data_主属性.判断_当前目标.判断_行 == Data_主属性.判断_行)
                    {
                        Data_主属性.状态机_状态 = "redy";
                    }
                    if (Data_主属性.判断_当前目标.判断_行 > Data_主属性.判断_行)
                    {
                        Data_主属性.状态机_状态 = "redy_x";
                    }
                }
                break;
            case ("redy_s"):
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (!判断_目标判断(Data_主属性.判断_当前目标))
                    {
                        Data_主属性.判断_当前目标 = null;
                        Data_主属性.状态机_状态 = "stand";
                    }
                    else
                    {
                        // A marker object is spawned only while the target's 状态_狙击豌豆瞄准标志 is 0 or
                        // less. A status with that same name is sent to the target every frame
                        // with 0.1.
                        if (Data_主属性.判断_当前目标.状态_狙击豌豆瞄准标志 <= 0)
                        {
                            TX_狙击豌豆瞄准标志 _瞄准标志 = Instantiate(物体_瞄准标志).GetComponent<TX_狙击豌豆瞄准标志>();
                            _瞄准标志.Data_主属性 = Data_主属性.判断_当前目标;
                            _瞄准标志.高度 = Data_主属性.判断_当前目标.判断_身高;
                        }
                        输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "狙击豌豆瞄准标志", 0.1f);
                    }
                }
                // If the target was cleared just above, the state returns to stand and the row
                // check is skipped, because it would read a null target.
                if (Data_主属性.判断_当前目标 == null)
                {
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }

                if (Data_主属性.判断_当前目标.判断_行 < Data_主属性.判断_行)
                {
                    Data_主属性.状态机_状态 = "redy_s";
                }
                if (Data_主属性.判断_当前目标.判断_行 == Data_主属性.判断_行)
                {
                    Data_主属性.状态机_状态 = "redy";
                }
                if (Data_主属性.判断_当前目标.判断_行 > Data_主属性.判断_行)
                {
                    Data_主属性.状态机_状态 = "redy_x";
                }
                break;
            case ("redy_x"):
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (!判断_目标判断(Data_主属性.判断_当前目标))
                    {
                        Data_主属性.判断_当前目标 = null;
                        Data_主属性.状态机_状态 = "stand";
                    }
                    else
                    {
                        if (Data_主属性.判断_当前目标.状态_狙击豌豆瞄准标志 <= 0)
                        {
                            TX_狙击豌豆瞄准标志 _瞄准标志 = Instantiate(物体_瞄准标志).GetComponent<TX_狙击豌豆瞄准标志>();
                            _瞄准标志.Data_主属性 = Data_主属性.判断_当前目标;
                            _瞄准标志.高度 = Data_主属性.判断_当前目标.判断_身高;
                        }
                        输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "狙击豌豆瞄准标志", 0.1f);
                    }
                }
                // The row check runs only with a live target. If the target was cleared above, the
                // state was already set to "stand".
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (Data_主属性.判断_当前目标.判断_行 < Data_主属性.判断_行)
                    {
                        Data_主属性.状态机_状态 = "redy_s";
                    }
                    if (Data_主属性.判断_当前目标.判断_行 == Data_主属性.判断_行)
                    {
                        Data_主属性.状态机_状态 = "redy";
                    }
                    if (Data_主属性.判断_当前目标.判断_行 > Data_主属性.判断_行)
                    {
                        Data_主属性.状态机_状态 = "redy_x";
                    }
                }
                break;
            case ("redy"):
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (!判断_目标判断(Data_主属性.判断_当前目标))
                    {
                        Data_主属性.判断_当前目标 = null;
                        Data_主属性.状态机_状态 = "stand";
                    }
                    else
                    {
                        if (Data_主属性.判断_当前目标.状态_狙击豌豆瞄准标志 <= 0)
                        {
                            TX_狙击豌豆瞄准标志 _瞄准标志 = Instantiate(物体_瞄准标志).GetComponent<TX_狙击豌豆瞄准标志>();
                            _瞄准标志.Data_主属性 = Data_主属性.判断_当前目标;
                            _瞄准标志.高度 = Data_主属性.判断_当前目标.判断_身高;
                        }
                        输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "狙击豌豆瞄准标志", 0.1f);
                    }
                }
                if (Data_主属性.判断_当前目标 == null)
                {
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }

                if (Data_主属性.判断_当前目标.判断_行 < Data_主属性.判断_行)
                {
                    Data_主属性.状态机_状态 = "redy_s";
                }
                if (Data_主属性.判断_当前目标.判断_行 == Data_主属性.判断_行)
                {
                    Data_主属性.状态机_状态 = "redy";
                }
                if (Data_主属性.判断_当前目标.判断_行 > Data_主属性.判断_行)
                {
                    Data_主属性.状态机_状态 = "redy_x";
                }
                break;
            case ("attack"):
                // If the unit becomes unable to attack partway through, clearing the animation
                // name makes "stand" fade in at once.
                if (Data_主属性.特征_无法攻击)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }

                // The attack states only keep the marker alive. Leaving them depends on the
                // "ATTACK_END" frame event.
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (Data_主属性.判断_当前目标.状态_狙击豌豆瞄准标志 <= 0)
                    {
                        TX_狙击豌豆瞄准标志 _瞄准标志 = Instantiate(物体_瞄准标志).GetComponent<TX_狙击豌豆瞄准标志>();
                        _瞄准标志.Data_主属性 = Data_主属性.判断_当前目标;
                        _瞄准标志.高度 = Data_主属性.判断_当前目标.判断_身高;
                    }
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "狙击豌豆瞄准标志", 0.1f);
                }

                break;
            case ("attack_s"):
                if (Data_主属性.特征_无法攻击)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }

                if (Data_主属性.判断_当前目标 != null)
                {
                    if (Data_主属性.判断_当前目标.状态_狙击豌豆瞄准标志 <= 0)
                    {
                        TX_狙击豌豆瞄准标志 _瞄准标志 = Instantiate(物体_瞄准标志).GetComponent<TX_狙击豌豆瞄准标志>();
                        _瞄准标志.Data_主属性 = Data_主属性.判断_当前目标;
                        _瞄准标志.高度 = Data_主属性.判断_当前目标.判断_身高;
                    }
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "狙击豌豆瞄准标志", 0.1f);
                }

                break;
            case ("attack_x"):
                if (Data_主属性.特征_无法攻击)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }

                if (Data_主属性.判断_当前目标 != null)
                {
                    if (Data_主属性.判断_当前目标.状态_狙击豌豆瞄准标志 <= 0)
                    {
                        TX_狙击豌豆瞄准标志 _瞄准标志 = Instantiate(物体_瞄准标志).GetComponent<TX_狙击豌豆瞄准标志>();
                        _瞄准标志.Data_主属性 = Data_主属性.判断_当前目标;
                        _瞄准标志.高度 = Data_主属性.判断_当前目标.判断_身高;
                    }
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "狙击豌豆瞄准标志", 0.1f);
                }
                break;
            case ("death"):
                break;
        }
    }

    /// <summary>
    /// Runs only while there is no target and 判断_行 is not 0. It collects unit lists 1 to 6 from the
    /// manager and skips any that are null. Each candidate that passes overwrites the target, and
    /// later candidates are compared against it. Example: A has 50 hp and B has 80, with no
    /// obstacle or marker on either. A is taken, then B passes because 80 &lt; 50 is false. C with
    /// 30 hp then fails because 30 &lt; 80.
    /// </summary>
    void 行动_目标集判断()
    {
        if (Data_主属性.判断_当前目标 == null && Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> _集 = new List<Data_单位主属性>();

            if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
            {
                _集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
            {
                _集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
            {
                _集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
            {
                _集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
            {
                _集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
            {
                _集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
            }

            for (int i = 0; i < _集.Count; i++)
            {
                if (_集[i] != null)
                {
                    if (判断_目标判断(_集[i]))
                    {
                        Data_主属性.判断_当前目标 = _集[i];
                    }
                }
            }
        }

    }


    /// <summary>
    /// Uses the same row comparison as the aim states. Without a target, or before the timer
    /// reaches its cap, the state stays as it is.
    /// </summary>
    void 状态改变_攻击()
    {
        //攻击行
        if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            if (Data_主属性.判断_当前目标.判断_行 < Data_主属性.判断_行)
            {
                Data_主属性.状态机_状态 = "attack_s";
            }
            if (Data_主属性.判断_当前目标.判断_行 == Data_主属性.判断_行)
            {
                Data_主属性.状态机_状态 = "attack";
            }
            if (Data_主属性.判断_当前目标.判断_行 > Data_主属性.判断_行)
            {
                Data_主属性.状态机_状态 = "attack_x";
            }
        }
    }

    /// <summary>
    /// Candidates are rejected if they are at or below their critical health, on the same side,
    /// undetectable, of a collision type outside the four listed, or behind the facing direction.
    /// If a candidate has no marker and differs from the current target, it must also beat that
    /// target. Non-obstacles win over obstacles; otherwise the candidate needs at least as much hp
    /// plus armor. For example, a candidate with 120+40 = 160 replaces a target with 100+50 = 150.
    /// </summary>
    bool 判断_目标判断(Data_单位主属性 data)
    {
        //生命值为0
        if (data.生命值_当前值 <= data.生命值_临界值)
        {
            return false;
        }

        //判断阵营相同
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }

        //特性-无法被单位检测
        if (data.特性_无法被单位检测)
        {
            return false;
        }

        //判断攻击 碰撞类型
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低矮 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低空 &&
            data.判断_碰撞类型 != 单位_碰撞类型.飞行)
        {
            return false;
        }

        //基本计算-x轴反方向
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

        //判断当前目标-稳定
        if (data.状态_狙击豌豆瞄准标志 <= 0 && Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            //障碍物 情况
            if (data.判断_障碍物 && !Data_主属性.判断_当前目标.判断_障碍物)
            {
                return false;
            }
            if (!data.判断_障碍物 && Data_主属性.判断_当前目标.判断_障碍物)
            {
                return true;
            }


            if (data.生命值_当前值 + data.防具_当前值 < Data_主属性.判断_当前目标.生命值_当前值 + Data_主属性.判断_当前目标.防具_当前值)
            {
                return false;
            }
        }
        return true;
    }
    #endregion

    #region 行动-响应
    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            //攻击帧
            case "ATTACK":
                {
                    // The target is checked again, or a new one searched for on the spot, before
                    // damage is dealt, so a target lost between frames is not hit.
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        if (!判断_目标判断(Data_主属性.判断_当前目标))
                        {
                            Data_主属性.判断_当前目标 = null;
                            行动_目标集判断();
                        }
                    }
                    else
                    {
                        行动_目标集判断();
                    }
                    // The timer is reset to a small random value so shots do not stay in sync. If
                    // the target's health is still above its critical value after the damage call,
                    // the timer jumps to 1 instead. With a cap of 3, that means a wait of about 3
                    // after a kill and 2 otherwise.
                    Data_主属性.攻击_间隔 = Random.Range(-0.2f, 0.2f);
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                    if (Data_主属性.判断_当前目标 != null)
                    {
                        bool _防具局部 = false;
                        // Armor counts as local if it protects only the front or only part of the
                        // target.
                        if (Data_主属性.判断_当前目标.防具_特性_仅前端保护 || Data_主属性.判断_当前目标.防具_特性_仅局部保护)
                        {
                            _防具局部 = true;
                        }

                        // The bullet object is only a visual: it appears at the target's height
                        // plus body height, is mirrored by facing and gets a random roll. The
                        // damage itself goes straight through 输出_伤害.
                        GameObject _子弹 = Instantiate(物体_子弹, Data_主属性.判断_当前目标.transform.position + new Vector3(0, Data_主属性.判断_当前目标.判断_高度 + Data_主属性.判断_当前目标.判断_身高, 0), Quaternion.identity);
                        _子弹.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                        _子弹.transform.Rotate(new Vector3(0, 0, 1) * Random.Range(0f, 360f));

                        输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject,
                        Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值,
                        伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.直线弹药, _防具局部);
                        输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);

                        if (Data_主属性.判断_当前目标.生命值_当前值 > Data_主属性.判断_当前目标.生命值_临界值)
                        {
                            Data_主属性.攻击_间隔 = 1;
                        }
                    }
                    break;
                }
            //攻击循环-攻击帧
            case "ATTACK_END":
                // With no target the unit returns to "stand". Otherwise it goes to "redy", and the
                // next frame's state machine picks the correct row variant. Both branches clear
                // the animation name so the new state's animation replays.
                if (Data_主属性.判断_当前目标 == null)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }

                状态机_当前动画 = "";
                Data_主属性.状态机_状态 = "redy";

                break;
            //死亡帧
            case "DEATH":
                // Removes the unit once the death animation reaches its "DEATH" frame.
                Destroy(gameObject);
                break;
        }
    }

    #endregion
}
