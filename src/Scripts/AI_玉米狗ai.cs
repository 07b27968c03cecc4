/*
 * Drives a unit that attacks enemies in its own row and, when none is in reach, jumps to an
 * adjacent row that holds one, then jumps back to its starting height once it has no target.
 * Update runs the health check, state machine, animation and sorting every frame, while the target
 * search 行动_目标集判断 runs on a staggered InvokeRepeating schedule. The state string in
 * Data_主属性.状态机_状态 is shared by all of these. DragonBones frame events (ATTACK, ATTACK_END, JUMP1,
 * JUMP0, JUMP_END) deal damage, end states and update row membership during a jump. Start also
 * spawns a linked AI_玉米狗窝ai object, and the two are destroyed together.
 */
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class AI_玉米狗ai : MonoBehaviour
{
	//数据		
	public Data_单位主属性 Data_主属性;
	public List<AudioClip> 音效_攻击 = new List<AudioClip>();

	public GameObject 物体_空格;
	public GameObject 空格;

	/// <summary>
	/// Name of the animation last faded in. Setting it to "" forces the next 行动_动画更新 to call FadeIn
	/// again.
	/// </summary>
	public string 状态机_当前动画;
	/// <summary>
	/// Destination of the "jump" state. Only its y is approached each frame, and the position then
	/// snaps to the whole vector.
	/// </summary>
	public Vector3 跳跃位置;
	public Vector3 初始位置;
	/// <summary>
	/// First nonzero row seen, captured once. Adjacent-row searches are centred on it, so the unit
	/// never targets rows more than one away from where it started.
	/// </summary>
	public int 初始行;
	/// <summary>
	/// Vertical speed multiplier: JUMP1 sets it to 1 and JUMP0 sets it to 0, so movement in "jump"
	/// happens only between those two events.
	/// </summary>
	public float 跳跃速率;
	// Start is called before the first frame update
	void Start()
	{
		//数据初始化
		if (Data_主属性.无尽创建)
		{
			transform.position = Data_主属性.初始位置;
		}
		//AI循环部分
		Mannger_游戏管理器 游戏 = Mannger_游戏管理器.GetMannger;
		// Each unit reads the shared manager offset and then advances it by one frame's deltaTime,
		// so consecutive units search on different frames. For example, with an offset of 0.49, a
		// cap of 0.5 and a delta of 0.02, the offset becomes 0.51 and is reset to 0.
		InvokeRepeating("行动_目标集判断", 游戏.检测_时间点, 游戏.检测_时间间隔); ;
		游戏.检测_时间点 += Time.deltaTime; //错开判定时间
		if (游戏.检测_时间点 > 游戏.检测_时间上限) //超过最大停顿时间归零
		{
			游戏.检测_时间点 = 0f;
		}
		Data_主属性.状态机_状态 = "stand";
		//侦听动画事件
		Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
		// Applies scale, sorting and the first animation before the first render. Nothing moves
		// here because the state is "stand", so 初始位置 still equals the spawn point.
		Update();
		初始位置 = transform.position;
		// The companion gets this object as its owner and copies its camp. It destroys itself when
		// the owner is gone and destroys the owner when it is destroyed.
		GameObject s = Instantiate(物体_空格, transform.position, Quaternion.identity);
		s.GetComponent<AI_玉米狗窝ai>().主人 = gameObject;
		s.GetComponent<Data_单位主属性>().判断_阵营 = Data_主属性.判断_阵营;
	}

	// Update is called once per frame
	void Update()
	{
		行动_生命值检测();
		行动_状态机();
		行动_动画更新();
		行动_层更新();
	}
	private void 行动_生命值检测()
	{
		if (Data_主属性.生命值_当前值 <= 0)
		{
			Destroy(gameObject);
		}
	}
	private void 行动_层更新()
	{
		// Lower y draws on top: for example, y = -1.5 gives order 150.
		Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100); ;
	}
	private void 行动_动画更新()
	{
		// The sign of the direction flips the sprite horizontally.
		Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸); ;
		Data_主属性.Data_Arm.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度);
		if (Data_主属性.状态机_状态 != 状态机_当前动画)
		{
			状态机_当前动画 = Data_主属性.状态机_状态;
			int 层初值 = 0;
			// Animation names are the state name with "0" appended.
			Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 层初值.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		}
		//单位移动速度
		if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "jump")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
		}
		//单位攻击速度
		if (Data_主属性.状态机_状态 == "attack")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
		}
	}
	private void 行动_状态机()
	{
		if (Data_主属性.判断_当前目标 != null)
		{
			if (判断_目标判断(Data_主属性.判断_当前目标) == false)
			{
				Data_主属性.判断_当前目标 = null;
			}
		}
		string 状态 = Data_主属性.状态机_状态;
		// 初始行 stays 0 until the row becomes nonzero, then never changes.
		if (初始行 == 0)
		{
			if (Data_主属性.判断_行 != 0)
			{
				初始行 = Data_主属性.判断_行;
			}

		}
		Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
		if (Data_主属性.特征_无法攻击 == false)
		{
			if (状态 == "stand")
			{
				状态改变_攻击();
			}
		}
		// The cooldown accumulates scaled time up to its cap. 状态改变_攻击 needs it at the cap, and the
		// ATTACK event resets it to roughly 0.
		if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
		{
			Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
		}
		switch (Data_主属性.状态机_状态)
		{
			case "stand":
				if (Data_主属性.判断_当前目标 != null)
				{
					if (判断_目标判断(Data_主属性.判断_当前目标) == false)
					{
						Data_主属性.判断_当前目标 = null;
					}
				}
				return;
			case "jump":
				//下降
				if (transform.position.y > 跳跃位置.y)
				{
					// Moves at 20 units per second times the multipliers, and snaps to the
					// destination when it overshoots.
					transform.position -= new Vector3(0, 20f, 0) * 跳跃速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
					if (transform.position.y < 跳跃位置.y)
					{
						transform.position = 跳跃位置; gameObject.layer = 11;
					}
				}
				//上升
				if (transform.position.y < 跳跃位置.y)
				{
					transform.position += new Vector3(0, 20f, 0) * 跳跃速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
					if (transform.position.y > 跳跃位置.y)
					{
						transform.position = 跳跃位置; gameObject.layer = 11;
					}
				}
				return;
			case "attack":
				// An attack is abandoned if the unit loses the ability to attack partway through.
				if (Data_主属性.特征_无法攻击)
				{
					状态机_当前动画 = "";
					Data_主属性.状态机_状态 = "stand";
				}
				return;
			case "death":
				return;
			default:
				return;
		}
	}

	/// <summary>
	/// Does nothing while 判断_行 is 0, which JUMP1 sets. Because 判断_目标判断 rejects anything not
	/// strictly nearer than the current target, the own-row scan ends with the nearest valid unit.
	/// </summary>
	private void 行动_目标集判断()
	{
		if (Data_主属性.判断_行 != 0 && 初始行 != 0)
		{
			//当前行寻找
			List<Data_单位主属性> 所属单位集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
			if (所属单位集.Count > 0)
			{
				for (int i = 0; i < 所属单位集.Count; i++)
				{
					if (所属单位集[i] != null)
					{
						if (判断_目标判断(所属单位集[i]) == true)
						{
							Data_主属性.判断_当前目标 = 所属单位集[i];
						}
					}
				}
			}
			//跳跃寻找
			if (Data_主属性.判断_当前目标 == null)
			{
				if (Data_主属性.状态机_状态 != "jump")
				{
					// Rows are taken around 初始行, not the current row.
					所属单位集 = new List<Data_单位主属性>();
					if (Mannger_游戏管理器.GetMannger.单位集_获取(初始行 + 1) != null)
					{
						所属单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(初始行 + 1));
					}
					if (Mannger_游戏管理器.GetMannger.单位集_获取(初始行 - 1) != null)
					{
						所属单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(初始行 - 1));
					}
					if (所属单位集.Count > 0)
					{
						for (int i = 0; i < 所属单位集.Count; i++)
						{
							if (所属单位集[i] != null)
							{
								if (判断_目标判断_跳跃(所属单位集[i]) == true)
								{
									Collider2D[] 碰撞体集a = Physics2D.OverlapPointAll(new Vector3(transform.position.x, 所属单位集[i].transform.position.y, 0));
									for (int j = 0; j < 碰撞体集a.Length; j++)
									{

										if (碰撞体集a[j].tag == "地图格子")
										{
											// The destination sits 0.5 below the map cell's
											// centre: a cell at y = 2 gives 1.5.
											跳跃位置 = 碰撞体集a[j].transform.position + new Vector3(0, -0.5f, 0);
											if (Data_主属性.状态机_状态 != "jump")
											{
												状态机_当前动画 = "";
												Data_主属性.状态机_状态 = "jump";
											}

											break;
										}

									}
									// Stops at the first candidate that passes, whether or not a
									// map cell was found under it.
									break;
								}
							}
						}
					}

				}
			}
			//跳回初始行
			if (Data_主属性.判断_当前目标 == null)
			{
				if (Data_主属性.状态机_状态 == "stand")
				{
					// With no target and standing away from the start height, the unit jumps back
					// to 初始位置.
					if (transform.position.y != 初始位置.y)
					{
						跳跃位置 = 初始位置;
						if (Data_主属性.状态机_状态 != "jump")
						{
							状态机_当前动画 = "";
							Data_主属性.状态机_状态 = "jump";

						}
					}
				}
			}
		}

	}
	/// <summary>
	/// Enters attack only with a target, a full cooldown and when not already attacking.
	/// </summary>
	private void 状态改变_攻击()
	{
		if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack")
		{
			状态机_当前动画 = ""; Data_主属性.状态机_状态 = "attack";
		}
	}

	/// <summary>
	/// Edge distance is the centre distance minus the target's thickness. For example, a current
	/// target at 2 with thickness 0.5 gives 1.5, and a candidate at 1.8 with thickness 0.2 gives
	/// 1.6, so the candidate is rejected.
	/// </summary>
	private bool 判断_目标判断(Data_单位主属性 data)
	{
		if (data.生命值_当前值 > data.生命值_临界值 == false)
		{
			return false;
		}
		if (Data_主属性.判断_阵营 == data.判断_阵营)
		{
			return false;
		}
		if (data.特性_无法被单位检测 == true)
		{
			return false;
		}
		if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
		{
			return false;
		}
		// Targets slightly behind the unit are still accepted, up to their own thickness.
		if (Data_主属性.判断_当前方向 > 0)
		{
			if (data.transform.position.x < transform.position.x - data.判断_厚度)
			{
				return false;
			}
		}
		else
		{
			if (data.transform.position.x > transform.position.x + data.判断_厚度)
			{
				return false;
			}
		}
		if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
		{
			return false;
		}
		if (data.判断_行 != Data_主属性.判断_行)
		{
			return false;
		}
		if (Data_主属性.判断_当前目标 != null)
		{
			if (data != Data_主属性.判断_当前目标)
			{
				if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
				{
					return false;
				}
			}
		}

		return true;
	}
	/// <summary>
	/// Like 判断_目标判断, but it measures only the x distance and accepts rows within one of 初始行.
	/// </summary>
	private bool 判断_目标判断_跳跃(Data_单位主属性 data)
	{
		if (data.生命值_当前值 > data.生命值_临界值 == false)
		{
			return false;
		}
		if (Data_主属性.判断_阵营 == data.判断_阵营)
		{
			return false;
		}
		if (data.特性_无法被单位检测 == true)
		{
			return false;
		}
		if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
		{
			return false;
		}
		if (Data_主属性.判断_当前方向 > 0)
		{
			if (data.transform.position.x < transform.position.x - data.判断_厚度)
			{
				return false;
			}
		}
		else
		{
			if (data.transform.position.x > transform.position.x + data.判断_厚度)
			{
				return false;
			}
		}
		if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
		{
			return false;
		}
		if (Mathf.Abs(data.判断_行 - 初始行) > 1)
		{
			return false;
		}
		if (Data_主属性.判断_当前目标 != null)
		{
			if (data != Data_主属性.判断_当前目标)
			{
				if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 < Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.判断_厚度))
				{
					return false;
				}
			}
		}
		return true;
	}

	private void 响应_事件响应(string type, EventObject obj)
	{
		switch (obj.name)
		{
			case "ATTACK":
				// Restarts the cooldown near zero with a small random offset so that units stay
				// desynchronised.
				Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
				if (Data_主属性.判断_当前目标 != null)
				{
					输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
					输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
					输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
				}
				break;
			case "ATTACK_END":
				Data_主属性.状态机_状态 = "stand";
				break;
			// After landing, the unit is grounded. If it overlaps a unit with 底座_水承载, it joins
			// that unit's 承载单位, is raised to its 判断_身高 and gains 特性_可下水.
			case "JUMP_END":
				//下落结束
				Data_主属性.状态机_状态 = "stand";
				Data_主属性.判断_碰撞类型 = 单位_碰撞类型.地面;
				Collider2D[] 碰撞体集 = Physics2D.OverlapPointAll(transform.position);
				for (int i = 0; i < 碰撞体集.Length; i++)
				{
					if (碰撞体集[i].tag == "单位")
					{
						Data_单位主属性 单位数值 = 碰撞体集[i].GetComponent<Data_单位主属性>();
						if (单位数值.底座_水承载 == true && (单位数值 != this))
						{
							单位数值.承载单位.Add(Data_主属性);
							Data_主属性.判断_高度 = 单位数值.判断_身高;
							Data_主属性.特性_可下水 = true;
							return;
						}
					}
				}
				break;
			case "JUMP0":
				//下落
				跳跃速率 = 0;
				break;
			// Leaves its row's set and clears 判断_行, which pauses target searches until a row is
			// assigned again.
			case "JUMP1":
				//升起
				Mannger_游戏管理器.GetMannger.单位集_删除(Data_主属性.判断_行, Data_主属性);
				Data_主属性.判断_行 = 0;
				Data_主属性.判断_碰撞类型 = 单位_碰撞类型.飞行;
				跳跃速率 = 1;
				break;
			case "DEATH":
				Destroy(this.gameObject);
				break;
		}

	}
}
