/*
 * Drives a unit that has no movement or attack code of its own. Its one reaction is in 事件响应_伤害:
 * when a unit lacking 特性_免疫食物中毒 bites it, it applies a 魅惑 status to the biter, moves the biter
 * onto its own 阵营 and 前进方向, and then destroys itself. Each frame Update runs the health check, the
 * direction copy, the animation sync and the sort order, in that order. The DragonBones frame
 * events ATTACK_END and XL_END set the shared 状态机_状态 back to stand, and DEATH destroys the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_魅惑菇ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_魅惑 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    /// <summary>
    /// Name of the state last passed to FadeIn; when it differs from 状态机_状态, 行动_动画更新 fades in a new
    /// animation.
    /// </summary>
    public string 状态机_当前动画;

    /// <summary>
    /// Set when the bite response fires, which blocks that response from running a second time.
    /// </summary>
    public bool 魅惑;


    void Start()
    {
        // During the day, without 特性_使用咖啡豆, the unit starts in sj; 事件响应_伤害 ignores bites in that
        // state because it requires stand.
        if (Mannger_游戏管理器.GetMannger.游戏属性_白天 && !Data_主属性.特性_使用咖啡豆)
        {
            Data_主属性.状态机_状态 = "sj";
        }
        else
        {
            Data_主属性.状态机_状态 = "stand";
        }


        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // Calling Update here applies scale, the first animation fade and the sort order at once,
        // instead of waiting for the first regular Update call.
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
        // Lower units get a higher sortingOrder and draw on top: y = 1.25 gives -125, and y = -0.5
        // gives 50. The cast truncates toward zero.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;

            int Zroller = 0;

            // Animation names carry a 0 suffix, so state stand plays stand0.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + Zroller.ToString());
        }

        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "sj" || Data_主属性.状态机_状态 == "xl")
        {
            // The random 0.8 to 1.2 factor is drawn again every frame while the unit is in stand,
            // sj or xl.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }        

    }
    void 行动_状态机()
    {
        string s = Data_主属性.状态机_状态;

        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        switch (s)
        {
            case "stand":

                break;

            case "death":

                break;
        }

    }




    void 事件响应_伤害(object[] A)
    {

        if (Data_主属性.状态机_状态 == "stand" && 魅惑 == false)
        {
            // A[3] and A[5] are unboxed by cast; only CHANGE 0 is handled.
            int CHANGE = (int)A[3];
            GameObject Attacker = (GameObject)A[5];

            //攻击判断
            if (CHANGE == 0)//咬人
            {
                Data_单位主属性 data = Attacker.GetComponent<Data_单位主属性>();
                if (data != null && data.特性_免疫食物中毒 == false)
                {
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                    输出.输出_音效(音效_魅惑[UnityEngine.Random.Range(0, 音效_魅惑.Count)]);
                    输出.输出_状态(data.gameObject, "魅惑", 1f);

                    魅惑 = true;

                    // The biter takes this unit's 阵营 and 前进方向 just before this object is
                    // destroyed.
                    data.判断_阵营 = Data_主属性.判断_阵营;
                    data.判断_前进方向 = Data_主属性.判断_前进方向;

                    Destroy(gameObject);
                }

            }

        }
    }


    void 响应_事件响应(string type, EventObject obj)
    {


        switch (obj.name)
        {
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";

                break;

            case "XL_END":
                Data_主属性.状态机_状态 = "stand";
                break;

            case "DEATH":
                // The DEATH frame event destroys the object directly, apart from the health check.
                Destroy(gameObject);
                break;

        }



    }
}
