/*
 * Runs a unit that never attacks. Each frame it counts down the 受伤 freeze timer, swaps the "身体1"
 * slot image as health falls past two thresholds, destroys itself at zero health, and syncs scale,
 * animation and draw order. 事件响应_伤害 takes an object[]; when A[3] is 0 or 1, it freezes the
 * animation for half a second and may spawn a 物体_BUFF instance on the unit in A[5].
 */
using DragonBones;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_恶魔坚果墙ai : MonoBehaviour {
    public Data_单位主属性 Data_主属性;

    public GameObject 物体_BUFF;

    public string 状态机_当前动画;

    public float 受伤;

    // Use this for initialization
    void Start() {

        Data_主属性.状态机_状态 = "stand";

        Update();

    }

    // Update is called once per frame
    void Update() {
        行动_生命值检测();
        行动_动画更新();
        行动_层更新();

    }


    private void 行动_生命值检测() {

        if(受伤 > 0) {
            受伤 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        // Here the stage only moves 0 → 1 → 2. With 上限 4000 and 临界 0, the thresholds are 2640 and
        // 1320, and one large drop can pass both in the same frame because stage 1 is checked
        // after stage 0 is set.
        if (Data_主属性.生命值_临界状态 == 0) {
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值) {
                    Data_主属性.Data_Arm.armature.GetSlot("身体1").displayIndex = 1;
                    Data_主属性.生命值_临界状态 = 1;
            }
        }
        if (Data_主属性.生命值_临界状态 == 1) {
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值) {
                Data_主属性.Data_Arm.armature.GetSlot("身体1").displayIndex = 2;
                Data_主属性.生命值_临界状态 = 2;
            }
        }

        if (Data_主属性.生命值_当前值 <= 0) {
            Destroy(gameObject);
        }
    }

    private void 行动_层更新() {

        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100f);

    }

    private void 行动_动画更新() {

        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画) {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int p = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + p.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        if (Data_主属性.状态机_状态 == "stand" ) {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }



        // A positive 受伤 overrides the time scale set above and holds the clip still until the
        // timer runs out.
        if(受伤 > 0) {
            Data_主属性.Data_Arm.animation.timeScale = 0;
        }
    }

   


    private void 事件响应_伤害(object[] A) {

        // A[3] must hold a boxed int and A[5] a GameObject, or these casts throw.
        if((int)A[3] == 0 || (int)A[3] == 1) {


            Data_单位主属性 别人的数据 = ((GameObject)A[5]).GetComponent<Data_单位主属性>();

            受伤 = 0.5f;

            if (别人的数据 != null) {


                // A new 物体_BUFF is spawned only when the unit's 状态_恶魔坚果墙诅咒 is at or below 0 and it
                // is not 特性_非实体单位; the instance is given a height of 判断_身高 × 属性修正_尺寸. The status
                // call below still runs for every qualifying hit.
                if(别人的数据.状态_恶魔坚果墙诅咒 <= 0) {

                    if(别人的数据.特性_非实体单位 == false) {
                        TX_恶魔坚果墙诅咒Buff BUFF = GameObject.Instantiate(物体_BUFF).GetComponent<TX_恶魔坚果墙诅咒Buff>();
                        BUFF.Data_主属性 = 别人的数据;
                        BUFF.高度 = 别人的数据.判断_身高 * 别人的数据.属性修正_尺寸;
                    }

                   
                }


                输出.输出_状态(别人的数据.gameObject, "恶魔坚果墙诅咒", 10f);
            }
        }
    }



}
