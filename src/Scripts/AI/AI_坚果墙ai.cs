/*
 * Keeps a wall unit's look in step with its health. Each frame it swaps body, mouth and eye slot
 * displays across three health bands, destroys the object at zero health, mirrors and scales it,
 * and sorts it by y. A cutting hit (攻击类型 切割) reaching 事件响应_伤害 sets 受伤 to 0.5, and while that timer
 * runs the animation's time scale is held at 0.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.Rendering;
public class AI_坚果墙ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    

    public string 状态机_当前动画;

    /// <summary>
    /// Seconds of hit freeze left, counted down by game speed in 行动_生命值检测.
    /// </summary>
    public float 受伤 = 0;

    // Start is called before the first frame update
    void Start()
    {
        Data_主属性.状态机_状态 = "stand";



        Update();
    }

    // Update is called once per frame
    void Update()
    {

        
        行动_生命值检测();
        行动_动画更新();
        行动_层更新();

    }

    private void 行动_生命值检测()//死亡判断按写在前面
    {
        if (受伤 > 0)
        {
            受伤 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }



        //贴图控制，需要自定义，根据生命值更改贴图
        if(Data_主属性.生命值_临界状态 != 0)
        {
            // Bands split the span from 生命值_临界值 to 生命值_上限值 at 66% and 33%. With 4000 and 0, health
            // above 2640 is band 0, 1320 to 2640 is band 1, and 1320 or less is band 2. 生命值_临界状态
            // remembers the band so slots change only on a band change.
            if (Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("身体1").displayIndex = 0;



                Data_主属性.生命值_临界状态 = 0;
            }
        }
        if (Data_主属性.生命值_临界状态 != 1)
        {
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("身体1").displayIndex = 1;


                Data_主属性.生命值_临界状态 = 1;
            }
        }
        if (Data_主属性.生命值_临界状态 != 2)
        {
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("身体1").displayIndex = 2;
                Data_主属性.Data_Arm.armature.GetSlot("嘴").displayIndex = 1;

                Slot 眼珠 = Data_主属性.Data_Arm.armature.GetSlot("左眼");
                眼珠.displayIndex = 2;
                眼珠.displayController = "null";


                Slot 眼睛0 = Data_主属性.Data_Arm.armature.GetSlot("左眼珠");
                眼睛0.displayIndex = 0;
                眼睛0.displayController = "null";




                Data_主属性.生命值_临界状态 = 2;
            }
        }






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

        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        //------------------------------
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;

            int A = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + A.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);

        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        // Runs after the speed line, so a pending freeze overrides it.
        if (受伤 > 0)
        {
            Data_主属性.Data_Arm.animation.timeScale = 0;
        }
    }
    private void 事件响应_伤害(params object[] A)
    {
        // A[3] is read as an attack type; only 切割 starts the freeze.
        if((int)A[3] == (int)伤害_攻击类型.切割)
        {
            受伤 = 0.5f;
        }
    }
}
