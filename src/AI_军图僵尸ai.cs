/*
 * Drives one zombie unit as a Unity component, with all its stats held on the shared Data_主属性
 * object. Each frame, Update runs four steps in order. First, 防具 and 生命值 thresholds strip
 * DragonBones slots and spawn drops. Next, a string state machine picks stand, walk or attack,
 * using "_fn" variants once 防具 is gone, and moves or damages. Then the matching animation is faded
 * in and its speed set, and finally the draw order is updated. A repeating invoke separately picks
 * the nearest valid enemy in the same row. Animation frame events feed back into this by dealing
 * burst damage, playing sounds, setting 移动速率 and destroying the unit.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Expects Data_主属性 and its Data_Arm armature to be assigned before Start, since Start registers
/// the frame-event listener on it.
/// </summary>
public class AI_军图僵尸ai : MonoBehaviour
{
public Data_单位主属性 Data_主属性;

    public List<AudioClip> 音效_攻击 =new List<AudioClip>(); 
        public List<AudioClip> 音效_攻击障碍 =new List<AudioClip>(); 
            public List<AudioClip> 音效_吞噬 =new List<AudioClip>(); 
                public List<AudioClip> 音效_机枪 =new List<AudioClip>(); 
                    public List<AudioClip> 音效_断肢=new List<AudioClip>(); 
                        public List<AudioClip> 音效_愤怒=new List<AudioClip>(); 
                            public List<AudioClip> 音效_报纸=new List<AudioClip>(); 
                                public List<AudioClip> 音效_倒地=new List<AudioClip>(); 
    public GameObject 掉落物_胳膊;    
        public GameObject 掉落物_头部;    
            public GameObject 掉落物_眼镜;    
                public GameObject 掉落物_枪;    
    public GameObject 特效_报纸;    
    /// <summary>
    /// Name of the animation last faded in; compared against 状态机_状态 so a state change triggers only
    /// one fade.
    /// </summary>
    public string 状态机_当前动画 ;    
    /// <summary>
    /// Walk speed multiplier set by the WALK1/WALK2 frame events (1 or 0.2) and zeroed by the state
    /// machine outside walk states, so movement pulses with the walk cycle.
    /// </summary>
    public float 移动速率 ;
    
    void Start()
    {   
        Mannger_游戏管理器 GM =Mannger_游戏管理器.GetMannger;
        
        // The manager's shared 检测_时间点 is used as this unit's first-scan delay, then advanced by
        // one frame's deltaTime and wrapped to 0 past 检测_时间上限, so units spawned together start
        // their target scans at staggered times.
        InvokeRepeating("行动_目标集判断", GM.检测_时间点, GM.检测_时间间隔);
        GM.检测_时间点 = GM.检测_时间点+Time.deltaTime; 
                 if (GM.检测_时间点 > GM.检测_时间上限) 
                     { GM.检测_时间点 = 0; } 
                     
                     
                     
        Data_主属性.状态机_状态= "stand" ;


        // Routes every DragonBones frame event of the armature to 响应_事件响应, which handles attack
        // hits, sounds, state ends and destruction.
        Data_主属性.Data_Arm.AddEventListener(DragonBones.EventObject.FRAME_EVENT, 响应_事件响应);
        
        
        // Runs one full update pass immediately, so the "stand" state, animation and sorting order
        // are applied in the Start frame.
        Update();
    }
    void Update()
    {    
    
    行动_生命值检测();  
    行动_状态机 ();
    行动_动画更新();
    行动_层更新();
    }
    /// <summary>
    /// The checks are sequential ifs, not else-ifs, so one large hit can pass several thresholds in
    /// the same call. For example, 防具 dropping from full to 0 goes from 临界状态 0 through 3 at once.
    /// </summary>
    void 行动_生命值检测()
    {
    
	    // Example with 防具_上限值 100: at 66 or below the 报纸 slot shows display 1, at 33 or below
	    // display 2, and at 0 it is hidden and the state becomes "fn".
	    if(Data_主属性.防具_临界状态 == 0)
        {
            if(Data_主属性.防具_当前值 <= Data_主属性.防具_上限值*0.66f)
            {
            Data_主属性.Data_Arm.armature.GetSlot("报纸").displayIndex =1;
            Data_主属性.防具_临界状态=1;
            }
        }
        if(Data_主属性.防具_临界状态 == 1)
        {
            if(Data_主属性.防具_当前值 <= Data_主属性.防具_上限值*0.33f)
            {
            Data_主属性.Data_Arm.armature.GetSlot("报纸").displayIndex =2;
            Data_主属性.防具_临界状态=2;
            }
        }
        if(Data_主属性.防具_临界状态 == 2)
        {
            if(Data_主属性.防具_当前值 <= 0)
            {
                
            // A displayIndex of -1 shows nothing in the slot. Random.Range with ints excludes the
            // upper bound, so any clip in the list can be picked, but an empty list makes index 0
            // out of range.
            Data_主属性.Data_Arm.armature.GetSlot("报纸").displayIndex =-1;
            Data_主属性.防具_临界状态=3;
            Data_主属性.状态机_状态= "fn";
            
            输出.输出_音效(音效_报纸[Random.Range(0,音效_报纸.Count)]);
            if(!Data_主属性.无尽创建)
            {Instantiate(特效_报纸, transform.position, Quaternion.identity);}
            }
        }
        
        
        if(Data_主属性.生命值_临界状态 == 0)
        {
            // The first limb-loss threshold lies halfway between 生命值_临界值 and 生命值_上限值. For example,
            // with a 上限值 of 200 and a 临界值 of 50, it triggers at 125.
            if(Data_主属性.生命值_当前值 <= ((Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值)*0.5f+Data_主属性.生命值_临界值))
            {
            Data_主属性.Data_Arm.armature.GetSlot("右手").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("报纸手1").displayIndex = -1;
            
            
            // Hides the 枪 and 火光1 slots together with the arm, matching the 胳膊 and 枪 drops spawned
            // below.
            Slot s2= Data_主属性.Data_Arm.armature.GetSlot("枪");
            s2.displayController= "null";
            s2.displayIndex = -1;
            Slot s3= Data_主属性.Data_Arm.armature.GetSlot("火光1");
            s3.displayController= "null";
            s3.displayIndex = -1;
            
            
            Data_主属性.生命值_临界状态 = 1 ;
            
            
            输出.输出_音效(音效_断肢[Random.Range(0,音效_断肢.Count)]);
                        // Drops are spawned only when 无尽创建 is false. Each drop is mirrored by
                        // 判断_当前方向 and scaled by 属性修正_尺寸. Its image is raised to 判断_高度 plus a
                        // per-part offset times 尺寸, for example 0.6 × 1.5 = 0.9 for the arm at
                        // size 1.5. It is given this unit's current y as its landing height.
                        if(!Data_主属性.无尽创建)
            {Data_掉落物主属性 O1 =Instantiate(掉落物_胳膊, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
             O1.图像.localScale = new Vector3(Data_主属性.判断_当前方向*Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
             O1.图像.transform.localPosition=new Vector2(0, Data_主属性.判断_高度+0.6f*Data_主属性.属性修正_尺寸);
             O1.Y落点 = transform.position.y;
            O1.尺寸=Data_主属性.属性修正_尺寸;
              Data_掉落物主属性 O2 =Instantiate(掉落物_枪, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
             O2.图像.localScale = new Vector3(Data_主属性.判断_当前方向*Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
             O2.图像.transform.localPosition=new Vector2(0, Data_主属性.判断_高度+0.7f*Data_主属性.属性修正_尺寸);
             O2.Y落点 = transform.position.y;
            O2.尺寸=Data_主属性.属性修正_尺寸;
            }
            }
        }
        
        if(Data_主属性.生命值_临界状态 == 1)
        {
        // The multiplier of 0 puts this second threshold exactly at 生命值_临界值 (50 in the example
        // above).
        if(Data_主属性.生命值_当前值 <= ((Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值)*0f+Data_主属性.生命值_临界值))
            {
            
            Slot s= Data_主属性.Data_Arm.armature.GetSlot("头部");
            s.displayIndex = -1;
            s.displayController= "null";
            Slot s1= Data_主属性.Data_Arm.armature.GetSlot("嘴");
            s1.displayIndex = -1;
            s1.displayController= "null";
            Slot s4= Data_主属性.Data_Arm.armature.GetSlot("眼镜");
            s4.displayIndex = -1;
            s4.displayController= "null";
            
            Data_主属性.生命值_临界状态 = 2 ;
            输出.输出_音效(音效_断肢[Random.Range(0,音效_断肢.Count)]);
            
            // Zeroing 防具 here is picked up by the 防具 checks on the next call, since those run
            // before this block.
            Data_主属性.防具_当前值 =0;
            if(!Data_主属性.无尽创建)
            {Data_掉落物主属性 O3 =Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
             O3.图像.localScale = new Vector3(Data_主属性.判断_当前方向*Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
             O3.图像.transform.localPosition=new Vector2(0, Data_主属性.判断_高度+2f*Data_主属性.属性修正_尺寸);
             O3.Y落点 = transform.position.y;
            O3.尺寸=Data_主属性.属性修正_尺寸;
              Data_掉落物主属性 O4 =Instantiate(掉落物_眼镜, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
             O4.图像.localScale = new Vector3(Data_主属性.判断_当前方向*Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
             O4.图像.transform.localPosition=new Vector2(0, Data_主属性.判断_高度+2.4f*Data_主属性.属性修正_尺寸);
             O4.Y落点 = transform.position.y;
            O4.尺寸=Data_主属性.属性修正_尺寸;
            }
            }
        }
        
        // Once the head is gone, health drains 30 per second scaled by game speed. For example, 50
        // remaining lasts about 1.7 s at speed 1.
        if(Data_主属性.生命值_临界状态 == 2)//受伤
        {Data_主属性.生命值_当前值 = Data_主属性.生命值_当前值-30f*Time.deltaTime*Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;}
            // This check sits outside the block above, so it applies at any 临界状态 whenever health
            // reaches 0 and repeats every frame afterwards.
            if(Data_主属性.生命值_当前值 <= 0 )
            {
            Data_主属性.状态机_状态 = "death" ;
            Data_主属性.生命值_临界状态 = 3;
            }
    }
    void 行动_层更新()
    {
    // Lower units draw in front. For example, y = 1.25 gives order -125 and y = -0.5 gives 50.
    Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    
     }
    void 行动_动画更新()
    {
     Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
     
     // A negative 判断_当前方向 flips the whole unit horizontally while 属性修正_尺寸 scales it uniformly.
     Data_主属性.transform.localScale=new Vector3(Data_主属性.判断_当前方向*Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
     Data_主属性.Data_Arm.transform.localPosition = new Vector2(0,Data_主属性.判断_高度);
     
     
        // The fade-in runs only on a state change. The animation name is the state with "0"
        // appended, for example "walk0", and the -1 arguments leave fade time and play count to
        // the animation's defaults.
        if(   Data_主属性.状态机_状态 != 状态机_当前动画)
      {   状态机_当前动画 = Data_主属性.状态机_状态 ;
     Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画+0, -1,-1,0,null,AnimationFadeOutMode.SameLayerAndGroup); //淡入动画
     }
     
        //动画速度
        if(Data_主属性.状态机_状态 == "stand")
        {Data_主属性.Data_Arm.animation.timeScale=Data_主属性.属性修正_全局速度 *Data_主属性.属性修正_移动速度 *Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *Random.Range(0.8f, 1.2f);}
        if(Data_主属性.状态机_状态 == "stand_fn")
        {Data_主属性.Data_Arm.animation.timeScale=Data_主属性.属性修正_全局速度 *Data_主属性.属性修正_移动速度 *Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *Random.Range(0.8f, 1.2f);}
        
        
        // Walk-type speeds are divided by 尺寸 so larger units step more slowly. Every branch
        // re-rolls a random 0.8–1.2 factor each frame, and "death" ignores the movement and attack
        // modifiers.
        if(Data_主属性.状态机_状态 == "walk")
        {Data_主属性.Data_Arm.animation.timeScale=Data_主属性.属性修正_全局速度 *Data_主属性.属性修正_移动速度 *Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 /Data_主属性.属性修正_尺寸 *Random.Range(0.8f, 1.2f);}
        if(Data_主属性.状态机_状态 == "walk_fn")
        {Data_主属性.Data_Arm.animation.timeScale=Data_主属性.属性修正_全局速度 *Data_主属性.属性修正_移动速度 *Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 /Data_主属性.属性修正_尺寸 *Random.Range(0.8f, 1.2f);}
        
        if(Data_主属性.状态机_状态 == "fn")
        {Data_主属性.Data_Arm.animation.timeScale=Data_主属性.属性修正_全局速度 *Data_主属性.属性修正_移动速度 *Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 /Data_主属性.属性修正_尺寸 *Random.Range(0.8f, 1.2f);}
        
         if(Data_主属性.状态机_状态 == "attack")
         {Data_主属性.Data_Arm.animation.timeScale=Data_主属性.属性修正_全局速度 *Data_主属性.属性修正_攻击速度 *Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *Random.Range(0.8f, 1.2f);}
         if(Data_主属性.状态机_状态 == "attack_fn")
         {Data_主属性.Data_Arm.animation.timeScale=Data_主属性.属性修正_全局速度 *Data_主属性.属性修正_攻击速度 *Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *Random.Range(0.8f, 1.2f);}
        
         if(Data_主属性.状态机_状态 == "death")
         {Data_主属性.Data_Arm.animation.timeScale=Data_主属性.属性修正_全局速度 *Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *Random.Range(0.8f, 1.2f);}
         
    }  
    /// <summary>
    /// The current target is first revalidated with the check matching the present 防具 value, the
    /// ranged one once 防具 is 0 or below. A target that fails is dropped before any transition.
    /// </summary>
    void 行动_状态机() 
    {
    //状态清除
    if (Data_主属性.判断_当前目标 != null)
        {
            if(Data_主属性.防具_当前值 <= 0)
                {
                
        
            if( !判断_目标判断_远程 (Data_主属性.判断_当前目标) )  
                  {
                        Data_主属性.判断_当前目标 = null;
                   }
                }
            else
                {

                if(!判断_目标判断(Data_主属性.判断_当前目标))  
                  {
                        Data_主属性.判断_当前目标 = null;
                   }
                }
      
      
            }
    
    
    // Both transition switches test the value captured in S. For a standing unit, the movement
    // check therefore runs after the attack check and can overwrite the state it set.
    string S = Data_主属性.状态机_状态 ;
    if(!Data_主属性.特征_无法攻击)
    {
           switch (S)
          { 
          case "stand":
          case "walk":
          case "stand_fn":
          case "walk_fn":
            状态改变_攻击 ();         break;
      
            }
      }
    if(!Data_主属性.特征_无法移动)
    {
          switch (S)
          { 
          case "stand":
          case "stand_fn":
            状态改变_移动();           break; 
      
            }
     }  
     
     
          // Outside walk states the walk multiplier is cleared, so a unit leaving walk stops
          // immediately rather than waiting for the next WALK event.
          switch (S)
          { 
          case "walk":
          case "walk_fn":
            
          break;     
          default:
            移动速率 = 0;        break;    
            }  
    
        // Re-reads the state so a transition made above already acts in this same frame.
        string S1 = Data_主属性.状态机_状态 ;
          switch (S1)
          {
          case "stand":

          break;
          
          case "walk":
              if(Data_主属性.特征_无法移动)
                  {
                  Data_主属性.状态机_状态="stand";
                  return;   
                  }
              if(Data_主属性.特征_无法攻击)
                  {
                      if(Data_主属性.判断_当前目标!=null)
                          { Data_主属性.状态机_状态="stand";
                            return;    
                          }
                  }
      // Movement is purely along x in the facing direction. It is scaled by base speed, the
      // event-driven 移动速率, both speed modifiers, deltaTime and game speed.
      transform.Translate(new Vector2(Data_主属性.判断_当前方向,0)*Data_主属性.移动_移动速度*移动速率*Data_主属性.属性修正_移动速度 *Data_主属性.属性修正_全局速度 *Time.deltaTime*Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 );
          break;  
          
          case "walk_fn":
           if(Data_主属性.特征_无法移动)
                  {
                  Data_主属性.状态机_状态="stand_fn";
                  return;   
                  }
              if(Data_主属性.特征_无法攻击)
                  {
                      if(Data_主属性.判断_当前目标!=null)
                          { Data_主属性.状态机_状态="stand_fn";
                            return;    
                          }
                  }
           // Same movement as "walk" but six times faster.
           transform.Translate(new Vector2(Data_主属性.判断_当前方向,0)*Data_主属性.移动_移动速度*移动速率*6 *Data_主属性.属性修正_移动速度 *Data_主属性.属性修正_全局速度 *Time.deltaTime*Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 );
          break;
          
          case "attack":
              
              if(Data_主属性.特征_无法攻击)
                    {
                     Data_主属性.状态机_状态 = "stand";
                       return; 
                      }
                      if(Data_主属性.判断_当前目标!=null)
                          {
                          // Melee damage is applied continuously, as damage per second times
                          // deltaTime, and only while the unit still has its head (生命值_临界状态 below
                          // 2).
                          if(Data_主属性.生命值_临界状态 < 2  )
                           {输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject ,Data_主属性.攻击_伤害值*Time.deltaTime*Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 *Data_主属性.属性修正_全局速度 *Data_主属性.属性修正_攻击速度 *Data_主属性.属性修正_伤害值,伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战,false);
                      // This plays every frame that the target's health stays at or below 0 while
                      // still targeted.
                      if(Data_主属性.判断_当前目标.生命值_当前值 <= 0) 
                      {输出.输出_音效(音效_吞噬[Random.Range(0,音效_吞噬.Count)]);}
                          }
                      }
                      else
                      {Data_主属性.状态机_状态 = "stand";
                       return; }
                      
          
            
          break;  
          
          // No damage is dealt in this state; the hit comes from the ATTACK_Q frame event. With no
          // target the unit goes back to "walk_fn".
          case "attack_fn":
          
              if(Data_主属性.特征_无法攻击)
                    {
                     Data_主属性.状态机_状态 = "stand_fn";
                       return; 
                      }
                      if(Data_主属性.判断_当前目标!=null)
                          {
                              // A target that fails the ranged check is cleared while the state
                              // stays "attack_fn". The next frame then finds no target and
                              // switches to "walk_fn".
                              if( !判断_目标判断_远程 (Data_主属性.判断_当前目标) )  
                                  { Data_主属性.判断_当前目标 = null;
                                  return;}
                          }
                          else
                          {Data_主属性.状态机_状态 = "walk_fn";}
      
          break;  
          
          case "death": 
                
          break;  
          }   
         
    }
    
    /// <summary>
    /// Does nothing when 判断_行 is 0. Each accepted candidate replaces the target, and the checks
    /// reject any candidate not strictly nearer than the current target. The scan therefore ends on
    /// the nearest valid unit, with ties kept by the earlier one.
    /// </summary>
    void 行动_目标集判断()
    {if(Data_主属性.判断_行!=0 )
        {List<Data_单位主属性> MAX_C = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

            for (int i=0; i < MAX_C.Count; i =i + 1) 
                {if(MAX_C[i] != null)
                    {
                        if(Data_主属性.防具_当前值 <= 0)
                            {

                            if( 判断_目标判断_远程 (MAX_C[i] ) )
                              {
                                  Data_主属性.判断_当前目标 = MAX_C[i];
                              }
                             }
                        else
                            {
                            if( 判断_目标判断(MAX_C[i] ) )
                              {
                                  Data_主属性.判断_当前目标 = MAX_C[i];
                              }
                             }
                        
                        }
                 }
        }
    }
   /// <summary>
   /// With 防具 left, a validated target means attack at once. Without it, the target must be within
   /// twice 攻击_范围 after subtracting its 判断_厚度, unscaled by 尺寸. For example, with a range of 1, a
   /// target 3 away with thickness 0.5 gives 2.5 &gt; 2, so no attack.
   /// </summary>
   void 状态改变_攻击() 
     {
         if (Data_主属性.判断_当前目标 != null)
         {
             
             if(Data_主属性.防具_当前值 > 0)
             {
             Data_主属性.状态机_状态 = "attack";
             }
             else
             {
                 
                                 if ((Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position)-Data_主属性.判断_当前目标.判断_厚度) <= (Data_主属性.攻击_范围*2))
                                     {Data_主属性.状态机_状态 = "attack_fn";
                                     }
             }

         }
     }
     
     /// <summary>
     /// The unit walks when it has no target or the target is farther than twice 攻击_范围 (minus
     /// thickness). It chooses "walk" or "walk_fn" by whether 防具 remains.
     /// </summary>
     void 状态改变_移动()
     {
         if (Data_主属性.判断_当前目标 == null)
         {
          if(Data_主属性.防具_当前值 > 0)
             {Data_主属性.状态机_状态 = "walk" ;}
          else
             {Data_主属性.状态机_状态 = "walk_fn" ;}  
         }
         else
         {
                      if ((Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) -Data_主属性.判断_当前目标.判断_厚度) > (Data_主属性.攻击_范围*2) )
                           {  
                                                if(Data_主属性.防具_当前值 > 0)
                                 {Data_主属性.状态机_状态 = "walk" ;}
                              else
                                 {Data_主属性.状态机_状态 = "walk_fn" ;}
         
         
         }}}
    
    
     /// <summary>
     /// Every filter must pass: alive, other 阵营, detectable, one of three collision types, in
     /// front, within 攻击_范围 × 尺寸, same row, and nearer than the current target.
     /// </summary>
     bool 判断_目标判断(Data_单位主属性 data)
     {if(!(data.生命值_当前值 >0 )) { return false;}
      
      if(Data_主属性.判断_阵营 == data.判断_阵营 ) { return false;}
      
      if(data.特性_无法被单位检测) { return false;}
      
      if(!(data.判断_碰撞类型 ==单位_碰撞类型.地面|| data.判断_碰撞类型 ==单位_碰撞类型.低矮|| data.判断_碰撞类型 ==单位_碰撞类型.低空 )) { return false;}

      // The front test allows the target's thickness as slack. For example, facing right at x = 0,
      // a target with thickness 0.5 at x = -0.4 still counts.
      if(Data_主属性.判断_当前方向 > 0) //方向
      {
       if(!(data.transform.position.x >= transform.position.x - data.判断_厚度)) { return false;}
      }
      else
      {
       if(!(data.transform.position.x <= transform.position.x + data.判断_厚度)) { return false;}
      }

      if(!((Vector2.Distance(transform.position, data.transform.position ) - data.判断_厚度) <= Data_主属性.攻击_范围*Data_主属性.属性修正_尺寸)) { return false;}
      
      if(!(data.判断_行 == Data_主属性.判断_行)) { return false;}
      
      if(Data_主属性.判断_当前目标!=null)//寻找逻辑
      {
       if(data !=  Data_主属性. 判断_当前目标 ) 
       {
        // The current target itself skips this comparison, so revalidating it in 行动_状态机 depends
        // only on the earlier filters.
        if((Vector2.Distance(transform.position, data.transform.position ) - data.判断_厚度) >= (Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position)-Data_主属性.判断_当前目标.判断_厚度))
            { return false;}   
        }      
      }
       return true;
     }
     /// <summary>
     /// Identical to 判断_目标判断 except the reach is five times larger. For example, range 1 at 尺寸 1.2
     /// reaches 6 instead of 1.2.
     /// </summary>
     bool 判断_目标判断_远程(Data_单位主属性 data)
     {if(!(data.生命值_当前值 >0 )) { return false;}
      
      if(Data_主属性.判断_阵营 == data.判断_阵营 ) { return false;}
      
      if(data.特性_无法被单位检测) { return false;}
      
      if(!(data.判断_碰撞类型 ==单位_碰撞类型.地面|| data.判断_碰撞类型 ==单位_碰撞类型.低矮|| data.判断_碰撞类型 ==单位_碰撞类型.低空 )) { return false;}

      if(Data_主属性.判断_当前方向 > 0) //方向
      {
       if(!(data.transform.position.x >= transform.position.x - data.判断_厚度)) { return false;}
      }
      else
      {
       if(!(data.transform.position.x <= transform.position.x + data.判断_厚度)) { return false;}
      }

      // Distance is measured to the target's edge by subtracting its 判断_厚度.
      if(!((Vector2.Distance(transform.position, data.transform.position ) - data.判断_厚度) <= Data_主属性.攻击_范围*5*Data_主属性.属性修正_尺寸)) { return false;}
      
      if(!(data.判断_行 == Data_主属性.判断_行)) { return false;}
      
      if(Data_主属性.判断_当前目标!=null)//寻找逻辑
      {
       if(data !=  Data_主属性. 判断_当前目标 ) 
       {
        if((Vector2.Distance(transform.position, data.transform.position ) - data.判断_厚度) >= (Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position)-Data_主属性.判断_当前目标.判断_厚度))
            { return false;}   
        }      
      }
       return true;
     }
    void 事件响应_伤害(object[] A)
    {   
        // A[2] must hold a boxed int, because the cast unboxes it. A value of 5 wipes any
        // remaining 防具, which the next 行动_生命值检测 turns into the "fn" state.
        if((int)A[2] == (int)5 && Data_主属性.防具_当前值>0  )
        { 
         Data_主属性.防具_当前值= 0 ; 
        }
        
    }    
    /////////////////////////////////////////////////////////动画
   void 响应_事件响应(string type, EventObject obj) // 动画响应函数
    {
        
    switch (obj.name)
        { 
        // This event only plays a hit sound and applies a 0.1 "受伤" status; the damage in "attack"
        // comes from the per-frame code in 行动_状态机.
        case "ATTACK":
         if(Data_主属性.判断_当前目标!=null )
         { if(Data_主属性.生命值_临界状态 < 2  )
                        {
            if(Data_主属性.判断_当前目标.判断_障碍物)
                {输出.输出_音效(音效_攻击障碍[Random.Range(0,音效_攻击障碍.Count)]);}
                else
                {输出.输出_音效(音效_攻击[Random.Range(0,音效_攻击.Count)]);}
            输出.输出_状态(Data_主属性.判断_当前目标.gameObject,"受伤" ,0.1f);
             }
         
        }
         
         break;
         // A single hit of five times 攻击_伤害值, not scaled by deltaTime, applied only while the head
         // remains.
         case "ATTACK_Q":
         if(Data_主属性.判断_当前目标!=null )
         { if(Data_主属性.生命值_临界状态 < 2  )
                        { 
            输出.输出_状态(Data_主属性.判断_当前目标.gameObject,"受伤" ,0.1f);
            输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject ,Data_主属性.攻击_伤害值*5*Data_主属性.属性修正_伤害值   ,伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.直线弹药,false);
        }
         
        }
         break;
          case "ATTACK_SOUND":
         输出.输出_音效(音效_机枪[Random.Range(0,音效_机枪.Count)]);
         break;
         
         case "FN":
         输出.输出_音效(音效_愤怒[Random.Range(0,音效_愤怒.Count)]);
         break;
         // Ends the "fn" animation by switching to "stand_fn", after which the state machine can
         // move or attack again.
         case "FN_END":
         Data_主属性.状态机_状态 = "stand_fn";
         break;
         case "DEATH_SOUND":
         输出.输出_音效(音效_倒地[Random.Range(0,音效_倒地.Count)]);
         break;
         // Destroys the unit at the end of its death animation. The repeating scan and frame-event
         // listener stop with the object.
         case "DEATH":
         Destroy(gameObject);
         break;
         // The two walk events alternate 移动速率 between 1 and 0.2, giving a fast step and a slow
         // drag within each walk cycle.
         case "WALK1":
          移动速率 = 1;
         break;
         case "WALK2":
          移动速率 = 0.2f;
         break;
         }
    }    
}
