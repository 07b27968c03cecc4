/*
 * Destroys its own object once 主人 is null or destroyed.
 */
using UnityEngine;

public class AI_空格ai : MonoBehaviour
{
    public GameObject 主人;

    void Start()
    {
        
    }

    void Update()
    {
        if (主人 == null)
        { Destroy(gameObject); }
    }
}
