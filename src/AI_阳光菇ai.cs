/*
 * Runs a sun-producing plant. Each frame, Update checks health, advances a string state machine
 * stored on the shared Data_单位主属性, fades in the DragonBones animation that matches the state and
 * sets the draw order. The animation's frame events carry out the effects: "ATTACK" spawns sun,
 * "CZ" starts a growth stage, and the "_END" events return the plant to "stand". Sun is released
 * whenever the attack interval fills. The plant grows at most twice, and each stage raises the sun
 * value from 15 to 25 to 50.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
public class AI_阳光菇ai : MonoBehaviour
{
    //-------------------------------------------------------主属性
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_长大 = new List<AudioClip>();
    public GameObject 物体_子弹;
    //-------------------------------------------------------特征属性
    public string 状态机_当前动画;
    /// <summary>
    /// Counts the growth stages already taken, from 0 to 2; it picks the sun value in the ATTACK
    /// event and stops further growth at 2.
    /// </summary>
    public int 成长层数;
    public float 成长体型;
    public bool 开始成长;
    public float 成长时间;
    private void Start()
    {
        
        // In daytime without the coffee-bean flag the plant starts in "sj", where neither the
        // attack interval nor the growth timer advances (see the rule check in 行动_状态机).
        if(Mannger_游戏管理器.GetMannger.游戏属性_白天&&!Data_主属性.特性_使用咖啡豆)//植物种类：阳光植物
        {
            Data_主属性.状态机_状态 = "sj";//睡够动画
        }
        else
        {
            Data_主属性.状态机_状态 = "stand";//站立
        }
        成长体型 = Data_主属性.属性修正_尺寸 * 1.3f;
        // Growth timer in scaled seconds; with every speed modifier at 1 it reaches zero after 180
        // seconds.
        成长时间 = 180;
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        // Runs one frame of logic at once, so the first animation is faded in before the first
        // regular Update.
        Update();
    }
    private void Update()
    {
        行动_生命值检测();//单位 、植物与僵尸 。非草坪植物和僵尸生命值的变化情况是不同的。
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    //=================================================经济系统
    private void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0) // 角色死亡方式:1、特殊伤害2、常规伤害
        {
            // Destroy takes effect at the end of the frame, so the rest of this Update still runs.
            Destroy(gameObject);
        }
    }
    private void 行动_层更新()
    {
        // Units lower on screen get a higher order and draw on top, e.g. y = 1.5 gives -150 and y
        // = -2 gives 200.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);

    }
    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向
        * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)//通过状态机调整角色行动
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int i = 0;
            // The animation name is the state plus "0", e.g. "cz0"; the fade runs only when the
            // state has changed, so an animation is not restarted every frame.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + i, -1.0f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);//执行“换动画”
        }
        //--------------动画速度
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "sj" || Data_主属性.状态机_状态 == "xl" || Data_主属性.状态机_状态 == "cz")
        {
            // The random 0.8 to 1.2 factor is drawn again each frame, so neighbouring plants do
            // not stay in lockstep.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度
                * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度
                * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }
    private void 行动_状态机()
    {
        string 临时_状态机_状态 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        // The attack check runs before the switch, so once the interval is full the plant enters
        // "attack", and growth waits until it is back in "stand".
        if (!Data_主属性.特征_无法攻击 && 临时_状态机_状态 == "stand")
        {
            状态改变_攻击();
        }
        if (!Mannger_游戏管理器.GetMannger.游戏规则_植物不生产阳光 && Data_主属性.状态机_状态 != "sj") // 植物种类：阳光植物
        {
            if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
            {
                Data_主属性.攻击_间隔 += UnityEngine.Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            }
            if (成长时间 > 0)
            {
                成长时间 -= UnityEngine.Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            }
        }
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                // The check is 成长层数 < 2, so after the second stage the plant stays in "stand" and
                // only produces sun.
                if(成长层数<2&&成长时间<=0)
                {
                    Data_主属性.状态机_状态 = "cz";
                    return;
                }    
                break;
            case "attack":
                if(Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "cz":
                if(开始成长)
                {
                    if(Data_主属性.属性修正_尺寸<成长体型)
                    {
                        // Scale grows by 2 per second of game speed and is then clamped, e.g. from
                        // 1.0 to 1.3 in 0.15 s at speed 1.
                        Data_主属性.属性修正_尺寸 += 2*Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
                        if (Data_主属性.属性修正_尺寸 > 成长体型)
                        {
                            Data_主属性.属性修正_尺寸 = 成长体型;
                        }
                    }
                }        
                break;
            case "death":
                break;
        }
    }
    private void 状态改变_攻击()
    {
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && !Mannger_UI管理器.GetMannger.沙盒模式)
        {
            Data_主属性.状态机_状态 = "attack";
        }
    }
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // The interval is emptied at the frame event, so the next sun is timed from the
                // moment this one appears.
                Data_主属性.攻击_间隔 = 0;
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                // The spawn point rises with scale, so sun leaves from the cap of a grown plant.
                GameObject 临时_物体_子弹 = Instantiate(物体_子弹, transform.position + new Vector3(0, 0.4f*Data_主属性.属性修正_尺寸, 0), Quaternion.identity);//产生子弹
                Data_阳光 临时_物体_子弹_data = 临时_物体_子弹.GetComponent<Data_阳光>();
                if (成长层数==0) { 临时_物体_子弹_data.阳光值 = 15; }
                if (成长层数==1) { 临时_物体_子弹_data.阳光值 = 25;}
                if (成长层数==2) { 临时_物体_子弹_data.阳光值 = 50; }
                临时_物体_子弹_data.Y落点 = transform.position.y;
                临时_物体_子弹_data.尺寸 = Data_主属性.属性修正_尺寸;
                临时_物体_子弹.transform.localScale = new Vector3(Data_主属性.属性修正_尺寸*0.75f, 
                    Data_主属性.属性修正_尺寸 * 0.75f, Data_主属性.属性修正_尺寸 * 0.75f);
                break;
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "XL_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "CZ_END":
                Data_主属性.状态机_状态 = "stand";
                // A finished growth stage leaves the plant in "stand" with its collision type set
                // to ground.
                Data_主属性.判断_碰撞类型 = 单位_碰撞类型.地面;
                break;
            case "CZ":
                输出.输出_音效(音效_长大[Random.Range(0, 音效_长大.Count)]);
                // Each CZ event moves up one stage, restarts the 180 timer and aims for 1.3 times
                // the current scale, so once both resizes finish the plant is about 1.69 times its
                // starting size.
                成长层数++;
                成长时间 = 180;
                成长体型 = Data_主属性.属性修正_尺寸 * 1.3f;
                开始成长 = true;
                break;
            case "DEATH":
                Destroy(gameObject);//销毁自身
                break;
        }
    }

}
