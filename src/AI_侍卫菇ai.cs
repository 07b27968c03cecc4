/*
 * Runs a unit that attacks enemies in its own row, using a close strike or a fired bullet
 * depending on distance. A repeating scan keeps the nearest valid enemy as the target. Each frame,
 * Update handles health, then the state machine, then animation, then draw order. Shared state
 * lives on Data_主属性: 状态机_状态 names the clip to play, and 攻击_间隔 is a cooldown that counts up to
 * 攻击_间隔上限. Animation frame events deal the damage, spawn the bullet and return the unit to stand.
 */
using System;
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class AI_侍卫菇ai : MonoBehaviour
{
	private void Start()
	{
		// The first scan waits for the manager's shared 检测_时间点. Each new unit advances that value
		// by one frame and wraps it to zero past 检测_时间上限, so units spawned together scan on
		// different frames.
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
		// The order matters because the state machine sets the state that the animation step then
		// fades in. Destroy only takes effect later in the frame, so the later steps still run
		// after a lethal check.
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
		// Lower positions draw in front: y = 1.5 gives order -150 and y = -2 gives 200, and the
		// int cast truncates toward zero.
		this.Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(base.transform.position.y * -100f);
	}

	private void 行动_动画更新()
	{
		if (this.Data_主属性.判断_当前目标 == null)
		{
			this.Data_主属性.判断_当前方向 = this.Data_主属性.判断_前进方向;
		}
		else
		{
			if (this.Data_主属性.判断_当前目标.transform.position.x > base.transform.position.x)
			{
				this.Data_主属性.判断_当前方向 = 1f;
			}
			if (this.Data_主属性.判断_当前目标.transform.position.x < base.transform.position.x)
			{
				this.Data_主属性.判断_当前方向 = -1f;
			}
		}
		this.Data_主属性.transform.localScale = new Vector3(this.Data_主属性.判断_当前方向 * this.Data_主属性.属性修正_尺寸, this.Data_主属性.属性修正_尺寸, this.Data_主属性.属性修正_尺寸);
		this.Data_主属性.Data_Arm.transform.localPosition = new Vector2(0f, this.Data_主属性.判断_高度);
		// Fades in the clip named by the state plus variant 0, such as stand0, only when the state
		// has changed. Clearing 状态机_当前动画 elsewhere forces the same state's clip to replay.
		if (this.Data_主属性.状态机_状态 != this.状态机_当前动画)
		{
			this.状态机_当前动画 = this.Data_主属性.状态机_状态;
			int 变体 = 0;
			this.Data_主属性.Data_Arm.animation.FadeIn(this.状态机_当前动画 + 变体.ToString(), -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		}
		if (this.Data_主属性.状态机_状态 == "stand")
		{
			// The playback rate gets a new 0.8–1.2 random factor every frame.
			this.Data_主属性.Data_Arm.animation.timeScale = this.Data_主属性.属性修正_全局速度 * this.Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
		}
		if (this.Data_主属性.状态机_状态 == "attack" || this.Data_主属性.状态机_状态 == "attack_jz")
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
		if (!this.Data_主属性.特征_无法攻击 && 状态机_状态 == "stand")
		{
			this.状态改变_攻击();
		}
		if (this.Data_主属性.状态机_状态 != "sj" && this.Data_主属性.攻击_间隔 < this.Data_主属性.攻击_间隔上限)
		{
			this.Data_主属性.攻击_间隔 += Time.deltaTime * this.Data_主属性.属性修正_全局速度 * this.Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
		}
		string 状态机_状态2 = this.Data_主属性.状态机_状态;
		if (状态机_状态2 != "stand")
		{
			if (状态机_状态2 != "attack")
			{
				if (状态机_状态2 == "attack_jz" && this.Data_主属性.特征_无法攻击)
				{
					this.状态机_当前动画 = "";
					this.Data_主属性.状态机_状态 = "stand";
				}
			}
			else if (this.Data_主属性.特征_无法攻击)
			{
				this.状态机_当前动画 = "";
				this.Data_主属性.状态机_状态 = "stand";
			}
		}
	}

	private void 行动_目标集判断()
	{
		// Scans only when the cooldown is ready, the state is not sj and the row is nonzero. A
		// candidate replaces the current target only if it is strictly nearer, so the loop ends on
		// the nearest valid unit, and ties keep the earlier one.
		if (this.Data_主属性.状态机_状态 != "sj" && this.Data_主属性.攻击_间隔 >= this.Data_主属性.攻击_间隔上限 && this.Data_主属性.判断_行 != 0)
		{
			List<Data_单位主属性> list = Mannger_游戏管理器.GetMannger.单位集_获取(this.Data_主属性.判断_行);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					if (this.判断_目标判断(list[i]))
					{
						this.Data_主属性.判断_当前目标 = list[i];
					}
				}
			}
		}
	}

	private void 状态改变_攻击()
	{
		if (this.Data_主属性.判断_当前目标 != null)
		{
			if (this.Data_主属性.攻击_间隔 >= this.Data_主属性.攻击_间隔上限)
			{
				// Distance is measured to the target's edge: centres 4 apart with 厚度 0.8 give 3.2,
				// which is within 3.5, so attack_jz is chosen. Anything farther uses attack.
				if (Vector2.Distance(base.transform.position, this.Data_主属性.判断_当前目标.transform.position) - this.Data_主属性.判断_当前目标.判断_厚度 <= 3.5f)
				{
					if (this.Data_主属性.状态机_状态 != "attack_jz")
					{
						this.状态机_当前动画 = "";
						this.Data_主属性.状态机_状态 = "attack_jz";
					}
				}
				else if (this.Data_主属性.状态机_状态 != "attack")
				{
					this.状态机_当前动画 = "";
					this.Data_主属性.状态机_状态 = "attack";
				}
			}
		}
	}

	private bool 判断_目标判断(Data_单位主属性 data)
	{
		bool 存活 = data.生命值_当前值 > 0f;
		bool 敌对阵营 = this.Data_主属性.判断_阵营 != data.判断_阵营;
		bool 可检测 = !data.特性_无法被单位检测;
		bool 类型可攻击 = data.判断_碰撞类型 == 单位_碰撞类型.地面 || data.判断_碰撞类型 == 单位_碰撞类型.低矮 || data.判断_碰撞类型 == 单位_碰撞类型.低空;
		if (!存活 || !敌对阵营 || !可检测 || !类型可攻击)
		{
			return false;
		}
		// An enemy behind the facing direction is rejected only when it is farther than 3.5, so a
		// close enemy behind can still be picked.
		float currentDistance = Vector2.Distance(base.transform.position, data.transform.position) - data.判断_厚度;
		if (this.Data_主属性.判断_当前方向 > 0f)
		{
			if (data.transform.position.x < base.transform.position.x && currentDistance > 3.5f)
			{
				return false;
			}
		}
		else if (data.transform.position.x > base.transform.position.x && currentDistance > 3.5f)
		{
			return false;
		}
		if (currentDistance > this.Data_主属性.攻击_范围 || data.判断_行 != this.Data_主属性.判断_行)
		{
			return false;
		}
		if (this.Data_主属性.判断_当前目标 == null || !(data != this.Data_主属性.判断_当前目标))
		{
			return true;
		}
		if (Vector2.Distance(base.transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(base.transform.position, this.Data_主属性.判断_当前目标.transform.position) - this.Data_主属性.判断_当前目标.判断_厚度)
		{
			return false;
		}
		return true;
	}

	private void 响应_事件响应(string type, EventObject obj)
	{
		string name = obj.name;
		if (name == "ATTACK_JZ")
		{
			// The strike leaves 0.2–0.25 already on the cooldown, unlike the shot's reset near
			// zero. Damage is doubled and scaled by 属性修正_伤害值 and 状态_蛇草头.
			this.Data_主属性.攻击_间隔 = UnityEngine.Random.Range(0.2f, 0.25f);
			if (this.Data_主属性.判断_当前目标 != null)
			{
				输出.输出_音效(this.音效_近战攻击[UnityEngine.Random.Range(0, this.音效_近战攻击.Count)]);
				输出.输出_伤害(base.gameObject, this.Data_主属性.判断_当前目标.gameObject, this.Data_主属性.攻击_伤害值 * 2f * this.Data_主属性.属性修正_伤害值 * this.Data_主属性.状态_蛇草头, 伤害_攻击类型.刺穿, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
				输出.输出_状态(this.Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
			}
		}
		else if (name == "ATTACK")
		{
			this.Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
			输出.输出_音效(this.音效_攻击[UnityEngine.Random.Range(0, this.音效_攻击.Count)]);
			// The bullet starts 0.25 ahead in the facing direction and flies horizontally at speed
			// 12 for 0.8. It takes its scale from the shooter, so it points the same way.
			Data_子弹主属性 子弹 = UnityEngine.Object.Instantiate<GameObject>(this.物体_子弹, base.transform.position + new Vector3(this.Data_主属性.判断_当前方向 * 0.25f, 0f, 0f), Quaternion.identity).GetComponent<Data_子弹主属性>();
			子弹.判断_阵营 = this.Data_主属性.判断_阵营;
			子弹.攻击_伤害值 = this.Data_主属性.攻击_伤害值 * this.Data_主属性.属性修正_伤害值;
			子弹.生命值_上限值 = 1f;
			子弹.生命值_当前值 = 1f;
			子弹.移动_方向 = new Vector2(this.Data_主属性.判断_当前方向, 0f);
			子弹.移动_移动速度 = 12f;
			子弹.判断_高度 = 1.5f;
			子弹.生命周期 = 0.8f;
			子弹.碰撞_碰撞箱上位置 = 子弹.transform.position.x;
			子弹.transform.localScale = new Vector3(this.Data_主属性.判断_当前方向 * this.Data_主属性.属性修正_尺寸, this.Data_主属性.属性修正_尺寸, this.Data_主属性.属性修正_尺寸);
		}
		else if (name == "ATTACK_END")
		{
			this.Data_主属性.状态机_状态 = "stand";
		}
		else if (name == "DEATH")
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public Data_单位主属性 Data_主属性;

	public GameObject 物体_子弹;

	public List<AudioClip> 音效_攻击 = new List<AudioClip>();

	public List<AudioClip> 音效_近战攻击 = new List<AudioClip>();

	public string 状态机_当前动画;
}
