/*
 * Drives a stationary ranged unit that fires horizontal bullets at enemies ahead of it in its own
 * row. Start schedules a periodic target scan and subscribes to the armature's frame events. Each
 * frame, Update checks health, advances the stand/attack state machine, syncs the animation and
 * sets the draw order. A target is picked only by 行动_目标集判断 and kept only while it passes 判断_目标判断.
 * Once 攻击_间隔 reaches its cap, the state becomes "attack". The ATTACK1–ATTACK3 frame events then
 * spawn bullets and reset 攻击_间隔, and ATTACK_END returns the unit to "stand".
 */
using UnityEngine;
using System.Collections.Generic;
using DragonBones;

public class AI_荆棘射手ai : MonoBehaviour
{
	public List<AudioClip> 音效_攻击 = new List<AudioClip>();
	
	public Data_单位主属性 Data_主属性;
	public GameObject 物体_子弹;
	public string 状态机_当前动画;

    void Start()
	{
		var Data_管理器 = Mannger_游戏管理器.GetMannger;
		
		// InvokeRepeating first runs the scan after 检测_时间点 seconds, then every 检测_时间间隔 seconds.
		// Each new unit pushes the shared 检测_时间点 forward by one frame's delta and wraps it to 0
		// past 检测_时间上限, so units spawned together scan on offset schedules.
		InvokeRepeating("行动_目标集判断",Data_管理器.检测_时间点, Data_管理器.检测_时间间隔);
		Data_管理器.检测_时间点 += Time.deltaTime;
		if (Data_管理器.检测_时间点 > Data_管理器.检测_时间上限)
		{
			Data_管理器.检测_时间点 = 0;
		}
		
		
		 //初始化状态机
		Data_主属性.状态机_状态 = "stand";
		
		// Frame events from the armature arrive in 响应_事件响应. Apart from 特征_无法攻击, only the
		// ATTACK_END event moves the state from "attack" back to "stand".
		Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);//动作回调
		
		Update();
		
	}
	void Update()
	{
		
		// Destroy takes effect only after the current frame, so the remaining steps still run once
		// for a unit that has just died.
		行动_生命值检测();
		行动_状态机();
		行动_动画更新();
		行动_层更新();
	}
	void 行动_生命值检测()
	{
		if (Data_主属性.生命值_当前值 <= 0f)
		{
			Destroy(gameObject);	
		}
	}
	void 行动_层更新()
	{
		// Lower units draw in front: y = 2.35 gives sortingOrder -235, and y = -1 gives 100. The
		// int cast truncates toward zero.
		Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
	}
	void 行动_动画更新()
	{
		// A negative 判断_当前方向 mirrors the unit on x, and all three axes are scaled by 属性修正_尺寸.
		Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
		Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);//动画高度
		string 当前状态机 = Data_主属性.状态机_状态;
		// The animation restarts only when the state string changes. Setting 状态机_当前动画 to ""
		// elsewhere forces a replay. The variant suffix is appended, so "attack" plays "attack0".
		if (当前状态机 != 状态机_当前动画)
		{
			状态机_当前动画 = 当前状态机;
			int 变体 = 0;
			Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 变体.ToString());//淡入动画合成
		}
		if (Data_主属性.状态机_状态 == "stand")
		{
			// The 0.8–1.2 factor is re-rolled every frame, so playback speed jitters around the
			// scaled rate. Stand uses 移动速度 and attack uses 攻击速度.
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
		}
		if (Data_主属性.状态机_状态 == "attack")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
		}
	}
	void 行动_状态机()
	{

		// A held target is dropped as soon as it fails the same test used to pick it, for example
		// when it has died, left range, changed row or ended up behind.
		if (Data_主属性.判断_当前目标 != null && (判断_目标判断(Data_主属性.判断_当前目标) == false))
		{
			 Data_主属性.判断_当前目标 = null;
		}
		
		string 当前状态机 = Data_主属性.状态机_状态;
		// Facing is reset from 判断_前进方向 every frame, so the front/behind test in 判断_目标判断 always
		// uses the forward direction.
		Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

		if (Data_主属性.特征_无法攻击 == false)
		{
			if (当前状态机 == "stand")
			{
				状态改变_攻击();
			}
		}
		// The cooldown fills at a rate scaled by global, attack and game speed, and stops filling
		// once it reaches 攻击_间隔上限. With a cap of 2 and all multipliers at 1, it takes about 2
		// seconds.
		if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
		{
			Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
		}	
		switch (Data_主属性.状态机_状态)
		{
			case "stand":break;
			case "attack":
				// An attack cut off by 特征_无法攻击 returns to "stand" and clears 状态机_当前动画, so the
				// stand animation replays.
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
		// Scans only while the cooldown is full, and a row of 0 skips scanning entirely. The first
		// unit in list order that passes the test becomes the target.
		if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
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
			
			// The state check keeps a new attack from restarting one that is already playing.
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
		// Ground, low and low-air collision types are all valid for this unit.
		if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) {return false;}
		// Only units in front count. Facing right (>0) rejects targets to the left of this unit,
		// and facing 0 or left rejects targets to its right. A target at the same x passes either
		// way.
		if (Data_主属性.判断_当前方向 > 0)
		{
			if (data.transform.position.x < transform.position.x) {return false;}
		}
		else
		{
			if (data.transform.position.x > transform.position.x) {return false;}
		}

		// Range is 攻击_范围 scaled by size and measured centre to centre, so range 5 at size 1.2
		// reaches 6 units.
		if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 || data.判断_行 != Data_主属性.判断_行) {return false;}
		return true;
	}
	
	void 响应_事件响应(string type, EventObject obj)
    {
        //技能连锁
        switch (obj.name)
		{
			// Each of the three events fires one bullet and resets the cooldown. The bullets
			// differ only in 判断_高度 (0.9, 0.75, 0.6). Each spawns one unit ahead in the facing
			// direction and flies along it at speed 15.
			case "ATTACK1":
				//技能效果
				Data_主属性.攻击_间隔 = 0;
				// Random.Range with ints excludes the upper bound, so any clip in 音效_攻击 can be
				// picked.
				输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
				var 子弹1 =  Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
				子弹1.判断_阵营 = Data_主属性.判断_阵营;
				子弹1.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
				子弹1.生命值_当前值 = 4;
				子弹1.生命值_当前值 = 4;
				子弹1.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
				子弹1.移动_移动速度 = 15;
				子弹1.判断_高度 = 0.9f;
				子弹1.生命周期 = 1;
				// Records the bullet's spawn x in 碰撞_碰撞箱上位置.
				子弹1.碰撞_碰撞箱上位置 = 子弹1.transform.position.x;
				子弹1.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
				break;
			case "ATTACK2":
				//技能效果
				Data_主属性.攻击_间隔 = 0;
				输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
				var 子弹2 =  Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
				子弹2.判断_阵营 = Data_主属性.判断_阵营;
				子弹2.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
				子弹2.生命值_当前值 = 4;
				子弹2.生命值_当前值 = 4;
				子弹2.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
				子弹2.移动_移动速度 = 15;
				子弹2.判断_高度 = 0.75f;
				子弹2.生命周期 = 1;
				子弹2.碰撞_碰撞箱上位置 = 子弹2.transform.position.x;
				子弹2.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
				break;
			case "ATTACK3":
				//技能效果
				Data_主属性.攻击_间隔 = 0;
				输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
				var 子弹3 =  Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
				子弹3.判断_阵营 = Data_主属性.判断_阵营;
				子弹3.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
				子弹3.生命值_当前值 = 4;
				子弹3.生命值_当前值 = 4;
				子弹3.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
				子弹3.移动_移动速度 = 15;
				子弹3.判断_高度 = 0.6f;
				子弹3.生命周期 = 1;
				子弹3.碰撞_碰撞箱上位置 = 子弹3.transform.position.x;
				子弹3.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
				break;
			case "ATTACK_END":
				Data_主属性.状态机_状态 = "stand";
				break;
			case "DEATH":
				Destroy(gameObject);
				break;
		}
    }
	
	
	
}
