/*
 * Runs a unit with two jobs. Spawned with 无尽创建 false, it starts in "redy". That animation's "REDY"
 * event replaces still, same-camp units flagged 种植判断_普通 in its row and both neighbouring rows with
 * copies loaded from Resources, and "REDY_END" then sets "stand". In "stand" it charges 攻击_间隔, the
 * staggered scan picks the first enemy ahead in its row, and 状态改变_攻击 enters "attack". The "ATTACK"
 * event resets the timer and fires a straight bullet, "ATTACK_END" returns to "stand", and "DEATH"
 * destroys it.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;


public class AI_复制松果ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public GameObject 物体_子弹;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public string 状态机_当前动画;

    // Start is called before the first frame update
    void Start()
    {
        Mannger_游戏管理器 游戏管理器 = Mannger_游戏管理器.GetMannger;
        // Same staggered start as the other AIs: the shared 检测_时间点 offsets the first scan and is
        // bumped by one frame time, wrapping past 检测_时间上限.
        InvokeRepeating(nameof(行动_目标集判断), 游戏管理器.检测_时间点, 游戏管理器.检测_时间间隔);
        游戏管理器.检测_时间点 += Time.deltaTime;
        if (游戏管理器.检测_时间点 > 游戏管理器.检测_时间上限)
        {
            游戏管理器.检测_时间点 = 0f;
        }//“检测_时间点”“检测_时间上限”“检测_时间间隔”设立出来是为了让AI分批进行判断，这样帧数会更高

        if (Data_主属性.无尽创建 == false)
        {
            Data_主属性.状态机_状态 = "redy";
        }
        else
        {
            Data_主属性.状态机_状态 = "stand";
        }
        
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);



        Update();
    }

    // Update is called once per frame
    void Update()
    {

        
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    private void 行动_生命值检测()//死亡判断按写在前面
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);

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

        //------------------------------
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;

            int A = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + A.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);

        }
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "redy")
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
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }//如果当前选定的目标已经不符合判定范围了，那就将目标放空

        string 状态 = Data_主属性.状态机_状态;


        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        


        if (Data_主属性.特征_无法攻击 == false)
        {
            // Attacks start only from "stand", so the "redy" conversion must finish before the
            // first shot.
            if(状态 == "stand")
            {
                状态改变_攻击();
            }
            
        }


        // The timer grows only while below its limit; e.g. a limit of 1.5 with modifiers and game
        // speed at 1 is ready 1.5 seconds after a shot.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }


        switch (Data_主属性.状态机_状态)    //状态机，通过判断状态执行动作
        {
            case "stand":



                break;



            case "attack":

                // Losing the ability to attack mid-attack drops back to "stand" and resets the
                // clip.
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

    private void 行动_目标集判断()
    {
        // Nothing is scanned until the timer is ready and 判断_行 is not 0. A previously chosen
        // target is kept until 行动_状态机 finds it invalid.
        if(Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 单位集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);


            for (int I = 0; I < 单位集.Count; I++)//先对单位容器范围内的单位做判定
            {
                if (单位集[I] != null)
                {
                    if (判断_目标判断(单位集[I]) == true)//判断单位合格后，将目标放入“当前目标”
                    {
                        Data_主属性.判断_当前目标 = 单位集[I];//设定其为当前目标
                        break;
                    }
                }

            }
        }

        
        
    }

    private void 状态改变_攻击()
    {
        if(Data_主属性.判断_当前目标 != null)
        {
            if(Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
            {
                // Clearing 状态机_当前动画 restarts the attack clip, and the state check keeps an ongoing
                // attack from restarting every frame.
                if(Data_主属性.状态机_状态 != "attack")
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "attack";
                }
            }
        }
        
    }

    private bool 判断_目标判断(Data_单位主属性 data)//判定，符合全部判定要求的，返回真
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
        // Only 地面, 低矮 and 低空 collision types count.
        if (!(data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.低空))
        {
            return false;
        }
        // Only units level with or ahead of it count. A positive facing needs target x ≥ own x,
        // and any other facing, including 0, needs ≤; e.g. facing -1 at x 5 accepts x 3 but not x
        // 6.
        if(Data_主属性.判断_当前方向 > 0)
        {
            if (!(data.transform.position.x >= transform.position.x))
            {
                return false;
            }
        }
        else
        {
            if (!(data.transform.position.x <= transform.position.x))
            {
                return false;
            }
        }

        // This range uses plain centre distance, with no 判断_厚度 subtracted.
        if (!(Vector2.Distance(transform.position, data.transform.position) <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Candidates must be alive, same camp, flagged 种植判断_普通, have 移动_移动速度 exactly 0, have a 标签
    /// other than "复制松果", be detectable, and be within 4 × 属性修正_尺寸. Rows are limited by the caller,
    /// not here.
    /// </summary>
    private bool 判断_目标判断_变形(Data_单位主属性 data)//判定，符合全部判定要求的，返回真
    {
        if (!(data.生命值_当前值 > 0))
        {
            return false;
        }
        if (Data_主属性.判断_阵营 != data.判断_阵营)
        {
            return false;
        }
        if (data.种植判断_普通 != true)
        {
            return false;
        }
        if(data.移动_移动速度 != 0)
        {
            return false;
        }
        if (data.标签 == "复制松果")
        {
            return false;
        }
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        
        if (!(Vector2.Distance(transform.position, data.transform.position) <= 4 * Data_主属性.属性修正_尺寸))
        {
            return false;
        }
        
        return true;
    }
    

    private void 响应_事件响应(string type, EventObject obj)
    {
        string name = obj.name;
        if (!(name == "ATTACK"))
        {
            if (!(name == "REDY"))
            {
                if (name == "REDY_END")
                {
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }
                else
                {
                    if (name == "ATTACK_END")
                    {
                        Data_主属性.状态机_状态 = "stand";
                        return;
                    }
                    else
                    {
                        if (!(name == "DEATH"))
                        {
                            return;
                        }
                    }
                }
            }
            else
            {
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                // Rows for which 单位集_获取 returns null are skipped, so a row at the edge adds
                // nothing.
                List<Data_单位主属性> 单位集 = new List<Data_单位主属性>();//替身容器，为了扩大判定范围
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));//添加成员
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                {
                    单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));//添加成员
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                {
                    单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));//添加成员
                }
                for (int I = 0; I < 单位集.Count; I++)//对容器进行判断
                {
                    if (单位集[I] != null)
                    {
                        if(判断_目标判断_变形(单位集[I]) == true)
                        {
                            // Each match is replaced at its position by a new instance that takes
                            // this unit's camp and forward direction. The old unit's health is
                            // zeroed before Destroy, which Unity defers to the end of the frame,
                            // so anything checking it before removal sees it as dead.
                            var A = Instantiate(Resources.Load<GameObject>("Obj_复制松果"), 单位集[I].transform.position, Quaternion.identity).GetComponent<Data_单位主属性>();
                            if (A != null)
                            {
                                A.判断_阵营 = Data_主属性.判断_阵营;
                                A.判断_前进方向 = Data_主属性.判断_前进方向;
                            }
                            单位集[I].生命值_当前值 = 0;
                            Destroy(单位集[I].gameObject);
                        }
                    }
                }
                return;
            }
        }
        else
        {
            // Resetting to a random value between −0.1 and 0.1 instead of 0 shifts each next shot
            // slightly, so copies don't fire in sync.
            Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);

            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

            // The bullet starts one unit ahead and carries camp, row and the unmodified 攻击_伤害值. It
            // flies at speed 18 at height 2.1 with 1 health.
            Data_子弹主属性 子弹 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
            子弹.判断_阵营 = Data_主属性.判断_阵营;
            子弹.攻击_伤害值 = Data_主属性.攻击_伤害值;
            子弹.判断_行 = Data_主属性.判断_行;
            子弹.生命值_上限值 = 1;
            子弹.生命值_当前值 = 1;
            子弹.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
            子弹.移动_移动速度 = 18;
            子弹.判断_高度 = 2.1f;
            子弹.碰撞_碰撞箱上位置 = 子弹.transform.position.x;
            子弹.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
            return;
        }

        Destroy(gameObject);
    }
}
