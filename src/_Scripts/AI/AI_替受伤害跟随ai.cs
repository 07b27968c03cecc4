/*
 * Pins this object's x to 目标's x each frame, keeps its own y, and destroys itself once 目标 is null
 * or destroyed.
 */
using UnityEngine;

public class AI_替受伤害跟随ai : MonoBehaviour
{
    public Transform 目标;

    void Start()
    {

    }

    void Update()
    {
        if (目标 != null)
        {
            transform.position = new Vector3(目标.transform.position.x, transform.position.y);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
