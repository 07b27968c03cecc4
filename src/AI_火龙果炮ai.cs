/*
 * Drives a unit that fires a bullet along its facing at hostile units ahead of it in its own row.
 * A staggered timer picks a target only while the attack is ready. 行动_状态机 drops targets that stop
 * qualifying and starts attack while one is held. The armature's ATTACK event spawns and sets up
 * the bullet, and ATTACK_END returns the unit to stand.
 */
using DragonBones;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_火龙果炮ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    public GameObject 物体_子弹;
    public string 状态机_当前动画;
    void Start()
    {
        Mannger_游戏管理器 游戏管理器 = Mannger_游戏管理器.GetMannger;
        // This runs on the shared staggered schedule rather than every frame, so a newly valid
        // target can wait up to 检测_时间间隔 before it is noticed.
        InvokeRepeating(nameof(行动_目标集判断),游戏管理器.检测_时间点, 游戏管理器.检测_时间间隔);
        游戏管理器.检测_时间点 += Time.deltaTime;
        if (游戏管理器.检测_时间点 > 游戏管理器.检测_时间上限)
        {
            游戏管理器.检测_时间点 = 0;
        }


        Data_主属性.状态机_状态 = "stand";

        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);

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
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(gameObject.transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);


        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int number = 0;

            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + number.ToString(), -1.0f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);

        }

        if (Data_主属性.状态机_状态 == "stand")//待机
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
        if (Data_主属性.判断_当前目标 != null)
        {
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
       
        // This is captured before any change, so only a unit that began the frame in stand can
        // enter attack.
        string 状态机_当前状态 = Data_主属性.状态机_状态;

        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

       
        if (!Data_主属性.特征_无法攻击)
        {
            if (状态机_当前状态 == "stand")//待机
            {
                状态改变_攻击();
            }
        }
        


        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // ATTACK resets the interval to a value between -0.25 and 0.25, so the fill time
            // before the next shot varies per shot.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "attack":
                if (Data_主属性.特征_无法攻击)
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
        // Search happens only while the attack is ready, so no new target is picked while the
        // interval refills after a shot.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            if (Data_主属性.判断_行 != 0)
            {
                List<Data_单位主属性> datas = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                for (int i = 0; i < datas.Count; ++i)
                {
                    if (datas[i] != null)
                    {
                        if (判断_目标判断(datas[i]))
                        {
                            Data_主属性.判断_当前目标 = datas[i];
                            return;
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
            // Clearing 状态机_当前动画 guarantees that 行动_动画更新 sees a mismatch and fades in attack0.
            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack")
            {
                状态机_当前动画 = "";
                Data_主属性.状态机_状态 = "attack";
            }

        }
    }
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

        if (
            data.判断_碰撞类型 != 单位_碰撞类型.地面 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低矮 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低空
            )
        {
            return false;
        }

        // With a positive direction, targets left of this unit are rejected. Otherwise, including
        // a direction of 0, targets to the right are rejected. A target at exactly the same x
        // passes either way.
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


        // Vector2.Distance ignores z, so depth offsets do not affect range.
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


    void 响应_事件响应(string type, EventObject obj)
    {

        switch (obj.name)
        {
            case "ATTACK":

                // A random start makes the cooldown vary per shot: -0.2 needs 0.2 more than
                // 攻击_间隔上限 to fire again, and 0.2 needs 0.2 less.
                Data_主属性.攻击_间隔 = Random.Range(-0.25f, 0.25f);

                输出.输出_音效(音效_攻击[Random.Range(0,音效_攻击.Count)]);

                // The bullet spawns one unit ahead along the facing, e.g. at x - 1 when 判断_当前方向 is
                // -1.
                Data_子弹主属性 子弹 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                子弹.判断_阵营 = Data_主属性.判断_阵营;
                // Damage is fixed at spawn, e.g. 20 times a 1.5 modifier gives 30.
                子弹.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                子弹.判断_行 = Data_主属性.判断_行;
                子弹.生命值_上限值 = 1;
                子弹.生命值_当前值 = 1;
                子弹.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
                子弹.移动_移动速度 = 20;
                子弹.判断_高度 = 0.8f;
                子弹.碰撞_碰撞箱上位置 = 子弹.transform.position.x;

                子弹.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);



                break;
            case "ATTACK_END":
                
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }

}
