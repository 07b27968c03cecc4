using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_气球僵尸ai : MonoBehaviour
{
	public Data_单位主属性 Data_主属性;

	public GameObject 掉落物_胳膊;

	public GameObject 掉落物_头部;

	public GameObject 掉落物_帽子;

	public List<AudioClip> 音效_攻击 = new List<AudioClip>();

	public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();

	public List<AudioClip> 音效_吞噬 = new List<AudioClip>();

	public List<AudioClip> 音效_断肢 = new List<AudioClip>();

	public List<AudioClip> 音效_倒地 = new List<AudioClip>();

	public List<AudioClip> 音效_气球爆炸 = new List<AudioClip>();

	private float 底线高度 = 0.75f;

	public float Y加速度;

	public float 气球生命值 = 100f;

	public float 气球生命值上限 = 100f;

	public int 气球临界状态;

	public string 状态机_当前动画;

	public float 移动速率;

	private void Start()
	{
		Mannger_游戏管理器 getMannger = Mannger_游戏管理器.GetMannger;
		InvokeRepeating("行动_目标集判断", getMannger.检测_时间点, getMannger.检测_时间间隔);
		getMannger.检测_时间点 += Time.deltaTime;
		if (getMannger.检测_时间点 > getMannger.检测_时间上限)
		{
			getMannger.检测_时间点 = 0f;
		}
		Data_主属性.状态机_状态 = "stand";
		Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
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
		if (气球临界状态 == 0 && 气球生命值 <= 气球生命值上限 * 0.66f)
		{
			气球临界状态 = 1;
			Slot 气球2 = Data_主属性.Data_Arm.armature.GetSlot("气球2");
			气球2.displayIndex = -1;
			气球2.displayController = "null";
			输出.输出_音效(音效_气球爆炸[UnityEngine.Random.Range(0, 音效_气球爆炸.Count)]);
		}
		if (气球临界状态 == 1 && 气球生命值 <= 气球生命值上限 * 0.33f)
		{
			气球临界状态 = 2;
			Slot 气球3 = Data_主属性.Data_Arm.armature.GetSlot("气球3");
			气球3.displayIndex = -1;
			气球3.displayController = "null";
			输出.输出_音效(音效_气球爆炸[UnityEngine.Random.Range(0, 音效_气球爆炸.Count)]);
		}
		if (气球临界状态 == 2 && 气球生命值 <= 0f)
		{
			气球临界状态 = 3;
			Slot 气球1 = Data_主属性.Data_Arm.armature.GetSlot("气球1");
			气球1.displayIndex = -1;
			气球1.displayController = "null";
			输出.输出_音效(音效_气球爆炸[UnityEngine.Random.Range(0, 音效_气球爆炸.Count)]);
			Data_主属性.状态机_状态 = "jp";
		}
		if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
		{
			Slot 帽子 = Data_主属性.Data_Arm.armature.GetSlot("帽子");
			帽子.displayIndex = -1;
			帽子.displayController = "null";
			Data_主属性.生命值_临界状态 = 1;
			输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
			if (!Data_主属性.无尽创建)
			{
				Data_掉落物主属性 帽子掉落 = UnityEngine.Object.Instantiate(掉落物_帽子, base.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
				帽子掉落.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
				if (气球生命值 > 0f)
				{
					帽子掉落.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * 1.6f, Data_主属性.判断_高度 + 1.8f * Data_主属性.属性修正_尺寸);
				}
				else
				{
					帽子掉落.图像.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度 + 2.4f * Data_主属性.属性修正_尺寸);
				}
				帽子掉落.Y落点 = base.transform.position.y;
				帽子掉落.尺寸 = Data_主属性.属性修正_尺寸;
			}
		}
		if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
		{
			Data_主属性.Data_Arm.armature.GetSlot("右手").displayIndex = 1;
			Data_主属性.生命值_临界状态 = 2;
			输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
			if (!Data_主属性.无尽创建)
			{
				Data_掉落物主属性 胳膊掉落 = UnityEngine.Object.Instantiate(掉落物_胳膊, base.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
				胳膊掉落.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
				if (气球生命值 > 0f)
				{
					胳膊掉落.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * 0.8f, Data_主属性.判断_高度 + 0.5f * Data_主属性.属性修正_尺寸);
				}
				else
				{
					胳膊掉落.图像.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
				}
				胳膊掉落.Y落点 = base.transform.position.y;
				胳膊掉落.尺寸 = Data_主属性.属性修正_尺寸;
			}
		}
		if (Data_主属性.生命值_临界状态 == 2 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0f + Data_主属性.生命值_临界值)
		{
			Slot 头部 = Data_主属性.Data_Arm.armature.GetSlot("头部");
			头部.displayIndex = -1;
			头部.displayController = "null";
			Slot 嘴 = Data_主属性.Data_Arm.armature.GetSlot("嘴");
			嘴.displayIndex = -1;
			嘴.displayController = "null";
			Data_主属性.生命值_临界状态 = 3;
			输出.输出_音效(音效_断肢[UnityEngine.Random.Range(0, 音效_断肢.Count)]);
			if (!Data_主属性.无尽创建)
			{
				Data_掉落物主属性 头部掉落 = UnityEngine.Object.Instantiate(掉落物_头部, base.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
				头部掉落.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
				if (气球生命值 > 0f)
				{
					头部掉落.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * 1.2f, Data_主属性.判断_高度 + 1.4f * Data_主属性.属性修正_尺寸);
				}
				else
				{
					头部掉落.图像.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度 + 2f * Data_主属性.属性修正_尺寸);
				}
				头部掉落.Y落点 = base.transform.position.y;
				头部掉落.尺寸 = Data_主属性.属性修正_尺寸;
			}
		}
		if (Data_主属性.生命值_临界状态 == 3)
		{
			Data_主属性.生命值_当前值 -= 30f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
		}
		if (气球生命值 <= 0f || Data_主属性.生命值_当前值 <= 0f)
		{
			Y加速度 += Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * 0.15f;
			Data_主属性.判断_高度 -= Y加速度;
			if (Data_主属性.判断_高度 < 0f)
			{
				Data_主属性.判断_高度 = 0f;
			}
		}
		if (!(Data_主属性.生命值_当前值 <= 0f))
		{
			return;
		}
		if (气球生命值 > 0f)
		{
			if (Data_主属性.状态机_状态 != "death")
			{
				输出.输出_音效(音效_气球爆炸[UnityEngine.Random.Range(0, 音效_气球爆炸.Count)]);
				Data_主属性.状态机_状态 = "death";
				Data_主属性.生命值_临界状态 = 4;
			}
		}
		else if (Data_主属性.状态机_状态 != "death_jp")
		{
			Data_主属性.状态机_状态 = "death_jp";
			Data_主属性.生命值_临界状态 = 4;
		}
	}

	private void 行动_层更新()
	{
		Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(base.transform.position.y * -100f);
	}

	private void 行动_动画更新()
	{
		if (Data_主属性.判断_高度 > 1.25f)
		{
			Data_主属性.判断_碰撞类型 = 单位_碰撞类型.飞行;
		}
		if (Data_主属性.判断_高度 > 0.25f && Data_主属性.判断_高度 <= 1.25f)
		{
			Data_主属性.判断_碰撞类型 = 单位_碰撞类型.低空;
		}
		if (Data_主属性.判断_高度 <= 0.25f)
		{
			Data_主属性.判断_碰撞类型 = 单位_碰撞类型.地面;
		}
		Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
		Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
		Data_主属性.Data_Arm.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度);
		if (Data_主属性.状态机_状态 != 状态机_当前动画)
		{
			状态机_当前动画 = Data_主属性.状态机_状态;
			int 变体 = 0;
			Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 变体, -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		}
		if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "stand_jp")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
		}
		if (Data_主属性.状态机_状态 == "walk" || Data_主属性.状态机_状态 == "walk_jp")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * UnityEngine.Random.Range(0.8f, 1.2f);
		}
		if (Data_主属性.状态机_状态 == "attack_jp")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
		}
		if (Data_主属性.状态机_状态 == "death" || Data_主属性.状态机_状态 == "death_jp" || Data_主属性.状态机_状态 == "jp" || Data_主属性.状态机_状态 == "sq")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
		}
	}

	private void 行动_状态机()
	{
		if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
		{
			Data_主属性.判断_当前目标 = null;
		}
		string 状态机_状态 = Data_主属性.状态机_状态;
		if (Data_主属性.特征_无法攻击 ? false : (状态机_状态 == "stand_jp" || 状态机_状态 == "walk_jp"))
		{
			状态改变_攻击();
		}
		if (Data_主属性.特征_无法移动 ? false : (状态机_状态 == "stand" || 状态机_状态 == "stand_jp"))
		{
			状态改变_移动();
		}
		if (状态机_状态 != "walk" && 状态机_状态 != "walk_jp")
		{
			移动速率 = 0f;
		}
		switch (Data_主属性.状态机_状态)
		{
		case "sq":
		{
			if (Data_主属性.判断_当前目标 != null)
			{
				float 目标身高 = Data_主属性.判断_当前目标.判断_身高;
				Data_主属性.判断_高度 += Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * (1.5f + Data_主属性.判断_当前目标.判断_身高 * 0.75f);
				if (Data_主属性.判断_高度 > 1f + 目标身高)
				{
					Data_主属性.判断_高度 = 1f + 目标身高;
				}
			}
			break;
		}
		case "walk":
		{
			if (Data_主属性.特征_无法移动)
			{
				Data_主属性.状态机_状态 = "stand";
				break;
			}
			if (Data_主属性.判断_当前目标 != null)
			{
				if (!判断_目标判断(Data_主属性.判断_当前目标))
				{
					Data_主属性.判断_当前目标 = null;
				}
				else if (Data_主属性.判断_高度 >= 1f + Data_主属性.判断_当前目标.判断_身高 || Data_主属性.判断_当前目标.判断_碰撞类型 == 单位_碰撞类型.低矮)
				{
					base.transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0f) * Data_主属性.移动_移动速度 * 1.5f * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
				}
				else if (!(Data_主属性.状态机_状态 == "sq"))
				{
					Data_主属性.状态机_状态 = "sq";
				}
			}
			else
			{
				if (Data_主属性.判断_高度 > 底线高度)
				{
					Data_主属性.判断_高度 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * 1.5f;
					if (Data_主属性.判断_高度 < 底线高度)
					{
						Data_主属性.判断_高度 = 底线高度;
					}
				}
				base.transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0f) * Data_主属性.移动_移动速度 * 1.5f * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
			}
			break;
		}
		case "walk_jp":
		{
			if (Data_主属性.特征_无法移动)
			{
				Data_主属性.状态机_状态 = "stand_jp";
				break;
			}
			if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
			{
				Data_主属性.状态机_状态 = "stand_jp";
				break;
			}
			base.transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0f) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
			break;
		}
		case "attack_jp":
		{
			if (Data_主属性.特征_无法攻击)
			{
				Data_主属性.状态机_状态 = "stand_jp";
			}
			else if (Data_主属性.判断_当前目标 != null)
			{
				if (Data_主属性.生命值_临界状态 < 3)
				{
					输出.输出_伤害(base.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
					if (Data_主属性.判断_当前目标.生命值_当前值 <= 0f)
					{
						输出.输出_音效(音效_吞噬[UnityEngine.Random.Range(0, 音效_吞噬.Count)]);
					}
				}
			}
			else
			{
				Data_主属性.状态机_状态 = "stand";
			}
			break;
		}
		}
	}

	private void 行动_目标集判断()
	{
		if (Data_主属性.判断_行 != 0)
		{
			List<Data_单位主属性> list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null && 判断_目标判断(list[i]))
				{
					Data_主属性.判断_当前目标 = list[i];
				}
			}
		}
	}

	private void 状态改变_攻击()
	{
		if (Data_主属性.判断_当前目标 != null)
		{
			Data_主属性.状态机_状态 = "attack_jp";
		}
	}

	private void 状态改变_移动()
	{
		if (Data_主属性.判断_当前目标 == null)
		{
			if (气球生命值 > 0f)
			{
				Data_主属性.状态机_状态 = "walk";
			}
			else
			{
				Data_主属性.状态机_状态 = "walk_jp";
			}
		}
	}

	private void 事件响应_伤害(object[] A)
	{
		float 伤害 = (float)A[0];
		伤害_攻击类型 攻击类型 = (伤害_攻击类型)A[1];
		if (攻击类型 == 伤害_攻击类型.刺穿)
		{
			气球生命值 -= 伤害;
		}
	}

	private bool 判断_目标判断(Data_单位主属性 data)
	{
		if (!(data.生命值_当前值 > 0f))
		{
			return false;
		}
		if (Data_主属性.判断_阵营 == data.判断_阵营)
		{
			return false;
		}
		if (data.特性_无法被单位检测)
		{
			return false;
		}
		if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
		{
			return false;
		}
		if (Data_主属性.判断_当前方向 > 0f)
		{
			if (!(data.transform.position.x >= base.transform.position.x - data.判断_厚度))
			{
				return false;
			}
		}
		else if (!(data.transform.position.x <= base.transform.position.x + data.判断_厚度))
		{
			return false;
		}
		if (!(Vector2.Distance(base.transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))
		{
			return false;
		}
		if (data.判断_行 != Data_主属性.判断_行)
		{
			return false;
		}
		if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 && !(Vector2.Distance(base.transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(base.transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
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
			if (Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 3)
			{
				if (Data_主属性.判断_当前目标.判断_障碍物)
				{
					输出.输出_音效(音效_攻击障碍[UnityEngine.Random.Range(0, 音效_攻击障碍.Count)]);
				}
				else
				{
					输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
				}
				输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
			}
			break;
		case "SQ":
			状态机_当前动画 = "";
			Data_主属性.状态机_状态 = "walk";
			break;
		case "JP":
			Data_主属性.状态机_状态 = "stand_jp";
			break;
		case "DEATH_SOUND":
			输出.输出_音效(音效_倒地[UnityEngine.Random.Range(0, 音效_倒地.Count)]);
			break;
		case "DEATH":
			UnityEngine.Object.Destroy(base.gameObject);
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
