/*
 * Runs a support unit whose attacks add one cosmic energy to an ally in the same row instead of
 * dealing damage. A repeating search, scheduled in Start, picks the first ally that passes
 * 判断_目标判断. Each frame the state machine drops a target that no longer passes. When standing, it
 * starts an attack if the cooldown is full or the unit holds energy of its own. 能量状态 records which
 * of the two paid for the attack, and the attack frame event either spends one energy or resets
 * the cooldown, then charges the target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;
public class AI_宇宙花ai : MonoBehaviour
{
    [Header("主属性")]
    public 	Data_单位主属性                     Data_主属性;
    public  GameObject                        物体_子弹;
    public 	GameObject                          物体_特效;
    public  bool                                能量状态;
    [Header("音效")]
	public  List<AudioClip>                   音效_攻击         =new List<AudioClip>();
	public  List<AudioClip>                   音效_生产         =new List<AudioClip>();
    [Header("状态机")]
    public  string                              状态机_当前动画;
/*——运行——————————————————————————————————————————————————————————————————————————————————————*/
    private void Start()
    {
        // 赋值-----
        Mannger_游戏管理器 管理器=Mannger_游戏管理器.GetMannger; 
        	// Each unit starts its repeating search at the manager's shared offset, then moves
        	// that offset forward by one frame time and wraps it to 0 past 检测_时间上限. Units spawned
        	// in sequence therefore search on staggered ticks: with an offset of 0.05 and
        	// deltaTime 0.02, this unit first searches at 0.05 s and the next unit at 0.07 s.
        	InvokeRepeating("行动_目标集判断",管理器.检测_时间点,管理器.检测_时间间隔);
        管理器.检测_时间点+=Time.deltaTime;
        	if(管理器.检测_时间点>管理器.检测_时间上限)
        	{				
        		管理器.检测_时间点=0;
        	}
        Data_主属性.状态机_状态=_UN.状态_站立;
        // Attack, attack-end, spell-end and death events all arrive through this listener.
        Data_主属性.Data_Arm.AddEventListener(_UN.事件_帧事件,响应_事件响应);
        // 启动-----
        Update();
    }
    private void Update()
	{   
        // 运行-----
		行动_生命值检测();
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
            // Index -1 hides the glow slot when energy is zero, and any energy of 1 or more shows
            // frame 0.
            Data_主属性.Data_Arm.armature.GetSlot("外光芒1").displayIndex=-1;
        }
        if(Data_主属性.宇宙能量_当前值>=1)
        {
            Data_主属性.Data_Arm.armature.GetSlot("外光芒1").displayIndex=0;
        }
        //死亡
        if(Data_主属性.生命值_当前值<=0)
        {
            Destroy(this.gameObject);
        }
    }
    //行动-层更新              
    private	void 行动_层更新()
    {
		// Higher y gives a lower order, so units lower on screen draw in front; e.g. y = 1.5 gives
		// -150.
		Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder=(int)(transform.position.y * -100);
    }
    //行动-动画更新                        
    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale=new Vector3(Data_主属性.判断_当前方向*Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition=new Vector2(0f,Data_主属性.判断_高度);
        if(Data_主属性.状态机_状态!=状态机_当前动画)
        {
            状态机_当前动画=Data_主属性.状态机_状态;
            // The animation name is the state plus "0", and it fades in only when the state
            // differs from the last one played.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画+0.ToString(),-1,-1);
        }
        if(Data_主属性.状态机_状态=="stand")
        {
            Data_主属性.Data_Arm.animation.timeScale=Data_主属性.属性修正_全局速度*Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,1.2f);
        }
        // Both attack states use attack speed for the time scale, with a fresh random factor from
        // 0.8 to 1.2 each frame.
        if(Data_主属性.状态机_状态=="attack"||Data_主属性.状态机_状态=="attack_spell")
        {
            Data_主属性.Data_Arm.animation.timeScale=Data_主属性.属性修正_全局速度*Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,1.2f);
        }
    }
    //行动-状态机                   
    private	void 行动_状态机()
    {
        // Checking again every frame drops a target that has filled up, died, fallen behind or
        // moved out of range between searches.
        if(Data_主属性.判断_当前目标!=null)
        {
            if(判断_目标判断(Data_主属性.判断_当前目标)==false)
            {
                Data_主属性.判断_当前目标=null;
            }
        }
        string now_state=Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向=Data_主属性.判断_前进方向;
        // An attack can only start from standing, so an attack already in progress is not
        // restarted.
        if(Data_主属性.特征_无法攻击==false)
        {
            switch(now_state)
            {                
                case _UN.状态_站立:
                {
                    状态改变_攻击();
                    break;
                }
            }
        }
        if (Data_主属性.攻击_间隔<Data_主属性.攻击_间隔上限)
        {
            // Cooldown keeps running during an attack. The event handler resets it to 0 only when
            // the cooldown, not energy, paid for the shot.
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
                    // Clearing the current animation forces 行动_动画更新 to fade in standing on this
                    // frame.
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
    //行动-目标集判断
    private	void 行动_目标集判断()
    {        
        // The search is skipped while the unit cannot pay for an attack. With the cooldown full or
        // energy above 0, the row list is scanned and the first valid unit wins, so list order
        // decides priority.
        if(Data_主属性.攻击_间隔>=Data_主属性.攻击_间隔上限||Data_主属性.宇宙能量_当前值>0)
		{
            // A row of 0 skips the search entirely.
            if(Data_主属性.判断_行!=0)
            {
                List<Data_单位主属性> 路径=Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                for (int 应对编号 = 0; 应对编号 <路径.Count; 应对编号++)
                {
                    if(路径[应对编号]!=null)
                    {
                        if(判断_目标判断(路径[应对编号]))
                        {
                            // A found target replaces the current one. If none passes, the old
                            // target stays until 行动_状态机 rejects it.
                            Data_主属性.判断_当前目标=路径[应对编号];
                            break;
                        }
                    }
                }
            }
		}
    }
    //状态改变-攻击                    
    private void 状态改变_攻击()
    {
        if(Data_主属性.判断_当前目标!=null)
        {
            if(Data_主属性.攻击_间隔>=Data_主属性.攻击_间隔上限)
            {
                if(Data_主属性.状态机_状态!=_UN.状态_攻击)
                {
                    // Cooldown takes priority: when both are available, 能量状态 is false and the
                    // energy is kept.
                    能量状态=false;
                    状态机_当前动画=_UN.标记_无;
                    Data_主属性.状态机_状态=_UN.状态_攻击;
                }
            }
            else
            if(Data_主属性.宇宙能量_当前值>0)
            {
                if(Data_主属性.状态机_状态!=_UN.状态_攻击)
                {
                    // An attack paid for by energy alone sets 能量状态, so the attack event spends one
                    // energy and leaves the cooldown running.
                    能量状态=true;
                    状态机_当前动画=_UN.标记_无;
                    Data_主属性.状态机_状态=_UN.状态_攻击;
                }
            }
        }
    }
    //判断-非敌
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if(data.生命值_当前值<=0)
        {
            return false;
        }
        if(Data_主属性==data)
        {
            return false;
        }
        // Targets must share this unit's camp, so units of other camps are rejected.
        if(Data_主属性.判断_阵营!=data.判断_阵营)
        {
            return false;
        }
        if(data.特性_无法被单位检测==true)
        {
            return false;
        }
        // Only units with an energy cap above 0 and room below it are accepted; e.g. a unit at 3
        // of 3 is skipped.
        if(data.宇宙能量_上限值<=0||data.宇宙能量_当前值>=data.宇宙能量_上限值)
        {
            return false;
        }
        // A unit facing right accepts targets at equal or greater x only. Facing left (direction 0
        // or less), it accepts equal or smaller x only.
        if(Data_主属性.判断_当前方向>0)
        {
            if(data.transform.position.x<transform.position.x)
            {
            return false;
            }
        }
        else
        {
            if(data.transform.position.x>transform.position.x)
            {
                return false;
            }
        }
        // Range grows with size: a range of 4 at size 1.5 reaches 6 units.
        if (Vector2.Distance(transform.position,data.transform.position)>Data_主属性.攻击_范围*Data_主属性.属性修正_尺寸)
        {
            return false;
        }
        if (data.判断_行!=Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }
/*——Dragonbone事件——————————————————————————————————————————————————————————————————————————————————*/
    //Dragonbone响应_事件响应
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch(obj.name)
        {
            case _UN.事件_攻击:
			{   
                // The target is checked for room again at the event, because it may have filled up
                // since the attack started. If it is full or gone, nothing is spent and the
                // cooldown is kept.
                if(Data_主属性.判断_当前目标!=null&&Data_主属性.判断_当前目标.宇宙能量_当前值<Data_主属性.判断_当前目标.宇宙能量_上限值)
				{
                    if(能量状态==true)
                    {
                        Data_主属性.宇宙能量_当前值-=1;
                        能量状态=false;
                    }
                    else
                    {
                        Data_主属性.攻击_间隔=0;
                    }
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    // The effect appears 1 unit above the target, plus the target's height.
                    Instantiate(物体_特效,Data_主属性.判断_当前目标.transform.position+new Vector3(0,1.0f+Data_主属性.判断_当前目标.判断_高度,0),Quaternion.identity);
                    Data_主属性.判断_当前目标.宇宙能量_当前值+=1;
                    if (Data_主属性.判断_当前目标.宇宙能量_当前值>Data_主属性.判断_当前目标.宇宙能量_上限值)
                    {
                        // This clamp keeps the target's energy at or below its cap.
                        Data_主属性.判断_当前目标.宇宙能量_当前值=Data_主属性.判断_当前目标.宇宙能量_上限值;
                    }
                }
                break;
			}
            case _UN.事件_攻击结束:
			{
				Data_主属性.状态机_状态=_UN.状态_站立;
                break;
			}            
            case _UN.事件_攻击_施法结束:
			{
				Data_主属性.状态机_状态=_UN.状态_站立;
                break;
			}
            case _UN.事件_死亡:
            {
                // The death event destroys the object whatever health remains.
                Destroy(this.gameObject);
                break;
            }
        }
    }
}
