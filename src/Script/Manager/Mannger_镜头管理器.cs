/*
 * Shakes this object: 震动 sets a strength and restarts the timer, and each frame until it runs out
 * the local position jitters by up to that strength in x and y around where Awake found it.
 */
using UnityEngine;

public class Mannger_镜头管理器 : MonoBehaviour
{
    public static Mannger_镜头管理器 GetMannger;

    public float 震动_时间上限 = 0.3f;
    float 震动_时间;
    float 震动_强度;
    Vector3 初始位置;

    void Awake()
    {
        GetMannger = this;
        初始位置 = transform.localPosition;
    }

    public void 震动(float 强度)
    {
        震动_强度 = 强度;
        震动_时间 = 震动_时间上限;
    }

    void Update()
    {
        if (震动_时间 > 0)
        {
            震动_时间 -= Time.deltaTime;
            transform.localPosition = 初始位置 + new Vector3(Random.Range(-震动_强度, 震动_强度), Random.Range(-震动_强度, 震动_强度), 0);
        }
        else
        {
            transform.localPosition = 初始位置;
        }
    }
}
