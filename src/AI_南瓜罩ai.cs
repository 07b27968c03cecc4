/*
 * Builds a pumpkin shell from two DragonBones armatures, its own and one spawned from 物体_内部, and
 * hides complementary slots so the two draw as one unit. Each frame it checks health, then
 * animates, then sorts, and it applies position, scale, animation and time scale to both armatures
 * together. Damage events start a short timer that freezes both, and OnDestroy removes the spawned
 * copy.
 */
using System;
using UnityEngine;
using DragonBones;
using UnityEngine.Rendering;


public class AI_南瓜罩ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 物体_内部;
    public UnityArmatureComponent B_Arm;
    //
    public string 状态机_当前动画;
    public float 受伤;

    void Start()
    {
        // The copy is created with no parent, so this script has to move it each frame and destroy
        // it itself.
        GameObject obj = Instantiate(物体_内部, transform.position, Quaternion.identity);
        Data_主属性.Data_Arm.armature.GetSlot("内部").displayIndex = -1;
        B_Arm = obj.GetComponent<UnityArmatureComponent>();
        B_Arm.armature.GetSlot("身体").displayIndex = -1;
        Data_主属性.状态机_状态 = "stand";
        // Running one Update here applies position, scale, sorting and the first animation before
        // the first frame is drawn.
        Update();
    }
    void Update()
    {
        行动_生命值检测();
        行动_动画更新();
        行动_层更新();
    }
    //
    void 行动_生命值检测()
    {
        // The timer counts down in game-speed time, so at speed 2 a value of 0.5 lasts 0.25 real
        // seconds.
        if (受伤 > 0) { 受伤 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度; }
        // Health bands sit above 临界值: with 上限值 300 and 临界值 60 the cutoffs are 240*0.66+60 = 218.4
        // and 240*0.33+60 = 139.2, and the 临界状态 check makes each band switch the display only
        // once, when it is entered.
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体1").displayIndex = 0;
            Data_主属性.生命值_临界状态 = 0;
        }
        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Slot slot1 = Data_主属性.Data_Arm.armature.GetSlot("身体");
            slot1.displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;

            Slot slot2 = B_Arm.armature.GetSlot("内部");
            slot1.displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }
        if (Data_主属性.生命值_临界状态 != 2 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Slot slot1 = Data_主属性.Data_Arm.armature.GetSlot("身体");
            slot1.displayIndex = 2;
            Data_主属性.生命值_临界状态 = 2;

            Slot slot2 = B_Arm.armature.GetSlot("内部");
            slot1.displayIndex = 2;
            Data_主属性.生命值_临界状态 = 2;
        }
        if (Data_主属性.生命值_当前值 <= 0) { Destroy(gameObject); }
    }
    //
    void 行动_层更新()
    {
        // Lower units get higher orders: at y = 1.5 the shell gets -145 and the inner armature
        // gets -151, so the inner one draws just behind the shell.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 5;
        B_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100) - 1;
    }
    //
    void 行动_动画更新()
    {
        //处理特性

        Data_主属性.特性_跨越阻挡 = false;
        // The crossing flag is cleared above and set again only if some collider tagged 单位 at this
        // exact point has a 单位主属性 with it set.
        Collider2D[] colls = Physics2D.OverlapPointAll(transform.position);
        foreach (Collider2D ss in colls)
        {
            if (ss.tag == "单位")
            {
                Data_单位主属性 dd = ss.GetComponent<Data_单位主属性>();
                if (dd != null && dd.特性_跨越阻挡)
                {
                    Data_主属性.特性_跨越阻挡 = true;
                    break;
                }
            }
        }


        //处理状态机
        B_Arm.transform.position = transform.position + new Vector3(0, Data_主属性.判断_高度, 0);
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        B_Arm.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, (float)Data_主属性.判断_高度);

        // Animation names are the state plus index 0, for example "stand0", and an animation is
        // restarted only when the state changes.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 编号 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 编号.ToString());
            B_Arm.animation.FadeIn(状态机_当前动画 + 编号.ToString());
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
            B_Arm.animation.timeScale = Data_主属性.Data_Arm.animation.timeScale;
        }
        // This check runs last, so a pending freeze overrides the stand speed set above.
        if (受伤 > 0)
        {
            Data_主属性.Data_Arm.animation.timeScale = 0;
            B_Arm.animation.timeScale = 0;
        }
    }
    void 事件响应_伤害(object[] A)
    {
        // A value of 0 in the fourth argument starts the 0.5 freeze, and any other value leaves
        // the timer unchanged.
        if ((int)A[3] == 0)
        {
            受伤 = 0.5f;
        }
    }
    void OnDestroy()
    {
        Destroy(B_Arm.gameObject);
    }
}
