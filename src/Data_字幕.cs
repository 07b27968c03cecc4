/*
 * Shows a caption sprite that shrinks from its start scale, then shakes and may play one warning
 * sound. It fades out and destroys itself shortly after spawning.
 */
using System.Collections.Generic;
using UnityEngine;

public class Data_字幕 : MonoBehaviour
{
    public Sprite 图像;
    public SpriteRenderer 字幕;
    public Vector3 初始位置;
    public bool 警告音 = false;
    private float 加速度 = 0;
    public List<AudioClip> 音效_警告音 = new List<AudioClip>();

    public float 生命周期 = 2;

    // Start is called before the first frame update
    void Start()
    {
        初始位置 = this.transform.position;
        字幕.sprite = 图像;
    }

    // Update is called once per frame
    void Update()
    {
        // The shrink accelerates until the scale is clamped at 1.5. The lifetime falls by 6 per
        // second: from 2 it starts fading after about 0.17s and is destroyed at about 0.33s.
        加速度 += 4 * Time.deltaTime;
        this.transform.localScale -= new Vector3(1, 1, 1) * Time.deltaTime * 10 * 加速度;
        if (this.transform.localScale.x < 1.5f)
        {
            this.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            this.transform.position = 初始位置 + new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0);
            // Clearing 警告音 first means the warning sound plays only once, although the clamp
            // branch runs every frame.
            if (警告音)
            {
                警告音 = false;
                输出.输出_音效(音效_警告音[Random.Range(0, 音效_警告音.Count)]);
            }
        }

        生命周期 -= Time.deltaTime * 6;
        if (生命周期 <= 1)
        {
            字幕.color = new Color(字幕.color.r, 字幕.color.g, 字幕.color.b, 生命周期);
        }

        if (生命周期 <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
