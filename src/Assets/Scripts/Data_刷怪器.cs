/*
 * Runs a level's enemy waves as a Unity component. 开启刷怪器 starts the pre-battle sequence of
 * captions, progress-bar flags and card setup. Update then drives a per-frame state machine: it
 * counts 时间 down, advances 波数, and while 出兵状态 is true calls 出兵 every 0.2 scaled seconds until each
 * per-wave count is spent. Each of three lanes keeps a configured spawn-point list and a working
 * copy; 出兵 draws from the copy without repeats, and 重置出怪点 refills it when it is empty. Per-wave
 * data sits in parallel lists indexed by 波数 - 1. When the last wave is spent and no faction-2 unit
 * remains, 胜利 sets game speed to 0, shows a panel and saves endless-mode data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Data_刷怪器 : MonoBehaviour
{
    /// <summary>
    /// Clips are picked with Random.Range(0, Count), so each list that gets played needs at least
    /// one clip. 音效_准备放置植物 plays in 开启刷怪器, 音效_开始进攻 when the first wave starts, and 音效_一大波 when a
    /// big wave starts.
    /// </summary>
    [Header("音乐")]
    public List<AudioClip> 音效_开始进攻 = new List<AudioClip>();
    public List<AudioClip> 音效_一大波 = new List<AudioClip>();
    public List<AudioClip> 音效_准备放置植物 = new List<AudioClip>();

    [Header("物体")]
    public GameObject 物体_旗帜;

    [Header("UI")]
    public Image 进度条_进度;
    public Image 进度条_僵尸头部;
    /// <summary>
    /// UI_卡槽 is shown by 开始, and UI_进度条 is shown when the first wave starts.
    /// </summary>
    public Transform UI_卡槽;
    public Transform UI_进度条;
    public Transform UI_进度条框;
    /// <summary>
    /// 胜利 shows only one of these two panels, chosen by the UI manager's 无尽模式 flag.
    /// </summary>
    public Transform UI_胜利面板;
    public Transform UI_胜利面板_无尽;

    [Header("字幕")]
    public Sprite 图像_字幕_准备;
    public Sprite 图像_字幕_安放;
    public Sprite 图像_字幕_植物;
    public Sprite 图像_字幕_一大波僵尸正在接近;
    public Sprite 图像_字幕_最后一波;

    [Header("范围")]
    public List<Transform> 出怪点配置 = new List<Transform>();
    public List<Transform> 出怪点 = new List<Transform>();
    public List<Transform> 二路出怪点配置 = new List<Transform>();
    public List<Transform> 二路出怪点 = new List<Transform>();
    public List<Transform> 三路出怪点配置 = new List<Transform>();
    public List<Transform> 三路出怪点 = new List<Transform>();
    public Transform 目标点;

    [Header("敌人")]
    public GameObject 敌人1;
    public GameObject 敌人2;
    public GameObject 敌人3;
    public GameObject 敌人4;
    public GameObject 敌人5;
    public GameObject 敌人6;
    public GameObject 敌人7;
    public GameObject 敌人8;
    public GameObject 敌人9;
    public GameObject 敌人10;
    public GameObject 敌人11;
    public GameObject 敌人12;
    public GameObject 敌人13;
    public GameObject 敌人14;
    public GameObject 敌人15;
    public GameObject 敌人16;
    public GameObject 敌人17;
    public GameObject 敌人18;

    /// <summary>
    /// Every list whose prefab is assigned needs at least 最大波数 entries, because 出兵 indexes it at 波数
    /// - 1 without a Count check. 出兵状态判定 only guards against a completely empty list.
    /// </summary>
    public List<int> 数量1 = new List<int>();
    public List<int> 数量2 = new List<int>();
    public List<int> 数量3 = new List<int>();
    public List<int> 数量4 = new List<int>();
    public List<int> 数量5 = new List<int>();
    public List<int> 数量6 = new List<int>();
    public List<int> 数量7 = new List<int>();
    public List<int> 数量8 = new List<int>();
    public List<int> 数量9 = new List<int>();
    public List<int> 数量10 = new List<int>();
    public List<int> 数量11 = new List<int>();
    public List<int> 数量12 = new List<int>();
    public List<int> 数量13 = new List<int>();
    public List<int> 数量14 = new List<int>();
    public List<int> 数量15 = new List<int>();
    public List<int> 数量16 = new List<int>();
    public List<int> 数量17 = new List<int>();
    public List<int> 数量18 = new List<int>();

    /// <summary>
    /// Lane-2 slots follow the same pairing as 敌人N/数量N but spawn from 二路出怪点. The lane-3 fields
    /// below spawn from 三路出怪点.
    /// </summary>
    public GameObject 二路敌人1;
    public GameObject 二路敌人2;
    public GameObject 二路敌人3;
    public GameObject 二路敌人4;
    public GameObject 二路敌人5;
    public GameObject 二路敌人6;
    public GameObject 二路敌人7;
    public GameObject 二路敌人8;
    public GameObject 二路敌人9;

    public List<int> 二路数量1 = new List<int>();
    public List<int> 二路数量2 = new List<int>();
    public List<int> 二路数量3 = new List<int>();
    public List<int> 二路数量4 = new List<int>();
    public List<int> 二路数量5 = new List<int>();
    public List<int> 二路数量6 = new List<int>();
    public List<int> 二路数量7 = new List<int>();
    public List<int> 二路数量8 = new List<int>();
    public List<int> 二路数量9 = new List<int>();

    public GameObject 三路敌人1;
    public GameObject 三路敌人2;
    public GameObject 三路敌人3;
    public GameObject 三路敌人4;
    public GameObject 三路敌人5;
    public GameObject 三路敌人6;
    public GameObject 三路敌人7;
    public GameObject 三路敌人8;
    public GameObject 三路敌人9;

    public List<int> 三路数量1 = new List<int>();
    public List<int> 三路数量2 = new List<int>();
    public List<int> 三路数量3 = new List<int>();
    public List<int> 三路数量4 = new List<int>();
    public List<int> 三路数量5 = new List<int>();
    public List<int> 三路数量6 = new List<int>();
    public List<int> 三路数量7 = new List<int>();
    public List<int> 三路数量8 = new List<int>();
    public List<int> 三路数量9 = new List<int>();

    /// <summary>
    /// 每波时间[w] is the countdown loaded after wave w + 1 finishes spawning, so it needs 最大波数 - 1
    /// entries. 一大波攻势 and 最后一波 are read at the upcoming wave's index, so they need 最大波数 entries.
    /// </summary>
    public List<float> 每波时间 = new List<float>();
    public List<bool> 一大波攻势 = new List<bool>();
    public List<bool> 最后一波 = new List<bool>();
    /// <summary>
    /// 波数 counts the waves already started. It is 0 before the first wave, the running wave's data
    /// is at index 波数 - 1, and it is only increased while below 最大波数.
    /// </summary>
    public int 最大波数;
    public int 波数;
    /// <summary>
    /// 开启刷怪器 copies this into 时间 as the delay before wave 1. Update decreases 时间 in scaled seconds
    /// only while 出兵状态 is false.
    /// </summary>
    public float 初始出兵时间;
    /// <summary>
    /// Spawn-tick timer. Its initial value is 0, so a wave's first 出兵 call happens on the first
    /// spawning frame; after each call it is reset to 0.2.
    /// </summary>
    private float 出兵时间;
    public float 时间 = 40;
    /// <summary>
    /// True from the frame a wave starts until 出兵状态判定 finds nothing left to spawn for that wave.
    /// </summary>
    public bool 出兵状态;
    /// <summary>
    /// Limits the big-wave caption to once per countdown; it is cleared each time a wave starts.
    /// </summary>
    private bool 提示状态;
    private float 检测时间;

    /// <summary>
    /// Fills the working spawn lists before the first Update, so 出兵 has points even if those lists
    /// were left empty.
    /// </summary>
    private void Start()
    {
        重置出怪点();
    }

    /// <summary>
    /// Public start of a level. It places the flags, schedules the opening captions and 开始, and
    /// switches the chosen cards out of selection mode. In endless mode it also records which cards
    /// were chosen.
    /// </summary>
    public void 开启刷怪器()
    {
        for (int a = 0; a < 一大波攻势.Count; a++)
        {
            if (一大波攻势[a])
            {
                // The flag's x is the wave's share of 最大波数 over a 300-unit span, measured leftward
                // from 150. With 最大波数 10 and a = 4: 坐标 = 5 / 10 * 300 = 150, so the flag sits at x
                // = 0. The final wave lands at -150.
                float 坐标 = (float)(a + 1) / (float)最大波数 * 300;
                GameObject 旗 = Instantiate(物体_旗帜);
                旗.transform.SetParent(UI_进度条框);
                // Sibling index 0 places the flag first among the frame's children, so later
                // children are drawn over it.
                旗.transform.SetSiblingIndex(0);
                旗.transform.localScale = new Vector3(1, 1, 1);
                旗.transform.localPosition = new Vector3(150 - 坐标, 25, 0);
            }
        }

        // Captions appear at 0, 0.5 and 1 second. 开始 follows at 1.75 seconds, after the last
        // caption has begun.
        Invoke("字幕_准备", 0);
        Invoke("字幕_放置", 0.5f);
        Invoke("字幕_植物", 1f);
        // This overwrites whatever Update has already counted off 时间, so the first wave's delay is
        // measured from this call.
        时间 = 初始出兵时间;
        Invoke("开始", 1.75f);
        输出.输出_音效(音效_准备放置植物[Random.Range(0, 音效_准备放置植物.Count)]);
        Mannger_UI管理器.GetMannger.UI_总选卡框.gameObject.SetActive(false);
        // The endless view button may be absent, so it is checked for null before hiding; 选择卡牌框
        // below is handled the same way.
        if (Mannger_UI管理器.GetMannger.无尽_查看按钮 != null)
        {
            Mannger_UI管理器.GetMannger.无尽_查看按钮.gameObject.SetActive(false);
        }

        Transform 卡牌框 = Mannger_UI管理器.GetMannger.UI_卡牌框;
        for (int a = 0; a < 卡牌框.childCount; a++)
        {
            // Every child of UI_卡牌框 is expected to carry Data_卡槽. 开始 later switches these same
            // children to 模式_战斗框.
            Data_卡槽 卡槽 = 卡牌框.GetChild(a).GetComponent<Data_卡槽>();
            卡槽.模式_被选卡框 = false;
        }
        if (Mannger_UI管理器.GetMannger.无尽模式)
        {
            // All nine keys are reset to -1 first, because 卡槽存档 fills the first key still holding
            // -1. Without the reset, values from an earlier run would occupy the slots.
            PlayerPrefs.SetInt("无尽模式_卡槽1", -1);
            PlayerPrefs.SetInt("无尽模式_卡槽2", -1);
            PlayerPrefs.SetInt("无尽模式_卡槽3", -1);
            PlayerPrefs.SetInt("无尽模式_卡槽4", -1);
            PlayerPrefs.SetInt("无尽模式_卡槽5", -1);
            PlayerPrefs.SetInt("无尽模式_卡槽6", -1);
            PlayerPrefs.SetInt("无尽模式_卡槽7", -1);
            PlayerPrefs.SetInt("无尽模式_卡槽8", -1);
            PlayerPrefs.SetInt("无尽模式_卡槽9", -1);
            if (Mannger_UI管理器.GetMannger.UI_选择卡牌框 != null)
            {
                Transform 选择卡牌框 = Mannger_UI管理器.GetMannger.UI_选择卡牌框;
                // Selected children are stored by child index a, in child order. Selections at
                // indices 2, 5 and 7 give 卡槽1 = 2, 卡槽2 = 5 and 卡槽3 = 7, and the remaining keys
                // stay at -1.
                for (int a = 0; a < 选择卡牌框.childCount; a++)
                {
                    Data_卡槽 卡槽 = 选择卡牌框.GetChild(a).GetComponent<Data_卡槽>();
                    if (卡槽.选中)
                    {
                        卡槽存档(a);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes 编号 into the first of the nine keys that still holds -1, then returns. If all nine are
    /// taken, the value is not stored.
    /// </summary>
    private void 卡槽存档(int 编号)
    {
        if (PlayerPrefs.GetInt("无尽模式_卡槽1", -1) == -1)
        {
            PlayerPrefs.SetInt("无尽模式_卡槽1", 编号);
            return;
        }
        if (PlayerPrefs.GetInt("无尽模式_卡槽2", -1) == -1)
        {
            PlayerPrefs.SetInt("无尽模式_卡槽2", 编号);
            return;
        }
        if (PlayerPrefs.GetInt("无尽模式_卡槽3", -1) == -1)
        {
            PlayerPrefs.SetInt("无尽模式_卡槽3", 编号);
            return;
        }
        if (PlayerPrefs.GetInt("无尽模式_卡槽4", -1) == -1)
        {
            PlayerPrefs.SetInt("无尽模式_卡槽4", 编号);
            return;
        }
        if (PlayerPrefs.GetInt("无尽模式_卡槽5", -1) == -1)
        {
            PlayerPrefs.SetInt("无尽模式_卡槽5", 编号);
            return;
        }
        if (PlayerPrefs.GetInt("无尽模式_卡槽6", -1) == -1)
        {
            PlayerPrefs.SetInt("无尽模式_卡槽6", 编号);
            return;
        }
        if (PlayerPrefs.GetInt("无尽模式_卡槽7", -1) == -1)
        {
            PlayerPrefs.SetInt("无尽模式_卡槽7", 编号);
            return;
        }
        if (PlayerPrefs.GetInt("无尽模式_卡槽8", -1) == -1)
        {
            PlayerPrefs.SetInt("无尽模式_卡槽8", 编号);
            return;
        }
        if (PlayerPrefs.GetInt("无尽模式_卡槽9", -1) == -1)
        {
            PlayerPrefs.SetInt("无尽模式_卡槽9", 编号);
            return;
        }
    }

    /// <summary>
    /// Each caption method clones the UI manager's 物体_字幕, places it at world (-2, 0, 0), and sets
    /// its image and 生命周期. The three opening captions use scale 2, and this one uses 生命周期 3.
    /// </summary>
    private void 字幕_准备()
    {
        GameObject g = Instantiate(Mannger_UI管理器.GetMannger.物体_字幕);
        Data_字幕 d = g.GetComponent<Data_字幕>();
        g.transform.localScale = new Vector3(2, 2, 2);
        g.transform.position = new Vector3(-2, 0, 0);
        d.图像 = 图像_字幕_准备;
        d.生命周期 = 3;
    }

    private void 字幕_放置()
    {
        GameObject g = Instantiate(Mannger_UI管理器.GetMannger.物体_字幕);
        Data_字幕 d = g.GetComponent<Data_字幕>();
        g.transform.localScale = new Vector3(2, 2, 2);
        g.transform.position = new Vector3(-2, 0, 0);
        d.图像 = 图像_字幕_安放;
        d.生命周期 = 3;
    }

    private void 字幕_植物()
    {
        GameObject g = Instantiate(Mannger_UI管理器.GetMannger.物体_字幕);
        Data_字幕 d = g.GetComponent<Data_字幕>();
        g.transform.localScale = new Vector3(2, 2, 2);
        g.transform.position = new Vector3(-2, 0, 0);
        d.图像 = 图像_字幕_植物;
        d.生命周期 = 6;
    }

    /// <summary>
    /// The big-wave caption uses scale 4, 生命周期 18 and sets 警告音. When the challenge tag equals
    /// "黄金时间", it also sets the game manager's 游戏规则_植物不生产阳光, and nothing in this class sets that
    /// rule back to false.
    /// </summary>
    private void 字幕_一大波僵尸()
    {
        GameObject g = Instantiate(Mannger_UI管理器.GetMannger.物体_字幕);
        Data_字幕 d = g.GetComponent<Data_字幕>();
        g.transform.localScale = new Vector3(4, 4, 4);
        g.transform.position = new Vector3(-2, 0, 0);
        d.图像 = 图像_字幕_一大波僵尸正在接近;
        d.生命周期 = 18;
        d.警告音 = true;
        if (Mannger_UI管理器.GetMannger.挑战关卡标签 == "黄金时间")
        {
            Mannger_游戏管理器.GetMannger.游戏规则_植物不生产阳光 = true;
        }
    }

    /// <summary>
    /// Update schedules this only when the upcoming big wave is also flagged in 最后一波.
    /// </summary>
    private void 字幕_最后一波()
    {
        GameObject g = Instantiate(Mannger_UI管理器.GetMannger.物体_字幕);
        Data_字幕 d = g.GetComponent<Data_字幕>();
        g.transform.localScale = new Vector3(4, 4, 4);
        g.transform.position = new Vector3(-2, 0, 0);
        d.图像 = 图像_字幕_最后一波;
        d.生命周期 = 12;
    }

    /// <summary>
    /// Every frame this first eases the progress UI, then advances the wave state machine. While
    /// idle it counts down; when 时间 reaches 0 it starts the next wave; while 出兵状态 is true it spawns
    /// on a 0.2-second tick; finally it checks for victory.
    /// </summary>
    private void Update()
    {
        // 进度
        if (出怪点配置.Count > 0)
        {
            // Keeps the divisions below away from a 最大波数 of 0; in that case the progress UI is not
            // updated.
            if (最大波数 > 0)
            {
                float 进度 = (float)波数 / (float)最大波数;
                // Worked example: with 波数 3 and 最大波数 10, the fill target is 0.3 and the head's x
                // target is 160 - 0.3 * 280 = 76. Lerp by Time.deltaTime * 2 closes part of the
                // gap each frame rather than jumping.
                float 坐标 = (float)波数 / (float)最大波数 * 280;
                进度条_进度.fillAmount = Mathf.Lerp(进度条_进度.fillAmount, 进度, Time.deltaTime * 2);
                进度条_僵尸头部.transform.localPosition = Vector3.Lerp(进度条_僵尸头部.transform.localPosition, new Vector3(160 - 坐标, 进度条_僵尸头部.transform.localPosition.y, 进度条_僵尸头部.transform.localPosition.z), Time.deltaTime * 2);
            }
        }
        else
        {
            // With no configured first-lane spawn points, the spawner removes its own GameObject
            // and skips the rest of Update.
            Destroy(gameObject);
            return;
        }

        // 刷怪系统
        if (最大波数 > 0)
        {
            // This block also runs when 波数 equals 最大波数, so the last wave can finish spawning. No
            // further wave starts then, because 波数 only rises while below 最大波数.
            if (波数 <= 最大波数)
            {
                if (!出兵状态)
                {
                    // The countdown is scaled by the game manager's 游戏属性_游戏速度, so it stands still
                    // while that value is 0.
                    时间 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

                    // Looks ahead to index 波数, the wave about to start. The 波数 < 最大波数 test comes
                    // first and keeps that index inside 一大波攻势 and 最后一波.
                    if (波数 < 最大波数 && 一大波攻势[波数])
                    {
                        // The warning fires once per countdown, when 3 scaled seconds or fewer
                        // remain before a big wave.
                        if (时间 <= 3 && !提示状态)
                        {
                            提示状态 = true;
                            字幕_一大波僵尸();
                            if (最后一波[波数])
                            {
                                // The final-wave caption is invoked after 4 multiplied by the
                                // current 游戏属性_游戏速度 seconds.
                                Invoke("字幕_最后一波", 4 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                            }
                        }
                    }

                    // Shortens the wait: when the running wave has nothing left to spawn and
                    // 敌人存活判定 returns false, a countdown above 1 drops to 1. The 波数 > 0 test comes
                    // first, so 出兵状态判定 never reads index -1.
                    if (波数 > 0 && !出兵状态判定() && !敌人存活判定() && 时间 > 1)
                    {
                        时间 = 1;
                    }
                }

                if (时间 <= 0)
                {
                    if (!出兵状态)
                    {
                        // Only the start of the first wave plays the opening clip and reveals the
                        // progress bar.
                        if (波数 == 0)
                        {
                            输出.输出_音效(音效_开始进攻[Random.Range(0, 音效_开始进攻.Count)]);
                            UI_进度条.gameObject.SetActive(true);
                        }
                        if (波数 < 最大波数)
                        {
                            波数++;
                            // In endless mode, the increment that brings 波数 to 最大波数 calls 胜利 at
                            // once, so nothing is spawned for that wave.
                            if (Mannger_UI管理器.GetMannger.无尽模式 && 波数 >= 最大波数)
                            {
                                胜利();
                                return;
                            }
                            // Replacing the lists and refilling them means each wave starts with
                            // every configured spawn point available.
                            出怪点 = new List<Transform>();
                            二路出怪点 = new List<Transform>();
                            三路出怪点 = new List<Transform>();
                            重置出怪点();
                            提示状态 = false;
                            // 波数 was already incremented, so the wave that just began is at index
                            // 波数 - 1.
                            if (一大波攻势[波数 - 1])
                            {
                                输出.输出_音效(音效_一大波[Random.Range(0, 音效_一大波.Count)]);
                            }
                            出兵状态 = true;
                        }
                    }
                    else
                    {
                        // While counts remain, 出兵 runs each time 出兵时间 reaches 0. 时间 is not
                        // decremented in this phase, so it stays at or below 0 until the wave
                        // ends.
                        if (出兵状态判定())
                        {
                            if (出兵时间 <= 0)
                            {
                                出兵();
                                // 出兵时间 counts down only on frames that do not spawn, so
                                // consecutive ticks are at least 0.2 scaled seconds apart.
                                出兵时间 = 0.2f;
                            }
                            else
                            {
                                出兵时间 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
                            }
                        }
                        else
                        {
                            出兵状态 = false;
                            // Loads the gap before the next wave from the finished wave's entry.
                            // After the last wave, 时间 is left unchanged and only the victory check
                            // below matters.
                            if (波数 < 最大波数) 时间 = 每波时间[波数 - 1];
                        }
                    }
                }
            }
            // Victory needs all counts spent and no faction-2 unit left, including units flagged
            // 特征_无法攻击. Update reaches this every frame, but 胜利 only acts while game speed is above
            // 0.
            if (波数 >= 最大波数 && !出兵状态判定() && !敌人存活判定_胜利())
            {
                胜利();
                return;
            }
        }
    }

    /// <summary>
    /// Runs 1.75 seconds after 开启刷怪器. It sets game speed to 1, flags 开始战斗, shows the card bar, and
    /// copies each card's current 资源_价格 into 资源_初始价格.
    /// </summary>
    private void 开始()
    {
        Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 = 1;
        Mannger_UI管理器.GetMannger.开始战斗 = true;
        UI_卡槽.gameObject.SetActive(true);
        Transform 卡牌框 = Mannger_UI管理器.GetMannger.UI_卡牌框;
        for (int a = 0; a < 卡牌框.childCount; a++)
        {
            // As in 开启刷怪器, every child of UI_卡牌框 is expected to carry Data_卡槽.
            Data_卡槽 卡槽 = 卡牌框.GetChild(a).GetComponent<Data_卡槽>();
            卡槽.模式_战斗框 = true;
            卡槽.资源_初始价格 = 卡槽.资源_价格;
        }
    }

    /// <summary>
    /// One spawn tick. Each assigned prefab with a positive count for wave 波数 spawns exactly one
    /// unit per call, so a tick can create up to 36 units across the three lanes. Each spawn takes
    /// a random point from its lane's working list, removes that point, and refills the list once
    /// it is empty.
    /// </summary>
    private void 出兵()
    {
        // 敌人1
        if (敌人1 != null)
        {
            // 数量1 must have an entry at 波数 - 1 whenever 敌人1 is assigned, because this read has no
            // Count check.
            if (数量1[波数-1] > 0)
            {
                // Integer Random.Range excludes its upper bound, so the index stays inside the
                // list. 重置出怪点 keeps the list non-empty as long as 出怪点配置 is non-empty.
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                // Integer Random.Range(0, 2) shifts x by 0 or 1, and y is set 0.8 below the point.
                GameObject 僵尸 = Instantiate(敌人1, 目标.position + new Vector3(Random.Range(0,2), -0.8f, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                // The spawn point's localScale.x is copied to the unit's 判断_前进方向, so each point's
                // x scale decides this value for the units it produces.
                系数.判断_前进方向 = 目标.localScale.x;
                数量1[波数 - 1] = 数量1[波数 - 1] - 1;
                // Removing the used point keeps later picks off it until every configured point
                // has been used. List.Remove drops only the first match, so a point listed twice
                // in the configuration can be drawn twice per cycle.
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人2
        if (敌人2 != null)
        {
            if (数量2[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人2, 目标.position + new Vector3(Random.Range(0, 2), -0.8f, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量2[波数 - 1] = 数量2[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人3
        if (敌人3 != null)
        {
            if (数量3[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人3, 目标.position + new Vector3(Random.Range(0, 2), -0.8f, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量3[波数 - 1] = 数量3[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人4
        if (敌人4 != null)
        {
            if (数量4[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人4, 目标.position + new Vector3(Random.Range(0, 2), -0.8f, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量4[波数 - 1] = 数量4[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人5
        if (敌人5 != null)
        {
            if (数量5[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人5, 目标.position + new Vector3(Random.Range(0, 2), -0.8f, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量5[波数 - 1] = 数量5[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人6
        if (敌人6 != null)
        {
            if (数量6[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人6, 目标.position + new Vector3(Random.Range(0, 2), -0.8f, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量6[波数 - 1] = 数量6[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人7
        if (敌人7 != null)
        {
            if (数量7[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人7, 目标.position + new Vector3(Random.Range(0, 2), -0.8f, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量7[波数 - 1] = 数量7[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人8
        if (敌人8 != null)
        {
            if (数量8[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人8, 目标.position + new Vector3(Random.Range(0, 2), -0.8f, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量8[波数 - 1] = 数量8[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人9
        if (敌人9 != null)
        {
            if (数量9[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人9, 目标.position + new Vector3(Random.Range(0, 2), -0.8f, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量9[波数 - 1] = 数量9[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人10
        if (敌人10 != null)
        {
            if (数量10[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人10, 目标.position + new Vector3(Random.Range(0, 2), -0.8f, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量10[波数 - 1] = 数量10[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人11
        if (敌人11 != null)
        {
            if (数量11[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人11, 目标.position + new Vector3(Random.Range(0, 2), -0.8f, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量11[波数 - 1] = 数量11[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人12
        if (敌人12 != null)
        {
            if (数量12[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人12, 目标.position + new Vector3(Random.Range(0, 2), -0.8f, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量12[波数 - 1] = 数量12[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人13
        if (敌人13 != null)
        {
            if (数量13[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人13, 目标.position + new Vector3(Random.Range(0, 2), -0.8f, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量13[波数 - 1] = 数量13[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人14
        if (敌人14 != null)
        {
            if (数量14[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                // From 敌人14 onward, and in both other lanes, the offset is a float x in [-1, 1)
                // and y is set 1 below the point, instead of 0 or 1 and 0.8.
                GameObject 僵尸 = Instantiate(敌人14, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量14[波数 - 1] = 数量14[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人15
        if (敌人15 != null)
        {
            if (数量15[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人15, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量15[波数 - 1] = 数量15[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人16
        if (敌人16 != null)
        {
            if (数量16[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人16, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量16[波数 - 1] = 数量16[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人17
        if (敌人17 != null)
        {
            if (数量17[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人17, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量17[波数 - 1] = 数量17[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 敌人18
        if (敌人18 != null)
        {
            if (数量18[波数 - 1] > 0)
            {
                Transform 目标 = 出怪点[Random.Range(0, 出怪点.Count)];
                GameObject 僵尸 = Instantiate(敌人18, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                数量18[波数 - 1] = 数量18[波数 - 1] - 1;
                出怪点.Remove(目标);
                重置出怪点();
            }
        }

        // 二路敌人1
        if (二路敌人1 != null)
        {
            if (二路数量1[波数 - 1] > 0)
            {
                // Lane-2 slots draw from 二路出怪点 and refill it through 重置出怪点. 二路出怪点配置 must be
                // non-empty whenever a 二路敌人 is assigned with a positive count, since an empty list
                // has no valid index.
                Transform 目标 = 二路出怪点[Random.Range(0, 二路出怪点.Count)];
                GameObject 僵尸 = Instantiate(二路敌人1, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                二路数量1[波数 - 1] = 二路数量1[波数 - 1] - 1;
                二路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 二路敌人2
        if (二路敌人2 != null)
        {
            if (二路数量2[波数 - 1] > 0)
            {
                Transform 目标 = 二路出怪点[Random.Range(0, 二路出怪点.Count)];
                GameObject 僵尸 = Instantiate(二路敌人2, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                二路数量2[波数 - 1] = 二路数量2[波数 - 1] - 1;
                二路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 二路敌人3
        if (二路敌人3 != null)
        {
            if (二路数量3[波数 - 1] > 0)
            {
                Transform 目标 = 二路出怪点[Random.Range(0, 二路出怪点.Count)];
                GameObject 僵尸 = Instantiate(二路敌人3, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                二路数量3[波数 - 1] = 二路数量3[波数 - 1] - 1;
                二路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 二路敌人4
        if (二路敌人4 != null)
        {
            if (二路数量4[波数 - 1] > 0)
            {
                Transform 目标 = 二路出怪点[Random.Range(0, 二路出怪点.Count)];
                GameObject 僵尸 = Instantiate(二路敌人4, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                二路数量4[波数 - 1] = 二路数量4[波数 - 1] - 1;
                二路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 二路敌人5
        if (二路敌人5 != null)
        {
            if (二路数量5[波数 - 1] > 0)
            {
                Transform 目标 = 二路出怪点[Random.Range(0, 二路出怪点.Count)];
                GameObject 僵尸 = Instantiate(二路敌人5, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                二路数量5[波数 - 1] = 二路数量5[波数 - 1] - 1;
                二路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 二路敌人6
        if (二路敌人6 != null)
        {
            if (二路数量6[波数 - 1] > 0)
            {
                Transform 目标 = 二路出怪点[Random.Range(0, 二路出怪点.Count)];
                GameObject 僵尸 = Instantiate(二路敌人6, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                二路数量6[波数 - 1] = 二路数量6[波数 - 1] - 1;
                二路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 二路敌人7
        if (二路敌人7 != null)
        {
            if (二路数量7[波数 - 1] > 0)
            {
                Transform 目标 = 二路出怪点[Random.Range(0, 二路出怪点.Count)];
                GameObject 僵尸 = Instantiate(二路敌人7, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                二路数量7[波数 - 1] = 二路数量7[波数 - 1] - 1;
                二路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 二路敌人8
        if (二路敌人8 != null)
        {
            if (二路数量8[波数 - 1] > 0)
            {
                Transform 目标 = 二路出怪点[Random.Range(0, 二路出怪点.Count)];
                GameObject 僵尸 = Instantiate(二路敌人8, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                二路数量8[波数 - 1] = 二路数量8[波数 - 1] - 1;
                二路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 二路敌人9
        if (二路敌人9 != null)
        {
            if (二路数量9[波数 - 1] > 0)
            {
                Transform 目标 = 二路出怪点[Random.Range(0, 二路出怪点.Count)];
                GameObject 僵尸 = Instantiate(二路敌人9, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                二路数量9[波数 - 1] = 二路数量9[波数 - 1] - 1;
                二路出怪点.Remove(目标);
                重置出怪点();
            }
        }

        // 三路敌人1
        if (三路敌人1 != null)
        {
            if (三路数量1[波数 - 1] > 0)
            {
                // Lane 3 follows the same pattern using 三路出怪点 and 三路出怪点配置, with the same
                // requirement of a non-empty configuration.
                Transform 目标 = 三路出怪点[Random.Range(0, 三路出怪点.Count)];
                GameObject 僵尸 = Instantiate(三路敌人1, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                三路数量1[波数 - 1] = 三路数量1[波数 - 1] - 1;
                三路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 三路敌人2
        if (三路敌人2 != null)
        {
            if (三路数量2[波数 - 1] > 0)
            {
                Transform 目标 = 三路出怪点[Random.Range(0, 三路出怪点.Count)];
                GameObject 僵尸 = Instantiate(三路敌人2, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                三路数量2[波数 - 1] = 三路数量2[波数 - 1] - 1;
                三路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 三路敌人3
        if (三路敌人3 != null)
        {
            if (三路数量3[波数 - 1] > 0)
            {
                Transform 目标 = 三路出怪点[Random.Range(0, 三路出怪点.Count)];
                GameObject 僵尸 = Instantiate(三路敌人3, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                三路数量3[波数 - 1] = 三路数量3[波数 - 1] - 1;
                三路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 三路敌人4
        if (三路敌人4 != null)
        {
            if (三路数量4[波数 - 1] > 0)
            {
                Transform 目标 = 三路出怪点[Random.Range(0, 三路出怪点.Count)];
                GameObject 僵尸 = Instantiate(三路敌人4, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                三路数量4[波数 - 1] = 三路数量4[波数 - 1] - 1;
                三路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 三路敌人5
        if (三路敌人5 != null)
        {
            if (三路数量5[波数 - 1] > 0)
            {
                Transform 目标 = 三路出怪点[Random.Range(0, 三路出怪点.Count)];
                GameObject 僵尸 = Instantiate(三路敌人5, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                三路数量5[波数 - 1] = 三路数量5[波数 - 1] - 1;
                三路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 三路敌人6
        if (三路敌人6 != null)
        {
            if (三路数量6[波数 - 1] > 0)
            {
                Transform 目标 = 三路出怪点[Random.Range(0, 三路出怪点.Count)];
                GameObject 僵尸 = Instantiate(三路敌人6, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                三路数量6[波数 - 1] = 三路数量6[波数 - 1] - 1;
                三路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 三路敌人7
        if (三路敌人7 != null)
        {
            if (三路数量7[波数 - 1] > 0)
            {
                Transform 目标 = 三路出怪点[Random.Range(0, 三路出怪点.Count)];
                GameObject 僵尸 = Instantiate(三路敌人7, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                三路数量7[波数 - 1] = 三路数量7[波数 - 1] - 1;
                三路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 三路敌人8
        if (三路敌人8 != null)
        {
            if (三路数量8[波数 - 1] > 0)
            {
                Transform 目标 = 三路出怪点[Random.Range(0, 三路出怪点.Count)];
                GameObject 僵尸 = Instantiate(三路敌人8, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                三路数量8[波数 - 1] = 三路数量8[波数 - 1] - 1;
                三路出怪点.Remove(目标);
                重置出怪点();
            }
        }
        // 三路敌人9
        if (三路敌人9 != null)
        {
            if (三路数量9[波数 - 1] > 0)
            {
                Transform 目标 = 三路出怪点[Random.Range(0, 三路出怪点.Count)];
                GameObject 僵尸 = Instantiate(三路敌人9, 目标.position + new Vector3(Random.Range(-1f, 1f), -1, 0), Quaternion.identity);
                Data_单位主属性 系数 = 僵尸.GetComponent<Data_单位主属性>();
                系数.判断_前进方向 = 目标.localScale.x;
                三路数量9[波数 - 1] = 三路数量9[波数 - 1] - 1;
                三路出怪点.Remove(目标);
                重置出怪点();
            }
        }
    }

    /// <summary>
    /// Refills a lane's working list from its configuration only when that list is empty, so
    /// calling it after every removal never duplicates points. It is called from Start, at each
    /// wave start and after each spawn.
    /// </summary>
    public void 重置出怪点()
    {
        if (出怪点.Count <= 0)
        {
            出怪点.AddRange(出怪点配置);
        }
        if (二路出怪点.Count <= 0)
        {
            二路出怪点.AddRange(二路出怪点配置);
        }
        if (三路出怪点.Count <= 0)
        {
            三路出怪点.AddRange(三路出怪点配置);
        }
    }

    /// <summary>
    /// Reports whether any of the 36 count lists still has a positive entry for the running wave,
    /// checking lane 1 first. An empty list counts as nothing to spawn. A positive count whose
    /// prefab is null is never decremented by 出兵, so it keeps this returning true. Callers must
    /// ensure 波数 is at least 1.
    /// </summary>
    private bool 出兵状态判定()
    {
        if (数量1.Count > 0 && 数量1[波数 - 1] > 0)
        {
            return true;
        }
        if (数量2.Count > 0 && 数量2[波数 - 1] > 0)
        {
            return true;
        }
        if (数量3.Count > 0 && 数量3[波数 - 1] > 0)
        {
            return true;
        }
        if (数量4.Count > 0 && 数量4[波数 - 1] > 0)
        {
            return true;
        }
        if (数量5.Count > 0 && 数量5[波数 - 1] > 0)
        {
            return true;
        }
        if (数量6.Count > 0 && 数量6[波数 - 1] > 0)
        {
            return true;
        }
        if (数量7.Count > 0 && 数量7[波数 - 1] > 0)
        {
            return true;
        }
        if (数量8.Count > 0 && 数量8[波数 - 1] > 0)
        {
            return true;
        }
        if (数量9.Count > 0 && 数量9[波数 - 1] > 0)
        {
            return true;
        }
        if (数量10.Count > 0 && 数量10[波数 - 1] > 0)
        {
            return true;
        }
        if (数量11.Count > 0 && 数量11[波数 - 1] > 0)
        {
            return true;
        }
        if (数量12.Count > 0 && 数量12[波数 - 1] > 0)
        {
            return true;
        }
        if (数量13.Count > 0 && 数量13[波数 - 1] > 0)
        {
            return true;
        }
        if (数量14.Count > 0 && 数量14[波数 - 1] > 0)
        {
            return true;
        }
        if (数量15.Count > 0 && 数量15[波数 - 1] > 0)
        {
            return true;
        }
        if (数量16.Count > 0 && 数量16[波数 - 1] > 0)
        {
            return true;
        }
        if (数量17.Count > 0 && 数量17[波数 - 1] > 0)
        {
            return true;
        }
        if (数量18.Count > 0 && 数量18[波数 - 1] > 0)
        {
            return true;
        }
        if (二路数量1.Count > 0 && 二路数量1[波数 - 1] > 0)
        {
            return true;
        }
        if (二路数量2.Count > 0 && 二路数量2[波数 - 1] > 0)
        {
            return true;
        }
        if (二路数量3.Count > 0 && 二路数量3[波数 - 1] > 0)
        {
            return true;
        }
        if (二路数量4.Count > 0 && 二路数量4[波数 - 1] > 0)
        {
            return true;
        }
        if (二路数量5.Count > 0 && 二路数量5[波数 - 1] > 0)
        {
            return true;
        }
        if (二路数量6.Count > 0 && 二路数量6[波数 - 1] > 0)
        {
            return true;
        }
        if (二路数量7.Count > 0 && 二路数量7[波数 - 1] > 0)
        {
            return true;
        }
        if (二路数量8.Count > 0 && 二路数量8[波数 - 1] > 0)
        {
            return true;
        }
        if (二路数量9.Count > 0 && 二路数量9[波数 - 1] > 0)
        {
            return true;
        }
        if (三路数量1.Count > 0 && 三路数量1[波数 - 1] > 0)
        {
            return true;
        }
        if (三路数量2.Count > 0 && 三路数量2[波数 - 1] > 0)
        {
            return true;
        }
        if (三路数量3.Count > 0 && 三路数量3[波数 - 1] > 0)
        {
            return true;
        }
        if (三路数量4.Count > 0 && 三路数量4[波数 - 1] > 0)
        {
            return true;
        }
        if (三路数量5.Count > 0 && 三路数量5[波数 - 1] > 0)
        {
            return true;
        }
        if (三路数量6.Count > 0 && 三路数量6[波数 - 1] > 0)
        {
            return true;
        }
        if (三路数量7.Count > 0 && 三路数量7[波数 - 1] > 0)
        {
            return true;
        }
        if (三路数量8.Count > 0 && 三路数量8[波数 - 1] > 0)
        {
            return true;
        }
        if (三路数量9.Count > 0 && 三路数量9[波数 - 1] > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Used only to start the next wave early. It counts non-null faction-2 units without 特征_无法攻击
    /// and returns true once the count exceeds 上限. In endless mode, a single such unit is enough to
    /// return true.
    /// </summary>
    private bool 敌人存活判定()
    {
        int 计数 = 0;
        int 上限 = 0;

        // Integer division allows more remaining attackers as waves climb. 波数 9 gives 上限 0, so one
        // unit blocks the early start; 波数 25 gives 2, so only a third unit blocks it.
        上限 = 波数 / 10;
        List<Data_单位主属性> 单位集 = Mannger_游戏管理器.GetMannger.Obj总单位集;
        for (int a = 0; a < 单位集.Count; a++)
        {
            if (单位集[a] != null)
            {
                if (单位集[a].判断_阵营 == 2 && !单位集[a].特征_无法攻击)
                {
                    if (Mannger_UI管理器.GetMannger.无尽模式)
                    {
                        return true;
                    }

                    计数++;

                    if (计数 > 上限)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike 敌人存活判定, this counts any non-null faction-2 unit whatever its 特征_无法攻击, with no
    /// allowance, so victory waits for all of them.
    /// </summary>
    private bool 敌人存活判定_胜利()
    {
        List<Data_单位主属性> 单位集 = Mannger_游戏管理器.GetMannger.Obj总单位集;
        for (int a = 0; a < 单位集.Count; a++)
        {
            if (单位集[a] != null)
            {
                if (单位集[a].判断_阵营 == 2)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The body runs only while game speed is above 0, and it sets the speed to 0 first. The
    /// per-frame victory check in Update therefore triggers the panel, saving and sound only once.
    /// </summary>
    private void 胜利()
    {
        if (Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 > 0)
        {
            Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 = 0;
            if (Mannger_UI管理器.GetMannger.无尽模式)
            {
                UI_胜利面板_无尽.gameObject.SetActive(true);
                // In endless mode, the save key "无尽存档_霸王蕉" is set to 1 when a card not flagged
                // 无法使用 has a unit whose 标签 is "霸王蕉". This runs before the UI manager's 无尽保存数据.
                if (Mannger_UI管理器.GetMannger.UI_卡牌框集 != null)
                {
                    List<Data_卡槽> 卡牌框集 = Mannger_UI管理器.GetMannger.UI_卡牌框集;
                    for (int a = 0; a < 卡牌框集.Count; a++)
                    {
                        // GetComponent returns null when the card's unit has no Data_单位主属性, so the
                        // null check skips those cards.
                        Data_单位主属性 系数 = 卡牌框集[a].资源_单位.GetComponent<Data_单位主属性>();
                        if (系数 != null)
                        {
                            if (系数.标签 == "霸王蕉")
                            {
                                if (!卡牌框集[a].无法使用)
                                {
                                    PlayerPrefs.SetInt("无尽存档_霸王蕉", 1);
                                }
                            }
                        }
                    }
                }
                Mannger_UI管理器.GetMannger.无尽保存数据();
            }
            else
            {
                UI_胜利面板.gameObject.SetActive(true);
            }
            // Both modes set 游戏结束 and play a random clip from the UI manager's 音效_游戏胜利, which
            // therefore needs at least one entry.
            Mannger_UI管理器.GetMannger.游戏结束 = true;
            输出.输出_音效(Mannger_UI管理器.GetMannger.音效_游戏胜利[Random.Range(0, Mannger_UI管理器.GetMannger.音效_游戏胜利.Count)]);
        }
    }
}
