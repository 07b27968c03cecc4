using UnityEngine;

/// <summary>
/// Paired with 主人: it dies when 主人 is gone, destroys 主人 on its own death, and +1 sorts it just
/// above a unit at the same y.
/// </summary>
public class AI_玉米狗窝ai : MonoBehaviour
{
	public Data_单位主属性 Data_主属性;

	public GameObject 主人;

	// Start is called before the first frame update
	void Start()
	{
		Update();
	}
	void Update()
	{
		Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 1; ;
		//死亡
		if (主人 == null || Data_主属性.生命值_当前值 <= 0)
		{
			Destroy(this.gameObject);
		}
	}
	void OnDestroy()
	{
		//死亡
		if (主人 != null)
		{
			Destroy(主人);

		}
	}
}
