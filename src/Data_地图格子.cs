/*
 * Acts as one clickable, invisible grid cell on the board, turning a click into either shovelling
 * a unit out of the cell or planting the unit of the selected card slot. 点击 reads the selection
 * and sun pool of this cell's 阵营. It then either runs the shovel passes or decides planting
 * through 条件判断 (green cards) or the purple-card upgrade and 魔法闪耀根 rules. 条件判断 writes per-click
 * state into this cell's fields (种植类型, 不种植实体, buff flags), which 点击 reads straight afterwards, so
 * the two must run in that order. Sun, selection and cooldown are only consumed outside sandbox
 * mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the cell's terrain flags, per-click planting state and side (阵营/方向); the state fields are
/// overwritten by every 条件判断 call.
/// </summary>
public class Data_地图格子:MonoBehaviour
{
    #region 地图格子属性
    #region 数据区

    /// <summary>
    /// Terrain capabilities, matched in 条件判断 against the card's 种植_地面单位, 种植_水中单位 and 种植_空中单位 flags;
    /// a cell can allow several at once.
    /// </summary>
    public bool 格子类型_地面可放置;
    public bool 格子类型_水中可放置;
    public bool 格子类型_空中可放置;
    /// <summary>
    /// Marks a back-row cell: it lets 种植_墓碑放置 cards be placed without a tombstone, and it boosts
    /// armour by 1.25 when that camp's 准备充分 flag is set.
    /// </summary>
    public bool 底线格子;
    /// <summary>
    /// Set by 条件判断 when the card is absorbed into an existing unit (extra 蛇草 head, 燃爆椰子树 coconut);
    /// 点击 then plays the sound and charges the cost but spawns nothing.
    /// </summary>
    public bool 不种植实体;
    //禁止种植逻辑
    public bool 水路承载;
    public float 种植高度;
    public Data_单位主属性 承载者;

    /// <summary>
    /// Either "地面" or "水中", chosen by 条件判断 and used by 点击 only to pick the planting sound set.
    /// </summary>
    public string 种植类型;
    //限定种植

    public bool Buff_贪食茄贡品;
    public bool Buff_燃爆椰子树;

    /// <summary>
    /// 阵营 1 uses 全局_当前选择卡槽 and 资源_阳光, and any other value uses the "2" variants; the affordability
    /// test only passes for 1 or 2. 方向 becomes the planted unit's 判断_前进方向 outside sandbox.
    /// </summary>
    public int 方向=1;
    public int 阵营=1;

    #endregion
    #region 程序区

    /// <summary>
    /// Makes the cell's Image fully transparent (alpha 0) while leaving it in place; this requires
    /// an Image component on the same object.
    /// </summary>
    void Awake()
    {
        //获取自己的 UI 组件
        Image img = transform.GetComponent<Image>();
        //设置透明度0
        img.color = new Color(1f, 1f, 1f, 0f);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion
    #region 点击种植
    /// <summary>
    /// Handles a click on the cell. It does nothing when no card is selected for this camp or the
    /// camp's sun is below the card price. The shovel card (prefab name "Bt_铲子") removes one unit.
    /// Any other card plants when kz becomes true.
    /// </summary>
    public void 点击()
    {
        // Camp 1 reads the first global selection and every other camp reads the second.
        Data_卡槽 data;
        if (阵营 == 1)
        {
            data = Mannger_UI管理器.GetMannger.全局_当前选择卡槽;
        }
        else
        {
            data = Mannger_UI管理器.GetMannger.全局_当前选择卡槽2;
        }
        
        // A null selection means no card is held, so the click is ignored.
        if (data != null)
        {
            // The price test also gates the shovel, though the shovel branch never subtracts sun.
            if ((阵营 == 1 && Mannger_UI管理器.GetMannger.资源_阳光 >= data.资源_价格) || (阵营 == 2 && Mannger_UI管理器.GetMannger.资源_阳光2 >= data.资源_价格))
            {
                if (data.资源_单位.name == "Bt_铲子")
                {
                    输出.输出_音效(Mannger_UI管理器.GetMannger.音效_铲子[UnityEngine.Random.Range(0, Mannger_UI管理器.GetMannger.音效_铲子.Count)]);
                    // The shovel prefab is spawned at (-1, +0.25) from the cell centre, as a
                    // visual effect apart from the removal logic below.
                    GameObject.Instantiate(data.资源_单位, this.transform.position + new Vector3(-1f, 0.25f, 0), Quaternion.identity);
                    // In sandbox mode the shovel stays selected so several cells can be cleared in
                    // a row.
                    if (!Mannger_UI管理器.GetMannger.沙盒模式)
                    {
                        data.选中 = false;
                        if (阵营 == 1)
                        {
                            Mannger_UI管理器.GetMannger.全局_当前选择卡槽 = null;
                        }
                        else
                        {
                            Mannger_UI管理器.GetMannger.全局_当前选择卡槽2 = null;
                        }
                    }
                    //铲植物
                    if (Camera.main.ScreenToWorldPoint(Input.mousePosition).y >= this.transform.position.y)
                    {
                        // A click on the upper half of the cell (mouse y at or above the cell
                        // centre) removes layers in the order normal, shell, base. The lower-half
                        // branch below uses shell, normal, base. Each pass removes at most one
                        // unit and runs only if earlier passes removed nothing. For example, a
                        // unit with a shell clicked low loses the shell first.
                        bool flag = false;
                        // Probes 0.5 below the cell centre, the same point where planted units
                        // spawn, so units planted in this cell are found here.
                        Collider2D[] col = Physics2D.OverlapPointAll(this.transform.position + new Vector3(0, -0.5f, 0));
                        for (int i = 0; i < col.Length; i++)
                        {
                            if (col[i].tag == "单位")
                            {
                                Data_单位主属性 data2 = col[i].GetComponent<Data_单位主属性>();
                                // Only cell-occupying units not marked 特性_不能被铲掉 and in the pass's
                                // layer qualify; the null check skips colliders tagged "单位"
                                // without the component.
                                if (data2 != null && data2.判断_占据格子 && data2.特性_不能被铲掉 == false && data2.种植判断_普通)
                                {
                                    // In PVP, units of the other camp are skipped with continue,
                                    // so a friendly unit later in the overlap list can still be
                                    // removed.
                                    if(Mannger_UI管理器.GetMannger.模式_PVP)
                                    {
                                        if(data2.判断_阵营 != this.阵营)
                                        {
                                            continue;
                                        }
                                    }
                                    // Removal is done by flagging 铲除 and zeroing current health
                                    // rather than destroying the object here.
                                    data2.铲除 = true;
                                    data2.生命值_当前值 = 0;
                                    flag = true;
                                    break;
                                }
                            }
                        }
                        if (flag == false)
                        {
                            for (int i = 0; i < col.Length; i++)
                            {
                                if (col[i].tag == "单位")
                                {
                                    Data_单位主属性 data2 = col[i].GetComponent<Data_单位主属性>();
                                    if (data2 != null && data2.判断_占据格子 && data2.特性_不能被铲掉 == false && data2.种植判断_外壳)
                                    {
                                        if (Mannger_UI管理器.GetMannger.模式_PVP)
                                        {
                                            if (data2.判断_阵营 != this.阵营)
                                            {
                                                continue;
                                            }
                                        }
                                        data2.铲除 = true;
                                        data2.生命值_当前值 = 0;
                                        flag = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (flag == false)
                        {
                            for (int i = 0; i < col.Length; i++)
                            {
                                if (col[i].tag == "单位")
                                {
                                    Data_单位主属性 data2 = col[i].GetComponent<Data_单位主属性>();
                                    if (data2 != null && data2.判断_占据格子 && data2.特性_不能被铲掉 == false && data2.种植判断_底座)
                                    {
                                        if (Mannger_UI管理器.GetMannger.模式_PVP)
                                        {
                                            if (data2.判断_阵营 != this.阵营)
                                            {
                                                continue;
                                            }
                                        }
                                        data2.铲除 = true;
                                        data2.生命值_当前值 = 0;
                                        break;
                                    }
                                }
                            }
                            // The base pass is the last resort and ends the click whether or not
                            // it found anything.
                            return;
                        }
                    }
                    else
                    {
                        // Lower-half click: shell first, then normal, then base.
                        bool flag = false;
                        Collider2D[] col = Physics2D.OverlapPointAll(this.transform.position + new Vector3(0, -0.5f, 0));
                        for (int i = 0; i < col.Length; i++)
                        {
                            if (col[i].tag == "单位")
                            {
                                Data_单位主属性 data2 = col[i].GetComponent<Data_单位主属性>();
                                if (data2 != null && data2.判断_占据格子 && data2.特性_不能被铲掉 == false && data2.种植判断_外壳)
                                {
                                    if (Mannger_UI管理器.GetMannger.模式_PVP)
                                    {
                                        if (data2.判断_阵营 != this.阵营)
                                        {
                                            continue;
                                        }
                                    }
                                    data2.铲除 = true;
                                    data2.生命值_当前值 = 0;
                                    flag = true;
                                    break;
                                }
                            }
                        }
                        if (flag == false)
                        {
                            for (int i = 0; i < col.Length; i++)
                            {
                                if (col[i].tag == "单位")
                                {
                                    Data_单位主属性 data2 = col[i].GetComponent<Data_单位主属性>();
                                    if (data2 != null && data2.判断_占据格子 && data2.特性_不能被铲掉 == false && data2.种植判断_普通)
                                    {
                                        if (Mannger_UI管理器.GetMannger.模式_PVP)
                                        {
                                            if (data2.判断_阵营 != this.阵营)
                                            {
                                                continue;
                                            }
                                        }
                                        data2.铲除 = true;
                                        data2.生命值_当前值 = 0;
                                        flag = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (flag == false)
                        {
                            for (int i = 0; i < col.Length; i++)
                            {
                                if (col[i].tag == "单位")
                                {
                                    Data_单位主属性 data2 = col[i].GetComponent<Data_单位主属性>();
                                    if (data2 != null && data2.判断_占据格子 && data2.特性_不能被铲掉 == false && data2.种植判断_底座)
                                    {
                                        if (Mannger_UI管理器.GetMannger.模式_PVP)
                                        {
                                            if (data2.判断_阵营 != this.阵营)
                                            {
                                                continue;
                                            }
                                        }
                                        data2.铲除 = true;
                                        data2.生命值_当前值 = 0;
                                        break;
                                    }
                                }
                            }
                            return;
                        }
                    }
                }
                else
                {
                    // kz decides whether anything is planted. yc carries the coffee-bean state
                    // from a replaced 大喷菇 into the new unit.
                    bool kz = false;
                    bool yc = false;
                    // A green card's placement is decided entirely by 条件判断.
                    if (data.绿卡)
                    {
                        if (条件判断(data))
                        {
                            kz = true;
                        }
                    }
                    // A purple card discards any green result: kz is true only with sandbox
                    // stacking, a matching base unit, or the 魔法闪耀根 rule.
                    if (data.紫卡)
                    {
                        kz = false;
                        if(Mannger_UI管理器.GetMannger.沙盒数据_植物叠加)
                        {
                            kz = true;
                        }
                        // Purple upgrades must be placed over a specific existing unit, which is
                        // destroyed to make room. The loop has no break, so every overlapping unit
                        // that matches a rule is destroyed. This loop does not check the unit's
                        // camp.
                        Collider2D[] col = Physics2D.OverlapPointAll(this.transform.position + new Vector3(0, -0.5f, 0));
                        for (int i = 0; i < col.Length; i++)
                        {
                            if (col[i].tag == "单位")
                            {
                                Data_单位主属性 data2 = col[i].GetComponent<Data_单位主属性>();
                                if (data2.判断_占据格子)
                                {
                                    // Upgrade pairs are matched by 标签: 荆棘魔地刺 and 荆棘钢地刺 both go on
                                    // 荆棘地刺, 冰西瓜投手 and 恶魔西瓜投手 both go on 西瓜投手, and each other pair
                                    // has one base.
                                    if (data.资源_单位.GetComponent<Data_单位主属性>().标签 == "荆棘魔地刺")
                                    {
                                        if (data2.标签 == "荆棘地刺")
                                        {
                                            kz = true;
                                            GameObject.Destroy(data2.gameObject);
                                        }
                                    }
                                    if (data.资源_单位.GetComponent<Data_单位主属性>().标签 == "荆棘钢地刺")
                                    {
                                        if (data2.标签 == "荆棘地刺")
                                        {
                                            kz = true;
                                            GameObject.Destroy(data2.gameObject);
                                        }
                                    }
                                    if (data.资源_单位.GetComponent<Data_单位主属性>().标签 == "荆棘刺王蓟")
                                    {
                                        if (data2.标签 == "荆棘射手")
                                        {
                                            kz = true;
                                            GameObject.Destroy(data2.gameObject);
                                        }
                                    }
                                    if (data.资源_单位.GetComponent<Data_单位主属性>().标签 == "机枪豌豆")
                                    {
                                        if (data2.标签 == "双重豌豆")
                                        {
                                            kz = true;
                                            GameObject.Destroy(data2.gameObject);
                                        }
                                    }
                                    if (data.资源_单位.GetComponent<Data_单位主属性>().标签 == "忧郁菇")
                                    {
                                        if (data2.标签 == "大喷菇")
                                        {
                                            kz = true;
                                            // The replaced 大喷菇's coffee-bean state is kept and
                                            // copied into the new 忧郁菇.
                                            yc = data2.特性_使用咖啡豆;
                                            GameObject.Destroy(data2.gameObject);
                                        }
                                    }
                                    if (data.资源_单位.GetComponent<Data_单位主属性>().标签 == "狙击豌豆")
                                    {
                                        // 狙击豌豆 accepts any green, normal-layer unit of 种族_豌豆
                                        // rather than a single label.
                                        if (data2.种族_豌豆 && data2.绿卡 && data2.种植判断_普通)
                                        {
                                            kz = true;
                                            GameObject.Destroy(data2.gameObject);
                                        }
                                    }
                                    if (data.资源_单位.GetComponent<Data_单位主属性>().标签 == "双子向日葵")
                                    {
                                        if (data2.标签 == "向日葵")
                                        {
                                            kz = true;
                                            GameObject.Destroy(data2.gameObject);
                                        }
                                    }
                                    if (data.资源_单位.GetComponent<Data_单位主属性>().标签 == "冰西瓜投手")
                                    {
                                        if (data2.标签 == "西瓜投手")
                                        {
                                            kz = true;
                                            GameObject.Destroy(data2.gameObject);
                                        }
                                    }
                                    if (data.资源_单位.GetComponent<Data_单位主属性>().标签 == "恶魔西瓜投手")
                                    {
                                        if (data2.标签 == "西瓜投手")
                                        {
                                            kz = true;
                                            GameObject.Destroy(data2.gameObject);
                                        }
                                    }

                                    if (data.资源_单位.GetComponent<Data_单位主属性>().标签 == "燃爆机关豌豆")
                                    {
                                        if (data2.标签 == "燃爆豌豆")
                                        {
                                            kz = true;
                                            GameObject.Destroy(data2.gameObject);
                                        }
                                    }

                                }
                            }
                        }

                        // 条件判断 is evaluated first, so it runs for every purple card and sets 种植类型,
                        // 不种植实体 and the buff flags used below. Its result only counts for 魔法闪耀根.
                        // That card also needs at least five 种族_魔法 units strictly within 4 on both
                        // axes of the cell; with four it is refused.
                        if (条件判断(data) && data.资源_单位.GetComponent<Data_单位主属性>().标签 == "魔法闪耀根")
                        {
                            List<Data_单位主属性> assets = new List<Data_单位主属性>();
                            // The candidate list merges unit sets 1 to 6 from the game manager.
                            assets.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
                            assets.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
                            assets.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
                            assets.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
                            assets.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
                            assets.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
                            int cs = 0;
                            for (int i = 0; i < assets.Count; i++)
                            {
                                if (assets[i] != null)
                                {
                                    //距离判定
                                    if (Mathf.Abs(transform.position.x - assets[i].transform.position.x) < 4 && Mathf.Abs(transform.position.y - assets[i].transform.position.y) < 4)
                                    {
                                        if (assets[i].种族_魔法)
                                        {
                                            cs += 1;
                                        }
                                    }
                                }
                            }
                            if (cs >= 5)
                            {
                                kz = true;
                            }
                        }

                    }

                    // Planting: sound, spawn, stat setup, buffs, then cost. The cost is charged
                    // even when 不种植实体 skips the spawn.
                    if (kz)
                    {
                        Mannger_UI管理器 data2 = Mannger_UI管理器.GetMannger;
                        // A 种植类型 other than "地面" or "水中" plays no sound.
                        if(this.种植类型 == "地面")
                        {
                            输出.输出_音效(data2.音效_种植植物[UnityEngine.Random.Range(0, data2.音效_种植植物.Count)]);
                        }
                        if(this.种植类型 == "水中")
                        {
                            输出.输出_音效(data2.音效_种植植物_水中[UnityEngine.Random.Range(0, data2.音效_种植植物_水中.Count)]);
                        }

                        if (!this.不种植实体)
                        {
                            //种植植物
                            GameObject go = GameObject.Instantiate(data.资源_单位, this.transform.position + new Vector3(0, -0.5f, 0), Quaternion.identity);
                            // Units spawn 0.5 below the cell centre. Units with 判断_移动型单位 are moved
                            // a further 0.3 down.
                            Data_单位主属性 data1 = go.GetComponent<Data_单位主属性>();
                            if (data1.判断_移动型单位)
                            {
                                data1.transform.position += new Vector3(0, -0.3f, 0);
                            }
                            // Normally false; true only when a 大喷菇 with coffee-bean state was
                            // replaced.
                            data1.特性_使用咖啡豆 = yc;
                            // The new unit becomes water-capable at the cell's 种植高度 and is
                            // registered with the carrying unit.
                            if (this.水路承载)
                            {
                                data1.特性_可下水 = true;
                                data1.判断_高度 = this.种植高度;
                                this.承载者.承载单位.Add(data1);
                            }


                            // Sandbox overrides: each stat is copied only when its input field
                            // text is not empty, so blank fields keep the prefab values. The three
                            // state flags at the end are always copied.
                            if (data2.沙盒模式)
                            {
                                data1.判断_阵营 = data2.沙盒数据_阵营;
                                data1.判断_前进方向 = data2.沙盒数据_方向;
                                // Health and armour fill both the maximum and the current value
                                // from the same input, so the unit starts full.
                                if (data2.沙盒数据栏_生命值.text != "") {
                                    data1.生命值_上限值 = data2.沙盒数据_生命值;
                                }
                                if (data2.沙盒数据栏_生命值.text != "")
                                {
                                    data1.生命值_当前值 = data2.沙盒数据_生命值;
                                }
                                if (data2.沙盒数据栏_临界值.text != "") {
                                    data1.生命值_临界值 = data2.沙盒数据_临界值;
                                }
                                if (data2.沙盒数据栏_防具值.text != "") {
                                    data1.防具_上限值 = data2.沙盒数据_防具值;

                                }
                                if (data2.沙盒数据栏_防具值.text != "")
                                {
                                    data1.防具_当前值 = data2.沙盒数据_防具值;
                                }
                                if (data2.沙盒数据栏_攻击力.text != "") {
                                    data1.攻击_伤害值 = data2.沙盒数据_攻击力;
                                }
                                if (data2.沙盒数据栏_移动速度.text != "") {
                                    data1.移动_移动速度 = data2.沙盒数据_移动速度;
                                }
                                if (data2.沙盒数据栏_移动动画.text != "") { 
                                    data1.状态_移动动画 = data2.沙盒数据_移动动画;
                                }
                                if (data2.沙盒数据栏_攻击动画.text != "") {
                                    data1.状态_攻击动画 = data2.沙盒数据_攻击动画;

                                }
                                if (data2.沙盒数据栏_攻击范围.text != "") {
                                    data1.攻击_范围 = data2.沙盒数据_攻击范围;
                                }
                                if (data2.沙盒数据栏_尺寸.text != "") {
                                    data1.属性修正_尺寸 = data2.沙盒数据_尺寸;
                                }
                                data1.状态_无法移动 = data2.沙盒数据_无法移动;
                                data1.状态_无法攻击 = data2.沙盒数据_无法攻击;
                                data1.特征_无敌 = data2.沙盒数据_无敌;
                            }
                            else
                            {
                                // Outside sandbox the cell's direction always applies. The camp is
                                // overwritten only in PVP; otherwise the prefab's camp is kept.
                                data1.判断_前进方向 = this.方向;
                                if (data2.模式_PVP)
                                {
                                    data1.判断_阵营 = this.阵营;
                                }
                            }
                            if (this.底线格子)
                            {
                                // Baseline bonus: armour maximum and current are multiplied by
                                // 1.25, e.g. 100 becomes 125, when the cell's camp has its 准备充分
                                // flag.
                                if ((this.阵营 == 1 && Mannger_UI管理器.GetMannger.阵营1准备充分) || (this.阵营 == 2 && Mannger_UI管理器.GetMannger.阵营2准备充分))
                                {
                                    data1.防具_上限值 *= 1.25f;
                                    data1.防具_当前值 *= 1.25f;
                                }
                            }
                            // Units from sets 1 to 6 are gathered for the 豌豆教父 aura check below.
                            List<Data_单位主属性> assets2 = new List<Data_单位主属性>();
                            assets2.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
                            assets2.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
                            assets2.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
                            assets2.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
                            assets2.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
                            assets2.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));

                            // Set by 条件判断 after it destroys an offering: the unit gets 状态_贪食茄贡品 =
                            // 1 and +500 health, e.g. 300/300 becomes 800/800.
                            if (this.Buff_贪食茄贡品)
                            {
                                data1.状态_贪食茄贡品 = 1;
                                data1.生命值_上限值 += 500;
                                data1.生命值_当前值 += 500;
                            }

                            // A pea unit gets the buff from the first 豌豆教父 within 4 on both axes
                            // (inclusive) of its spawn point. The loop stops at that one even if
                            // it lacks the AI component.
                            for (int i = 0; i < assets2.Count; i++)
                            {
                                if (assets2[i] != null && data1.种族_豌豆 && assets2[i].标签 == "豌豆教父" && Mathf.Abs(assets2[i].transform.position.x - go.transform.position.x) <= 4 && Mathf.Abs(assets2[i].transform.position.y - go.transform.position.y) <= 4)
                                {
                                    AI_豌豆教父ai ai = assets2[i].GetComponent<AI_豌豆教父ai>();
                                    if (ai != null)
                                    {
                                        ai.Buff(data1);
                                    }
                                    break;
                                }
                            }

                        }
                        // Cost and cooldown use the slot's own 阵营 (data.阵营), not the cell's. Sun
                        // is subtracted and the selection cleared.
                        if (!Mannger_UI管理器.GetMannger.沙盒模式)
                        {
                            if (data.阵营 == 1)
                            {
                                Mannger_UI管理器.GetMannger.全局_当前选择卡槽 = null;
                                Mannger_UI管理器.GetMannger.资源_阳光 -= data.资源_价格;
                            }
                            else
                            {
                                Mannger_UI管理器.GetMannger.全局_当前选择卡槽2 = null;
                                Mannger_UI管理器.GetMannger.资源_阳光2 -= data.资源_价格;
                            }
                            // Cooldown restarts at 0, whereas 急救萝卜 in 条件判断 sets a matching slot's
                            // 冷却_当前值 to 冷却_上限值.
                            data.冷却_当前值 = 0;
                            data.选中 = false;
                            data = null;
                        }
                    }
                }
            }
        }
    }
    #endregion
    #region 条件判断
    /// <summary>
    /// Decides whether the card may be placed here, and has side effects as it goes. It resets and
    /// sets this cell's state fields. It may also destroy a unit, add a 蛇草 head or coconut, or
    /// change a slot's cooldown. A special interaction returns at once and skips the overlap rules.
    /// </summary>
    private bool 条件判断(Data_卡槽 data)
    {
        #region 起始
        // The buffs are cleared before the sandbox early return. The other state fields below are
        // reset only after it, so with 沙盒数据_植物叠加 they keep the values from the previous check.
        Buff_贪食茄贡品 = false;
        Buff_燃爆椰子树 = false;
        if (Mannger_UI管理器.GetMannger.沙盒数据_植物叠加)
        {
            return true;
        }
        // In PVP a card of the other camp can never be placed on this cell.
        if (Mannger_UI管理器.GetMannger.模式_PVP && data.阵营 != this.阵营)
        {
            return false;
        }
        this.种植类型 = "地面";
        不种植实体 = false;
        水路承载 = false;
        种植高度 = 0;
        承载者 = null;
        //种植环境限制
        bool flag = false;
        bool flag2 = false;
        // Later matches override 种植类型: a card usable on both ground and water, on a cell allowing
        // both, ends as "水中". The air and 种植_所有 matches set only flag.
        if (data.种植_地面单位 && this.格子类型_地面可放置)
        {
            flag = true;
            this.种植类型 = "地面";
        }
        if (data.种植_水中单位 && this.格子类型_水中可放置)
        {
            flag = true;
            this.种植类型 = "水中";
        }
        if (data.种植_空中单位 && this.格子类型_空中可放置)
        {
            flag = true;
        }
        if (data.种植_所有)
        {
            flag = true;
        }
        #endregion

        #region 特殊关卡格子
        // 侍卫菇 needs a 国王菇 within 3 horizontally and 4 vertically (both inclusive). For example,
        // one 3 columns and 4 rows away qualifies, but one 3.5 away does not. Null unit sets are
        // skipped here.
        if (data.资源_单位.GetComponent<Data_单位主属性>().标签 == "侍卫菇")
        {
            bool kz = false;
            List<Data_单位主属性> assets = new List<Data_单位主属性>();
            if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
            {
                assets.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
            {
                assets.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
            {
                assets.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
            {
                assets.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
            {
                assets.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
            }
            if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
            {
                assets.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
            }
            for (int i = 0; i < assets.Count; i++)
            {
                if (assets[i] != null)
                {
                    if (assets[i].标签 == "国王菇")
                    {
                        if (Mathf.Abs(transform.position.x - assets[i].transform.position.x) <= 3 && Mathf.Abs(transform.position.y - assets[i].transform.position.y) <= 4)
                        {
                            kz = true;
                            break;
                        }
                    }
                }
            }
            if (!kz) { return false; }
        }
        #endregion
        // Scans units at the spawn point for special interactions and then the general occupancy
        // rules.
        Collider2D[] col = Physics2D.OverlapPointAll(this.transform.position + new Vector3(0, -0.5f, 0));
        for (int i = 0; i < col.Length; i++){
            if (col[i].tag == "单位"){
                Data_单位主属性 data2 = col[i].GetComponent<Data_单位主属性>();
                #region .
                // A 蛇草 on a 蛇草 with fewer than 3 heads adds a head instead of planting. At 3 it
                // falls through to the normal overlap rules.
                if (data.资源_单位.GetComponent<Data_单位主属性>().标签 == "蛇草" && data2.标签 == "蛇草") {
                        if (data2.GetComponent<Data_单位主属性>().状态_蛇草头 < 3)
                        {
                            不种植实体 = true;
                            data2.GetComponent<Data_单位主属性>().状态_蛇草头 += 1;
                            data2.GetComponent<AI_蛇草ai>().头改变();
                            return true;
                        }
                }
                // Any 种族_动物 unit on an offering destroys it and sets the buff that 点击 applies to
                // the new unit.
                if (data.资源_单位.GetComponent<Data_单位主属性>().种族_动物 && data2.标签 == "贪食茄贡品")
                {
                    GameObject.Destroy(data2.gameObject);
                    Buff_贪食茄贡品 = true;
                    return true;
                }

                // 急救萝卜 destroys a normal-layer unit and resets the cooldown of the first card slot
                // whose unit has the same 标签. The 急救萝卜 itself is still planted, since 不种植实体 stays
                // false.
                if (data.资源_单位.GetComponent<Data_单位主属性>().标签 == "急救萝卜" && data2.种植判断_普通)
                {
                    GameObject.Destroy(data2.gameObject);
                    Mannger_UI管理器 mannger = Mannger_UI管理器.GetMannger;
                    if (mannger.UI_卡牌框 != null)
                    {
                        for (int k = 0; k < mannger.UI_卡牌框.childCount; k++)
                        {
                            Data_单位主属性 dc = mannger.UI_卡牌框.GetChild(k).GetComponent<Data_卡槽>().资源_单位.GetComponent<Data_单位主属性>();
                            if (dc != null && dc.标签 == data2.标签)
                            {
                                mannger.UI_卡牌框.GetChild(k).GetComponent<Data_卡槽>().冷却_当前值 = mannger.UI_卡牌框.GetChild(k).GetComponent<Data_卡槽>().冷却_上限值;
                                break;
                            }
                        }
                    }
                    return true;
                }

                // A green 燃爆 card on a 燃爆椰子树 with coconuts first triggers 椰子爆炸. A coconut is then
                // added only while 椰子 is below 3. For example, with 0 there is no explosion and it
                // becomes 1. The card is charged and nothing is spawned.
                if (data.资源_单位.GetComponent<Data_单位主属性>().种族_燃爆 && data.绿卡 && data2.标签 == "燃爆椰子树")
                {
                    if( data2.GetComponent<AI_燃爆椰子树ai>().椰子 > 0)
                    {
                        data2.GetComponent<AI_燃爆椰子树ai>().椰子爆炸();
                    }
                    if (data2.GetComponent<AI_燃爆椰子树ai>().椰子 < 3)
                    {
                        data2.GetComponent<AI_燃爆椰子树ai>().椰子 += 1;
                    }
                    Buff_燃爆椰子树 = true;
                    不种植实体 = true;
                    return true;
                }

                #endregion
                //判断通用条件
                if (data2.判断_占据格子)
                {
                    // Only cell-occupying units count for the tombstone and layer rules.
                    if (data2.标签 == "墓碑")
                    {
                        flag2 = true;
                    }
                    //判断植物重叠
                    if (data2.种植判断_普通 && data.种植_普通)
                    {
                        // Each layer (normal, shell, base, coffee bean, cosmic bean) holds one
                        // unit per cell. A clash rejects at once, even if terrain already allowed
                        // placement.
                        return false;
                    }
                    if (data2.种植判断_外壳 && data.种植_外壳)
                    {
                        return false;
                    }
                    if (data2.种植判断_底座 && data.种植_底座)
                    {
                        return false;
                    }
                    if (data2.种植判断_咖啡豆 && data.种植_咖啡豆)
                    {
                        //如果两个都是咖啡豆
                        return false;
                    }
                    if (data2.种植判断_宇宙豆 && data.种植_宇宙豆)
                    {
                        //如果两个都是宇宙豆
                        return false;
                    }
                    //判断占地植物兼容
                    if (data.种植_咖啡豆 && data2.状态机_状态 == "sj")
                    {
                        // A coffee bean is allowed on a unit whose 状态机_状态 is "sj", regardless of
                        // terrain.
                        flag = true;
                    }
                    if (data.种植_宇宙豆 && data2.宇宙能量_上限值 > 0)
                    {
                        // A cosmic bean is allowed on any unit with a positive 宇宙能量_上限值.
                        flag = true;
                    }
                    //判断水生植物兼容
                    if (data.种植_地面单位 || data.种植_水中单位)
                    {
                        // A non-base ground or water card may stand on a water-carrying unit in a
                        // water cell. This is refused for cards marked 种植判断_不能种植在水承载 and when the
                        // carrier is 低空 or 飞行. It is then treated as a water planting.
                        if (!data.种植_底座 && data2.底座_水承载 && this.格子类型_水中可放置 && !data.资源_单位.GetComponent<Data_单位主属性>().种植判断_不能种植在水承载 && data2.判断_碰撞类型 != 单位_碰撞类型.低空 && data2.判断_碰撞类型 != 单位_碰撞类型.飞行)
                         {
                            this.种植类型 = "水中";
                            flag = true;
                        }
                    }
                }
            }
        }

        //出土植物特殊判断，墓碑
        if(data.种植_墓碑放置 && flag2 == false)
        {
            // Cards marked 种植_墓碑放置 need a tombstone in the cell, or a baseline cell.
            if (!this.底线格子)
            {
                return false;
            }
        }

        // True only if terrain or a compatibility rule allowed it and no rejection returned
        // earlier.
        return flag;
    }

    #endregion

    #endregion
}
