/*
 * Drives a stationary spike trap that strikes every valid enemy in its row at once, and shows
 * armor loss on three slot sprites. Start schedules the staggered target scan and subscribes to
 * frame events. Each frame, Update checks armor and health, runs the stand/attack state machine,
 * syncs the animation and sets the draw order. A target is picked only while in "stand", and
 * holding one lets the state machine enter "attack" once 攻击_间隔 is full. The ATTACK frame event
 * then applies damage and status to all units passing 判断_目标判断, not only the held target. 事件响应_伤害
 * reads an object array and strikes back at the GameObject it carries.
 */
using UnityEngine;
using System.Collections.Generic;
using DragonBones;

public class AI_荆棘钢地刺ai : MonoBehaviour
{
	public List<AudioClip> 音效_攻击 = new List<AudioClip>();
	
	public Data_单位主属性 Data_主属性;
	public GameObject 物体_BUFF;
	public string 状态机_当前动画;

    void Start()
	{
		var Data_管理器 = Mannger_游戏管理器.GetMannger;
		
		// Same staggered scan schedule as the other units: each spawn advances the shared 检测_时间点
		// by one frame, wrapping to 0 past 检测_时间上限.
		InvokeRepeating("行动_目标集判断",Data_管理器.检测_时间点, Data_管理器.检测_时间间隔);
		Data_管理器.检测_时间点 += Time.deltaTime;
		if (Data_管理器.检测_时间点 > Data_管理器.检测_时间上限)
		{
			Data_管理器.检测_时间点 = 0;
		}
		
		
		 //初始化状态机
		Data_主属性.状态机_状态 = "stand";
		
		Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);//动作回调
		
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
		// Armor stages only move forward. 防具_临界状态 goes 0 → 1 at 66% of 防具_上限值, 1 → 2 at 33%, and 2
		// → 3 at 0, switching the three spike slots to display 1, 2, then -1 (no display). The
		// checks run in sequence, so a large drop crosses several stages in one frame: with max
		// 300 and current 50, both the 198 and 99 thresholds pass and the stage ends at 2.
		if (Data_主属性.防具_临界状态 == 0)
		{
			if (Data_主属性.防具_当前值 <= (Data_主属性.防具_上限值 * 0.66f))
			{
				Data_主属性.Data_Arm.armature.GetSlot("左刺1").displayIndex = 1;
				Data_主属性.Data_Arm.armature.GetSlot("中刺1").displayIndex = 1;
				Data_主属性.Data_Arm.armature.GetSlot("右刺1").displayIndex = 1;
				Data_主属性.防具_临界状态 = 1;
			}
		}
		if (Data_主属性.防具_临界状态 == 1)
		{
			if (Data_主属性.防具_当前值 <= (Data_主属性.防具_上限值 * 0.33f))
			{
				Data_主属性.Data_Arm.armature.GetSlot("左刺1").displayIndex = 2;
				Data_主属性.Data_Arm.armature.GetSlot("中刺1").displayIndex = 2;
				Data_主属性.Data_Arm.armature.GetSlot("右刺1").displayIndex = 2;
				Data_主属性.防具_临界状态 = 2;
			}
		}
		if (Data_主属性.防具_临界状态 == 2)
		{
			if (Data_主属性.防具_当前值 <= 0)
			{
				Data_主属性.Data_Arm.armature.GetSlot("左刺1").displayIndex = -1;
				Data_主属性.Data_Arm.armature.GetSlot("中刺1").displayIndex = -1;
				Data_主属性.Data_Arm.armature.GetSlot("右刺1").displayIndex = -1;
				Data_主属性.防具_临界状态 = 3;
			}
		}
		if (Data_主属性.生命值_当前值 <= 0f)
		{
			Destroy(gameObject);	
		}
	}
	void 行动_层更新()
	{
		// Sorting order is y × -100, so lower units draw in front.
		Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
	}
	void 行动_动画更新()
	{
		Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
		Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);//动画高度
		string 当前状态机 = Data_主属性.状态机_状态;
		if (当前状态机 != 状态机_当前动画)
		{
			状态机_当前动画 = 当前状态机;
			int 变体 = 0;
			Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 变体.ToString());//淡入动画合成
		}
		if (Data_主属性.状态机_状态 == "stand")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
		}
		if (Data_主属性.状态机_状态 == "attack")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
		}
	}
	void 行动_状态机()
	{

		if (Data_主属性.判断_当前目标 != null && (判断_目标判断(Data_主属性.判断_当前目标) == false))
		{
			 Data_主属性.判断_当前目标 = null;
		}
		
		string 当前状态机 = Data_主属性.状态机_状态;
		Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

		if (Data_主属性.特征_无法攻击 == false)
		{
			if (当前状态机 == "stand")
			{
				状态改变_攻击();
			}
		}
		if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
		{
			Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
		}	
		switch (Data_主属性.状态机_状态)
		{
			case "stand":break;
			case "attack":
				if (Data_主属性.特征_无法攻击 == true)
				{
					状态机_当前动画 = ("");
					Data_主属性.状态机_状态 = ("stand");
					
				}
				break;
			case "death":break;
		}
	}
	void 行动_目标集判断()
	{
		// Scanning happens only in "stand", whatever the cooldown. The first unit in list order
		// that passes the test is kept.
		if (Data_主属性.状态机_状态 == "stand")
		{
			if (Data_主属性.判断_行 != 0)
			{
				var List = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
				for (int i =0; i< List.Count; i++)
				{
					if (List[i] != null)
					{
						if (判断_目标判断(List[i]))
						{	
							Data_主属性.判断_当前目标 = List[i];
							break;
						}
					}
				}
			}
		}
	}
	void 状态改变_攻击()
	{
		if (Data_主属性.判断_当前目标 != null)
		{
			
			if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack")
			{
				状态机_当前动画 = ("");
				Data_主属性.状态机_状态 = ("attack");
			}
		}
	}
	bool 判断_目标判断(Data_单位主属性 data)
	{
		if (data.生命值_当前值 <= 0) {return false;}//不自动攻击死亡的敌人
		if (Data_主属性.判断_阵营 == data.判断_阵营) {return false;}
		if (data.特性_无法被单位检测) {return false;}
		// Only ground and low collision types are valid. There is no facing check, so targets on
		// either side count.
		if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮) {return false;}
		// 判断_厚度 is subtracted so wide units are reached at their edge: with range 3, size 1 and
		// thickness 0.5, a centre distance up to 3.5 is accepted.
		if (Vector2.Distance(transform.position, data.transform.position)-data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 || data.判断_行 != Data_主属性.判断_行) {return false;}
		return true;
	}
	
	void 响应_事件响应(string type, EventObject obj)
    {
        //技能连锁
        switch (obj.name)
		{
			// The row list is fetched again, and every unit in it that passes 判断_目标判断 at this
			// frame is struck, not only 判断_当前目标.
			case "ATTACK":
				//技能效果
				Data_主属性.攻击_间隔 = 0;
				var List = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
				for (int i =0; i< List.Count; i++)
				{
					if (List[i] != null)
					{
						if (判断_目标判断(List[i]))
						{	
							bool 判断_格挡 = false;
							// Units with front-only or partial armor get the block flag set in the
							// call to 输出_伤害.
							if (List[i].防具_特性_仅前端保护 == true || List[i].防具_特性_仅局部保护 == true)
							{
								判断_格挡 = true;
							}
						    输出.输出_伤害(gameObject,List[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, 判断_格挡);
							输出.输出_状态(List[i].gameObject,"受伤", 0.1f);
							// Units with 特性_免疫负面效果 skip both the buff and the forced "bt" state.
							if (List[i].特性_免疫负面效果 == false)
							{
								// A TX_钢地刺Buff object is made only while 状态_钢地刺BUFF is 0 or below,
								// so repeat hits renew the 5f status without adding objects. The
								// buff gets the unit and its scaled 判断_身高.
								if (List[i].状态_钢地刺BUFF <= 0)
								{
									var 物理 = Instantiate(物体_BUFF).GetComponent<TX_钢地刺Buff>();
									物理.Data_主属性 = List[i];
									物理.高度 = List[i].判断_身高 * List[i].属性修正_尺寸;
								}
								输出.输出_状态(List[i].gameObject, "钢地刺BUFF", 5f);
								// Units with 判断_轮胎 that can still move are forced into the "bt"
								// state.
								if (List[i].判断_轮胎 == true && List[i].状态_无法移动 == false)
								{
									List[i].状态机_状态 = ("bt");
								}
							}
							
						}
					}

				}
								
				// One sound plays per strike, even when no unit was hit.
				输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

				break;
			case "ATTACK_END":
				Data_主属性.状态机_状态 = "stand";
				break;
			case "DEATH":
				Destroy(gameObject);
				break;
		}
    }
	void 事件响应_伤害(object[] A) 
	{
		float 伤害 = (float) A[0];
		int 攻击 = (int) A[1];
		int 属性 = (int) A[2];
		int 弹药 = (int) A[3];
		bool 暴击 = (bool) A[4];
		GameObject 来源 = (GameObject)A[5];
		
		// Only when element 3 of A equals 1 does this call 输出_伤害 toward 来源, passing 25 times this
		// unit's scaled damage.
		if (弹药 == 1)
		{
			输出.输出_伤害(gameObject ,来源, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值 * 25, 伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, false);
			输出.输出_状态(来源,"受伤", 0.1f);
		}
		
		// A 来源 carrying a Data_单位主属性 with 判断_轮胎, which can still move, is set to "bt" whatever
		// element 3 of A holds.
		Data_单位主属性 单位 = 来源.GetComponent<Data_单位主属性>();
		if (单位 != null)
		{
			if (单位.判断_轮胎 == true && 单位.状态_无法移动 == false)
			{
				单位.状态机_状态 = ("bt");
			}
		}
	}
	
}
