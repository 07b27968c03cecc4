/*
 * Lets a UI hint box destroy its own GameObject when 销毁 is called.
 */
using UnityEngine;

public class Data_UI提示框 : MonoBehaviour {
    
	void Start ()
    {
	}

	void Update ()
    {
	}

    public void 销毁()
    {
        Destroy(gameObject);
    }
}
