/*
 * Runs the battle scene's interface and match flow from one scene-wide instance reached through
 * GetMannger. Start builds the card slot rows, restores an endless-mode save, copies the current
 * level's spawner prefab onto the scene spawner and scales its counts by wave. Update then drives
 * each frame: score markers, unit click toggles, sun drops and hover pickup, PVP income timers,
 * sandbox inputs and button states. Game speed lives on Mannger_游戏管理器, and every pause, speed-up,
 * defeat and victory path works by writing 游戏属性_游戏速度 there. Endless progress passes between scene
 * loads only through PlayerPrefs keys, written by the save and next-wave methods and read back in
 * Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Mannger_UI管理器 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can read it from their own Start onward; a second instance
    /// would overwrite it with whichever Awake runs last.
    /// </summary>
    public static Mannger_UI管理器 GetMannger;

    /// <summary>
    /// These six flags start false and are only ever set to true, by PVP开始, when a side's chosen
    /// cards include a unit whose 标签 matches; nothing here resets them.
    /// </summary>
    public bool 阵营1准备充分;
    public bool 阵营2准备充分;
    public bool 阵营1大锅;
    public bool 阵营2大锅;
    public bool 阵营1Z科技保险公司;
    public bool 阵营2Z科技保险公司;

    public Transform UI_植物胜利;
    public Transform UI_僵尸胜利;
    public Transform 分数框;
    /// <summary>
    /// Each 分数N and 失去分数N pair is shown one or the other by Update, according to 分数.
    /// </summary>
    public Transform 分数1;
    public Transform 失去分数1;
    public Transform 分数2;
    public Transform 失去分数2;
    public Transform 分数3;
    public Transform 失去分数3;
    /// <summary>
    /// Read by Update as 0 to 3; reaching 3 ends the match through PVP植物胜利, and values outside 0..3
    /// leave the markers as they were.
    /// </summary>
    public int 分数;

    /// <summary>
    /// Set by PVP开始; 打开暂停菜单 restores speed 1 on close only once this is true, so the card selection
    /// phase stays frozen.
    /// </summary>
    public bool 开始战斗;
    public bool 模式_PVP;
    /// <summary>
    /// Shared by both sides' ready buttons in PVP准备: the first ready press sets it, and a second
    /// ready press from the other label starts the match.
    /// </summary>
    public bool 已准备;
    public Transform UI_PVP卡槽选择框1;
    public Transform UI_PVP卡槽选择框2;

    public string 挑战关卡标签; //用于存储当前的关卡名称

    public GameObject 物体_卡牌框;
    public GameObject 物体_字幕;

    public GameObject 物体_阳光;
    /// <summary>
    /// Accumulates scaled time in Update; one sky sun drops each time it reaches 阳光降落_冷却上限 (15 by
    /// default), then it restarts from 0.
    /// </summary>
    public float 阳光降落_冷却;
    public float 阳光降落_冷却上限 = 15f;
    /// <summary>
    /// Same scheme in PVP: every 90 scaled seconds by default, PVP僵尸波数 goes up by one.
    /// </summary>
    public float PVP僵尸波数_冷却;
    public float PVP僵尸波数_冷却上限 = 90f;
    public int PVP僵尸波数;
    public GameObject PVP自动僵尸1;
    public GameObject PVP自动僵尸2;
    public GameObject PVP自动僵尸3;
    public Sprite 卡槽图像_绿卡;
    public Sprite 卡槽图像_紫卡;

    /// <summary>
    /// Set by the PVP victory methods; it stops the score display, the pause menu and the speed
    /// toggle.
    /// </summary>
    public bool 游戏结束;
    public float 暂停菜单速度;
    public Transform UI_总选卡框; //用于生成玩家挑选的卡片
    public Transform UI_总选卡框2; //用于生成玩家挑选的卡片
    public Transform UI_卡牌框;
    public Transform UI_卡牌框2;
    public Transform UI_选择卡牌框; //用于存储玩家选取的卡牌
    public Transform UI_选择卡牌框2; //用于存储玩家选取的卡牌
    public Transform UI_僵尸预览; //用于生成僵尸 脑袋的预览
    public Transform UI_游戏失败;
    public Transform UI_游戏失败_无尽;
    public Text UI_游戏失败文字_无尽;
    public Transform UI_游戏胜利_无尽;
    public Transform UI_暂停菜单;
    /// <summary>
    /// Receives, in Start, the enemy lists, counts and timing copied from the level's 刷怪器_ prefab.
    /// </summary>
    public Data_刷怪器 UI_刷怪器; //用于生成不同关卡的刷怪器
    public Image UI_选卡信息图像;
    public Image UI_选卡信息图像2;
    public Image UI_加速按钮图像;
    public Text UI_选卡信息文字;
    public Text UI_选卡信息文字2;
    public Text UI_关卡名称;
    public Text UI_无尽波数;
    public Button 开始战斗按钮;
    public Button 开始战斗按钮2;
    public Button 无尽_查看按钮;
    public Slider 暂停菜单_音效;
    public Button 无尽_UI_继续游戏;
    public Button 无尽_UI_新游戏;
    public bool 无尽模式;
    public bool 沙盒模式;
    public Dropdown 沙盒数据栏_阵营;
    public Dropdown 沙盒数据栏_方向;
    public Image 沙盒数据栏_暂停;
    public InputField 沙盒数据栏_生命值;
    public InputField 沙盒数据栏_临界值;
    public InputField 沙盒数据栏_防具值;
    public InputField 沙盒数据栏_攻击力;
    public InputField 沙盒数据栏_移动速度;
    public InputField 沙盒数据栏_移动动画;
    public InputField 沙盒数据栏_攻击动画;
    public InputField 沙盒数据栏_攻击范围;
    public InputField 沙盒数据栏_尺寸;
    public Toggle 沙盒数据栏_无法移动;
    public Toggle 沙盒数据栏_无法攻击;
    public Toggle 沙盒数据栏_植物叠加;
    public Toggle 沙盒数据栏_无敌;
    public Toggle 沙盒数据栏_白天;

    /// <summary>
    /// Income timers for PVP: each counts scaled seconds up to its 上限, then adds 25 to its side's
    /// resource and restarts at 0. The 上限 values are not set here.
    /// </summary>
    public float PVP植物收入_上限;
    public float PVP植物收入;
    public float PVP僵尸收入_上限;
    public float PVP僵尸收入;

    /// <summary>
    /// Mirrors of the sandbox inputs, refreshed every frame in Update while 沙盒模式 is on.
    /// </summary>
    public int 沙盒数据_阵营;
    public float 沙盒数据_方向;
    public float 沙盒数据_生命值;
    public float 沙盒数据_临界值;
    public float 沙盒数据_防具值;
    public float 沙盒数据_攻击力;
    public float 沙盒数据_移动速度;
    public float 沙盒数据_移动动画;
    public float 沙盒数据_攻击动画;
    public float 沙盒数据_攻击范围;
    public float 沙盒数据_尺寸;
    public bool 沙盒数据_无法移动;
    public bool 沙盒数据_无法攻击;
    public bool 沙盒数据_植物叠加;
    public bool 沙盒数据_无敌;

    public Text UI_阳光框;
    public Text UI_阳光框2;
    /// <summary>
    /// 资源_阳光 is capped at 9975 in Update; 资源_阳光2 is the second side's pool in PVP and has no cap
    /// here.
    /// </summary>
    public int 资源_阳光;
    public int 资源_阳光2;

    /// <summary>
    /// While 全局_当前选择卡槽 is non-null, left clicks on units are not handled in Update.
    /// </summary>
    public Data_卡槽 全局_当前选择卡槽;
    public Data_卡槽 全局_当前选择卡槽2;

    public List<AudioClip> 音效_种植植物 = new List<AudioClip>();
    public List<AudioClip> 音效_种植植物_水中 = new List<AudioClip>();
    public List<AudioClip> 音效_铲子 = new List<AudioClip>();
    public List<AudioClip> 音效_错误 = new List<AudioClip>();
    public List<AudioClip> 音效_选取卡槽 = new List<AudioClip>();
    public List<AudioClip> 音效_游戏胜利 = new List<AudioClip>();
    public List<AudioClip> 音效_游戏失败 = new List<AudioClip>();

    /// <summary>
    /// Number of slot objects Start creates in each card row; 0 skips both rows and the level setup
    /// nested inside the first.
    /// </summary>
    public int 卡牌框数 = 6;
    /// <summary>
    /// Filled in Start with the created slots; each start button stays disabled until every slot in
    /// its list has a 资源_单位.
    /// </summary>
    public List<Data_卡槽> UI_卡牌框集 = new List<Data_卡槽>();
    public List<Data_卡槽> UI_卡牌框集2 = new List<Data_卡槽>();

    /// <summary>
    /// Unity runs every Awake in the loaded scene before any Start, so GetMannger is ready for
    /// other scripts' Start methods.
    /// </summary>
    void Awake()
    {
        GetMannger = this;
    }

    void Start()
    {
        // In endless mode a stored wave above 1 means the scene was reloaded for a later wave, so
        // the saved sun and units are restored before the rows are built.
        if (无尽模式 && PlayerPrefs.GetInt("无尽_当前波数") > 1)
        {
            无尽读取数据();
        }
        if (暂停菜单_音效 != null)
        {
            // Defaults to volume 1 when nothing was stored; Update writes the slider value back
            // every frame.
            暂停菜单_音效.value = PlayerPrefs.GetFloat("音效量", 1);
        }

        // Each slot is a fresh 物体_卡牌框 flagged 模式_被选卡框; scale is reset after SetParent because
        // keeping world position can change the local scale.
        if (卡牌框数 > 0 && UI_卡牌框 != null)
        {
            for (int i = 0; i < 卡牌框数; i++)
            {
                GameObject obj1 = Instantiate(物体_卡牌框);
                obj1.transform.SetParent(UI_卡牌框);
                obj1.transform.localScale = new Vector3(1, 1, 1);

                obj1.GetComponent<Data_卡槽>().模式_被选卡框 = true;

                UI_卡牌框集.Add(obj1.GetComponent<Data_卡槽>());
            }

            // Level setup runs only outside PVP and only inside this first-row branch, so it also
            // needs UI_卡牌框 and a positive 卡牌框数.
            if (!模式_PVP)
            {
                if (无尽模式)
                {
                    if (UI_无尽波数 != null)
                    {
                        UI_无尽波数.gameObject.SetActive(true);
                        UI_无尽波数.text = "第 " + PlayerPrefs.GetInt("无尽_当前波数", 1) + " 波";
                    }
                    if (无尽_查看按钮 != null)
                    {
                        无尽_查看按钮.gameObject.SetActive(true);
                    }
                }

                // The stored level key names both resources loaded below: 僵尸预览_ plus the key, and
                // 刷怪器_ plus the key.
                if (PlayerPrefs.GetString("关卡") != "")
                {
                    if (UI_关卡名称 != null)
                    {
                        if (无尽模式)
                        {
                            UI_关卡名称.text = "无尽模式";
                        }
                        else
                        {
                            UI_关卡名称.text = PlayerPrefs.GetString("关卡");
                        }
                    }

                    // The preview prefab must exist under Resources with that name; it is centred
                    // in UI_僵尸预览 at 0.8 scale.
                    GameObject obj_3 = Instantiate(Resources.Load<GameObject>("僵尸预览_" + PlayerPrefs.GetString("关卡")));
                    obj_3.transform.SetParent(UI_僵尸预览);
                    obj_3.transform.localPosition = new Vector3(0, 0, 0);
                    obj_3.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

                    if (UI_刷怪器 != null)
                    {
                        // Fields are copied one by one from the prefab's spawner onto the scene
                        // spawner; the prefab itself is never instantiated.
                        Data_刷怪器 obj1 = Resources.Load<GameObject>("刷怪器_" + PlayerPrefs.GetString("关卡")).GetComponent<Data_刷怪器>();

                        UI_刷怪器.敌人1 = obj1.敌人1;
                        UI_刷怪器.敌人2 = obj1.敌人2;
                        UI_刷怪器.敌人3 = obj1.敌人3;
                        UI_刷怪器.敌人4 = obj1.敌人4;
                        UI_刷怪器.敌人5 = obj1.敌人5;
                        UI_刷怪器.敌人6 = obj1.敌人6;
                        UI_刷怪器.敌人7 = obj1.敌人7;
                        UI_刷怪器.敌人8 = obj1.敌人8;
                        UI_刷怪器.敌人9 = obj1.敌人9;
                        UI_刷怪器.敌人10 = obj1.敌人10;
                        UI_刷怪器.敌人11 = obj1.敌人11;
                        UI_刷怪器.敌人12 = obj1.敌人12;
                        UI_刷怪器.敌人13 = obj1.敌人13;
                        UI_刷怪器.敌人14 = obj1.敌人14;
                        UI_刷怪器.敌人15 = obj1.敌人15;
                        UI_刷怪器.敌人16 = obj1.敌人16;
                        UI_刷怪器.敌人17 = obj1.敌人17;
                        UI_刷怪器.敌人18 = obj1.敌人18;

                        UI_刷怪器.二路敌人1 = obj1.二路敌人1;
                        UI_刷怪器.二路敌人2 = obj1.二路敌人2;
                        UI_刷怪器.二路敌人3 = obj1.二路敌人3;
                        UI_刷怪器.二路敌人4 = obj1.二路敌人4;
                        UI_刷怪器.二路敌人5 = obj1.二路敌人5;
                        UI_刷怪器.二路敌人6 = obj1.二路敌人6;
                        UI_刷怪器.二路敌人7 = obj1.二路敌人7;
                        UI_刷怪器.二路敌人8 = obj1.二路敌人8;
                        UI_刷怪器.二路敌人9 = obj1.二路敌人9;

                        UI_刷怪器.三路敌人1 = obj1.三路敌人1;
                        UI_刷怪器.三路敌人2 = obj1.三路敌人2;
                        UI_刷怪器.三路敌人3 = obj1.三路敌人3;
                        UI_刷怪器.三路敌人4 = obj1.三路敌人4;
                        UI_刷怪器.三路敌人5 = obj1.三路敌人5;
                        UI_刷怪器.三路敌人6 = obj1.三路敌人6;
                        UI_刷怪器.三路敌人7 = obj1.三路敌人7;
                        UI_刷怪器.三路敌人8 = obj1.三路敌人8;
                        UI_刷怪器.三路敌人9 = obj1.三路敌人9;

                        // AddRange appends the prefab's counts as values, so the scaling below
                        // changes only the scene spawner's lists; any counts already on UI_刷怪器
                        // stay in front.
                        UI_刷怪器.数量1.AddRange(obj1.数量1);
                        UI_刷怪器.数量2.AddRange(obj1.数量2);
                        UI_刷怪器.数量3.AddRange(obj1.数量3);
                        UI_刷怪器.数量4.AddRange(obj1.数量4);
                        UI_刷怪器.数量5.AddRange(obj1.数量5);
                        UI_刷怪器.数量6.AddRange(obj1.数量6);
                        UI_刷怪器.数量7.AddRange(obj1.数量7);
                        UI_刷怪器.数量8.AddRange(obj1.数量8);
                        UI_刷怪器.数量9.AddRange(obj1.数量9);
                        UI_刷怪器.数量10.AddRange(obj1.数量10);
                        UI_刷怪器.数量11.AddRange(obj1.数量11);
                        UI_刷怪器.数量12.AddRange(obj1.数量12);
                        UI_刷怪器.数量13.AddRange(obj1.数量13);
                        UI_刷怪器.数量14.AddRange(obj1.数量14);
                        UI_刷怪器.数量15.AddRange(obj1.数量15);
                        UI_刷怪器.数量16.AddRange(obj1.数量16);
                        UI_刷怪器.数量17.AddRange(obj1.数量17);
                        UI_刷怪器.数量18.AddRange(obj1.数量18);
                        
                        UI_刷怪器.二路数量1.AddRange(obj1.二路数量1);
                        UI_刷怪器.二路数量2.AddRange(obj1.二路数量2);
                        UI_刷怪器.二路数量3.AddRange(obj1.二路数量3);
                        UI_刷怪器.二路数量4.AddRange(obj1.二路数量4);
                        UI_刷怪器.二路数量5.AddRange(obj1.二路数量5);
                        UI_刷怪器.二路数量6.AddRange(obj1.二路数量6);
                        UI_刷怪器.二路数量7.AddRange(obj1.二路数量7);
                        UI_刷怪器.二路数量8.AddRange(obj1.二路数量8);
                        UI_刷怪器.二路数量9.AddRange(obj1.二路数量9);

                        UI_刷怪器.三路数量1.AddRange(obj1.三路数量1);
                        UI_刷怪器.三路数量2.AddRange(obj1.三路数量2);
                        UI_刷怪器.三路数量3.AddRange(obj1.三路数量3);
                        UI_刷怪器.三路数量4.AddRange(obj1.三路数量4);
                        UI_刷怪器.三路数量5.AddRange(obj1.三路数量5);
                        UI_刷怪器.三路数量6.AddRange(obj1.三路数量6);
                        UI_刷怪器.三路数量7.AddRange(obj1.三路数量7);
                        UI_刷怪器.三路数量8.AddRange(obj1.三路数量8);
                        UI_刷怪器.三路数量9.AddRange(obj1.三路数量9);

                        UI_刷怪器.最大波数 = obj1.最大波数;
                        UI_刷怪器.每波时间 = obj1.每波时间;
                        UI_刷怪器.一大波攻势 = obj1.一大波攻势;
                        UI_刷怪器.最后一波 = obj1.最后一波;
                        UI_刷怪器.初始出兵时间 = obj1.初始出兵时间;
                        UI_刷怪器.时间 = obj1.时间;

                        UI_刷怪器.UI_胜利面板_无尽 = UI_游戏胜利_无尽;

                        // Count multiplier: 1 outside endless, else 1 + wave × 0.1. At wave 5 it
                        // is 1.5, so a count of 3 becomes (int)4.5 = 4. Only 数量1..18 are scaled,
                        // not the 二路 or 三路 counts.
                        float dafaw = 1;
                        if (无尽模式)
                        {
                            dafaw = 1 + PlayerPrefs.GetInt("无尽_当前波数") * 0.1f;
                        }
                        无尽关卡数量(dafaw, UI_刷怪器);
                    }
                }
            }
        }

        // Second row for the other PVP side, built the same way; no level setup follows it.
        if (卡牌框数 > 0 && UI_卡牌框2 != null)
        {
            for (int i = 0; i < 卡牌框数; i++)
            {
                GameObject obj1 = Instantiate(物体_卡牌框);
                obj1.transform.SetParent(UI_卡牌框2);
                obj1.transform.localScale = new Vector3(1, 1, 1);

                obj1.GetComponent<Data_卡槽>().模式_被选卡框 = true;

                UI_卡牌框集2.Add(obj1.GetComponent<Data_卡槽>());
            }
        }

        // Restores endless card picks: each child of UI_选择卡牌框 whose index equals one of the stored
        // 无尽模式_卡槽1..9 values is clicked as the player would. Nothing runs if slot 1 was never
        // stored and reads as the default -1.
        if (无尽模式 && UI_选择卡牌框 != null)
        {
            if (PlayerPrefs.GetInt("无尽模式_卡槽1", -1) != -1)
            {
                Transform combox_1 = UI_选择卡牌框;
                for (int i = 0; i < combox_1.childCount; i++)
                {
                    if (PlayerPrefs.GetInt("无尽模式_卡槽1") == i
                    || PlayerPrefs.GetInt("无尽模式_卡槽2") == i
                    || PlayerPrefs.GetInt("无尽模式_卡槽3") == i
                    || PlayerPrefs.GetInt("无尽模式_卡槽4") == i
                    || PlayerPrefs.GetInt("无尽模式_卡槽5") == i
                    || PlayerPrefs.GetInt("无尽模式_卡槽6") == i
                    || PlayerPrefs.GetInt("无尽模式_卡槽7") == i
                    || PlayerPrefs.GetInt("无尽模式_卡槽8") == i
                    || PlayerPrefs.GetInt("无尽模式_卡槽9") == i)
                    {
                        Debug.Log(1);
                        combox_1.GetChild(i).GetComponent<Data_卡槽>().点击();
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Score markers update only while the game runs and is not over; a 分数 of N hides the first
        // N marks and shows their lost counterparts.
        if (分数1 != null && Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 > 0 && !游戏结束)
        {
            if (分数 == 0)
            {
                分数1.gameObject.SetActive(true);
                分数2.gameObject.SetActive(true);
                分数3.gameObject.SetActive(true);
                失去分数1.gameObject.SetActive(false);
                失去分数2.gameObject.SetActive(false);
                失去分数3.gameObject.SetActive(false);
            }
            if (分数 == 1)
            {
                分数1.gameObject.SetActive(false);
                分数2.gameObject.SetActive(true);
                分数3.gameObject.SetActive(true);
                失去分数1.gameObject.SetActive(true);
                失去分数2.gameObject.SetActive(false);
                失去分数3.gameObject.SetActive(false);
            }
            if (分数 == 2)
            {
                分数1.gameObject.SetActive(false);
                分数2.gameObject.SetActive(false);
                分数3.gameObject.SetActive(true);
                失去分数1.gameObject.SetActive(true);
                失去分数2.gameObject.SetActive(true);
                失去分数3.gameObject.SetActive(false);
            }
            if (分数 == 3)
            {
                分数1.gameObject.SetActive(false);
                分数2.gameObject.SetActive(false);
                分数3.gameObject.SetActive(false);
                失去分数1.gameObject.SetActive(true);
                失去分数2.gameObject.SetActive(true);
                失去分数3.gameObject.SetActive(true);
                // At 3 the plant side wins; this sets 游戏结束, so the block is skipped from the next
                // frame on.
                PVP植物胜利();
            }
        }

        // Left click on a running game with no card selected: every collider under the cursor is
        // checked, and those tagged 点击碰撞 toggle a mode on the unit found on their parent.
        if (Input.GetMouseButtonDown(0) && 全局_当前选择卡槽 == null && Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 > 0)
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;

            Collider2D[] TC = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition)); //返回点击位置
            if (TC.Length != 0)
            {
                for (int i = 0; i < TC.Length; i++)
                {
                    if (TC[i].gameObject.tag == "点击碰撞")
                    {
                        Data_单位主属性 getScript = TC[i].transform.parent.GetComponent<Data_单位主属性>();
                        if (getScript != null)
                        {
                            // Toggles between df and stand. Entering df spawns the switch effect
                            // at this manager's position, plays a random switch sound, and turns
                            // on crush immunity and defence 1; leaving clears both.
                            if (getScript.标签 == "胡萝卜角龙")
                            {
                                AI_胡萝卜角龙ai obj1 = getScript.GetComponent<AI_胡萝卜角龙ai>();
                                if (obj1 != null)
                                {
                                    if (getScript.状态机_状态 != "df")
                                    {
                                        getScript.状态机_状态 = "df";
                                        Instantiate(obj1.物体_状态切换, transform.position, Quaternion.identity);
                                        输出.输出_音效(obj1.音效_状态切换[UnityEngine.Random.Range(0, obj1.音效_状态切换.Count)]);
                                        getScript.特性_免疫碾压秒杀 = true;
                                        getScript.状态_胡萝卜角龙防御 = 1;
                                    }
                                    else
                                    {
                                        getScript.状态机_状态 = "stand";
                                        getScript.特性_免疫碾压秒杀 = false;
                                        getScript.状态_胡萝卜角龙防御 = 0;
                                    }
                                }
                            }
                            // Each click flips whether this unit can move.
                            if (getScript.标签 == "霸王蕉")
                            {
                                if (getScript.状态_无法移动)
                                {
                                    getScript.状态_无法移动 = false;
                                }
                                else
                                {
                                    getScript.状态_无法移动 = true;
                                }
                            }
                            // Flips between spell and stand, and drops the shield on either
                            // change.
                            if (getScript.标签 == "美须藤")
                            {
                                AI_美须藤ai obj1 = getScript.GetComponent<AI_美须藤ai>();
                                if (obj1 != null)
                                {
                                    if (getScript.状态机_状态 == "spell")
                                    {
                                        getScript.状态机_状态 = "stand";
                                    }
                                    else
                                    {
                                        getScript.状态机_状态 = "spell";
                                    }
                                    obj1.取消护盾();
                                }
                            }
                            // A click only starts an attack and never cancels one, and it needs at
                            // least one unit of 宇宙能量.
                            if (getScript.标签 == "宇宙榛子炮")
                            {
                                if (getScript.状态机_状态 != "attack" && getScript.宇宙能量_当前值 > 0)
                                {
                                    getScript.状态机_状态 = "attack";
                                }
                            }
                        }
                    }
                }
            }

        }

        // Sun income added later in this same frame is capped on the next frame.
        if (资源_阳光 > 9975)
        {
            资源_阳光 = 9975;
        }

        if (无尽_UI_继续游戏 != null)
        {
            // Continue stays disabled while no endless save flag is stored; nothing here enables
            // it again.
            if (PlayerPrefs.GetInt("无尽存档", 0) == 0)
            {
                无尽_UI_继续游戏.interactable = false;
            }
        }

        // Space opens or closes the pause menu only outside PVP; Escape works in every mode.
        if (Input.GetKeyDown(KeyCode.Escape) || (Input.GetKeyDown(KeyCode.Space) && !模式_PVP))
        {
            打开暂停菜单();
        }

        if (UI_加速按钮图像 != null)
        {
            // Greys the speed button while the game runs at double speed or faster.
            if (Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 >= 2)
            {
                UI_加速按钮图像.color = new Color(0.4f, 0.4f, 0.4f);
            }
            else
            {
                UI_加速按钮图像.color = new Color(1f, 1f, 1f);
            }
        }

        if (暂停菜单_音效 != null)
        {
            PlayerPrefs.SetFloat("音效量", 暂停菜单_音效.value);
        }

        // Sandbox inputs are read into the 沙盒数据 fields each frame; dropdown index 0 means side 1
        // and facing 1, any other index means side 2 and facing -1.
        if (沙盒模式)
        {
            if (沙盒数据栏_阵营.value == 0)
            {
                沙盒数据_阵营 = 1;
            }
            else
            {
                沙盒数据_阵营 = 2;
            }

            if (沙盒数据栏_方向.value == 0)
            {
                沙盒数据_方向 = 1;
            }
            else
            {
                沙盒数据_方向 = -1;
            }

            // Empty fields keep the previous value. The animation and size fields are divided by
            // 100, so typing 150 gives 1.5.
            if (沙盒数据栏_生命值.text != "")
            {
                沙盒数据_生命值 = 解析数值(沙盒数据栏_生命值.text, 沙盒数据_生命值, 1);
            }
            if (沙盒数据栏_临界值.text != "")
            {
                沙盒数据_临界值 = 解析数值(沙盒数据栏_临界值.text, 沙盒数据_临界值, 1);
            }
            if (沙盒数据栏_防具值.text != "")
            {
                沙盒数据_防具值 = 解析数值(沙盒数据栏_防具值.text, 沙盒数据_防具值, 1);
            }

            if (沙盒数据栏_攻击力.text != "")
            {
                沙盒数据_攻击力 = 解析数值(沙盒数据栏_攻击力.text, 沙盒数据_攻击力, 1);
            }

            if (沙盒数据栏_移动速度.text != "")
            {
                沙盒数据_移动速度 = 解析数值(沙盒数据栏_移动速度.text, 沙盒数据_移动速度, 1);
            }
            if (沙盒数据栏_移动动画.text != "")
            {
                沙盒数据_移动动画 = 解析数值(沙盒数据栏_移动动画.text, 沙盒数据_移动动画, 100);
            }
            if (沙盒数据栏_攻击动画.text != "")
            {
                沙盒数据_攻击动画 = 解析数值(沙盒数据栏_攻击动画.text, 沙盒数据_攻击动画, 100);
            }
            if (沙盒数据栏_攻击范围.text != "")
            {
                沙盒数据_攻击范围 = 解析数值(沙盒数据栏_攻击范围.text, 沙盒数据_攻击范围, 1);
            }
            if (沙盒数据栏_尺寸.text != "")
            {
                沙盒数据_尺寸 = 解析数值(沙盒数据栏_尺寸.text, 沙盒数据_尺寸, 100);
            }

            沙盒数据_无法移动 = 沙盒数据栏_无法移动.isOn;
            沙盒数据_无法攻击 = 沙盒数据栏_无法攻击.isOn;
            沙盒数据_植物叠加 = 沙盒数据栏_植物叠加.isOn;
            沙盒数据_无敌 = 沙盒数据栏_无敌.isOn;
            // The daytime toggle writes straight into the game manager every frame.
            Mannger_游戏管理器.GetMannger.游戏属性_白天 = 沙盒数据栏_白天.isOn;

            // The pause button is bright while running and dimmed while paused.
            if (Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 > 0)
            {
                沙盒数据栏_暂停.color = new Color(1f, 1f, 1f);
            }
            else
            {
                沙盒数据栏_暂停.color = new Color(0.75f, 0.75f, 0.75f);
            }
        }

        // All timers advance by scaled time, so they freeze at speed 0 and run twice as fast at
        // speed 2.
        if (阳光降落_冷却 < 阳光降落_冷却上限)
        {
            阳光降落_冷却 += Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        if (阳光降落_冷却 >= 阳光降落_冷却上限)
        {
            阳光降落_冷却 = 0;
            // A sky sun spawns at y 14 with x between -10 and 8, falls to a random y between -5
            // and 4, and is worth 25.
            Data_阳光 temp = Instantiate(物体_阳光, new Vector3(UnityEngine.Random.Range(-10f, 8f), 14, 0), Quaternion.identity).GetComponent<Data_阳光>();
            temp.Y落点 = UnityEngine.Random.Range(-5f, 4f);
            temp.从天而降 = true;
            temp.阳光值 = 25;
            temp.尺寸 = 1;
            temp.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

        // The wave counter and both incomes tick only in PVP.
        if (模式_PVP)
        {
            if (PVP僵尸波数_冷却 < PVP僵尸波数_冷却上限)
            {
                PVP僵尸波数_冷却 += Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            }
            if (PVP僵尸波数_冷却 >= PVP僵尸波数_冷却上限)
            {
                PVP僵尸波数_冷却 = 0;
                PVP僵尸波数++;
            }

            if (PVP植物收入 < PVP植物收入_上限)
            {
                PVP植物收入 += Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            }
            if (PVP植物收入 >= PVP植物收入_上限)
            {
                PVP植物收入 = 0;
                资源_阳光 += 25;
            }

            if (PVP僵尸收入 < PVP僵尸收入_上限)
            {
                PVP僵尸收入 += Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            }
            if (PVP僵尸收入 >= PVP僵尸收入_上限)
            {
                PVP僵尸收入 = 0;
                资源_阳光2 += 25;
            }
        }

        // Each start button is enabled only when every slot in its row has a unit; an empty row
        // leaves it enabled.
        if (开始战斗按钮 != null)
        {
            开始战斗按钮.interactable = true;
            for (int i = 0; i < UI_卡牌框集.Count; i++)
            {
                if (UI_卡牌框集[i].资源_单位 == null)
                {
                    开始战斗按钮.interactable = false;
                    break;
                }
            }
        }
        if (开始战斗按钮2 != null)
        {
            开始战斗按钮2.interactable = true;
            for (int i = 0; i < UI_卡牌框集2.Count; i++)
            {
                if (UI_卡牌框集2[i].资源_单位 == null)
                {
                    开始战斗按钮2.interactable = false;
                    break;
                }
            }
        }

        if (UI_阳光框 != null)
        {
            UI_阳光框.text = 资源_阳光.ToString();

            // Sun is collected by hovering, with no click needed: every frame, any 阳光-tagged
            // collider under the cursor is picked up. Objects carrying Data_脑子 are collected the
            // same way.
            Collider2D[] TC = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition)); //返回点击位置
            for (int i = 0; i < TC.Length; i++)
            {
                if (TC[i].tag == "阳光")
                {
                    if (TC[i].GetComponent<Data_阳光>() != null)
                    {
                        TC[i].GetComponent<Data_阳光>().拾取阳光();
                    }
                    if (TC[i].GetComponent<Data_脑子>() != null)
                    {
                        TC[i].GetComponent<Data_脑子>().拾取阳光();
                    }
                }
            }
        }

        if (UI_阳光框2 != null)
        {
            UI_阳光框2.text = 资源_阳光2.ToString();
        }
    }

    /// <summary>
    /// Toggles the pause menu unless the game is over. Opening sets speed 0; closing sets speed 1
    /// only after the battle has started, so an earlier double speed is not restored.
    /// </summary>
    public void 打开暂停菜单()
    {
        if (!游戏结束 && UI_暂停菜单 != null)
        {
            if (!UI_暂停菜单.gameObject.active)
            {
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 = 0;
                UI_暂停菜单.gameObject.SetActive(true);
            }
            else
            {
                if (开始战斗)
                {
                    Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 = 1;
                }
                UI_暂停菜单.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sandbox pause toggles between 0 and 1; any running speed, including 2, becomes 0.
    /// </summary>
    public void 沙盒按钮_暂停()
    {
        if (Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 == 0)
        {
            Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 = 1;
        }
        else
        {
            Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 = 0;
        }
    }

    public void 沙盒按钮_初始化()
    {
        // Reloads the current scene, discarding all sandbox state not kept in PlayerPrefs.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Parses the text as a float and divides it by 比例; text that does not parse returns 原值
    /// unchanged. Example: "250" with 比例 100 gives 2.5.
    /// </summary>
    private static float 解析数值(string 文本, float 原值, float 比例)
    {
        float 值;
        if (float.TryParse(文本, out 值))
        {
            return 值 / 比例;
        }
        return 原值;
    }

    /// <summary>
    /// Acts only while speed is above 0 and then sets it to 0, so later calls do nothing. In
    /// endless mode it shows the waves survived as the current wave minus one (6 at wave 7) and
    /// clears the save flag, which disables Continue.
    /// </summary>
    public void 游戏失败() //受害者为玩家方(豌豆)
    {
        if (Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 > 0)
        {
            Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 = 0;
            if (无尽模式)
            {
                UI_游戏失败_无尽.gameObject.SetActive(true);
                UI_游戏失败文字_无尽.text = "你坚持了 " + (PlayerPrefs.GetInt("无尽_当前波数") - 1) + " 波";
                PlayerPrefs.SetInt("无尽存档", 0);
            }
            else
            {
                UI_游戏失败.gameObject.SetActive(true);
            }
            输出.输出_音效(音效_游戏失败[UnityEngine.Random.Range(0, 音效_游戏失败.Count)]);
        }
    }

    /// <summary>
    /// Toggles between speeds 1 and 2; ignored while paused or after the game ends. Any running
    /// speed other than 2 becomes 2.
    /// </summary>
    public void 游戏加速()
    {
        if (!游戏结束 && Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 > 0)
        {
            if (Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 == 2)
            {
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 = 1;
            }
            else
            {
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 = 2;
            }
        }
    }

    /// <summary>
    /// Resets endless progress: first level, wave 1, with the save flag and the 无尽存档_霸王蕉 key
    /// cleared, then loads the endless scene.
    /// </summary>
    public void 无尽新游戏()
    {
        PlayerPrefs.SetString("关卡", "无尽_一阶段1");
        PlayerPrefs.SetInt("无尽_当前波数", 1);
        PlayerPrefs.SetInt("无尽存档_霸王蕉", 0);
        PlayerPrefs.SetInt("无尽存档", 0);
        SceneManager.LoadScene("场景_无尽_前院白天");
    }

    /// <summary>
    /// Takes the wave stored by 无尽保存数据 as the current wave, then loads the level for the wave after
    /// it.
    /// </summary>
    public void 无尽继续游戏()
    {
        PlayerPrefs.SetInt("无尽_当前波数", PlayerPrefs.GetInt("无尽_存档波数"));

        无尽下一波();
    }

    /// <summary>
    /// Picks the level for the current wave + 1 without writing the wave itself. Waves up to 2 use
    /// the first stage; 3 to 14 each map to one level, three per stage from 二阶段 on; 15–19, 20–29
    /// and 30 onward use the three 六阶段 levels. Example: current 4 gives 5 and 无尽_二阶段3.
    /// </summary>
    public void 无尽下一波()
    {
        int dawd = PlayerPrefs.GetInt("无尽_当前波数", 1) + 1;
        if (dawd <= 2)
        {
            PlayerPrefs.SetString("关卡", "无尽_一阶段1");
        }
        if (dawd == 3)
        {
            PlayerPrefs.SetString("关卡", "无尽_二阶段1");
        }
        if (dawd == 4)
        {
            PlayerPrefs.SetString("关卡", "无尽_二阶段2");
        }
        if (dawd == 5)
        {
            PlayerPrefs.SetString("关卡", "无尽_二阶段3");
        }
        if (dawd == 6)
        {
            PlayerPrefs.SetString("关卡", "无尽_三阶段1");
        }
        if (dawd == 7)
        {
            PlayerPrefs.SetString("关卡", "无尽_三阶段2");
        }
        if (dawd == 8)
        {
            PlayerPrefs.SetString("关卡", "无尽_三阶段3");
        }
        if (dawd == 9)
        {
            PlayerPrefs.SetString("关卡", "无尽_四阶段1");
        }
        if (dawd == 10)
        {
            PlayerPrefs.SetString("关卡", "无尽_四阶段2");
        }
        if (dawd == 11)
        {
            PlayerPrefs.SetString("关卡", "无尽_四阶段3");
        }
        if (dawd == 12)
        {
            PlayerPrefs.SetString("关卡", "无尽_五阶段1");
        }
        if (dawd == 13)
        {
            PlayerPrefs.SetString("关卡", "无尽_五阶段2");
        }
        if (dawd == 14)
        {
            PlayerPrefs.SetString("关卡", "无尽_五阶段3");
        }
        if (dawd >= 15 && dawd <= 19)
        {
            PlayerPrefs.SetString("关卡", "无尽_六阶段1");
        }
        if (dawd >= 20 && dawd <= 29)
        {
            PlayerPrefs.SetString("关卡", "无尽_六阶段2");
        }
        if (dawd >= 30)
        {
            PlayerPrefs.SetString("关卡", "无尽_六阶段3");
        }

        SceneManager.LoadScene("场景_无尽_前院白天");
    }

    /// <summary>
    /// Raises the stored wave by one, copies it into 无尽_存档波数 and into the best-wave record if it is
    /// higher, then writes each unit's state under keys ending in its index.
    /// </summary>
    public void 无尽保存数据()
    {
        PlayerPrefs.SetInt("无尽存档", 1);
        PlayerPrefs.SetInt("无尽存档_阳光", 资源_阳光);
        PlayerPrefs.SetInt("无尽_当前波数", PlayerPrefs.GetInt("无尽_当前波数", 1) + 1);
        PlayerPrefs.SetInt("无尽_存档波数", PlayerPrefs.GetInt("无尽_当前波数", 1));

        if (PlayerPrefs.GetInt("无尽_当前波数", 1) > PlayerPrefs.GetInt("无尽_最大波数", 0))
        {
            PlayerPrefs.SetInt("无尽_最大波数", PlayerPrefs.GetInt("无尽_当前波数", 1));
        }

        // Every 单位-tagged object gets an index. Its kind key is cleared first, so objects without
        // Data_单位主属性, or marked 特性_非实体单位, read back as empty and are skipped on load.
        GameObject[] TC = GameObject.FindGameObjectsWithTag("单位");
        int 单位量值 = 0;
        for (int i = 0; i < TC.Length; i++)
        {
            PlayerPrefs.SetString("无尽存档_单位种类" + i, "");
            Data_单位主属性 getScript = TC[i].GetComponent<Data_单位主属性>();
            if (getScript != null)
            {
                if (getScript.特性_非实体单位 == false)
                {
                    int temp = 0;
                    // The kind is stored as a Resources path, Obj_ plus the unit's 标签, which
                    // 无尽读取数据 loads directly.
                    PlayerPrefs.SetString("无尽存档_单位种类" + i, "Obj_" + getScript.标签);
                    PlayerPrefs.SetInt("无尽存档_单位阵营" + i, getScript.判断_阵营);
                    PlayerPrefs.SetFloat("无尽存档_单位x" + i, getScript.transform.position.x);
                    PlayerPrefs.SetFloat("无尽存档_单位y" + i, getScript.transform.position.y);
                    PlayerPrefs.SetFloat("无尽存档_单位初始x" + i, getScript.初始位置.x);
                    PlayerPrefs.SetFloat("无尽存档_单位初始y" + i, getScript.初始位置.y);
                    PlayerPrefs.SetFloat("无尽存档_单位方向" + i, getScript.判断_前进方向);
                    PlayerPrefs.SetFloat("无尽存档_单位生命值" + i, getScript.生命值_当前值);
                    PlayerPrefs.SetFloat("无尽存档_单位防具值" + i, getScript.防具_当前值);
                    PlayerPrefs.SetInt("无尽存档_单位宇宙能量" + i, getScript.宇宙能量_当前值);

                    PlayerPrefs.SetFloat("无尽存档_状态_豌豆教父BUFF" + i, getScript.状态_豌豆教父BUFF);
                    PlayerPrefs.SetFloat("无尽存档_状态_贪食茄贡品" + i, getScript.状态_贪食茄贡品);
                    PlayerPrefs.SetInt("无尽存档_状态_蛇草头" + i, getScript.状态_蛇草头);
                    // Booleans are stored as 1 or 0.
                    if (getScript.特性_使用咖啡豆 == true)
                    {
                        temp = 1;
                    }
                    else
                    {
                        temp = 0;
                    }
                    PlayerPrefs.SetInt("无尽存档_特性_使用咖啡豆" + i, temp);
                    if (getScript.状态_无法移动 == true)
                    {
                        temp = 1;
                    }
                    else
                    {
                        temp = 0;
                    }
                    PlayerPrefs.SetInt("无尽存档_状态_无法移动" + i, temp);
                }
            }

            // The count ends equal to the number of tagged objects, skipped ones included, so the
            // loader visits every index.
            if (i < TC.Length)
            {
                单位量值++;
            }
        }
        PlayerPrefs.SetInt("无尽存档_单位数", 单位量值);
    }

    /// <summary>
    /// Restores the sun and units saved by 无尽保存数据; Start calls it when endless mode is on and the
    /// stored wave is above 1.
    /// </summary>
    public void 无尽读取数据()
    {
        资源_阳光 = PlayerPrefs.GetInt("无尽存档_阳光");

        int TC = PlayerPrefs.GetInt("无尽存档_单位数");
        if (TC > 0)
        {
            for (int i = 0; i < TC; i++)
            {
                if (PlayerPrefs.GetString("无尽存档_单位种类" + i, "") != "")
                {
                    bool temp = false;

                    float x = PlayerPrefs.GetFloat("无尽存档_单位x" + i);
                    float y = PlayerPrefs.GetFloat("无尽存档_单位y" + i);

                    // Each unit is instantiated from its saved Resources path at its saved
                    // position; the prefab must carry Data_单位主属性.
                    Data_单位主属性 getScript = Instantiate(Resources.Load<GameObject>(PlayerPrefs.GetString("无尽存档_单位种类" + i)), new Vector3(x, y, 0), Quaternion.identity).GetComponent<Data_单位主属性>();
                    getScript.初始位置 = new Vector2(PlayerPrefs.GetFloat("无尽存档_单位初始x" + i), PlayerPrefs.GetFloat("无尽存档_单位初始y" + i));

                    getScript.判断_阵营 = PlayerPrefs.GetInt("无尽存档_单位阵营" + i);
                    getScript.判断_前进方向 = PlayerPrefs.GetFloat("无尽存档_单位方向" + i);

                    getScript.状态_豌豆教父BUFF = PlayerPrefs.GetFloat("无尽存档_状态_豌豆教父BUFF" + i);
                    // Saved buff markers reapply their stat bonuses: 豌豆教父BUFF adds 20 damage, 300
                    // max health and 15% size, and 贪食茄贡品 adds 500 max health. Max health is raised
                    // before current health is restored.
                    if (getScript.状态_豌豆教父BUFF > 0)
                    {
                        getScript.攻击_伤害值 += 20;
                        getScript.生命值_上限值 += 300;
                        getScript.属性修正_尺寸 *= 1.15f;
                    }

                    getScript.状态_贪食茄贡品 = PlayerPrefs.GetFloat("无尽存档_状态_贪食茄贡品" + i);
                    if (getScript.状态_贪食茄贡品 > 0)
                    {
                        getScript.生命值_上限值 += 500;
                    }

                    getScript.生命值_当前值 = PlayerPrefs.GetFloat("无尽存档_单位生命值" + i);
                    getScript.防具_当前值 = PlayerPrefs.GetFloat("无尽存档_单位防具值" + i);
                    getScript.宇宙能量_当前值 = PlayerPrefs.GetInt("无尽存档_单位宇宙能量" + i);

                    getScript.状态_蛇草头 = PlayerPrefs.GetInt("无尽存档_状态_蛇草头" + i);
                    if (PlayerPrefs.GetInt("无尽存档_特性_使用咖啡豆" + i) == 1)
                    {
                        temp = true;
                    }
                    else
                    {
                        temp = false;
                    }
                    getScript.特性_使用咖啡豆 = temp;
                    if (PlayerPrefs.GetInt("无尽存档_状态_无法移动" + i) == 1)
                    {
                        temp = true;
                    }
                    else
                    {
                        temp = false;
                    }
                    getScript.状态_无法移动 = temp;
                    // Set last, once all saved values are in place.
                    getScript.无尽创建 = true;
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the whole card selection panel in endless mode.
    /// </summary>
    public void 无尽查看()
    {
        if (UI_总选卡框.gameObject.active)
        {
            UI_总选卡框.gameObject.SetActive(false);
        }
        else
        {
            UI_总选卡框.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Multiplies every entry of 数量1..18 by S in place and truncates toward zero, so an S below 1
    /// can reduce counts to 0.
    /// </summary>
    public void 无尽关卡数量(float S, Data_刷怪器 D)
    {
        for (int i = 0; i < D.数量1.Count; i++)
        {
            D.数量1[i] = (int)(D.数量1[i] * S);
        }
        for (int i = 0; i < D.数量2.Count; i++)
        {
            D.数量2[i] = (int)(D.数量2[i] * S);
        }
        for (int i = 0; i < D.数量3.Count; i++)
        {
            D.数量3[i] = (int)(D.数量3[i] * S);
        }
        for (int i = 0; i < D.数量4.Count; i++)
        {
            D.数量4[i] = (int)(D.数量4[i] * S);
        }
        for (int i = 0; i < D.数量5.Count; i++)
        {
            D.数量5[i] = (int)(D.数量5[i] * S);
        }
        for (int i = 0; i < D.数量6.Count; i++)
        {
            D.数量6[i] = (int)(D.数量6[i] * S);
        }
        for (int i = 0; i < D.数量7.Count; i++)
        {
            D.数量7[i] = (int)(D.数量7[i] * S);
        }
        for (int i = 0; i < D.数量8.Count; i++)
        {
            D.数量8[i] = (int)(D.数量8[i] * S);
        }
        for (int i = 0; i < D.数量9.Count; i++)
        {
            D.数量9[i] = (int)(D.数量9[i] * S);
        }
        for (int i = 0; i < D.数量10.Count; i++)
        {
            D.数量10[i] = (int)(D.数量10[i] * S);
        }
        for (int i = 0; i < D.数量11.Count; i++)
        {
            D.数量11[i] = (int)(D.数量11[i] * S);
        }
        for (int i = 0; i < D.数量12.Count; i++)
        {
            D.数量12[i] = (int)(D.数量12[i] * S);
        }
        for (int i = 0; i < D.数量13.Count; i++)
        {
            D.数量13[i] = (int)(D.数量13[i] * S);
        }
        for (int i = 0; i < D.数量14.Count; i++)
        {
            D.数量14[i] = (int)(D.数量14[i] * S);
        }
        for (int i = 0; i < D.数量15.Count; i++)
        {
            D.数量15[i] = (int)(D.数量15[i] * S);
        }
        for (int i = 0; i < D.数量16.Count; i++)
        {
            D.数量16[i] = (int)(D.数量16[i] * S);
        }
        for (int i = 0; i < D.数量17.Count; i++)
        {
            D.数量17[i] = (int)(D.数量17[i] * S);
        }
        for (int i = 0; i < D.数量18.Count; i++)
        {
            D.数量18[i] = (int)(D.数量18[i] * S);
        }
    }

    /// <summary>
    /// Called with the pressing side's button label. If the label reads 准 备 and the other side is
    /// already ready, the match starts; otherwise the label switches to cancel and the mark is set.
    /// Any other label resets to 准 备 and clears the mark. Both sides share 已准备.
    /// </summary>
    public void PVP准备(Text T)
    {
        if (T.text == "准 备")
        {
            if (已准备)
            {
                PVP开始();
            }
            else
            {
                T.text = "取 消 准 备";
                已准备 = true;
            }
        }
        else
        {
            T.text = "准 备";
            已准备 = false;
        }
    }

    /// <summary>
    /// Both victory methods stop time, show their panel and set 游戏结束; nothing here plays a sound or
    /// saves.
    /// </summary>
    public void PVP植物胜利()
    {
        Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 = 0;
        UI_植物胜利.gameObject.SetActive(true);
        GetMannger.游戏结束 = true;
    }
    public void PVP僵尸胜利()
    {
        Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 = 0;
        UI_僵尸胜利.gameObject.SetActive(true);
        GetMannger.游戏结束 = true;
    }

    /// <summary>
    /// Switches from card choice to battle: hides both selection panels, shows the in-battle slot
    /// bars and the score, and starts play at speed 1.
    /// </summary>
    public void PVP开始()
    {
        GetMannger.UI_总选卡框.gameObject.SetActive(false);
        GetMannger.UI_总选卡框2.gameObject.SetActive(false);
        GetMannger.UI_PVP卡槽选择框1.gameObject.SetActive(true);
        GetMannger.UI_PVP卡槽选择框2.gameObject.SetActive(true);
        GetMannger.分数框.gameObject.SetActive(true);

        // Slots leave selection mode before they become battle slots below.
        Transform combox_1 = GetMannger.UI_卡牌框;
        for (int i = 0; i < combox_1.childCount; i++)
        {
            combox_1.GetChild(i).GetComponent<Data_卡槽>().模式_被选卡框 = false;
        }
        combox_1 = GetMannger.UI_卡牌框2;
        for (int i = 0; i < combox_1.childCount; i++)
        {
            combox_1.GetChild(i).GetComponent<Data_卡槽>().模式_被选卡框 = false;
        }

        Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 = 1;
        GetMannger.开始战斗 = true;
        // Each chosen slot becomes a battle slot and keeps its current price as 资源_初始价格. Every
        // slot must have a 资源_单位 here, because GetComponent is called on it directly.
        combox_1 = GetMannger.UI_卡牌框;
        for (int i = 0; i < combox_1.childCount; i++)
        {
            Data_卡槽 卡槽D = combox_1.GetChild(i).GetComponent<Data_卡槽>();
            Data_单位主属性 单位D = 卡槽D.资源_单位.GetComponent<Data_单位主属性>();

            卡槽D.模式_战斗框 = true;
            卡槽D.资源_初始价格 = 卡槽D.资源_价格;

            // Sets this side's flag for each of three special tags found among its chosen units.
            if (单位D != null)
            {
                if (单位D.标签 == "Z科技保险公司")
                {
                    阵营1Z科技保险公司 = true;
                }
                if (单位D.标签 == "准备充分")
                {
                    阵营1准备充分 = true;
                }
                if (单位D.标签 == "大锅")
                {
                    阵营1大锅 = true;
                }
            }
        }
        // Same pass for the second row, setting the 阵营2 flags.
        combox_1 = GetMannger.UI_卡牌框2;
        for (int i = 0; i < combox_1.childCount; i++)
        {
            Data_卡槽 卡槽D = combox_1.GetChild(i).GetComponent<Data_卡槽>();
            Data_单位主属性 单位D = 卡槽D.资源_单位.GetComponent<Data_单位主属性>();

            卡槽D.模式_战斗框 = true;
            卡槽D.资源_初始价格 = 卡槽D.资源_价格;

            if (单位D != null)
            {
                if (单位D.标签 == "Z科技保险公司")
                {
                    阵营2Z科技保险公司 = true;
                }
                if (单位D.标签 == "准备充分")
                {
                    阵营2准备充分 = true;
                }
                if (单位D.标签 == "大锅")
                {
                    阵营2大锅 = true;
                }
            }
        }
    }
}
