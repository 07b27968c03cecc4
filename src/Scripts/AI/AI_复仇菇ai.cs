/*
 * Runs a retaliating shooter that starts in "sj" in daytime unless 特性_使用咖啡豆 is set; otherwise it
 * starts in "stand". Attacks begin only through the public 复仇菇攻击. After that, frame events do the
 * rest: "ATTACK" fires one bullet, "ATTACK_END" and "XL_END" return to "stand", and "DEATH"
 * destroys it. Each frame it also faces 判断_前进方向, scales and sorts itself by y, and is destroyed at
 * zero health.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;


public class AI_复仇菇ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public GameObject 物体_子弹;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public string 状态机_当前动画;

    // Start is called before the first frame update
    void Start()
    {
        Mannger_游戏管理器 游戏管理器 = Mannger_游戏管理器.GetMannger;
        InvokeRepeating("行动_目标集判断", 游戏管理器.检测_时间点, 游戏管理器.检测_时间间隔);
        游戏管理器.检测_时间点 += Time.deltaTime;
        if (游戏管理器.检测_时间点 > 游戏管理器.检测_时间上限)
        {
            游戏管理器.检测_时间点 = 0f;
        }//“检测_时间点”“检测_时间上限”“检测_时间间隔”设立出来是为了让AI分批进行判断，这样帧数会更高
        // The daytime state needs both daytime and no coffee flag; either one missing starts it
        // awake.
        if (Mannger_游戏管理器.GetMannger.游戏属性_白天 == true&& Data_主属性.特性_使用咖啡豆 == false)
        {
            Data_主属性.状态机_状态 = "sj";
        }
        else
        {
            Data_主属性.状态机_状态 = "stand";
        }
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);



        Update();
    }

    // Update is called once per frame
    void Update()
    {

        
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    private void 行动_生命值检测()//死亡判断按写在前面
    {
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


        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        //------------------------------
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            // Clip names are the state plus "0"; the fade happens only when the state changes.
            状态机_当前动画 = Data_主属性.状态机_状态;

            int A = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + A.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);

        }
        // "sj", "xl" and "stand" use the movement-speed time scale, while "attack" uses attack
        // speed. Each gets a fresh random 0.8–1.2 factor every frame.
        if (Data_主属性.状态机_状态 == "stand"|| Data_主属性.状态机_状态 == "sj" || Data_主属性.状态机_状态 == "xl")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if(Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }

    private void 行动_状态机()
    {




        string 状态 = Data_主属性.状态机_状态;


        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        




        switch (Data_主属性.状态机_状态)    //状态机，通过判断状态执行动作
        {
            case "stand":

                break;



            case "death":

                break;
        }



    }
    public void 复仇菇攻击()
    {
        // Clearing the remembered clip makes 行动_动画更新 fade "attack0" in again even mid-attack, so a
        // repeated call restarts the attack.
        状态机_当前动画 = "";
        Data_主属性.状态机_状态 = "attack";

    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        string name = obj.name;
        if (!(name == "ATTACK"))
        {
            if (!(name == "ATTACK_END"))
            {
                if (name == "XL_END")
                {
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }
                else
                {
                    if (!(name == "DEATH"))
                    {
                        return;
                    }
                }
            }
            else
            {
                Data_主属性.状态机_状态 = "stand";
                return;
            }
        }
        else
        {
            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

            // The bullet spawns 0.25 units ahead in the facing direction with 1 health, speed 16
            // and height 1.2. Its damage is 攻击_伤害值 × 属性修正_伤害值, so e.g. 20 × 1.5 gives 30. Its
            // scale copies facing and size.
            Data_子弹主属性 子弹 = Instantiate(物体_子弹, transform.position+new Vector3(Data_主属性.判断_当前方向*0.25f,0,0), Quaternion.identity).GetComponent<Data_子弹主属性>();
            子弹.判断_阵营 = Data_主属性.判断_阵营;
            子弹.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
            子弹.生命值_上限值 = 1;
            子弹.生命值_当前值 = 1;
            子弹.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
            子弹.移动_移动速度 = 16;
            子弹.判断_高度 = 1.2f;
            子弹.碰撞_碰撞箱上位置 = 子弹.transform.position.x;
            子弹.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
            return;
        }

        Destroy(gameObject);
    }
}
