/*
 * Keeps a unit in the stand animation. Each frame it destroys the object at zero or less health,
 * faces along 前进方向, fades in stand0 when the state changes, draws a new random playback speed and
 * sorts by vertical position. It registers no frame events and has no attack or state logic.
 */
using UnityEngine;
using DragonBones;

public class AI_魔法书叶ai : MonoBehaviour
{
	public Data_单位主属性 Data_主属性;
	public string 状态机_当前动画;

	void Start()
	{
		Data_主属性.状态机_状态 = "stand";
		Update();
	}
	void Update()
	{

		行动_生命值检测();

		行动_动画更新();
		行动_层更新();

	}

	void 行动_生命值检测()
	{

		if (Data_主属性.生命值_当前值 <= 0)
		{
			Destroy(gameObject);
		}

	}
	void 行动_层更新()
	{

		// A smaller y gives a larger sortingOrder; y = 2 gives -200.
		Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder
				= (int)(transform.position.y * -100);


	}
	void 行动_动画更新()
	{
		Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

		Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);

		Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

		// Start fixes the state at stand, so this branch runs on the first call and then only if
		// 状态机_状态 is changed elsewhere.
		if (Data_主属性.状态机_状态 != 状态机_当前动画)
		{
			状态机_当前动画 = Data_主属性.状态机_状态;

			int Zroller = 0;

			Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + Zroller.ToString());
		}

		if (Data_主属性.状态机_状态 == "stand")
		{
			Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
		}

	}




	//判断目标是否符合条件
	bool 判断_目标判断_范围(Data_单位主属性 data)
	{
		//判断死亡
		if (data.生命值_当前值 <= 0) { return false; }

		//判断阵营
		if (Data_主属性.判断_阵营 != data.判断_阵营) { return false; }

		//判断魔法
		if (Data_主属性.种族_魔法 == false) { return false; }

		//判断特性 无法被监测到
		if (data.特性_无法被单位检测 == true) { return false; }


		//判断特性 这目标是非实体的，无法攻击到非实体
		if (data.特性_非实体单位 == true) { return false; }

		//如果判断通过

		return true;

	}

}
