/*
 * Clears the stored 关卡 level name when this screen starts.
 */
using UnityEngine;

public class Data_关卡界面初始化 : MonoBehaviour
{
    void Start ()
    {
        PlayerPrefs.DeleteKey("关卡");
	}

	void Update ()
    {
		
	}
}
