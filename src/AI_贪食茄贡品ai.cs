/*
 * Makes a stationary unit that, once it has a row, counts nearby same-camp units marked as 贪食茄贡品
 * and, if there are at least nine, destroys them and spawns a summoned unit in their place. The
 * check runs once, guarded by 初始化; after it every frame only runs the health check, the animation
 * sync and the draw-order update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;

/// <summary>
/// 控制对象移动的AI
/// </summary>
public class AI_贪食茄贡品ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public List<AudioClip> 音效_召唤 = new List<AudioClip>();


    public GameObject 物体_召唤物;
    public GameObject 物体_召唤特效;

    /// <summary>
    /// Set on the first frame with a nonzero row so the gathering check runs at most once.
    /// </summary>
    public bool 初始化;

    public string 状态机_当前动画;

    private void Start()
    {

    }

    private void Update()
    {
        // The row is assigned elsewhere, so the check waits until 判断_行 is no longer 0.
        if (Data_主属性.判断_行 != 0 && 初始化 == false)
        {
            初始化 = true;
            
            // Units with 无尽创建 set skip the summon check and are not put into "stand" here.
            if (!Data_主属性.无尽创建)
            {
                List<Data_单位主属性> list = new List<Data_单位主属性>();
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                {
                    list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                {
                    list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                }
                //生成数组
                List<GameObject> listObj = new List<GameObject>();
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        if (判断_目标判断(list[i]))
                        {
                            listObj.Add(list[i].gameObject);
                        }
                    }
                }
                // Nine or more matches from this row and both neighbours trigger the summon; fewer
                // leave everything in place.
                if (listObj.Count >= 9)
                {
                    输出.输出_音效(音效_召唤[Random.Range(0, 音效_召唤.Count)]);
                    Instantiate(物体_召唤特效, transform.position, Quaternion.identity);
                    // The summoned unit takes this unit's heading and camp.
                    Data_单位主属性 d = Instantiate(物体_召唤物, transform.position, Quaternion.identity).GetComponent<Data_单位主属性>();
                    d.判断_前进方向 = Data_主属性.判断_前进方向;
                    d.判断_阵营 = Data_主属性.判断_阵营;
                    for (int i = 0; i < listObj.Count; i++)
                    {
                        // Every counted object is destroyed, whichever row it came from.
                        Destroy(listObj[i]);
                    }
                }
                Data_主属性.状态机_状态 = "stand";
                // Re-entering Update skips the block, since 初始化 is already true, and applies the
                // new state's animation at once.
                Update();
            }
        }

        行动_生命值检测();
        行动_动画更新();
        行动_层更新();
    }
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        //判断生命值
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        // A unit counts if its tag equals "贪食茄贡品" or its 状态_贪食茄贡品 counter is above 0.
        if (data.标签 != "贪食茄贡品" && !(data.状态_贪食茄贡品 > 0))
        {
            return false;
        }
        //判断极性
        if (Data_主属性.判断_阵营 != data.判断_阵营)
        {
            // Only units of the same camp are gathered.
            return false;
        }
        //判断目标类型
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        //两坐标距离足够小
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > 4 * Data_主属性.属性修正_尺寸)
        {
            // Reach is 4 times this unit's size, measured to the target's edge using its
            // thickness.
            return false;
        }
        //或判断行差大于1
        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1)
        {
            return false;
        }
        return true;
    }
    ///////////////////////////////////

    /// <summary>
    /// 生命值监控
    /// </summary>
    private void 行动_生命值检测()
    {
        //死亡监控
        if (Data_主属性.生命值_当前值 <= 0)
        {
            // There is no death state; the object is removed at once.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 层级更新
    /// </summary>
    private void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    /// <summary>
    /// 动画更新
    /// </summary>
    private void 行动_动画更新()
    {
        //自动换向
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        //状态刷新
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            const int layer = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + layer, -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        //攻速转化
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }
}
