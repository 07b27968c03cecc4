/*
 * Animates a carrier unit whose 承载单位 list is filled by other units when they land on it. Every
 * frame it drops entries that are null or more than 1 unit away, resetting their height. It then
 * picks "cz" when carrying body type ≤ 1, "cz_fz" for larger units and "stand" when empty. While
 * it carries units its thickness is -0.5 instead of 0.5. When it is destroyed, carried units lose
 * 特性_可下水 unless they have it innately.
 */
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class AI_睡莲ai : MonoBehaviour
{
	//数据		
	public Data_单位主属性 Data_主属性;

	public string 状态机_当前动画;
	// Start is called before the first frame update
	void Start()
	{
		Data_主属性.状态机_状态 = "stand";
		Update();
	}

	// Update is called once per frame
	void Update()
	{
		行动_生命值检测();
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
		// The -25 offset draws it beneath units standing at the same height.
		Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) - 25; ;
	}
	private void 行动_动画更新()
	{
		for (int i = 0; i < Data_主属性.承载单位.Count; i++)
		{
			if (Data_主属性.承载单位[i] == null || Vector2.Distance(transform.position, Data_主属性.承载单位[i].transform.position) > 1)
			{
				Data_主属性.承载单位[i].判断_高度 = 0;
				Data_主属性.承载单位.Remove(Data_主属性.承载单位[i]);
			}
			else
			{
				if (Data_主属性.承载单位[i].判断_体型 <= 1)
				{
					if (Data_主属性.状态机_状态 != "cz")
					{
						Data_主属性.状态机_状态 = "cz";
					}
				}
				else
				{
					Data_主属性.状态机_状态 = "cz_fz";
				}
			}
		}
		if (Data_主属性.承载单位.Count <= 0)
		{
			Data_主属性.状态机_状态 = "stand";
			Data_主属性.判断_厚度 = 0.5f;
		}
		else
		{
			Data_主属性.判断_厚度 = -0.5f;
		}
		Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
		Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸); ;
		Data_主属性.Data_Arm.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度);
		if (Data_主属性.状态机_状态 != 状态机_当前动画)
		{
			状态机_当前动画 = Data_主属性.状态机_状态;
			int 层初值 = 0;
			Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 层初值.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		}
		//单位移动速度
		if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "cz" || Data_主属性.状态机_状态 == "cz_fz")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
		}
	}
	private void OnDestroy()
	{
		for (int i = 0; i < Data_主属性.承载单位.Count; i++)
		{
			if (Data_主属性.承载单位[i].特性_天生可下水 == false)
			{
				Data_主属性.承载单位[i].特性_可下水 = false;
			}
		}
	}
}
