/*
 * Drives a melee unit that can swallow targets: every frame it checks health, runs a string state
 * machine, syncs the DragonBones animation and sets draw order. A repeating scan picks the nearest
 * valid unit ahead in its row once the attack interval is full, and "stand" turns to "attack"
 * while a target is held. Frame events from the animation then either destroy the target and drop
 * the interval far below its cap, or deal damage. After a swallow the unit stays in "jj" until the
 * interval refills, passes through "jj_end", and returns to "stand".
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
public class AI_大嘴花ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_咀嚼 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();

    void Start()
    {
        Mannger_游戏管理器 M = Mannger_游戏管理器.GetMannger;
        // The scan start is staggered through the shared manager offset, since each spawn advances
        // it by one frame and wraps it at 检测_时间上限.
        InvokeRepeating("行动_目标集判断", M.检测_时间点, M.检测_时间间隔);
        M.检测_时间点 += Time.deltaTime; if (M.检测_时间点 > M.检测_时间上限) { M.检测_时间点 = 0; }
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
 
    private void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);
        }
    }
    public string 状态机_当前动画;
    private void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * (-100));
    }
    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 0, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *  Random.Range(0.8f, 1.2f);
        }
        // Attack speed drives both the chewing clips and, in 行动_状态机, the interval refill that ends
        // "jj".
        if (Data_主属性.状态机_状态 == "attack"|| Data_主属性.状态机_状态 == "jj"|| Data_主属性.状态机_状态 == "jj_end")
        {
            
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }
    private void 行动_状态机()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        string 临时状态 = Data_主属性.状态机_状态; Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        if (!Data_主属性.特征_无法攻击)
        {
            // A held target alone is enough to start an attack; the full interval was already
            // required by the scan that set it.
            if (临时状态 == "stand") { 状态改变_攻击(); }
        }
        string TM = Data_主属性.状态机_状态;
        // The interval refills only in "jj": with cap 10, a 体型 1 swallow leaves -2, so 12 units of
        // scaled time pass before "jj_end".
        if (TM == "jj")
        {
            if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限){ Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度; }
            else
            {
                Data_主属性.状态机_状态 = "jj_end"; 
            }
        }
        else if (TM == "attack")
        {
            if (Data_主属性.特征_无法攻击)
            {
                状态机_当前动画 = "";
                Data_主属性.状态机_状态 = "stand";
            }
        }
    }
    private void 行动_目标集判断()
    {
        // The loop does not stop at a match; because 判断_目标判断 rejects anything not strictly nearer
        // than the held target, the unit left held is the nearest valid one.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限&& Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> DATA = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < DATA.Count; i++)
            {
                if (DATA[i] != null&&判断_目标判断(DATA[i]))
                {
                    Data_主属性.判断_当前目标 = DATA[i];
                }
            }
        }
    }
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 !=null)
        {
            if (Data_主属性.状态机_状态 != "attack")
            {
                状态机_当前动画 = "";
                Data_主属性.状态机_状态 = "attack";
            }
        }
    }
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0) { return false; };
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; };
        if (data.特性_无法被单位检测)
        { return false; }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) { return false; }
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x)
            { return false; }
        }
        else
        {
            if (data.transform.position.x > transform.position.x)
            {
                return false;
            }
        }
        // Horizontal gap minus the target's thickness: a unit 3 away with 厚度 0.5 counts as 2.5, in
        // reach for range 2.5 at size 1.
        if(Mathf.Abs(transform.position.x-data.transform.position.x)- data.判断_厚度
          <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            if (data.判断_行 == Data_主属性.判断_行)
            {
                // Another unit replaces a held target only if it is strictly nearer; ties keep the
                // current one, and the held target itself skips this test.
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (data!=Data_主属性.判断_当前目标)
                    {
                        if(Mathf.Abs(transform.position.x - data.transform.position.x)
                          - data.判断_厚度 >= Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_厚度)
                        { return false; }
                    }
                }
                return true;
            }
        }
        return false;
    }
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                if (Data_主属性.判断_当前目标 != null)
                {
                    
                    // Swallowing needs health above 生命值_临界值; at or below it the bite only deals
                    // damage.
                    if (Data_主属性.判断_当前目标.生命值_当前值 > Data_主属性.判断_当前目标.生命值_临界值)
                    {
                        // Non-immune 体型 0, 1 and 2 are destroyed and push the interval 6, 12 or 30
                        // below its cap, which sets how long "jj" lasts.
                        if (Data_主属性.判断_当前目标.判断_体型 == 0 && Data_主属性.判断_当前目标.特性_免疫负面效果==false)
                        {
                            Data_主属性.攻击_间隔 = Data_主属性.攻击_间隔上限-6;
                            Destroy(Data_主属性.判断_当前目标.gameObject);
                        }
                        if (Data_主属性.判断_当前目标.判断_体型 == 1 && Data_主属性.判断_当前目标.特性_免疫负面效果 == false)
                        {
                            Data_主属性.攻击_间隔 = Data_主属性.攻击_间隔上限 - 12;
                            Destroy(Data_主属性.判断_当前目标.gameObject);
                        }
                        if (Data_主属性.判断_当前目标.判断_体型 == 2 && Data_主属性.判断_当前目标.特性_免疫负面效果 == false)
                        {
                            Data_主属性.攻击_间隔 = Data_主属性.攻击_间隔上限 - 30;
                            Destroy(Data_主属性.判断_当前目标.gameObject);
                        }
                        // Bigger or immune targets get an ordinary bite.
                        if (Data_主属性.判断_当前目标.判断_体型 > 2 || Data_主属性.判断_当前目标.特性_免疫负面效果 == true)
                        {

                            输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
                            输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                        }
                    }
                    else
                    {
                        输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
                        输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                    }

                }
                break;
            case "ATTACK_END":
                // The guard keeps a "jj" set by ATTACK_TS from being overwritten.
                if (Data_主属性.状态机_状态 == "attack")
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "ATTACK_TS":
                // An interval below the cap marks that a swallow just happened.
                if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
                {
                    Data_主属性.状态机_状态 = "jj";
                }
                break;
            case "ATTACK_SOUND": 输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]); break;
            case "JJ_SOUND": 输出.输出_音效(音效_咀嚼[Random.Range(0, 音效_咀嚼.Count)]); break;
            case "TS_SOUND": 输出.输出_音效(音效_吞噬[Random.Range(0, 音效_吞噬.Count)]); break;           
            // By now the interval is back at its cap, so the next scan may take a new target.
            case "JJ_END":
                    Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH": Destroy(gameObject); break;
        }
    }



}
