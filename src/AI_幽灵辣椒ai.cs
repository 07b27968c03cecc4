/*
 * Drives a unit that damages every valid enemy in its row on each ATTACK frame event and spends a
 * soul reserve doing so. Update runs the health check, then the state machine (which also fades
 * the unit as the reserve drops), then animation sync and draw order. DragonBones frame events
 * move stand → redy_attack → attack → redy_stand → stand and trigger sounds, finishing kills and
 * death. The looping 持续攻击 audio runs while in attack. Enemies finished at or below their threshold
 * are replaced by a soul object whose 目标 field points back at this component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;

public class AI_幽灵辣椒ai : MonoBehaviour
{
    [SerializeField]
    public GameObject 物体_子弹;
    [SerializeField]
    public GameObject 物体_灵魂;
    [SerializeField]
    public GameObject 物体_特效;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_灵魂 = new List<AudioClip>();
    public List<AudioClip> 音效_开始攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_结束攻击 = new List<AudioClip>();
    public Data_单位主属性 Data_主属性;
    /// <summary>
    /// The soul reserve starts at 10 and loses 0.18 per ATTACK event; at 0 or less it zeroes this
    /// unit's health. From 10 that takes 56 events, since 55 leave 0.1.
    /// </summary>
    public float 灵魂 = 10;
    public float 透明度 = 1;
    /// <summary>
    /// Sets the direction of the transparency sweep, +1 rising or -1 falling, and is flipped at the
    /// band edges in 行动_状态机.
    /// </summary>
    public float 透明速率 = -1;
    public AudioSource 持续攻击;
    public string 状态机_当前动画;

    /// <summary>
    /// Staggers the repeating scans the same way across units by advancing and wrapping the
    /// manager's shared 检测_时间点. The direct Update() call applies the stand state before the first
    /// rendered frame.
    /// </summary>
    void Start()
    {
        Mannger_游戏管理器 Next = Mannger_游戏管理器.GetMannger;
        InvokeRepeating("行动_目标集判断", Next.检测_时间点, Next.检测_时间间隔);
        Next.检测_时间点 += Time.deltaTime;
        if (Next.检测_时间点 >Next.检测_时间上限)
        {
            Next.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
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
    /// <summary>
    /// Zero health normally switches to the death clip, whose DEATH frame event destroys the
    /// object. Units flagged 铲除 are destroyed at once.
    /// </summary>
    private void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            if (Data_主属性.铲除)
            {
                Destroy(this.gameObject);
                return;
            }
            Data_主属性.状态机_状态 = "death";
        }
    }

    private void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int d = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + d, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        // death runs at movement speed like stand, while attack and both redy transitions run at
        // attack speed. Each gets a per-frame 0.8–1.2 jitter.
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);
        }

        if (Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "redy_stand" || Data_主属性.状态机_状态 == "redy_attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }

    }
    private void 行动_状态机()
    {
        // Below a full reserve the alpha oscillates, and faster the lower the reserve: at 灵魂 6 the
        // sweep factor is |6 − 10| × 0.5 = 2. Above 3 it bounces between 0.4 and 1. At 3 or below
        // it bounces between 0.2 and 0.5, so a nearly empty unit stays faint.
        if (灵魂 <10)
        {
            float 透明加速率 = Mathf.Abs(灵魂 - 10) * 0.5f;
            透明度 += 透明速率 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * 透明加速率;
            if (灵魂 > 3)
            {
                if (透明度 < 0.4f)
                {
                    透明度 = 0.4f;
                    透明速率 = 1;
                }
                if (透明度 > 1)
                {
                    透明度 = 1f;
                    透明速率 = -1;
                }
            }
            else
            {
                if (透明度 < 0.2f)
                {
                    透明度 = 0.2f;
                    透明速率 = 1;
                }
                if (透明度 > 0.5f)
                {
                    透明度 = 0.5f;
                    透明速率 = -1;
                }
            }

        }
        else
        {
            透明度 = 1;
        }
         // Written every frame, including the reset to 1 when the reserve is full.
         Data_主属性.状态_透明度 = 透明度;

        if (Data_主属性.判断_当前目标 != null)
        {
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null; 
            }
        }

        string 状态机 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        // Faces its target when it has one, with ties facing right, overriding the forward
        // direction set just above.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (Data_主属性.判断_当前目标.transform.position.x >= transform.position.x)
            {
                Data_主属性.判断_当前方向 = 1;
            }
            else
            {
                Data_主属性.判断_当前方向 = -1;
            }
        }

        if (Data_主属性.特征_无法攻击 == false)
        {
            // A unit at zero health, such as after the reserve runs out, can't start attacks, and
            // only stand can begin one.
            if (Data_主属性.生命值_当前值 > 0)
            {
                if (状态机 == "stand")
                {
                    状态改变_攻击();
                }         
            }
        }

   
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
               
               
                break;
            // There are two exits from attack. Being barred from attacking goes straight to stand,
            // while losing the target goes through redy_stand, whose REDY_STAND event returns to
            // stand; both stop the looping audio. A rescan is tried first, but it only searches
            // while the cooldown is ready.
            case "attack":
              
                if (Data_主属性.特征_无法攻击)
                {
                    状态机_当前动画 = "";

                    Data_主属性.状态机_状态 = "stand";
                    持续攻击.Stop();
                }

                if (Data_主属性.判断_当前目标 == null)
                {
                    行动_目标集判断();
                }

                if (Data_主属性.判断_当前目标 == null)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "redy_stand";
                    持续攻击.Stop();
                }
                break;
            case "death":
                break;
        }
    }

    /// <summary>
    /// Searches only when the cooldown is ready and the row isn't 0. It takes the first valid unit
    /// in list order rather than the nearest.
    /// </summary>
    private void 行动_目标集判断()
    {
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            if (Data_主属性.判断_行 != 0)
            {
                List<Data_单位主属性> 单位集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                for (int a = 0; a < 单位集.Count; a++)
                {
                    if (单位集[a] != null)
                    {
                        if (判断_目标判断(单位集[a]) == true)
                        {
                            Data_主属性.判断_当前目标 = 单位集[a];
                            break;
                        }
                    }

                }
            }
        }

    }
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
            {
                // Prevents restarting the ready clip while the unit is already readying or
                // attacking.
                if (Data_主属性.状态机_状态 != "attack" && Data_主属性.状态机_状态 != "redy_attack")
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "redy_attack";
                }
            }

        }

    }

    /// <summary>
    /// Any failed check rejects the unit: health must be above 0, the camp different, and the
    /// collision type ground, low or low-air. The unit must also be within 攻击_范围 × size by centre
    /// distance and in the same row. There are no thickness, facing or detectability checks here.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
        { return false; }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        { return false; }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        { return false; }
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }

        return true;

    }
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                {
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                    // Area hit: every valid unit in the row takes full base shadow damage once per
                    // event.
                    List<Data_单位主属性> 单位集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                 
                    for (int a = 0; a < 单位集.Count; a++)
                    {
                        if (单位集[a] != null)
                        {
                            if (判断_目标判断(单位集[a]) == true)
                            {
                                输出.输出_伤害(this.gameObject, 单位集[a].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.暗影, 伤害_弹药类型.范围伤害, false);
                                输出.输出_状态(单位集[a].gameObject, "受伤", 0.1f);
                                // A living unit at or below its threshold is replaced by a soul
                                // and an effect placed half a unit above its height, then
                                // destroyed. The soul's strength scales with 体型: 0 → 0.5, 1 → 1,
                                // above 1 → 2. Destroy is deferred to frame end, so the lines
                                // below still run on this unit.
                                if (单位集[a].生命值_当前值 <= 单位集[a].生命值_临界值 && 单位集[a].判断_生物 == true)
                                {
                                    输出.输出_音效(音效_灵魂[Random.Range(0, 音效_灵魂.Count)]);
                                    GameObject 残片 = Instantiate(物体_灵魂, 单位集[a].transform.position + new Vector3(0,单位集[a].判断_高度 + 0.5f,0), Quaternion.identity) as GameObject;
                                    TX_幽灵辣椒灵魂 灵魂 = 残片.GetComponent<TX_幽灵辣椒灵魂>();
                                    // The soul is given this component as 目标 before its Update is
                                    // run once by hand.
                                    灵魂.目标 = this;
                                    灵魂.Update();
                                    if (单位集[a].判断_体型 == 0)
                                    {
                                        灵魂.强度 = 0.5f;
                                    }
                                    if (单位集[a].判断_体型 == 1)
                                    {
                                        灵魂.强度 = 1;
                                    }
                                    if (单位集[a].判断_体型 > 1)
                                    {
                                        灵魂.强度 = 2;
                                    }
                                    GameObject 特效 = Instantiate(物体_特效, 单位集[a].transform.position + new Vector3(0, 单位集[a].判断_高度 + 0.5f, 0), Quaternion.identity) as GameObject;
                                    Destroy(单位集[a].gameObject);
                                }

                                // A buff object bound to the unit at its scaled body height is
                                // created only while 状态_幽灵辣椒攻击 is 0 or less. That value is read
                                // before the status call below is issued.
                                if (单位集[a].状态_幽灵辣椒攻击 <= 0)
                                {
                                    GameObject 状态物体 = Instantiate(物体_子弹) as GameObject;
                                    TX_幽灵辣椒攻击Buff 攻击状态 = 状态物体.GetComponent<TX_幽灵辣椒攻击Buff>();
                                    攻击状态.Data_主属性 = 单位集[a];
                                    攻击状态.高度 = 单位集[a].判断_身高 * 单位集[a].属性修正_尺寸;
                                }

                                输出.输出_状态(单位集[a].gameObject, "幽灵辣椒攻击", 1);
                            }
                        }

                    }
                    // The reserve drops once per event, however many units were hit.
                    this.灵魂 -= 0.18f;
                    if (this.灵魂 <= 0)
                    {
                        Data_主属性.生命值_当前值 = 0;
                    }
                }
                break;
            case "REDY_STAND":
                {
                    Data_主属性.状态机_状态 = "stand";

                }
                break;
            case "REDY_ATTACK":
                {
                    // The looping attack audio starts with the attack state, and every exit from
                    // attack in 行动_状态机 stops it.
                    Data_主属性.状态机_状态 = "attack";
                    持续攻击.Pause();
                    持续攻击.Play();
                }
                break;
            case "ATTACK_SOUND":
                {
                    输出.输出_音效(音效_开始攻击[Random.Range(0, 音效_开始攻击.Count)]);
                }
                break;
            case "STAND_SOUND":
                {
                    输出.输出_音效(音效_结束攻击[Random.Range(0, 音效_结束攻击.Count)]);
                }
                break;
            case "DEATH_SOUND":
                {
                    // Death reuses the end-of-attack sound list.
                    输出.输出_音效(音效_结束攻击[Random.Range(0, 音效_结束攻击.Count)]);
                }
                break;
            case "DEATH":
                {
                    Destroy(this.gameObject);
                }
                break;
        }
    }

}
