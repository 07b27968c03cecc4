/*
 * Animates a dropped body piece. The root slides sideways while the child image arcs up and down
 * and spins. The piece bounces twice, then fades and is destroyed. If it lands on a collider
 * tagged 水路, it splashes and vanishes instead. The spawner sets 图像, 尺寸 and Y落点, and Start
 * randomizes the velocities.
 */
using System.Collections.Generic;
using UnityEngine;


public class Data_掉落物主属性 : MonoBehaviour
{
    public Transform 图像;
    public float 尺寸;
    public float Y落点;
    public float Y速度;
    public float Y厚度;
    public float X速度;
    public float R速度;
    public float 生命周期 = 3;

    public int 落地次数 = 0;

    void Start()
    {
        Y速度 = Random.Range(3f, 5f);
        X速度 = Random.Range(-4f, 4f);
        R速度 = Random.Range(-1f, 1f);
        // The sign of the first random draw picks the spin direction, and the magnitude is then
        // redrawn in the 200–400 band.
        if (R速度 > 0)
        { R速度 = Random.Range(200, 400); }
        else
        { R速度 = Random.Range(-200, -400); }
    }

    void Update()
    {
        // The +100 offset draws the piece above a unit standing at the same height.
        图像.GetComponent<SpriteRenderer>().sortingOrder = (int)(transform.position.y * -100) + 100;

        transform.Translate(new Vector2(X速度, 0) * 尺寸 * Time.deltaTime* Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
        图像.Translate(new Vector2(0, Y速度) * 尺寸 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
        图像.Rotate(new Vector3(0,0,R速度) * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);

        // Gravity is 16 per second squared in game time, while sideways and spin speeds ease
        // toward 0.
        Y速度 -= 16 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        X速度 = Mathf.Lerp(X速度, 0, Time.deltaTime * 3);
        R速度 = Mathf.Lerp(R速度, 0, Time.deltaTime * 3);

        // Life starts at 3 and drops 1.5 per game second, so at game speed 1 the piece fades over
        // its last 0.67 s and is gone after 2 s.
        生命周期 -= 1.5f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        if (生命周期 <= 1)
        { 图像.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 生命周期); }
        if (生命周期 <= 0)
        { Destroy(gameObject); }


        // 跳动处理
        if (图像.position.y < Y落点 + Y厚度 * 尺寸)
        {
            
            // The image is clamped to the ground line. The first landing rebounds at 3 and the
            // second at 1.5. Later landings keep Y速度 negative, so the piece rests clamped.
            图像.position = new Vector2(图像.position.x, Y落点 + Y厚度 * 尺寸);
            // Water is tested only at the root's ground position, not at the image's height.
            Collider2D[] results = Physics2D.OverlapPointAll(transform.position + new Vector3(0,0,0)); //水路判断
            foreach (Collider2D col in results)
            {
                if (col.tag == "水路")
                {

                    List<AudioClip> 音效 = Mannger_游戏管理器.GetMannger.音效_水花;
                    if (音效.Count > 0)
                    { 输出.输出_音效(音效[Random.Range(0, 音效.Count)]); }

                    GameObject 特效= Mannger_游戏管理器.GetMannger.特效_水花;
                    if (特效 != null)
                    {
                        GameObject tex = Instantiate(特效, transform.position + new Vector3(0, -0.25f, 0), Quaternion.identity) as GameObject;
                        tex.transform.localScale = new Vector2(0.6f * 尺寸, 0.6f * 尺寸);
                    }

                    Destroy(gameObject);
                    return;

                }
            }
             
            // The count only advances on a dry landing, because water landings return above.
            落地次数 += 1;
            if (落地次数 == 1)
            { Y速度 = 3; }
            if (落地次数 == 2)
            { Y速度 = 1.5f; }
        }

    }
}
