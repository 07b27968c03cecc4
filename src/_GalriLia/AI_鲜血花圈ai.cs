/*
 * Applies the 鲜血花圈 status to nearby allies in its own row. The unit never leaves its starting
 * state on its own: Update only keeps facing, animation, time scale and sorting order in step with
 * the shared Data_主属性, and destroys the object at zero health. Whenever the armature fires an
 * ATTACK frame event, every same-camp unit in the row within horizontal range gets the status for
 * 2.5.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_鲜血花圈ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public string 状态机_当前动画;

    void Start()
    {
        Mannger_游戏管理器 MM = Mannger_游戏管理器.GetMannger;
        InvokeRepeating("行动_目标集判断", MM.检测_时间点, MM.检测_时间间隔);

        // Moves the manager's shared scan offset one frame on, wrapping to 0 past 检测_时间上限, so the
        // next unit to start gets a different offset.
        MM.检测_时间点 += Time.deltaTime;
        if (MM.检测_时间点 > MM.检测_时间上限)
        {
            MM.检测_时间点 = 0;
        }

        Data_主属性.状态机_状态 = "stand";

        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        // An immediate update sets the stand animation, scale and sort order in the first frame.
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
        // The +10 draws this unit above others at the same y, e.g. y = 1 gives -90 against their
        // -100.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 10;
    }
    void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int Index = 0;
            // Plays the state name plus "0", e.g. "stand0", replacing whatever ran on the same
            // layer and group.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + Index, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale =
                Data_主属性.属性修正_全局速度 *
                Data_主属性.属性修正_移动速度 *
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale =
                Data_主属性.属性修正_全局速度 *
                Data_主属性.属性修正_攻击速度 *
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }
    void 行动_状态机()
    {
        string Data_当前动画 = Data_主属性.状态机_状态;
        // Only the facing is refreshed here; no case changes 状态机_状态, so the unit keeps the state
        // Start set unless other code changes it.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        switch (Data_当前动画)
        {
            case "stand":

                break;
            case "death":
                break;
        }
    }
    bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        // Only the horizontal gap counts: with 攻击_范围 2 and 属性修正_尺寸 1.25, an ally 2.5 away in x
        // qualifies at any y, provided it is in the same row.
        float 距离 = Mathf.Abs(transform.position.x - data.transform.position.x);
        // Excludes dead units and this unit itself.
        if (data.生命值_当前值 <= 0 || data == Data_主属性)
        {
            return false;
        }

        // Unlike the attackers' checks, this one keeps only units of the same camp.
        if (Data_主属性.判断_阵营 != data.判断_阵营)
        {
            return false;
        }
        // Only units with 种植判断_普通 set count, and any tagged 宅宅萝卜 are left out.
        if (data.种植判断_普通 != true || data.标签 == "宅宅萝卜")
        {
            return false;
        }
        if (data.特性_无法被单位检测)
        {
            return false;
        }

        if (data.特性_非实体单位)
        {
            return false;
        }

        if (距离 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 && data.判断_行 == Data_主属性.判断_行)
        {
            return true;
        }

        return false;
    }
    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                List<Data_单位主属性> ListData = new List<Data_单位主属性>();

                // List.AddRange throws on null, so a row with no list is skipped; the loop walks
                // the local copy.
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    ListData.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }

                for (int i = 0; i < ListData.Count; i++)
                {
                    if (ListData[i] != null && 判断_目标判断_范围(ListData[i]))
                    {
                        // Every qualifying ally gets the status, with no limit on how many.
                        输出.输出_状态(ListData[i].gameObject, "鲜血花圈", 2.5F);
                    }
                }
                break;
            case "ATTACK_END":
                break;
        }
    }
}
