/*
 * Runs a single-use unit: it starts in "attack", and its ATTACK frame event spawns 物体_子弹 and hands
 * it every matching unit in its own row and both adjacent rows. ATTACK_END then switches to
 * "death", and the DEATH event destroys the object. Zero health also forces "death" through
 * 行动_生命值检测. The state machine itself only syncs direction, because all transitions come from the
 * health check and animation events.
 */
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class AI_磁暴红莓ai : MonoBehaviour
{
	//数据		
	public Data_单位主属性 Data_主属性;
	public List<AudioClip> 音效_攻击 = new List<AudioClip>();
	public GameObject 物体_子弹;

	public string 状态机_当前动画;
	// Start is called before the first frame update
	void Start()
	{

		// It starts attacking immediately and never waits in "stand".
		Data_主属性.状态机_状态 = "attack";
		//侦听动画事件
		Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
		Update();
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

			Data_主属性.状态机_状态 = "death";
		}
	}
	private void 行动_层更新()
	{
		if (Data_主属性.状态机_状态 == "death")
		{
			// While dying, the +1000 offset draws it above everything at nearby heights.
			Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 1000; ;
		}
		else
		{
			Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) ; ;
		}
	}
	private void 行动_动画更新()
	{
		Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸); ;
		Data_主属性.Data_Arm.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度);
		if (Data_主属性.状态机_状态 != 状态机_当前动画)
		{
			状态机_当前动画 = Data_主属性.状态机_状态;
			int 层初值 = 0;
			Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 层初值.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		}
		//单位移动速度
		if (Data_主属性.状态机_状态 == "stand")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
		}
		//单位攻击速度
		if (Data_主属性.状态机_状态 == "attack")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
		}
		//单位死亡速度
		if (Data_主属性.状态机_状态 == "death")
		{
			// The death animation plays at a fixed 1.3 to 1.4 times speed, independent of movement
			// and attack modifiers.
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(1.3f, 1.4f);
		}
	}

	private void 行动_状态机()
	{
		string 状态 = Data_主属性.状态机_状态;
		Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
		switch (状态)
		{
			case "stand":
				return;
			case "attack":
				return;
			case "death":
				return;
		}
	}

	/// <summary>
	/// Accepts only living, detectable, non-Boss enemies that are moving and do not occupy a cell.
	/// The unit itself or its 金属绑定物 must be metal, or it must have remaining armour with 防具_特性_金属.
	/// It must also be within the size-scaled horizontal range.
	/// </summary>
	private bool 判断_目标判断(Data_单位主属性 data)
	{
		if (data.生命值_当前值 > 0 == false)
		{
			return false;
		}
		if (Data_主属性.判断_阵营 == data.判断_阵营)
		{
			return false;
		}
		if (data.特性_无法被单位检测 == true || data.判断_Boss == true)
		{
			return false;
		}
		if(data.移动_移动速度 > 0 == false || data.判断_占据格子 == true)
		{
			 return false;
		}
		if (!(data.特性_金属 == true || data.特性_金属绑定物 == true))
		{
			if (!(data.防具_当前值 > 0 == true && data.防具_特性_金属 == true))
			{
				return false;
			}
		}
		if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)
		{
			return false;
		}
		if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
		{
			return false;
		}
		return true;
	}
	private void 响应_事件响应(string type, EventObject obj)
	{
		switch (obj.name)
		{
			case "ATTACK":
				Mannger_镜头管理器.GetMannger.震动(0.2f);
				输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
				// The row lists are gathered after the spawn, and every matching unit is added to
				// the spawned object's Obj list.
				TX_磁暴红莓电磁 s = Instantiate(物体_子弹, transform.position, Quaternion.identity).GetComponent<TX_磁暴红莓电磁>();
				List<Data_单位主属性> 所属单位集a = new List<Data_单位主属性>();
				if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
				{
					所属单位集a.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
				}
				if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
				{
					所属单位集a.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));

				}
				if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
				{
					所属单位集a.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
				}
				for (int i = 0; i < 所属单位集a.Count; i++)
				{
					if (所属单位集a[i] != null)
					{
						if (判断_目标判断(所属单位集a[i]) == true)
						{
							s.Obj.Add(所属单位集a[i]);
						}
					}
				}
				break;
			case "ATTACK_END":
				Data_主属性.状态机_状态 = "death";
				break;
			case "DEATH":
				Destroy(this.gameObject);
				break;
		}
	}
}
