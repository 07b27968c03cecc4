/*
 * Drives one zombie unit whose armor sits in the 铁栅门 slot. Each frame Update runs health checks,
 * the string-based state machine, animation selection and draw order, in that order. A repeating
 * timer runs 行动_目标集判断, which writes Data_主属性.判断_当前目标; the state machine reads that field to choose
 * between attack and walk. Frame events from the armature, routed to 响应_事件响应, set the walk step
 * rate, play sounds and destroy the object. Armor and health each move through stage counters that
 * only step forward, so each piece breaks off at most once.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using UnityEngine.Rendering;

public class AI_铁栅门僵尸ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public UnityEngine.GameObject 掉落物_胳膊;
    public UnityEngine.GameObject 掉落物_头部;
    public List<AudioClip> 音效_铁门 = new List<AudioClip>();
    public UnityEngine.GameObject 掉落物_铁门;
    public string 状态机_当前动画;
    public float 移动速率;

    void Start()
    {        
        Mannger_游戏管理器 管理器 = Mannger_游戏管理器.GetMannger;
        // The first call is offset by the shared 检测_时间点, which then grows by one frame's delta and
        // wraps to 0 past 检测_时间上限, so units spawned in different frames start their target scans
        // at staggered times.
        InvokeRepeating ("行动_目标集判断",管理器.检测_时间点,管理器.检测_时间间隔);
        管理器.检测_时间点 += Time.deltaTime;
        if(管理器.检测_时间点 > 管理器.检测_时间上限){
        管理器.检测_时间点 = 0;
        }

        Data_主属性.状态机_状态 = "stand";

        // Frame events named ATTACK, DEATH, WALK1 and similar reach 响应_事件响应 through this listener.
        Data_主属性.Data_Arm.AddEventListener("frameEvent",this.响应_事件响应);

        // Runs one full update pass here, so on the start frame the steps run both here and from
        // Unity's own Update call.
        Update();
    }

    void Update()
    {

// Health runs first, so a death or armor break is visible to the state machine and the animation
// step in the same frame.
行动_生命值检测();

行动_状态机();

行动_动画更新();

行动_层更新();

}


//血量情况-行为
private void 行动_生命值检测()
{
        // Armor stage 0 to 1 at two thirds of maximum; with a maximum of 1100 the gate art changes
        // once armor drops to 726.
        if(Data_主属性.防具_临界状态 == 0 && Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.66f){
        DragonBones.Slot 槽 = Data_主属性.Data_Arm.armature.GetSlot("铁栅门");
        槽.displayIndex = 1;
        Data_主属性.防具_临界状态 = 1;
        }

        if(Data_主属性.防具_临界状态 == 1 && Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.33f){
        DragonBones.Slot 槽 = Data_主属性.Data_Arm.armature.GetSlot("铁栅门");
        槽.displayIndex = 2;
        Data_主属性.防具_临界状态 = 2;
        }

        // At zero armor the slot is hidden and the gate drops. The state is reset to "stand" only
        // inside the drop branch; that makes the animation step pick the non-_zl animation now
        // that armor is 0.
        if(Data_主属性.防具_临界状态 == 2 && Data_主属性.防具_当前值 <= 0f){
        DragonBones.Slot 槽 = Data_主属性.Data_Arm.armature.GetSlot("铁栅门");
        槽.displayIndex = -1;
        Data_主属性.防具_临界状态 = 3;
        输出.输出_音效 (音效_断肢[Random.Range(0,音效_断肢.Count)]);

        if (!Data_主属性.无尽创建){
        Data_掉落物主属性 铁门 = Instantiate(掉落物_铁门,this.transform.position,Quaternion.identity).GetComponent<Data_掉落物主属性>();
        铁门.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸);
        铁门.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * 0.9f,Data_主属性.判断_高度 + 1.1f * Data_主属性.属性修正_尺寸);
        铁门.Y落点 = this.transform.position.y;
        铁门.尺寸 = Data_主属性.属性修正_尺寸;
        Data_主属性.状态机_状态 = "stand";
        }
        }

        // The threshold is the midpoint between 临界值 and the maximum; with a maximum of 270 and 临界值
        // 90 the arm falls at 180.
        if(Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值){
        DragonBones.Slot 槽 = Data_主属性.Data_Arm.armature.GetSlot("右手");
        槽.displayIndex = 1;
        槽.displayController = "death0";
        Data_主属性.生命值_临界状态 = 1;
        输出.输出_音效 (音效_断肢[Random.Range(0,音效_断肢.Count)]);

        if (!Data_主属性.无尽创建){
        Data_掉落物主属性 胳膊 = Instantiate(掉落物_胳膊,this.transform.position,Quaternion.identity).GetComponent<Data_掉落物主属性>();
        胳膊.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸);
        胳膊.图像.transform.localPosition = new Vector2(0f,Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
        胳膊.Y落点 = this.transform.position.y;
        胳膊.尺寸 = Data_主属性.属性修正_尺寸;
        }
        }

        // The factor 0 makes the threshold 临界值 itself, for example 90. Zeroing armor here stops
        // the _zl animation variants from being chosen from now on.
        if(Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0f + Data_主属性.生命值_临界值){
        DragonBones.Slot 槽一 = Data_主属性.Data_Arm.armature.GetSlot("头部");
        槽一.displayIndex = -1;
        槽一.displayController = "null";
        DragonBones.Slot 槽二 = Data_主属性.Data_Arm.armature.GetSlot("嘴");
        槽二.displayIndex = -1;
        槽二.displayController = "null";
        Data_主属性.生命值_临界状态 = 2;
        输出.输出_音效 (音效_断肢[Random.Range(0,音效_断肢.Count)]);
        Data_主属性.防具_当前值 = 0f;

        if (!Data_主属性.无尽创建){
        Data_掉落物主属性 头部 = Instantiate(掉落物_头部,this.transform.position,Quaternion.identity).GetComponent<Data_掉落物主属性>();
        头部.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸);
        头部.图像.transform.localPosition = new Vector2(0f,Data_主属性.判断_高度 + 2f * Data_主属性.属性修正_尺寸);
        头部.Y落点 = this.transform.position.y;
        头部.尺寸 = Data_主属性.属性修正_尺寸;
        }
        }

        // Once the head is gone, health bleeds at 30 per second scaled by game speed until it
        // reaches zero.
        if(Data_主属性.生命值_临界状态 == 2){
        Data_主属性.生命值_当前值 -= 30f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        // Stage 3 ends the bleed above, because that check needs stage 2.
        if(Data_主属性.生命值_当前值 <= 0f){
        Data_主属性.状态机_状态 = "death";
        Data_主属性.生命值_临界状态 = 3;
        }

}


//图层控制-行为
private void 行动_层更新()
{

// Lower units draw in front; y = 1.25 gives order -125.
Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100f);

}


//动画控制-行为
private void 行动_动画更新()
{

Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸,Data_主属性.属性修正_尺寸);

Data_主属性.Data_Arm.transform.localPosition = new Vector2(0f,Data_主属性.判断_高度);

// A new animation fades in only when the state name differs from the one last played. While armor
// remains, the base state is swapped for its _zl variant, and "0" is appended, for example
// "walk_zl0".
if(Data_主属性.状态机_状态 != 状态机_当前动画){

if(Data_主属性.状态机_状态 == "stand" && Data_主属性.防具_当前值 > 0f){
Data_主属性.状态机_状态 = "stand_zl";
}
if(Data_主属性.状态机_状态 == "walk" && Data_主属性.防具_当前值 > 0f){
Data_主属性.状态机_状态 = "walk_zl";
}
if(Data_主属性.状态机_状态 == "attack" && Data_主属性.防具_当前值 > 0f){
Data_主属性.状态机_状态 = "attack_zl";
}

状态机_当前动画 = Data_主属性.状态机_状态;

int num = 0;
Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + num.ToString(), -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
}

// timeScale is recomputed every frame with a random 0.8–1.2 factor. Walking divides by size, so
// with all modifiers at 1 and size 2 the base rate is 0.5.
if(Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_zl"){
Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);
}
if(Data_主属性.状态机_状态 == "walk" || Data_主属性.状态机_状态 == "walk_zl"){
Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * Random.Range(0.8f,1.2f);
}
if(Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "attack_zl"){
Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);
}
if(Data_主属性.状态机_状态 == "death"){
Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);
}

}


//状态机
private void 行动_状态机()
{
        // A target that fails validation, for example by dying or moving out of range, is dropped
        // before any transition is chosen.
        if(Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }


// Snapshot taken before transitions; the move check below still sees the old state, but walk needs
// a null target, so it cannot override an attack just set.
string Switch = Data_主属性.状态机_状态;
//开始攻击判断
if(Data_主属性.特征_无法攻击 == false){
if(Switch == "stand" || Switch == "walk" || Switch == "stand_zl" || Switch == "walk_zl"){
状态改变_攻击();
}
}

//开始行走判断
if(Data_主属性.特征_无法移动 == false){
if(Switch == "stand" || Switch == "stand_zl"){
状态改变_移动();
}
}

// Step rate restarts at 0 outside walking; movement stays still until a WALK1 or WALK2 event sets
// it.
if(Switch != "walk" && Switch != "walk_zl"){
移动速率 = 0f;
}

switch(Data_主属性.状态机_状态){

//----待机----//
case "stand":

break;


//----行走----//
case "walk":

//开始移动
if(Data_主属性.特征_无法移动){
Data_主属性.状态机_状态 = "stand";
break;
}

//移动中攻击判断
if(Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null){
Data_主属性.状态机_状态 = "stand";
break;
}

    // Moves along the facing direction by speed × step rate × modifiers × deltaTime × game speed.
    transform.Translate(new Vector2(Data_主属性.判断_当前方向,0f) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度); 

break;


//----行走-临界----//
case "walk_zl":

//开始移动
if(Data_主属性.特征_无法移动){
Data_主属性.状态机_状态 = "stand";
break;
}

//移动中攻击判断
if(Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null){
Data_主属性.状态机_状态 = "stand";
break;
}

    transform.Translate(new Vector2(Data_主属性.判断_当前方向,0f) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度); 

break;


//----攻击中----//
case "attack":

//开始攻击
if(Data_主属性.特征_无法攻击){
Data_主属性.状态机_状态 = "stand";
break;
}

if(Data_主属性.判断_当前目标 != null){
      
	  // Damage is continuous, scaled by deltaTime, and only applied while the head is attached
	  // (stage below 2).
	  if(Data_主属性.生命值_临界状态 < 2){

输出.输出_伤害(gameObject,Data_主属性.判断_当前目标.gameObject,Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值,伤害_攻击类型.切割,伤害_属性类型.物理,伤害_弹药类型.啃食近战,false);

if(Data_主属性.判断_当前目标.生命值_当前值 <= 0f){
输出.输出_音效 (音效_吞噬[Random.Range(0,音效_吞噬.Count)]);
}

}
break;

}else{

Data_主属性.状态机_状态 = "stand";

}

break;


//----攻击中-临界----//
case "attack_zl":

//开始攻击
if(Data_主属性.特征_无法攻击){
Data_主属性.状态机_状态 = "stand";
break;
}

if(Data_主属性.判断_当前目标 != null){

      if(Data_主属性.生命值_临界状态 < 2){


输出.输出_伤害(gameObject,Data_主属性.判断_当前目标.gameObject,Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值,伤害_攻击类型.切割,伤害_属性类型.物理,伤害_弹药类型.啃食近战,false);

if(Data_主属性.判断_当前目标.生命值_当前值 <= 0f){
输出.输出_音效 (音效_吞噬[Random.Range(0,音效_吞噬.Count)]);
}
      }
}else{

Data_主属性.状态机_状态 = "stand";

}

break;


//----死亡----//
case "death":


break;



//----默认----//
default:




break;



}



}

//遍历指定行数内的目标们-判断
private void 行动_目标集判断()
{

// Row 0 means no scan.
if(Data_主属性.判断_行 != 0){
List<Data_单位主属性> 列表 = Mannger_游戏管理器.GetMannger.单位集_获取 (Data_主属性.判断_行);
		// A later candidate replaces the target only if it is strictly closer, so the loop ends
		// holding the nearest valid unit by surface distance.
		for(int num = 0; num < 列表.Count; num ++){
			if(列表[num] != null){
			if(判断_目标判断 (列表[num]) == true){
			Data_主属性.判断_当前目标 = 列表[num];
			}
			}
		}
}

}

//单位进入攻击状态
private void 状态改变_攻击()
{
        if(Data_主属性.判断_当前目标 != null)
        {
            Data_主属性.状态机_状态 = "attack";
        }
}
//单位进入移动状态
private void 状态改变_移动()
{
        if(Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
}




//判断-目标
private bool 判断_目标判断(Data_单位主属性 data)
	{
        //生命体需大于0
        if(data.生命值_当前值 <= 0f)
        {
	    return false;
        }

        //阵营不能相同
        if(Data_主属性.判断_阵营 == data.判断_阵营)
        {
	    return false;
        }

        //无法被单位检测
        if(data.特性_无法被单位检测)
        {
	    return false;
        }

        //碰撞类型、单位需要为 = 0 or 低矮 or 低空
        if(data.判断_碰撞类型 != 单位_碰撞类型.地面
          && data.判断_碰撞类型 != 单位_碰撞类型.低矮
          && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
	    return false;
        }



        //朝向为正（右）：目标不能在身后
	if(Data_主属性.判断_当前方向 > 0)
        {
	    // The target's thickness is a margin: facing right at x = 5 with thickness 0.3, a target
	    // at x = 4.6 is rejected.
	    if(data.transform.position.x < transform.position.x - (data.判断_厚度))
            {
	        return false;
            }
        }
        //朝向为负（左）：目标不能在身后
        else if(data.transform.position.x > transform.position.x + (data.判断_厚度))
        {
	    return false;
        }



        //相对距离 <= 攻击范围 * 尺寸
        if(Vector2.Distance(transform.position,data.transform.position) - data.判断_厚度 > (Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))
	{
	    return false;
	}

	//行数必须和自身相等
	if(data.判断_行 != Data_主属性.判断_行)
	{
	    return false;
	}


        // Ties keep the current target.
        if(Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标){
        if(Vector2.Distance(transform.position,data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position,Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度){
        return false;
        }
        }

	
	return true;
    }




/// <summary>
/// Reads the damage type from A[3] and the source from A[5]. For types 1–3 while armor remains, the
/// gate sound plays only when the source lies on the side of x opposite to the one checked for the
/// facing direction.
/// </summary>
void 事件响应_伤害(object[] A)
{

int 类型 = (int)A[3];
GameObject 源头 = (GameObject)A[5];

if(类型 == 2 || 类型 == 3 || 类型 == 1)
{

if(Data_主属性.防具_当前值 > 0f){

bool 正面 = false;

if(Data_主属性.判断_当前方向 > 0f && 源头.transform.position.x <= transform.position.x){
正面 = true;
}

if(Data_主属性.判断_当前方向 < 0f && 源头.transform.position.x >= transform.position.x){
正面 = true;
}

if(正面 == false){
输出.输出_音效 (音效_铁门[Random.Range(0,音效_铁门.Count)]);
}

}

}

}




// Dragonbones相关：
// 动作触发监听处理函数
private void 响应_事件响应(string type, EventObject obj)
{

switch (obj.name) 
{
case "ATTACK":
// Attack sounds and the 0.1 "受伤" status need a target and an attached head.
if(Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 2){
if(Data_主属性.判断_当前目标.判断_障碍物){
输出.输出_音效 (音效_攻击障碍[Random.Range(0,音效_攻击障碍.Count)]);
}else{
输出.输出_音效 (音效_攻击[Random.Range(0,音效_攻击.Count)]);
}
输出.输出_状态(Data_主属性.判断_当前目标.gameObject,"受伤",0.1f);
	}
break;

case "DEATH_SOUND":
输出.输出_音效 (音效_倒地[Random.Range(0,音效_倒地.Count)]);
break;

// Removes the unit when the death animation reaches its DEATH frame.
case "DEATH":
Destroy(gameObject);
break;

case "WALK1":
移动速率 = 1f;
break;

case "WALK2":
移动速率 = 0.2f;
break;



}

}

}
