/*
 * Runs a ranged unit that attacks the first valid enemy in its row, using the same scan, cooldown
 * and state flow as the other bullet-firing units. A repeating scan fills 判断_当前目标 only while 攻击_间隔
 * is full, and each frame 行动_状态机 revalidates that target, refills the cooldown and moves stand to
 * attack. The ATTACK frame event resets the cooldown and fires one bullet: usually a normal one,
 * and one time in four a larger bullet with triple damage and higher speed. ATTACK_END returns the
 * unit to stand, and DEATH destroys it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_魔法玫瑰ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 物体_子弹;
    public GameObject 物体_大子弹;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public string 状态机_当前动画;

    void Start()
    {
        Mannger_游戏管理器 gameMannger = Mannger_游戏管理器.GetMannger;

        // The manager's shared 检测_时间点 sets this unit's first scan delay and then grows by one
        // deltaTime, wrapping to 0 past 检测_时间上限. Units created in sequence therefore start their
        // repeating scans at slightly later offsets, for example 0.30 and then 0.32.
        InvokeRepeating("行动_目标集判断", gameMannger.检测_时间点, gameMannger.检测_时间间隔);
        gameMannger.检测_时间点 += Time.deltaTime;

        if (gameMannger.检测_时间点 > gameMannger.检测_时间上限)
        {
            gameMannger.检测_时间点 = 0;
        }

        Data_主属性.状态机_状态 = "stand";


        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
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
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // 状态机_当前动画 is cleared whenever the state is switched in this class, which forces a fade
        // here on the next frame.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;

            int Zroller = 0;

            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + Zroller.ToString());
        }

        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }

        if (Data_主属性.状态机_状态 == "attack")
        {
            // The attack animation speed uses 属性修正_攻击速度, so that factor also decides how soon the
            // ATTACK event fires.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }
    void 行动_状态机()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            // The target is checked again every frame; one that dies or moves out of range or out
            // of the row is cleared before any attack starts.
            if (判断_目标判断(Data_主属性.判断_当前目标) == false)
            {
                Data_主属性.判断_当前目标 = null;
            }
        }

        string s = Data_主属性.状态机_状态;

        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;


        if (Data_主属性.特征_无法攻击 == false)
        {
            if (s == "stand")
            {
                状态改变_攻击();
            }
        }


        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The cooldown stops growing once it reaches 攻击_间隔上限. With a limit of 1.5, multipliers
            // of 1 and deltaTime 0.02, it needs 75 frames.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":

                break;

            case "attack":
                // Becoming unable to attack during an attack cancels it back to stand and forces
                // the stand animation to fade in again.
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


    void 行动_目标集判断()
    {
        // Scans happen only while the cooldown is full and the row is non-zero; with no match,
        // 判断_当前目标 keeps its old value.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            if (Data_主属性.判断_行 != 0)
            {
                List<Data_单位主属性> listRef = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

                if (listRef.Count != 0)
                {
                    for (int i = 0; i < listRef.Count; i++)
                    {
                        if (listRef[i] != null)
                        {
                            if (判断_目标判断(listRef[i]))
                            {
                                // The first entry in list order that passes the check wins.
                                Data_主属性.判断_当前目标 = listRef[i];
                                return;

                            }

                        }

                    }
                }
            }

        }

    }
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            // Both a target and a full cooldown are needed before the state moves to attack.
            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
            {
                if (Data_主属性.状态机_状态 != "attack")
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "attack";
                }
            }
        }
    }







    //判断目标是否符合条件
    bool 判断_目标判断(Data_单位主属性 data)
    {
        //判断死亡
        if (data.生命值_当前值 <= 0) { return false; }

        //判断阵营
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }

        //判断特性 无法被监测到
        if (data.特性_无法被单位检测 == true) { return false; }

        //判断碰撞类型
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) { return false; }

        //判断方向
        if (Data_主属性.判断_当前方向 > 0)
        {
            // Facing right rejects enemies with a smaller x; a facing of 0 or less uses the else
            // branch and rejects enemies to the right.
            if (data.transform.position.x < transform.position.x) { return false; }
        }
        else
        {
            if (data.transform.position.x > transform.position.x) { return false; }
        }

        //判断距离 和 行相等
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 || data.判断_行 != Data_主属性.判断_行) { return false; }

        //如果判断通过

        return true;

    }


    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":

                // The cooldown restarts at a random value from -0.1 to 0.1, so the next shot
                // varies slightly in timing.
                Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);

                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                // Random.Range with ints excludes the upper bound, so it returns 0 to 3, and only
                // 1 picks the large bullet: a 1 in 4 chance.
                if (UnityEngine.Random.Range(0, 4) == 1)
                {
                    Data_子弹主属性 childAT = Instantiate(物体_大子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                    childAT.判断_阵营 = Data_主属性.判断_阵营;
                    // The large bullet deals triple damage, for example 20 × 1 × 3 = 60, and flies
                    // at 15 instead of 12.
                    childAT.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值 * 3f;
                    childAT.生命值_上限值 = 1;
                    childAT.生命值_当前值 = 1;

                    childAT.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
                    childAT.移动_移动速度 = 15;

                    childAT.判断_高度 = 0.9f;
                    childAT.碰撞_碰撞箱上位置 = childAT.transform.position.x;
                    childAT.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    // return leaves the handler, so the normal bullet below is not spawned as
                    // well.
                    return;
                }

                // The other three cases spawn the normal bullet with single damage and speed 12,
                // at the same 0.9 height as the large one.
                Data_子弹主属性 child = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                child.判断_阵营 = Data_主属性.判断_阵营;
                child.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                child.生命值_上限值 = 1;
                child.生命值_当前值 = 1;

                child.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
                child.移动_移动速度 = 12;

                child.判断_高度 = 0.9f;
                // 碰撞_碰撞箱上位置 is set to the bullet's spawn x.
                child.碰撞_碰撞箱上位置 = child.transform.position.x;
                child.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);


                break;
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";

                break;

            case "DEATH":
                // The DEATH frame event destroys the object directly, apart from the health check.
                Destroy(gameObject);
                break;

        }



    }


}
