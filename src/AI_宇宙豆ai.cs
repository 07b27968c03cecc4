/*
 * Drives a stationary unit that, on each ATTACK frame event, adds 3 宇宙能量 to every qualifying
 * same-camp unit in its row, capped at each unit's limit. It runs no target scan. Update only
 * checks death, copies the facing direction, and keeps animation and sort order in step.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
/// <summary>
/// 不给条件为单位自动攻击
/// </summary>
public class AI_宇宙豆ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    //===========================================================================
    #region 状态机的方法
    public string 状态机_当前动画;
    #endregion

    #region 重载
    void Start()
    {
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);//事件开始
        Update();
    }
    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    #endregion
    private void 行动_生命值检测()
    {
        //判断生命是否为0，如果为0将销毁。
        if (Data_主属性.生命值_当前值 <= 0)
        {

            Destroy(gameObject);
        }
    }
    private void 行动_层更新()
    {
        // The +10 draws this unit over other units at the same y, which use -100 times y alone.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100)+10;
    }
    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int hhh = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + hhh, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);

        }
    }

    /// <summary>
    /// Only copies 判断_前进方向 into 判断_当前方向; no case changes the state.
    /// </summary>
    private void 行动_状态机()
    {
      
        string temp_状态 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

      
        switch (temp_状态)
        {
            case "stand": break;
           
            case "death": break;
        }
    }

    /// <summary>
    /// Qualifies live, detectable same-camp units on the same row that have room for energy. Their
    /// straight-line distance minus 判断_厚度 must be within 攻击_范围 times 属性修正_尺寸. There is no self
    /// check, so this unit counts too when it has room.
    /// </summary>
    public bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        //做是否是不同阵营的判断
        if (Data_主属性.判断_阵营 != data.判断_阵营)
        {
            return false;
        }
        //做是否是隐身状态的判断
        if (data.特性_无法被单位检测)
        {
            return false;
        }

        if (data.宇宙能量_上限值<=0 || data.宇宙能量_当前值 >= data.宇宙能量_上限值)
        {
            return false;
        }
        //做是否是距离范围的判断
        if (Vector2.Distance(transform.position, data.transform.position)- data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        //做是否是同行的判断
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }

    #region 动画事件
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch ((string)obj.name)
        {
            // Every qualifying unit in the row is refilled, not just one. Example: a unit at 4
            // with a cap of 5 goes to 7 and is then clamped to 5. 音效_攻击 must hold at least one
            // clip.
            case "ATTACK":
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                List<Data_单位主属性> temp_list = new List<Data_单位主属性>();

                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    temp_list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }

               

                for (int i = 0; i < temp_list.Count; i++)
                {
                    if (temp_list[i] != null)
                    {
                        if (判断_目标判断(temp_list[i]))
                        {
                            temp_list[i].宇宙能量_当前值 += 3;
                            if (temp_list[i].宇宙能量_当前值 > temp_list[i].宇宙能量_上限值)
                            {
                                temp_list[i].宇宙能量_当前值 = temp_list[i].宇宙能量_上限值;
                            }
                        }
                       



                    }
                }
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
    #endregion
}
