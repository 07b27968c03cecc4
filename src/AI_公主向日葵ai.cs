/*
 * Runs a support unit that buffs melee and knight allies of its own faction across rows 1 to 6. A
 * repeating scan picks the first ally whose 公主向日葵 buff is missing or has 1 or less left, and that
 * moves the unit from stand into attack. The ATTACK frame event then refreshes the buff on every
 * ally in range, with a strength set by the number of units tagged 公主向日葵, up to 3. If health
 * reaches zero without the 铲除 flag, knights in range get 骑士狂暴 for 8.
 */
using System;
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class AI_公主向日葵ai : MonoBehaviour
{
	private void Start()
	{
		Mannger_游戏管理器 getMannger = Mannger_游戏管理器.GetMannger;
		base.InvokeRepeating("行动_目标集判断", getMannger.检测_时间点, getMannger.检测_时间间隔);
		getMannger.检测_时间点 += Time.deltaTime;
		if (getMannger.检测_时间点 > getMannger.检测_时间上限)
		{
			getMannger.检测_时间点 = 0f;
		}
		this.Data_主属性.状态机_状态 = "stand";
		this.Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, new ListenerDelegate<EventObject>(this.响应_事件响应));
		this.Update();
	}

	private void Update()
	{
		this.行动_生命值检测();
		this.行动_状态机();
		this.行动_动画更新();
		this.行动_层更新();
	}

	private void 行动_生命值检测()
	{
		if (this.Data_主属性.生命值_当前值 <= 0f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			// Destroy is deferred to the end of the frame, so this rage pass still runs after it.
			// Units removed with the 铲除 flag skip the pass.
			if (!this.Data_主属性.铲除)
			{
				List<Data_单位主属性> list = new List<Data_单位主属性>();
				if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
				{
					list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
				}
				if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
				{
					list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
				}
				if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
				{
					list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
				}
				if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
				{
					list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
				}
				if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
				{
					list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
				}
				if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
				{
					list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
				}
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						if (this.判断_目标判断_骑士(list[i]))
						{
							输出.输出_状态(list[i].gameObject, "骑士狂暴", 8f);
						}
					}
				}
			}
		}
	}

	private void 行动_层更新()
	{
		this.Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(base.transform.position.y * -100f);
	}

	private void 行动_动画更新()
	{
		this.Data_主属性.transform.localScale = new Vector3(this.Data_主属性.判断_当前方向 * this.Data_主属性.属性修正_尺寸, this.Data_主属性.属性修正_尺寸, this.Data_主属性.属性修正_尺寸);
		this.Data_主属性.Data_Arm.transform.localPosition = new Vector2(0f, this.Data_主属性.判断_高度);
		if (this.Data_主属性.状态机_状态 != this.状态机_当前动画)
		{
			this.状态机_当前动画 = this.Data_主属性.状态机_状态;
			int 变体 = 0;
			this.Data_主属性.Data_Arm.animation.FadeIn(this.状态机_当前动画 + 变体.ToString(), -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		}
		if (this.Data_主属性.状态机_状态 == "stand")
		{
			this.Data_主属性.Data_Arm.animation.timeScale = this.Data_主属性.属性修正_全局速度 * this.Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
		}
		if (this.Data_主属性.状态机_状态 == "attack")
		{
			this.Data_主属性.Data_Arm.animation.timeScale = this.Data_主属性.属性修正_全局速度 * this.Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
		}
	}

	private void 行动_状态机()
	{
		if (this.Data_主属性.判断_当前目标 != null && !this.判断_目标判断(this.Data_主属性.判断_当前目标))
		{
			this.Data_主属性.判断_当前目标 = null;
		}
		string 状态机_状态 = this.Data_主属性.状态机_状态;
		// Facing is reset to 前进方向 every frame, because its targets are allies and never turn it.
		this.Data_主属性.判断_当前方向 = this.Data_主属性.判断_前进方向;
		if (!this.Data_主属性.特征_无法攻击 && 状态机_状态 == "stand")
		{
			this.状态改变_攻击();
		}
		// The cooldown grows in every state until it reaches 攻击_间隔上限.
		if (this.Data_主属性.攻击_间隔 < this.Data_主属性.攻击_间隔上限)
		{
			this.Data_主属性.攻击_间隔 += Time.deltaTime * this.Data_主属性.属性修正_全局速度 * this.Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
		}
		string 状态机_状态2 = this.Data_主属性.状态机_状态;
		if (状态机_状态2 == "attack" && this.Data_主属性.特征_无法攻击)
		{
			this.状态机_当前动画 = "";
			this.Data_主属性.状态机_状态 = "stand";
		}
	}

	private void 行动_目标集判断()
	{
		// Rows are gathered in order from 1 to 6, and the first ally that passes 判断_目标判断 becomes
		// the target. The return stops the scan at that ally, so no nearest-unit choice is made.
		if (this.Data_主属性.攻击_间隔 >= this.Data_主属性.攻击_间隔上限)
		{
			List<Data_单位主属性> list = new List<Data_单位主属性>();
			if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
			{
				list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
			}
			if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
			{
				list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
			}
			if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
			{
				list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
			}
			if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
			{
				list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
			}
			if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
			{
				list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
			}
			if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
			{
				list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
			}
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					if (this.判断_目标判断(list[i]))
					{
						this.Data_主属性.判断_当前目标 = list[i];
						return;
					}
				}
			}
		}
	}

	private void 状态改变_攻击()
	{
		if (this.Data_主属性.判断_当前目标 != null && this.Data_主属性.攻击_间隔 >= this.Data_主属性.攻击_间隔上限 && this.Data_主属性.状态机_状态 != "attack")
		{
			this.状态机_当前动画 = "";
			this.Data_主属性.状态机_状态 = "attack";
		}
	}

	private bool 判断_目标判断(Data_单位主属性 data)
	{
		bool 存活 = data.生命值_当前值 > 0f;
		bool 非自身 = data != this.Data_主属性;
		// An ally counts only when it has 1 or less left on its buff, so fully buffed allies do
		// not start a new cast. Distance is horizontal only, and the row is not compared.
		bool 状态将尽 = data.状态_公主向日葵状态时间 <= 1f;
		bool 普通种植 = data.种植判断_普通;
		bool 骑士或近战 = data.种族_骑士 || data.判断_近战;
		if (!存活 || !非自身 || !状态将尽 || !普通种植 || !骑士或近战)
		{
			return false;
		}
		bool 同阵营 = this.Data_主属性.判断_阵营 == data.判断_阵营;
		bool 可检测 = !data.特性_无法被单位检测;
		return 同阵营 && 可检测 && Mathf.Abs(base.transform.position.x - data.transform.position.x) <= this.Data_主属性.攻击_范围 * this.Data_主属性.属性修正_尺寸;
	}

	private bool 判断_目标判断_范围(Data_单位主属性 data)
	{
		bool 存活 = data.生命值_当前值 > 0f;
		bool 非自身 = data != this.Data_主属性;
		// Buff recipients skip the 种植判断_普通 and remaining-time checks used when choosing a target.
		// They still exclude undetectable and non-entity units, and may be in any row.
		if (!存活 || !非自身 || this.Data_主属性.判断_阵营 != data.判断_阵营 || (!data.种族_骑士 && !data.判断_近战))
		{
			return false;
		}
		if (data.特性_无法被单位检测 || data.特性_非实体单位)
		{
			return false;
		}
		return Mathf.Abs(base.transform.position.x - data.transform.position.x) <= this.Data_主属性.攻击_范围 * this.Data_主属性.属性修正_尺寸;
	}

	private bool 判断_目标判断_骑士(Data_单位主属性 data)
	{
		// Picks the allies that get 骑士狂暴 on death: knights with 种植判断_普通 set, not undetectable or
		// non-entity, and within horizontal range.
		bool 存活 = data.生命值_当前值 > 0f;
		bool 非自身 = data != this.Data_主属性;
		bool 普通种植 = data.种植判断_普通;
		if (!存活 || !非自身 || this.Data_主属性.判断_阵营 != data.判断_阵营 || !普通种植 || !data.种族_骑士)
		{
			return false;
		}
		if (data.特性_无法被单位检测 || data.特性_非实体单位)
		{
			return false;
		}
		return Mathf.Abs(base.transform.position.x - data.transform.position.x) <= this.Data_主属性.攻击_范围 * this.Data_主属性.属性修正_尺寸;
	}

	private void 响应_事件响应(string type, EventObject obj)
	{
		string name = obj.name;
		if (name == "ATTACK")
		{
			// The cooldown restarts at a random value within 0.1 of zero, so the next cast waits
			// about 攻击_间隔上限 of scaled time.
			this.Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
			List<Data_单位主属性> list = new List<Data_单位主属性>();
			if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
			{
				list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
			}
			if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
			{
				list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
			}
			if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
			{
				list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
			}
			if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
			{
				list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
			}
			if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
			{
				list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
			}
			if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
			{
				list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
			}
			// Counts every listed unit tagged 公主向日葵 across the six rows, whatever its faction or
			// distance.
			int 公主向日葵数 = 0;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					if (list[i].标签 == "公主向日葵")
					{
						公主向日葵数++;
					}
				}
			}
			for (int j = 0; j < list.Count; j++)
			{
				if (list[j] != null)
				{
					if (this.判断_目标判断_范围(list[j]))
					{
						// The buff visual is spawned only when the unit had no time left before
						// this refresh. Its height is 判断_身高 × 属性修正_尺寸.
						if (list[j].状态_公主向日葵状态时间 <= 0f)
						{
							TX_公主向日葵Buff buff = UnityEngine.Object.Instantiate<GameObject>(this.物体_BUFF).GetComponent<TX_公主向日葵Buff>();
							buff.Data_主属性 = list[j];
							buff.高度 = list[j].判断_身高 * list[j].属性修正_尺寸;
						}
						输出.输出_状态(list[j].gameObject, "公主向日葵状态", 10f);
						// Strength is capped at 3, so with 5 tagged units every ally gets 3 and
						// with 2 they get 2.
						if (公主向日葵数 > 3)
						{
							公主向日葵数 = 3;
						}
						list[j].状态_公主向日葵状态 = 公主向日葵数;
					}
				}
			}
		}
		else if (name == "ATTACK_END")
		{
			// Returning to stand lets a later scan start another cast once the cooldown is ready
			// again.
			this.Data_主属性.状态机_状态 = "stand";
		}
		else if (name == "DEATH")
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public Data_单位主属性 Data_主属性;

	public GameObject 物体_BUFF;

	public List<AudioClip> 音效_攻击 = new List<AudioClip>();

	public string 状态机_当前动画;
}
