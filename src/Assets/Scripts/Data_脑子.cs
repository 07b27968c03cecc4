/*
 * Collectible that either drifts down from the sky or pops up and falls under gravity, fading out
 * if not collected. Landing after a pop collects it automatically. Collecting adds 阳光值 to 资源_阳光2.
 * The object then flies toward UI_阳光框2 and is destroyed within one unit of it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Data_脑子 : MonoBehaviour
{
    public bool 拾取状态;
    public int 阳光值;
    public float 尺寸;
    /// <summary>
    /// Life falls by 0.3 per game second, so fading starts after about 10 s and the object is
    /// removed at about 13.3 s.
    /// </summary>
    private float 生命周期 = 4;

    public float X速度;
    public float Y速度;
    public float Y落点;
    public bool 从天而降;
    public SpriteRenderer 光芒;
    public SpriteRenderer 阳光内核;
    public List<AudioClip> 音效_拾取 = new List<AudioClip>();

    void Start()
    {
        // Sky drops sink at a constant -1 with no gravity. Popped ones launch upward at 8, with an
        // integer sideways speed from -3 to 2.
        if (从天而降)
        { Y速度 = -1; }
        else
        {
            X速度 = Random.Range(-3, 3);
            Y速度 = 8;
        }
    }

    void Update()
    {
        光芒.transform.Rotate(new Vector3(0, 0, -1) * 50f* Time.deltaTime* Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);

        if (拾取状态)
        {
            if (Mannger_UI管理器.GetMannger != null)
            {
                // The UI frame's screen position is converted to world space every frame, so the
                // flight target follows camera moves.
                Vector3 目标 = Camera.main.ScreenToWorldPoint(Mannger_UI管理器.GetMannger.UI_阳光框2.transform.position);
                目标.z = 0;
                transform.position = Vector3.Lerp(transform.position, 目标, Time.deltaTime * 3);
                if (Vector3.Distance(transform.position, 目标) < 1)
                {
                    Destroy(gameObject);
                }
            }
        }
        else
        {
            // Sky drops stop at Y落点 and wait there to be collected until they fade.
            transform.Translate(new Vector2(X速度, 0) * 尺寸 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
            transform.Translate(new Vector2(0, Y速度) * 尺寸 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
            if (transform.position.y < Y落点)
            {
                transform.position = new Vector2(transform.position.x, Y落点);
                if (!从天而降 && !拾取状态)
                { 拾取阳光(); }
            }
            if (!从天而降)
            {
                Y速度 -= 20 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
                X速度 = Mathf.Lerp(X速度, 0, Time.deltaTime * 2);
            }

            生命周期 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * 0.3f;
            if (生命周期 <= 1)
            { 阳光内核.color = new Color(1, 1, 1, 生命周期); 光芒.color = new Color(1, 1, 1, 生命周期); }
            if (生命周期 <= 0)
            { Destroy(gameObject); }
        }
    }

    public void 拾取阳光()
    {
        // This guard means repeated calls, such as clicks and landings, credit the value only
        // once.
        if (拾取状态 == false)
        { 
            拾取状态 = true;
            Mannger_UI管理器.GetMannger.资源_阳光2 += 阳光值;
            输出.输出_音效(音效_拾取[Random.Range(0, 音效_拾取.Count)]);
        }
    }
}
