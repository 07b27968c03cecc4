/*
 * Drives a unit that, outside sandbox mode, repeatedly spawns an object carrying a 阳光值 of 50 and
 * after seven spawns zeroes its own health. The attack interval fills only when 游戏规则_植物不生产阳光 is
 * off, at full rate by day and at 0.75 by night. Once the interval is ready, the state machine
 * starts attack without needing a target. Zero health only switches to the death state. The
 * spawning, the count-down of 次数, the blast on hostile units in this and neighbouring rows, and
 * the removal all happen in armature frame events.
 */
using DragonBones;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_燃爆向日葵ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();

    public GameObject 物体_子弹;
    public string 状态机_当前动画;
    /// <summary>
    /// This counts the remaining spawns. Each ATTACK takes one, and 2 or fewer switches the idle
    /// state to stand_bz. A count of 0 at ATTACK_END zeroes health.
    /// </summary>
    public int 次数 = 7;
    void Start()
    {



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
            // Setting death instead of destroying lets death0 play. The DEATH_ATTACK and DEATH
            // events then do the blast and the removal.
            Data_主属性.状态机_状态 = "death";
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

        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_bz")//待机
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            // Death playback ignores both 属性修正_攻击速度 and 属性修正_移动速度.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }

    void 行动_状态机()
    {
        string 状态机_当前状态 = Data_主属性.状态机_状态;

        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

       
        if (!Data_主属性.特征_无法攻击)
        {
            if(状态机_当前状态 == "stand" || 状态机_当前状态 == "stand_bz")//待机
            {
                状态改变_攻击();
            }
        }
        

        if (!Mannger_游戏管理器.GetMannger.游戏规则_植物不生产阳光)
        {
            if (Mannger_游戏管理器.GetMannger.游戏属性_白天)
            {
                if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
                {
                    Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
                }
            }
            else
            {
                if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
                {
                    // Night fills at 0.75 of the day rate. With all factors 1 and deltaTime 0.02,
                    // a cap of 10 takes 500 frames by day and about 667 by night.
                    Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * 0.75f * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
                }
            }
        }
        
        

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                if (次数 <= 2)
                {
                    // With 次数 starting at 7, this switch happens after the fifth spawn, when 次数
                    // reaches 2.
                    Data_主属性.状态机_状态 = "stand_bz";
                }
                break;
            case "stand_bz":
                if (次数 > 2)
                {
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }

                break;
            case "attack":
                

                if (Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand";
                }

                break;
            case "death":


                break;
        }

    }
    
    void 状态改变_攻击()
    {
        // No target is needed to start. 沙盒模式 holds the unit in idle, though the interval keeps
        // filling.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && !Mannger_UI管理器.GetMannger.沙盒模式)
        {


            Data_主属性.状态机_状态 = "attack";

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
            data.判断_碰撞类型 != 单位_碰撞类型.低空 &&
            data.判断_碰撞类型 != 单位_碰撞类型.飞行 &&
            data.判断_碰撞类型 != 单位_碰撞类型.伏地

            )
        {
            return false;
        }


        // Range is measured horizontally only and widened by the target's 判断_厚度: a dx of 3 and a
        // 厚度 of 0.5 give 2.5, which is inside range 2 times size 1.5. No row check is made here,
        // since the caller gathers the rows itself.
        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))
        {
            return false;
        }

        return true;
    }

    void 事件响应_伤害(object[] A)
    {
        // A[2] is read as the hit's 伤害_属性类型. Any 物理 hit drops health to 0, and the next health
        // check switches the unit to death.
        if ((伤害_属性类型)A[2] == 伤害_属性类型.物理)
        {
            Data_主属性.生命值_当前值 = 0;
        }
    }
    void 响应_事件响应(string type, EventObject obj)
    {

        switch (obj.name)
        {
            case "ATTACK":
                Data_主属性.攻击_间隔 = 0;

                // 创建攻击物体
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                GameObject 阳光物体 = Instantiate(物体_子弹, transform.position + new Vector3(0, 1.2f, 0), Quaternion.identity);
                Data_阳光 data_阳光 = 阳光物体.GetComponent<Data_阳光>();
                data_阳光.阳光值 = 50;
                data_阳光.Y落点 = transform.position.y;
                data_阳光.尺寸 = Data_主属性.属性修正_尺寸;
                // The spawned object is drawn at 1.5 times this unit's size, e.g. 1.5 at size 1.
                阳光物体.transform.localScale = new Vector3(Data_主属性.属性修正_尺寸 * 1.5f, Data_主属性.属性修正_尺寸 * 1.5f, Data_主属性.属性修正_尺寸 * 1.5f);
                次数--;
                break;


            case "ATTACK_END":
                // 状态转换
                Data_主属性.状态机_状态 = "stand";
                if (次数 <= 0)
                {
                    // The last ATTACK_END both sets stand and zeroes health, so the next health
                    // check overrides stand with death.
                    Data_主属性.生命值_当前值 = 0;

                }
                break;


            case "DEATH_ATTACK":

                //相机震动
                Mannger_镜头管理器.GetMannger.震动(0.2f);
                输出.输出_音效(音效_死亡[Random.Range(0, 音效_死亡.Count)]);

                // This collects this row and the rows above and below it, skipping any row for
                // which 单位集_获取 returns null.
                List<Data_单位主属性> 所有单位 = new List<Data_单位主属性>();
                if(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    所有单位.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                {
                    所有单位.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                {
                    所有单位.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                }

                for (int number = 0; number < 所有单位.Count; ++number)
                {
                    if (所有单位[number] != null)
                    {
                        if (判断_目标判断(所有单位[number]))
                        {
                            // Each valid target takes the same amount through both 输出_防具伤害 and
                            // 输出_伤害, then gets a 受伤 status lasting 0.1.
                            输出.输出_防具伤害(gameObject,所有单位[number].gameObject,Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值,伤害_攻击类型.爆炸,伤害_属性类型.物理,伤害_弹药类型.范围伤害);
                            输出.输出_伤害(gameObject,所有单位[number].gameObject,Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值,伤害_攻击类型.爆炸,伤害_属性类型.物理,伤害_弹药类型.范围伤害,true);
                            输出.输出_状态(所有单位[number].gameObject, "受伤",0.1f);
                        }
                    }
                }
                
                

                break;


            case "DEATH":
                Destroy(gameObject);

                break;

        }

    }
}
