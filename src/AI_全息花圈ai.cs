/*
 * Runs a support unit that always faces its 前进方向. On each ATTACK frame event of its animation, it
 * gives the 全息花圈 status for 2.5 to every qualifying ally in its row. It plays stand or attack
 * clips according to 状态机_状态 and draws just above units at the same height.
 */
using System;
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class AI_全息花圈ai : MonoBehaviour
{
	private void Start()
	{
		Mannger_游戏管理器 getMannger = Mannger_游戏管理器.GetMannger;
		// Staggers this unit's first repeating call using the manager's shared time point, which
		// wraps back to zero past 检测_时间上限.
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
		}
	}

	private void 行动_层更新()
	{
		// The +10 draws this unit over any unit at the same y, since those get y × -100 with no
		// offset.
		this.Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(base.transform.position.y * -100f) + 10;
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
		this.Data_主属性.判断_当前方向 = this.Data_主属性.判断_前进方向;
	}

	private bool 判断_目标判断_范围(Data_单位主属性 data)
	{
		bool 存活 = data.生命值_当前值 > 0f;
		bool 非自身 = data != this.Data_主属性;
		bool 同阵营 = this.Data_主属性.判断_阵营 == data.判断_阵营;
		bool 普通种植 = data.种植判断_普通;
		if (!存活 || !非自身 || !同阵营 || !普通种植)
		{
			return false;
		}
		// Undetectable or non-entity allies qualify only while they already carry the status, so
		// the effect renews on them but never starts on them.
		if (data.特性_无法被单位检测 || data.特性_非实体单位)
		{
			bool 全息花圈中 = data.状态_全息花圈 > 0f;
			if (!全息花圈中)
			{
				return false;
			}
		}
		// Reach grows with size: 攻击_范围 2 with 属性修正_尺寸 1.5 covers 3 units of x on either side, and
		// only in the same row.
		return Mathf.Abs(base.transform.position.x - data.transform.position.x) <= this.Data_主属性.攻击_范围 * this.Data_主属性.属性修正_尺寸 && data.判断_行 == this.Data_主属性.判断_行;
	}

	private void 响应_事件响应(string type, EventObject obj)
	{
		if (obj.name == "ATTACK")
		{
			// The row's units are copied into a new list before any status is applied.
			List<Data_单位主属性> list = new List<Data_单位主属性>();
			if (Mannger_游戏管理器.GetMannger.单位集_获取(this.Data_主属性.判断_行) != null)
			{
				list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(this.Data_主属性.判断_行));
			}
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					if (this.判断_目标判断_范围(list[i]))
					{
						输出.输出_状态(list[i].gameObject, "全息花圈", 2.5f);
					}
				}
			}
		}
	}

	public Data_单位主属性 Data_主属性;

	public string 状态机_当前动画;
}
