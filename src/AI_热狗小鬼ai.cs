/*
 * Drives one melee unit each frame through a string state machine ("stand", "walk", "attack",
 * "death") stored on Data_主属性. Update runs the health check, then the state logic, then the
 * animation, then the sort order. Target scans run on a timer, not every frame. DragonBones frame
 * events fed to 响应_事件响应 decide when walking actually moves, when a hit lands, when an attack ends
 * and when the object is destroyed. A health threshold removes the head, spawns a head drop and
 * then drains the remaining health until death.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_热狗小鬼ai : MonoBehaviour
{


	public Data_单位主属性 Data_主属性;
	public GameObject 掉落物_头部;

	private void Start()
	{

		Mannger_游戏管理器 manager = Mannger_游戏管理器.GetMannger;
		// Each new unit starts its repeating target scan at the manager's shared offset, which
		// then advances by one frame and wraps to 0 past 检测_时间上限, so scans from many units are
		// spread out instead of all firing on the same frame.
		InvokeRepeating("行动_目标集判断", manager.检测_时间点, manager.检测_时间间隔);
		manager.检测_时间点 += Time.deltaTime;
		if(manager.检测_时间点 > manager.检测_时间上限)
		{
			manager.检测_时间点 = 0;
		}

		Data_主属性.状态机_状态 = "stand";
		Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
		// Runs one full Update pass at once, so animation, scale and sort order are set before the
		// first rendered frame.
		Update();

	}

	private void Update()
	{
		行动_生命值检测();
		行动_状态机();
		行动_动画更新();
		行动_层更新();
	}

	private void 行动_生命值检测()
	{
		if (Data_主属性.生命值_临界状态 == 0)
		{
			// The first term is multiplied by 0.0f, so this reduces to 生命值_当前值 <= 生命值_临界值; with a
			// 临界值 of 40 it fires as soon as health reaches 40.
			if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.0f + Data_主属性.生命值_临界值)
			{
				var slot = Data_主属性.Data_Arm.armature.GetSlot("头部");
				slot.displayIndex = -1;
				slot.displayController = "null";
				var ss = Data_主属性.Data_Arm.armature.GetSlot("嘴");
				ss.displayIndex = -1;
				ss.displayController = "null";
				
				// Setting 临界状态 to 1 makes this block run only once and starts the per-second drain
				// below.
				Data_主属性.生命值_临界状态 = 1;
				输出.输出_音效(音效_断肢[Random.Range(0,音效_断肢.Count)]);


				if(!Data_主属性.无尽创建)
				{	

					Data_掉落物主属性 data = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
					data.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
					data.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 1.1f * Data_主属性.属性修正_尺寸);
					data.Y落点 = transform.position.y;
					data.尺寸 = Data_主属性.属性修正_尺寸;

				}
				
			}



		}

		if (Data_主属性.生命值_临界状态 == 1)
		{
			// Drains 30 health per second at game speed 1, so a unit left at 40 health dies about
			// 1.3 seconds later.
			Data_主属性.生命值_当前值 -= 30f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
	
		}


		if (Data_主属性.生命值_当前值 <= 0)
		{
			Data_主属性.状态机_状态 = "death";
			Data_主属性.生命值_临界状态 = 2;
		}
	}

	private void 行动_层更新()
	{

		// Units lower on screen draw in front: y = 1.5 gives order -150, and y = -2 gives 200.
		Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100f);
	}

	private void 行动_动画更新()
	{

		Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
		Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
		Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);


		if (Data_主属性.状态机_状态 != 状态机_当前动画)
		{
			状态机_当前动画 = Data_主属性.状态机_状态;
			int a = 0;

			// a is always 0, so the clip name is the state plus "0", for example "walk0". Fade-in
			// happens only when the state differs from the last clip played.
			Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + a.ToString(), -1, -1, 0);
		}


		if (Data_主属性.状态机_状态 == "stand")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
		}
		if (Data_主属性.状态机_状态 == "walk")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * Random.Range(0.8f, 1.2f);
		}
		if (Data_主属性.状态机_状态 == "attack")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
		}
		if (Data_主属性.状态机_状态 == "death")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
		}

	}


	private void 行动_状态机()
	{
	
		// Drops a target that no longer passes the checks, for example one that died, moved out of
		// range or changed row.
		if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
		{
			Data_主属性.判断_当前目标 = null;
		}

		var 状态机 = Data_主属性.状态机_状态;

		if (Data_主属性.特征_无法攻击 == false)
		{
			if (状态机 == "stand" || 状态机 == "walk") 状态改变_攻击();
		}

		if (Data_主属性.特征_无法移动 == false)
		{
			if (状态机 == "stand") 状态改变_移动();
		}



		// 移动速率 is switched back on only by a WALK1 frame event, so a fresh walk waits for the
		// animation before moving.
		if (状态机 != "walk") 移动速率 = 0;

		if (状态机 != "attack") 速度 = 0;

		switch (Data_主属性.状态机_状态)
		{
			case "stand":  //Idle
 
				break;


			case "walk":  //Walk
			
				if(Data_主属性.特征_无法移动)
				{
					Data_主属性.状态机_状态 = "stand";
					return;
				}

				if(Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
				{
					Data_主属性.状态机_状态 = "stand";
					return;
				}

				transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);

				break;


			case "attack":  //Attack

				if(Data_主属性.特征_无法攻击)
				{
					Data_主属性.状态机_状态 = "stand";
					return;
				}
				

				if (速度 > 0)
				{
					// The lunge speed set by the ATTACK event (20) falls by 75 per second, so with
					// all modifiers at 1 the forward slide lasts about 0.27 seconds.
					速度 -= 75f * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
					if(速度 < 0) 速度 = 0;


					bool 打墙 = false;
					// If the target has 特性_跨越阻挡 set, this unit is stopped at the target's 判断_厚度 +
					// 0.5 in front of it, so the lunge cannot pass through the target.
					if(Data_主属性.判断_当前目标 != null && Data_主属性.判断_当前目标.特性_跨越阻挡 == true)
					{
						if(Data_主属性.判断_当前方向 > 0 && transform.position.x > Data_主属性.判断_当前目标.transform.position.x - (Data_主属性.判断_当前目标.判断_厚度 + 0.5f))
						{
							打墙 = true;
							transform.position = new Vector2(Data_主属性.判断_当前目标.transform.position.x - (Data_主属性.判断_当前目标.判断_厚度 + 0.5f), transform.position.y);
						}

						if(Data_主属性.判断_当前方向 < 0 && transform.position.x < Data_主属性.判断_当前目标.transform.position.x + (Data_主属性.判断_当前目标.判断_厚度 + 0.5f))
						{
							打墙 = true;
							transform.position = new Vector2(Data_主属性.判断_当前目标.transform.position.x + (Data_主属性.判断_当前目标.判断_厚度 + 0.5f), transform.position.y);
						}

					}

					if (打墙 == false) 
					transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * 速度 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);


				}


				break;


			case "death":  //Death

				break;
				
		}
	}

	private void 行动_目标集判断()
	{
		if (Data_主属性.判断_行 != 0)
		{

			List<Data_单位主属性> target = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

			for (int i = 0; i < target.Count; i++)
			{
				// Each accepted unit becomes the current target before the next one is checked,
				// and 判断_目标判断 rejects anything not strictly nearer than the current target, so the
				// loop ends on the nearest valid unit.
				if (target[i] != null && 判断_目标判断(target[i]))
				{
					Data_主属性.判断_当前目标 = target[i];
				}
			}
		}
	}
		
	private void 状态改变_攻击()
	{
		if (Data_主属性.判断_当前目标 != null && Data_主属性.状态机_状态 != "attack")
		{
			// Clearing the remembered clip makes sure 行动_动画更新 fades in the attack animation on the
			// next pass.
			状态机_当前动画 = "";
			Data_主属性.状态机_状态 = "attack";
		}
	}

	private void 状态改变_移动()
	{
		if (Data_主属性.判断_当前目标 == null)
		{
			Data_主属性.状态机_状态 = "walk";
		} 
	}
		
	private bool 判断_目标判断(Data_单位主属性 data)
	{
		if (data.生命值_当前值 <= 0) return false;

		if (Data_主属性.判断_阵营 == data.判断_阵营) return false;

		if (data.特性_无法被单位检测) return false;

		if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) return false;

		if (Data_主属性.判断_当前方向 > 0)
		{
			// Only units ahead of this unit in its facing direction pass this check, with the
			// target's thickness as a margin.
			if (data.transform.position.x >= transform.position.x - data.判断_厚度) { }
			else return false;
		}
		else
		{
			if (data.transform.position.x <= transform.position.x + data.判断_厚度) { }
			else return false;
		}

		if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸) return false;

		if(data.判断_行 != Data_主属性.判断_行) return false;

		// Distances subtract thickness. If the current target is at 3 with thickness 1 (giving 2),
		// a candidate at 2.5 with thickness 0.2 (giving 2.3) is rejected. The current target
		// itself skips this test, so it stays valid.
		if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 && Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度) return false;


		return true;
	}

	
	/// <summary>
	/// Picks the splash victims for a hit. It uses the same rules as 判断_目标判断 but leaves out the
	/// main target and the nearest-target rule.
	/// </summary>
	private bool 判断_目标判断_范围(Data_单位主属性 data)
	{
		if (data == Data_主属性.判断_当前目标) return false;

		if (data.生命值_当前值 <= 0) return false;

		if (Data_主属性.判断_阵营 == data.判断_阵营) return false;

		if (data.特性_无法被单位检测) return false;

		if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) return false;

		if (Data_主属性.判断_当前方向 > 0)
		{
			if (data.transform.position.x >= transform.position.x - data.判断_厚度) { }
			else return false;
		}
		else
		{
			if (data.transform.position.x <= transform.position.x + data.判断_厚度) { }
			else return false;
		}

		// Only the 3 is scaled by size here: with 攻击_范围 2 and size 1.5, the reach is 6.5.
		if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 + 3f * Data_主属性.属性修正_尺寸) return false;

		if(data.判断_行 != Data_主属性.判断_行) return false;

		return true;
	}

	private void 响应_事件响应(string type, EventObject obj)
	{
		switch (obj.name)
		{
			case "ATTACK":
				// Starts the attack lunge even when no damage is dealt. Damage is dealt only while
				// the head is still on (临界状态 0).
				速度 = 20f;
				if (Data_主属性.生命值_临界状态 < 1 && Data_主属性.判断_当前目标 != null)
				{
					
					输出.输出_音效(音效_攻击[Random.Range(0,音效_攻击.Count)]);

					输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战, false);
					输出.输出_状态(Data_主属性.判断_当前目标.gameObject.gameObject, "受伤", 0.1f);

					// Splash damage is applied only when the main target does not have 特性_跨越阻挡
					// set. The row list is copied first, so the loop works on a snapshot taken
					// before any damage is dealt.
					if(Data_主属性.判断_当前目标.特性_跨越阻挡 == false)
					{

						List<Data_单位主属性> list = new List<Data_单位主属性>();
						if(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
							list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] != null && 判断_目标判断_范围(list[i]))
							{

								输出.输出_伤害(gameObject, list[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.物理, 伤害_弹药类型.常规近战, false);
								输出.输出_状态(list[i].gameObject, "受伤", 0.1f);
							}
						}

					}
				}
				
				break;

			case "ATTACK_END":
				Data_主属性.状态机_状态 = "stand";
				break;

			case "DEATH_SOUND":
				输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
				break;

			case "DEATH":
				Destroy(gameObject);
				break;

			case "WALK1":
				移动速率 = 1;
				break;

			case "WALK0":
				移动速率 = 0;
				break;

			default:
				break;
		}
	}

	public List<AudioClip> 音效_攻击 = new List<AudioClip>();
	public List<AudioClip> 音效_断肢 = new List<AudioClip>();
	public List<AudioClip> 音效_倒地 = new List<AudioClip>();

	public float 速度;
	/// <summary>
	/// Holds the name of the state whose clip was last faded in. 行动_动画更新 compares it with the
	/// current state to detect a change.
	/// </summary>
	public string 状态机_当前动画;
	/// <summary>
	/// Gates walking movement. It is set to 1 or 0 by the WALK1 and WALK0 frame events and forced
	/// to 0 outside "walk".
	/// </summary>
	public float 移动速率;
}
