/*
 * Drives one unit that fires a projectile on each attack frame event, choosing the projectile and
 * its damage from the unit's stored cosmic energy. Update runs four steps in a fixed order each
 * frame: the energy gauge and death check, the state machine, facing and animation, then sprite
 * sorting. Attack, end-of-attack and death arrive as DragonBones frame events handled by 响应_事件响应,
 * which spawns the bullet and empties the energy. Nothing in this file puts the unit into an
 * attack state; the state machine here only returns it to standing when it cannot attack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;
public class AI_宇宙榛子炮ai : MonoBehaviour
{
    [Header("主属性")]
    public 	Data_单位主属性                     Data_主属性;
    public  GameObject                        物体_子弹;
    public  GameObject                        物体_子弹2;
    [Header("音效")]
	public  List<AudioClip>                   音效_攻击         =new List<AudioClip>();
	public  List<AudioClip>                   音效_攻击2         =new List<AudioClip>();
    [Header("状态机")]
    public  string                            状态机_当前动画;
/*——运行——————————————————————————————————————————————————————————————————————————————————————*/
    private void Start()
    {
        // 赋值-----
        Data_主属性.状态机_状态=_UN.状态_站立;
        // Armature frame events are routed to 响应_事件响应, so shots, the return to standing and death
        // all come from the animation rather than from Update.
        Data_主属性.Data_Arm.AddEventListener(_UN.事件_帧事件,响应_事件响应);
        // 启动-----
        Update();
    }
    private void Update()
	{   
        // 运行-----
		行动_生命值检测();
        // The state machine runs before the animation step, so a state it changes is faded in on
        // the same frame.
        行动_状态机();
        行动_动画更新();
        行动_层更新();
	}
/*——方法——————————————————————————————————————————————————————————————————————————————————————*/
    //行动-生命值检测
    private	void 行动_生命值检测()
    {		
        //获取能量值
        if(Data_主属性.宇宙能量_当前值==0)
        {
            // The display index follows the energy one to one from 0 to 4, and any energy of 5 or
            // more shows frame 5. A negative value matches no branch and leaves the last frame
            // shown.
            Data_主属性.Data_Arm.armature.GetSlot("能量槽1").displayIndex=0;
        }
        if(Data_主属性.宇宙能量_当前值==1)
        {
            Data_主属性.Data_Arm.armature.GetSlot("能量槽1").displayIndex=1;
        }
        if(Data_主属性.宇宙能量_当前值==2)
        {
            Data_主属性.Data_Arm.armature.GetSlot("能量槽1").displayIndex=2;
        }
        if(Data_主属性.宇宙能量_当前值==3)
        {
            Data_主属性.Data_Arm.armature.GetSlot("能量槽1").displayIndex=3;
        }
        if(Data_主属性.宇宙能量_当前值==4)
        {
            Data_主属性.Data_Arm.armature.GetSlot("能量槽1").displayIndex=4;
        }
        if(Data_主属性.宇宙能量_当前值>=5)
        {
            Data_主属性.Data_Arm.armature.GetSlot("能量槽1").displayIndex=5;
        }
        //死亡
        if(Data_主属性.生命值_当前值<=0)
        {
            // Unity removes the object at the end of the frame, so the remaining steps of this
            // Update still run once.
            Destroy(this.gameObject);
        }
    }
    //layer层级_更新
    private	void 行动_层更新()
    {
		// Units lower on screen draw in front: y = 2.5 gives order -250 and y = 1.0 gives -100.
		// The int cast truncates toward zero, so units less than 0.01 apart in y can share an
		// order.
		Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder=(int)(transform.position.y * -100);
    }
    //行动_动画更新
    private void 行动_动画更新()
    {
        // A negative 判断_当前方向 mirrors the unit on x, and the size modifier scales all three axes
        // equally.
        Data_主属性.transform.localScale=new Vector3(Data_主属性.判断_当前方向*Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition=new Vector2(0f,Data_主属性.判断_高度);
        // The animation fades in only when the state changes. Its name is the state plus "0", so a
        // state of "attack" plays "attack0".
        if(Data_主属性.状态机_状态!=状态机_当前动画)
        {
            状态机_当前动画=Data_主属性.状态机_状态;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画+0.ToString(),-1,-1);
        }
        if(Data_主属性.状态机_状态=="stand")
        {
            // Time scale is recomputed every frame with a fresh random factor between 0.8 and 1.2.
            // Standing uses move speed and attacking uses attack speed.
            Data_主属性.Data_Arm.animation.timeScale=Data_主属性.属性修正_全局速度*Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,1.2f);
        }
        if(Data_主属性.状态机_状态=="attack")
        {
            Data_主属性.Data_Arm.animation.timeScale=Data_主属性.属性修正_全局速度*Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,1.2f);
        }
    }
    //行动-状态机
    private	void 行动_状态机()
    {
        // The state is read once here, so the switch below acts on its value from the start of
        // this step.
        string now_state=Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向=Data_主属性.判断_前进方向;
        if (Data_主属性.攻击_间隔<Data_主属性.攻击_间隔上限)
        {
            // Cooldown grows by scaled frame time until it reaches 攻击_间隔上限. The last step can
            // overshoot the cap: with a cap of 1, 0.95 + 0.1 gives 1.05.
            Data_主属性.攻击_间隔+=Time.deltaTime*Data_主属性.属性修正_全局速度*Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        switch(now_state)
        {
            case _UN.状态_站立:
            {
                break;	
            }
            case _UN.状态_攻击:
            {	
                if (Data_主属性.特征_无法攻击)
                {
                    // Clearing the current animation makes 行动_动画更新 see a mismatch and fade in
                    // standing on this frame.
                    状态机_当前动画=_UN.标记_无;
                    Data_主属性.状态机_状态=_UN.状态_站立;
                }		
                break;	
            }
            case _UN.状态_攻击_施法:
            {	
                if (Data_主属性.特征_无法攻击)
                {  
                    状态机_当前动画=_UN.标记_无;
                    Data_主属性.状态机_状态=_UN.状态_站立;
                }	
                break;	
            }
            case _UN.状态_死亡:
            {
                break;	
            }                
        }
    }
/*——Dragonbone事件——————————————————————————————————————————————————————————————————————————————————*/
    //Dragonbone响应_事件响应
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch(obj.name)
        {
            case _UN.事件_攻击:
            {
                // Below 4 energy the first bullet fires at speed 14, and at 4 or more the second
                // fires at speed 18. Damage is base × damage modifier × energy, e.g. 10 × 1.5 × 3
                // = 45 for the first bullet and 10 × 1.5 × 5 = 75 for the second.
                if (Data_主属性.宇宙能量_当前值<4)
                {    
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    // The bullet spawns one unit ahead in the facing direction and takes its camp
                    // and row from this unit.
                    Data_子弹主属性 Data_子弹=Instantiate(物体_子弹,transform.position+new Vector3(Data_主属性.判断_当前方向*1.0f,0,0),Quaternion.identity).GetComponent<Data_子弹主属性>();
                    Data_子弹.判断_阵营=Data_主属性.判断_阵营;
                    Data_子弹.攻击_伤害值=Data_主属性.攻击_伤害值*Data_主属性.属性修正_伤害值*Data_主属性.宇宙能量_当前值;
                    Data_子弹.判断_行=Data_主属性.判断_行;
                    Data_子弹.生命值_上限值=1;
                    Data_子弹.生命值_当前值=1;
                    Data_子弹.移动_方向=new Vector2(Data_主属性.判断_当前方向,0);
                    Data_子弹.移动_移动速度=14.0f;
                    // Height adds 1.4 to the value already on the bullet prefab.
                    Data_子弹.判断_高度=1.4f+Data_子弹.判断_高度;
                    Data_子弹.碰撞_碰撞箱上位置=Data_子弹.transform.position.x;
                    Data_子弹.transform.localScale=new Vector3(Data_主属性.判断_当前方向*Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸);

                    // Every shot empties the energy, so the gauge drops back to frame 0.
                    Data_主属性.宇宙能量_当前值=0;
                }
                else
                {
                    输出.输出_音效(音效_攻击2[Random.Range(0, 音效_攻击2.Count)]);
                    Data_子弹主属性 Data_子弹=Instantiate(物体_子弹2,transform.position+new Vector3(Data_主属性.判断_当前方向*1.0f,0,0),Quaternion.identity).GetComponent<Data_子弹主属性>();
                    Data_子弹.判断_阵营=Data_主属性.判断_阵营;
                    Data_子弹.攻击_伤害值=Data_主属性.攻击_伤害值*Data_主属性.属性修正_伤害值*Data_主属性.宇宙能量_当前值;
                    Data_子弹.判断_行=Data_主属性.判断_行;
                    Data_子弹.生命值_上限值=1;
                    Data_子弹.生命值_当前值=1;
                    Data_子弹.移动_方向=new Vector2(Data_主属性.判断_当前方向,0);
                    Data_子弹.移动_移动速度=18.0f;
                    Data_子弹.判断_高度=1.4f+Data_子弹.判断_高度;
                    Data_子弹.碰撞_碰撞箱上位置=Data_子弹.transform.position.x;
                    Data_子弹.transform.localScale=new Vector3(Data_主属性.判断_当前方向*Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸);

                    Data_主属性.宇宙能量_当前值=0;
                }
                break;
            }
            case _UN.事件_攻击结束:
			{   
                Data_主属性.状态机_状态=_UN.状态_站立;
                break;
			}
            case _UN.事件_死亡:
            {
                // The object can be destroyed either by this animation event or by the health
                // check in Update.
                Destroy(this.gameObject);
                break;
            }
        }
    }
}
