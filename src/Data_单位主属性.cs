/*
 * Holds one unit's stats, status timers and damage rules, and rebuilds the unit's live modifiers
 * every frame. Start registers the unit in the game manager's Obj总单位集, records its spawn position
 * and base damage, and attaches it to a water-carrying base beneath it. Each Update handles
 * death-time effects and knockback, then calls 定义_状态定义 and 定义_颜色定义 in that order. 定义_状态定义 resets
 * the derived multipliers to neutral and re-applies every active timer, so effects last only while
 * their timer is above zero. Status and damage arrive as object[] payloads through 事件响应_状态,
 * 事件响应_伤害 and 事件响应_防具伤害, which read the modifiers from the latest rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class Data_单位主属性 : MonoBehaviour
{

    /// <summary>
    /// Units that rest on this one. Another unit's Start adds itself here when this unit has 底座_水承载
    /// set and sits under it.
    /// </summary>
    public List<Data_单位主属性> 承载单位 = new List<Data_单位主属性>();
    public bool 绿卡 = true;
    public UnityArmatureComponent Data_Arm;
    public string 状态机_状态;
    /// <summary>
    /// When set, 事件响应_伤害 passes every hit on to this unit and applies nothing here. It takes
    /// priority over 替受伤害_判定点.
    /// </summary>
    public Data_单位主属性 替受伤害;
    /// <summary>
    /// Receives forwarded status events in every case, and forwarded damage only when 替受伤害 is null.
    /// </summary>
    public Data_单位主属性 替受伤害_判定点;

    [Header("单位属性定义")]
    public bool 无尽创建;
    public bool 铲除;
    public Vector2 初始位置;
    public string 标签;
    public string 种族;
    public bool 种族_豌豆;
    public bool 种族_向日葵;
    public bool 种族_荆棘;
    public bool 种族_蘑菇;
    public bool 种族_迅猛萝;
    public bool 种族_种子;
    public bool 种族_骑士;
    public bool 种族_花朵;
    public bool 种族_动物;
    public bool 种族_魔法;
    public bool 种族_燃爆;

    [Header("单位生命值")]
    public float 生命值_上限值;
    public float 生命值_当前值;
    /// <summary>
    /// HP at or below this counts as beaten for the death effects in Update and 事件响应_伤害. A value of
    /// 1 or more also lets 法老王BUFF hold HP at 1.
    /// </summary>
    public float 生命值_临界值;
    public int 生命值_临界状态;
    /// <summary>
    /// Update clamps 宇宙能量_当前值 to this each frame. A 宇宙坚果 spends one point of energy to cancel a
    /// single large hit.
    /// </summary>
    public int 宇宙能量_上限值;
    public int 宇宙能量_当前值;

    [Header("单位防具值")]
    public string 防具_名称;
    public float 防具_上限值;
    public float 防具_当前值;
    /// <summary>
    /// Armour multipliers are applied to damage while armour absorbs it. A value of 1 is neutral
    /// and lower values reduce the hit. They are never reset by the per-frame rebuild.
    /// </summary>
    public float 防具_修正_穿刺抗性 = 1;
    public float 防具_修正_钝击抗性 = 1;
    public float 防具_修正_爆炸抗性 = 1;
    public float 防具_修正_切割抗性 = 1;
    public float 防具_修正_物理抗性 = 1;
    public float 防具_修正_元素抗性 = 1;
    public float 防具_修正_火焰抗性 = 1;
    public int 防具_临界状态;

    [Header("单位特殊防具属性")]
    public bool 防具_特性_穿透抵挡;
    public bool 防具_特性_免疫冰冻;
    public bool 防具_特性_仅局部保护;
    public bool 防具_特性_仅前端保护;
    public bool 防具_特性_金属;
    /// <summary>
    /// When the armour breaks, any damage left over is discarded instead of passing through to HP.
    /// </summary>
    public bool 防具_特性_吸收多余伤害;

    [Header("单位移动属性")]
    public float 移动_移动速度;

    [Header("单位击退属性")]
    public float 击退_击退方向;
    public float 击退_击退距离;
    public float 攻击_范围;
    public float 攻击_伤害值;
    /// <summary>
    /// Snapshot of 攻击_伤害值 taken in Start. 定义_状态定义 rebuilds 攻击_伤害值 from it every frame, so direct
    /// edits to 攻击_伤害值 after Start last at most one frame.
    /// </summary>
    public float 攻击_初始伤害值;
    public float 攻击_间隔;
    public float 攻击_间隔上限;
    [Header("判断：目标")]
    public Data_单位主属性 判断_当前目标;

    [Header("判断：单位方向")]
    public float 判断_前进方向;
    /// <summary>
    /// The sign gives the facing that 事件响应_伤害 uses to tell whether a hit came from behind.
    /// </summary>
    public float 判断_当前方向;

    [Header("判断：单位属性")]
    public int 判断_阵营;
    /// <summary>
    /// Row index. It is passed to 单位集_获取 to fetch the units in this row and the rows next to it.
    /// </summary>
    public int 判断_行;
    public int 判断_体型 = 1;
    public bool 判断_已死亡;
    public bool 判断_雄性 = true;
    public bool 判断_生物 = true;
    public float 判断_高度;
    public float 判断_身高;
    public float 判断_厚度;

    [Header("判断：特定属性")]
    public bool 判断_障碍物;
    public bool 判断_占据格子;
    public bool 判断_外层植物;
    public bool 判断_移动型单位;
    public bool 判断_在水中;
    public bool 判断_轮胎;
    public bool 判断_Boss;
    public bool 判断_雌性;
    public bool 判断_机械;
    public bool 判断_近战;

    [Header("判断：碰撞")]
    public 单位_碰撞类型 判断_碰撞类型;

    [Header("单位底座类型")]
    public bool 底座_水承载;

    [Header("单位种植型")]
    public bool 种植判断_普通;
    public bool 种植判断_外壳;
    public bool 种植判断_底座;
    public bool 种植判断_咖啡豆;
    public bool 种植判断_宇宙豆;
    public bool 种植判断_不能种植在水承载;

    [Header("单位特征")]
    public bool 特征_无法移动;
    public bool 特征_无法攻击;
    public bool 特征_无敌;

    [Header("单位特性")]
    public bool 特性_天生可下水;
    public bool 特性_可下水;
    public bool 特性_非实体单位;
    public bool 特性_可被大蒜换行;
    public bool 特性_使用咖啡豆;
    public bool 特性_穿透抵挡;
    public bool 特性_跨越阻挡;
    public bool 特性_无法被单位检测;
    public bool 特性_无法被子弹检测;
    public bool 特性_子弹穿透;
    public bool 特性_免疫冰冻;
    public bool 特性_免疫黏糊;
    public bool 特性_免疫食物中毒;
    public bool 特性_免疫碾压秒杀;
    public bool 特性_免疫负面效果;
    public bool 特性_投掷阻挡;
    public bool 特性_扎破轮胎;
    public bool 特性_金属;
    public bool 特性_金属绑定物;
    public bool 特性_点燃豌豆;
    public bool 特性_不能被铲掉;
    public bool 特性_不受友方伤害;

    [Header("属性修正")]
    public float 属性修正_移动速度 = 1;
    public float 属性修正_攻击速度 = 1;
    public float 属性修正_全局速度 = 1;
    public float 属性修正_伤害值 = 1;
    public float 属性修正_尺寸 = 1;
    public float 属性修正_Y碰撞体 = 1;
    public float 属性修正_受到伤害 = 1;
    public float 属性修正_穿刺抗性 = 1;
    public float 属性修正_钝击抗性 = 1;
    public float 属性修正_爆炸抗性 = 1;
    public float 属性修正_切割抗性 = 1;
    public float 属性修正_物理抗性 = 1;
    public float 属性修正_近战抗性 = 1;
    public float 属性修正_毒液抗性 = 1;
    public float 属性修正_火焰抗性 = 1;
    public float 属性修正_元素抗性 = 1;
    public float 属性修正_正面物理抗性 = 1;

    [Header("颜色属性")]
    public float 颜色_透明度 = 1;
    public Color 颜色_当前颜色 = new Color(1, 1, 1);
    public Color 颜色_显示颜色 = new Color(1, 1, 1);

    [Header("状态：属性修正")]
    public bool 状态_免疫伤害;
    public bool 状态_无法移动;
    public bool 状态_无法攻击;
    public float 状态_受伤;
    /// <summary>
    /// Reset to 1 every frame, then multiplied by the active effects. A value of 0 blocks that
    /// damage and values above 1 increase it.
    /// </summary>
    public float 状态_伤害抗性 = 1;
    public float 状态_爆炸抗性 = 1;
    public float 状态_火焰抗性 = 1;
    public float 状态_物理抗性 = 1;
    public float 状态_魔法抗性 = 1;
    public float 状态_穿刺抗性 = 1;
    public float 状态_切割抗性 = 1;
    public float 状态_钝击抗性 = 1;
    public float 状态_毒液抗性 = 1;
    public float 状态_防具物理抗性 = 1;
    /// <summary>
    /// Persistent animation multipliers that are folded into 属性修正_移动速度 and 属性修正_攻击速度 on every
    /// rebuild.
    /// </summary>
    public float 状态_移动动画 = 1;
    public float 状态_攻击动画 = 1;
    public int 状态_蛇草头 = 1;
    public float 状态_透明度 = 1;

    [Header("状态：特性")]
    public bool 状态_免疫碾压秒杀;

    [Header("状态：减益效果")]
    public float 状态_冰冻;
    public float 状态_史莱姆点燃;
    public float 状态_忍者隐身;
    public float 状态_蝴蝶兰加速;
    public float 状态_Z科技兴奋剂;
    public float 状态_恶魔坚果墙诅咒;
    public float 状态_狙击豌豆瞄准标志;
    public float 状态_黑暗骑士守护;
    public float 状态_Z射线;
    public float 状态_闹鬼幽灵;
    public float 状态_全息花圈;
    public float 状态_鲜血花圈;
    public float 状态_魅惑;
    public float 状态_幽灵辣椒攻击;
    public float 状态_毒蝎草毒素;
    public float 状态_榴莲毒素;
    public float 状态_毒樟木毒素;
    public float 状态_电磁;
    public float 状态_伤残;
    public float 状态_Z护盾;

    [Header("状态：增益效果")]
    public float 状态_美人樱BUFF;
    /// <summary>
    /// 骑士向日葵BUFF, 迅猛萝幼苗BUFF and 迅猛萝猎手BUFF are read as stack counts in loop bounds, not as timers.
    /// </summary>
    public float 状态_豌豆教父BUFF;
    public float 状态_天使棉BUFF;
    public float 状态_豌豆田BUFF;
    public float 状态_荆棘魔地刺休眠;
    public float 状态_骑士向日葵BUFF;
    public float 状态_迅猛萝幼苗BUFF;
    public float 状态_迅猛萝猎手BUFF;
    public float 状态_荆棘剑龙BUFF;

    [Header("状态：阴影效果")]
    public float 状态_大蒜;
    public float 状态_贪食茄贡品;
    public float 状态_超新星晕眩;
    public float 状态_周刊僵尸狂暴;
    public float 状态_橄榄球巨尸狂暴;
    public float 状态_大蒜晕眩;
    public float 状态_油糊地衣油糊;
    public float 状态_黏糊;
    public float 状态_被吞噬;
    public float 状态_潜行;
    public float 状态_美须藤守护;
    public float 状态_法老王BUFF;
    public float 状态_宇宙坚果BUFF;
    public float 状态_国王菇BUFF;
    public float 状态_毒爆菇BUFF;
    public float 状态_魔法柠檬BUFF;
    public float 状态_胡萝卜角龙BUFF;
    public float 状态_胡萝卜角龙防御;
    public float 状态_双子向日葵BUFF;
    public float 状态_嘈杂石榴BUFF;
    public float 状态_野虎草BUFF;
    public float 状态_钢地刺BUFF;
    public float 状态_吃了宅宅萝卜;
    public float 状态_沉默苹果沉默;
    public float 状态_蒲公英花粉;
    public float 状态_眩晕;
    public float 状态_沙子;

    [Header("状态：植物类阴影效果")]
    public float 状态_公主向日葵状态;
    public float 状态_公主向日葵状态时间;
    public float 状态_魔法书叶状态;
    public float 状态_魔法书叶状态时间;
    public float 状态_骑士狂暴;

    void Awake()
    {

    }
    /// <summary>
    /// Runs when the object is destroyed, for any cause.
    /// </summary>
    void OnDestroy()
    {

        // A grid-occupying unit pays the opposing side when that side has its 大锅 flag. For
        // example, a team-2 unit destroyed while 阵营1大锅 is set adds 20 to 资源_阳光.
        if (判断_占据格子)
        {
            if (Mannger_UI管理器.GetMannger.阵营1大锅 && 判断_阵营 == 2)
            {
                Mannger_UI管理器.GetMannger.资源_阳光 += 20;
            }
            if (Mannger_UI管理器.GetMannger.阵营2大锅 && 判断_阵营 == 1)
            {
                Mannger_UI管理器.GetMannger.资源_阳光2 += 20;
            }
        }



        // A destroyed 标签 "Z科技旗帜" refunds 300 to its own side when that side's 保险公司 flag is set.
        if (标签 == "Z科技旗帜")
        {
            if (Mannger_UI管理器.GetMannger.阵营1Z科技保险公司 && 判断_阵营 == 1)
            {
                Mannger_UI管理器.GetMannger.资源_阳光 += 300;
            }
            if (Mannger_UI管理器.GetMannger.阵营2Z科技保险公司 && 判断_阵营 == 2)
            {
                Mannger_UI管理器.GetMannger.资源_阳光2 += 300;
            }
        }

        // When a mushroom-race unit dies, every 复仇菇 in the same row that is in the stand or attack
        // state is told to attack.
        if (种族_蘑菇)
        {
            var worldObj = Mannger_游戏管理器.GetMannger.单位集_获取(判断_行);
            for (int i = 0; i < worldObj.Count; i++)
            {
                if (worldObj[i] != null && worldObj[i].标签 == "复仇菇")
                {
                    if (worldObj[i].状态机_状态 == "stand" || worldObj[i].状态机_状态 == "attack")
                    {
                        var it = worldObj[i].GetComponent<AI_复仇菇ai>();
                        if (it != null)
                        {
                            it.复仇菇攻击();
                        }
                    }
                }
            }
        }
    }

    void Start()
    {
        // An endless-mode spawn keeps the 初始位置 it was given instead of its current position.
        if (!无尽创建)
        {
            初始位置 = transform.position;
        }

        Mannger_游戏管理器.GetMannger.Obj总单位集.Add(this);

        // Must run before the first rebuild, because 定义_状态定义 overwrites 攻击_伤害值 from this value.
        攻击_初始伤害值 = 攻击_伤害值;

        //底座检测
        var col = Physics2D.OverlapPointAll(transform.position);
        for (int i = 0; i < col.Length; i++)
        {
            if (col[i].tag == "单位")
            {
                var c = col[i].GetComponent<Data_单位主属性>();
                if (c.底座_水承载 && c != this)
                {
                    if (判断_碰撞类型 == 单位_碰撞类型.地面 || 判断_碰撞类型 == 单位_碰撞类型.低矮 || 判断_碰撞类型 == 单位_碰撞类型.伏地)
                    {
                        c.承载单位.Add(this);
                        判断_高度 = c.判断_身高;
                        特性_可下水 = true;
                        break;
                    }
                }
            }
        }

        // Runs one frame of logic at once, so modifiers, tint and the water check apply from the
        // spawn frame.
        Update();

    }
    private void LateUpdate()
    {
        // Clearing this after the first frame keeps later logic from treating the unit as an
        // endless spawn.
        无尽创建 = false;

        if (状态_被吞噬 > 0)
        {
            Destroy(gameObject);
        }
    }
    void Update()
    {
        // While 法老王BUFF is active, HP that has fallen under 1 is set back to 1, and a "death"
        // state reverts to "stand". This needs a 临界值 of at least 1.
        if (生命值_当前值 < 1 && 生命值_临界值 >= 1)
        {
            if (状态_法老王BUFF > 0)
            {
                生命值_当前值 = 1;
                if (状态机_状态 == "death")
                {
                    状态机_状态 = "stand";
                }
            }
        }

        // Knockback moves distance×dt per frame while the distance drops by 8 per game-second. For
        // example, a distance of 4 at speed 1 reaches 0 after 0.5 s and moves about d²/16 = 1 unit
        // in total.
        if (击退_击退距离 > 0)
        {
            transform.Translate(new Vector3(击退_击退方向, 0, 0) * 击退_击退距离 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
            击退_击退距离 -= Time.deltaTime * 8 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            if (击退_击退距离 < 0)
            {
                击退_击退距离 = 0;
            }
        }

        if (宇宙能量_当前值 > 宇宙能量_上限值)
        {
            宇宙能量_当前值 = 宇宙能量_上限值;
        }

        // Runs every frame while HP is at or below 0. The garlic stun is cleared so a dead unit is
        // not held frozen.
        if (生命值_当前值 <= 0)
        {
            状态_大蒜晕眩 = 0;

            // In the 蘑菇派对 challenge, a dead, stationary, normally planted grid unit other than 小喷菇
            // is replaced by a 小喷菇 on the same team with the same direction.
            if (Mannger_UI管理器.GetMannger.挑战关卡标签 == "蘑菇派对")
            {
                if (判断_占据格子 && 标签 != "小喷菇" && 种植判断_普通)
                {
                    if (移动_移动速度 <= 0)
                    {
                        var data = Instantiate(Resources.Load<GameObject>("Obj_小喷菇"), new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity).GetComponent<Data_单位主属性>();
                        data.判断_阵营 = 判断_阵营;
                        data.判断_前进方向 = 判断_前进方向;
                        Destroy(gameObject);
                    }
                }
            }
        }

        // A unit carrying 毒蝎草毒素 explodes on reaching its critical HP. The explosion gathers units
        // from its own row and the rows on either side, skipping null lists.
        if (生命值_当前值 <= 生命值_临界值)
        {
            if (状态_毒蝎草毒素 > 0)
            {
                输出.输出_音效(Resources.Load<AudioClip>("音效_忍者僵尸烟雾弹"));
                Instantiate(Resources.Load<GameObject>("TX_特效_毒蝎草毒素爆炸"), new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);

                var worldObj = new List<Data_单位主属性>();

                if (Mannger_游戏管理器.GetMannger.单位集_获取(判断_行) != null)
                {
                    worldObj.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(判断_行));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(判断_行 + 1) != null)
                {
                    worldObj.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(判断_行 + 1));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(判断_行 - 1) != null)
                {
                    worldObj.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(判断_行 - 1));
                }

                if (worldObj.Count > 0)
                {
                    for (int i = 0; i < worldObj.Count; i++)
                    {
                        if (worldObj[i] != null)
                        {
                            // Each target that passes the filter gets a visual only if it was not
                            // already poisoned, then a 5-second poison status. It also loses 50 ×
                            // 状态_毒液抗性 × 属性修正_毒液抗性 straight from HP, which skips armour and
                            // 事件响应_伤害. For example, a target with 状态_毒液抗性 2 loses 100. Poisoned
                            // targets that then reach their own critical HP explode in turn.
                            if (判断_目标判断_毒蝎草毒素爆炸(worldObj[i]))
                            {
                                if (worldObj[i].状态_毒蝎草毒素 <= 0)
                                {
                                    var data = Instantiate(Resources.Load<GameObject>("Tx_特效_毒蝎草Buff")).GetComponent<TX_毒蝎草Buff>();
                                    data.Data_主属性 = worldObj[i];
                                    data.高度 = worldObj[i].判断_身高 * worldObj[i].属性修正_尺寸;
                                }
                                输出.输出_状态(worldObj[i].gameObject, "毒蝎草毒素", 5);
                                worldObj[i].生命值_当前值 -= 50 * worldObj[i].状态_毒液抗性 * worldObj[i].属性修正_毒液抗性;
                            }
                        }
                    }
                }

                Destroy(gameObject);
            }
        }

        // The state rebuild runs before the colour step so the tint uses this frame's 颜色_当前颜色.
        定义_状态定义();
        定义_颜色定义();

        // A grounded unit in water that is neither non-entity nor water-capable splashes and is
        // destroyed. The splash scale is 体型×0.2+0.5, so a 体型 of 1 gives 0.7 and a 体型 of 3 gives
        // 1.1.
        if (!特性_非实体单位 && !特性_可下水)
        {
            if (判断_在水中)
            {
                if (判断_碰撞类型 != 单位_碰撞类型.低空 && 判断_碰撞类型 != 单位_碰撞类型.飞行 && 判断_碰撞类型 != 单位_碰撞类型.无)
                {
                    var clip = Mannger_游戏管理器.GetMannger.音效_水花;
                    if (clip.Count > 0)
                    {
                        输出.输出_音效(clip[Random.Range(0, clip.Count)]);
                    }
                    var game = Mannger_游戏管理器.GetMannger.特效_水花;
                    if (game != null)
                    {
                        Instantiate(game, transform.position, Quaternion.identity).transform.localScale = new Vector2(判断_体型 * 0.2f + 0.5f, 判断_体型 * 0.2f + 0.5f);
                    }
                    Destroy(gameObject);
                }
            }
        }
    }
    void 定义_状态定义()
    {
        #region 状态重置

        {
            // The collider height is 属性修正_Y碰撞体/尺寸 and its y offset is half of that, so the bottom
            // edge stays at local y 0. For example, 1.5 and 1 give a size of 1.5 and an offset of
            // 0.75.
            var c2 = GetComponent<BoxCollider2D>();

            if (c2 != null)
            {
                c2.offset = new Vector2(c2.offset.x, 属性修正_Y碰撞体 / 2f / 属性修正_尺寸);
                c2.size = new Vector2(c2.size.x, 属性修正_Y碰撞体 / 属性修正_尺寸);
            }
        }

        // Every derived value is rebuilt from neutral each frame. Effects therefore stack by
        // multiplication and vanish the frame their timer ends, and values written from outside
        // are overwritten.
        攻击_伤害值 = 攻击_初始伤害值;


        属性修正_全局速度 = 1;
        属性修正_移动速度 = 1;
        属性修正_攻击速度 = 1;
        属性修正_受到伤害 = 1;
        属性修正_伤害值 = 1;
        状态_伤害抗性 = 1;
        状态_物理抗性 = 1;
        状态_爆炸抗性 = 1;
        状态_火焰抗性 = 1;
        状态_穿刺抗性 = 1;
        状态_切割抗性 = 1;
        状态_魔法抗性 = 1;
        状态_钝击抗性 = 1;
        状态_毒液抗性 = 1;
        状态_防具物理抗性 = 1;
        状态_免疫碾压秒杀 = false;
        特征_无法攻击 = false;
        特征_无法移动 = false;
        特性_无法被单位检测 = false;
        特性_无法被子弹检测 = false;
        颜色_透明度 = 1;
        // Opacity starts from the persistent 状态_透明度, and effects below can halve it further.
        颜色_透明度 *= 状态_透明度;
        颜色_当前颜色 = new Color(1, 1, 1);

        #endregion

        特征_无法移动 = 状态_无法移动;
        特征_无法攻击 = 状态_无法攻击;

        属性修正_移动速度 *= 状态_移动动画;
        属性修正_攻击速度 *= 状态_攻击动画;

        #region 状态定义


        #region 减益效果

        // Cancels the unit's own pierce reduction. With 属性修正_穿刺抗性 at 0.5, 状态_穿刺抗性 becomes 2, so
        // their product in 事件响应_伤害 is 1. When full-body armour with pierce reduction is up, the
        // armour's reciprocal is used instead.
        if (状态_钢地刺BUFF > 0)
        {
            状态_钢地刺BUFF -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            // Each active effect moves the tint halfway toward its own colour, so effects later in
            // this list weigh more in the final tint.
            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.6f, 0.6f, 0.0f), 0.5f);
            if (属性修正_穿刺抗性 < 1 && 属性修正_穿刺抗性 > 0)
            {
                状态_穿刺抗性 = 1 / 属性修正_穿刺抗性;
            }

            if (防具_修正_穿刺抗性 < 1 && 防具_当前值 > 0 && !防具_特性_仅前端保护 && !防具_特性_仅局部保护)
            {
                状态_穿刺抗性 = 1 / 防具_修正_穿刺抗性;
            }
        }

        if (状态_大蒜晕眩 > 0)
        {
            // Not counted down here, so the freeze lasts until another writer lowers it or Update
            // zeroes it on death.
            属性修正_全局速度 *= 0;
        }

        if (状态_幽灵辣椒攻击 > 0)
        {
            状态_幽灵辣椒攻击 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            if (!判断_Boss)
            {
                属性修正_全局速度 *= 0.8f;
            }
        }

        if (状态_电磁 > 0)
        {
            状态_电磁 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            属性修正_全局速度 *= 0;
        }

        if (状态_法老王BUFF > 0)
        {
            状态_法老王BUFF -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            属性修正_全局速度 *= 1.5f;
        }

        if (状态_蝴蝶兰加速 > 0)
        {
            状态_蝴蝶兰加速 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(2, 0.5f, 0.5f), 0.5f);
            属性修正_全局速度 *= 1.5f;
        }

        if (状态_豌豆田BUFF > 0)
        {
            状态_豌豆田BUFF -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            属性修正_攻击速度 *= 1.25f;
        }

        if (状态_荆棘魔地刺休眠 > 0)
        {
            状态_荆棘魔地刺休眠 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.25f, 0.25f, 0.25f), 0.5f);
        }

        // Not counted down in this class, so it stays active until another writer clears it.
        if (状态_野虎草BUFF > 0)
        {
            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(2f, 0.5f, 0.5f), 0.5f);
            属性修正_攻击速度 *= 1.75f;
        }

        // 判断_雄性 and 判断_雌性 are separate flags, so a unit can receive both bonuses or neither. 判断_雄性
        // defaults to true.
        if (状态_美人樱BUFF > 0)
        {
            状态_美人樱BUFF -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            if (判断_雄性)
            {
                状态_伤害抗性 *= 0.75f;
            }

            if (判断_雌性)
            {
                属性修正_伤害值 *= 1.25f;
            }

            if (种族_花朵)
            {
                属性修正_全局速度 *= 1.25f;
            }
        }

        if (状态_闹鬼幽灵 > 0)
        {
            状态_闹鬼幽灵 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            // Speed effects multiply together. For example, 冰冻 (0.5) with 闹鬼幽灵 (0.5) gives 0.25,
            // and adding 法老王BUFF (1.5) gives 0.375.
            属性修正_全局速度 *= 0.5f;
        }

        if (状态_双子向日葵BUFF > 0)
        {
            状态_双子向日葵BUFF -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(2f, 1f, 0.5f), 0.5f);


            属性修正_全局速度 *= 1.35f;
        }

        if (状态_橄榄球巨尸狂暴 > 0)
        {
            状态_橄榄球巨尸狂暴 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(3, 0, 0), 0.5f);

            属性修正_移动速度 *= 4;
            属性修正_攻击速度 *= 1.5f;
        }

        if (状态_Z科技兴奋剂 > 0)
        {
            状态_Z科技兴奋剂 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(3, 0, 0), 0.5f);

            属性修正_全局速度 *= 1.5f;
        }

        if (状态_史莱姆点燃 > 0)
        {
            状态_史莱姆点燃 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(2, 0, 0), 0.5f);
        }

        if (状态_嘈杂石榴BUFF > 0)
        {
            状态_嘈杂石榴BUFF -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(2, 0, 0), 0.5f);

            属性修正_移动速度 *= 2.5f;
            属性修正_攻击速度 *= 1.5f;

            状态_伤害抗性 *= 1.25f;
        }

        if (状态_恶魔坚果墙诅咒 > 0)
        {
            状态_恶魔坚果墙诅咒 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.5f, 0, 0), 0.5f);

            状态_物理抗性 *= 2;
        }

        if (状态_魔法柠檬BUFF > 0)
        {
            状态_魔法柠檬BUFF -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.5f, 0.5f, 0.0f), 0.5f);

            状态_魔法抗性 *= 1.5f;
        }

        if (状态_油糊地衣油糊 > 0)
        {
            状态_油糊地衣油糊 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.4f, 0.4f, 0.0f), 0.5f);

            状态_爆炸抗性 *= 1.5f;
            状态_火焰抗性 *= 1.5f;
            属性修正_移动速度 *= 0.7f;
        }

        if (状态_伤残 > 0)
        {
            状态_伤残 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.4f, 0.4f, 0.0f), 0.5f);

            状态_穿刺抗性 *= 1.25f;
            状态_切割抗性 *= 1.25f;

            属性修正_移动速度 *= 0.75f;
        }

        if (状态_荆棘剑龙BUFF > 0)
        {
            状态_荆棘剑龙BUFF -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.4f, 0.4f, 0.0f), 0.5f);

            状态_穿刺抗性 *= 1.5f;
        }

        // Not counted down here. While it is above 0, the unit takes 25% less damage and cannot be
        // crushed outright.
        if (状态_美须藤守护 > 0)
        {
            状态_伤害抗性 *= 0.75f;
            状态_免疫碾压秒杀 = true;
        }

        if (状态_黏糊 > 0)
        {
            状态_黏糊 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.4f, 0.6f, 0.0f), 0.5f);

            属性修正_移动速度 *= 0.7f;
        }

        // The unit is half transparent, cannot move or attack, and is hidden from both unit and
        // bullet detection.
        if (状态_Z射线 > 0)
        {
            状态_Z射线 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_透明度 *= 0.5f;
            特征_无法攻击 = true;
            特征_无法移动 = true;
            特性_无法被单位检测 = true;
            特性_无法被子弹检测 = true;
        }

        if (状态_沙子 > 0)
        {
            状态_沙子 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.4f, 0.4f, 0.0f), 0.5f);

            特征_无法攻击 = true;
            属性修正_移动速度 *= 0.5f;
        }

        if (状态_全息花圈 > 0)
        {
            状态_全息花圈 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_透明度 *= 0.5f;
            特性_无法被单位检测 = true;
            特性_无法被子弹检测 = true;
        }

        if (状态_鲜血花圈 > 0)
        {
            状态_鲜血花圈 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(1f, 0.5f, 0.5f), 0.5f);
            属性修正_全局速度 *= 4;
            // Drains 7.5% of max HP per game-second. For example, 1000 max HP over a 4-second
            // timer loses 300.
            生命值_当前值 -= 生命值_上限值 * 0.075f * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        // Not counted down here. The unit stays hidden and fast for as long as the value is above
        // 0.
        if (状态_忍者隐身 > 0)
        {
            颜色_透明度 *= 0.5f;
            特性_无法被单位检测 = true;
            特性_无法被子弹检测 = true;

            属性修正_全局速度 *= 1.5f;
        }

        if (状态_蒲公英花粉 > 0)
        {
            状态_蒲公英花粉 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            属性修正_全局速度 *= 0;
        }

        if (状态_眩晕 > 0)
        {
            状态_眩晕 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            属性修正_全局速度 *= 0;
        }

        if (状态_超新星晕眩 > 0)
        {
            状态_超新星晕眩 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.5f, 0.2f, 0.2f), 0.5f);
            属性修正_全局速度 *= 0;
        }

        if (状态_潜行 > 0)
        {
            特性_无法被单位检测 = true;
            特性_无法被子弹检测 = true;
        }

        if (状态_贪食茄贡品 > 0)
        {
            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.8f, 0.4f, 0.8f), 0.5f);
        }

        if (状态_狙击豌豆瞄准标志 > 0)
        {
            状态_狙击豌豆瞄准标志 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        if (状态_黑暗骑士守护 > 0)
        {
            状态_黑暗骑士守护 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.75f, 0.75f, 0.75f), 0.5f);

            状态_物理抗性 *= 0.5f;
        }

        if (状态_天使棉BUFF > 0)
        {
            状态_天使棉BUFF -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(1.25f, 1.25f, 1.25f), 0.5f);

            状态_物理抗性 *= 0.7f;
        }

        if (状态_豌豆教父BUFF > 0)
        {
            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.5f, 2, 0.5f), 0.5f);
        }

        if (状态_魅惑 > 0)
        {
            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(2, 0.5f, 2), 0.5f);
        }

        if (状态_胡萝卜角龙防御 > 0)
        {
            状态_伤害抗性 *= 0.75f;
        }

        if (状态_周刊僵尸狂暴 > 0)
        {
            状态_周刊僵尸狂暴 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(2, 0, 0), 0.5f);

            // A 伤害抗性 of 0 stops all HP loss in 事件响应_伤害, although armour still takes hits, because
            // the armour step there does not use this value.
            状态_伤害抗性 *= 0;
        }

        if (状态_Z护盾 > 0)
        {
            状态_Z护盾 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            状态_伤害抗性 *= 0;
        }

        if (状态_骑士狂暴 > 0)
        {
            状态_骑士狂暴 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(2, 0, 0), 0.5f);
            属性修正_全局速度 *= 3;
        }

        if (状态_吃了宅宅萝卜 > 0)
        {
            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(2, 2, 0.5f), 0.5f);

            状态_伤害抗性 *= 0.5f;
            属性修正_全局速度 *= 2;
            属性修正_伤害值 *= 2;
        }

        if (状态_国王菇BUFF > 0)
        {
            状态_国王菇BUFF -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(2, 1f, 0.5f), 0.5f);

            属性修正_伤害值 *= 1.25f;
        }

        if (状态_沉默苹果沉默 > 0)
        {
            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.25f, 0.25f, 0.25f), 0.5f);
            特征_无法攻击 = true;
        }

        if (状态_宇宙坚果BUFF > 0)
        {
            状态_宇宙坚果BUFF -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            状态_伤害抗性 *= 0;
        }

        if (状态_毒蝎草毒素 > 0)
        {
            状态_毒蝎草毒素 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.5f, 1f, 0.5f), 0.5f);
        }

        if (状态_榴莲毒素 > 0)
        {
            状态_榴莲毒素 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.5f, 2, 0.5f), 0.5f);

            // Drains 35 HP per game-second, scaled only by the unit's base 属性修正_毒液抗性.
            生命值_当前值 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * 35 * 属性修正_毒液抗性;
        }

        if (状态_毒樟木毒素 > 0)
        {
            状态_毒樟木毒素 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.5f, 2, 0.5f), 0.5f);

            // Drains 10 HP per game-second and also makes the unit take 25% more poison damage
            // from hits.
            生命值_当前值 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * 10 * 属性修正_毒液抗性;

            属性修正_移动速度 *= 0.75f;
            属性修正_伤害值 *= 0.75f;
            状态_毒液抗性 *= 1.25f;
        }

        if (状态_毒爆菇BUFF > 0)
        {
            状态_毒爆菇BUFF -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0.75f, 2, 0.75f), 0.5f);

            属性修正_移动速度 *= 0.75f;

            状态_毒液抗性 *= 2;
        }

        if (状态_受伤 > 0)
        {
            状态_受伤 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            // A short flash toward a very bright colour each time the unit is hurt.
            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(5f, 5f, 5f), 0.5f);
        }

        if (状态_冰冻 > 0)
        {
            状态_冰冻 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, new Color(0, 0, 5), 0.5f);

            属性修正_全局速度 *= 0.5f;
            状态_钝击抗性 *= 1.2f;
        }
        #endregion

        // The timer runs down. Once it is no longer above 0, the paired stack count is cleared in
        // the same frame.
        if (状态_公主向日葵状态时间 > 0)
        {
            状态_公主向日葵状态时间 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        else
        {
            状态_公主向日葵状态 = 0;
        }

        if (状态_魔法书叶状态时间 > 0)
        {
            状态_魔法书叶状态时间 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        else
        {
            状态_魔法书叶状态 = 0;
        }

        // Each stack, up to 3, adds 35% of the base damage, and a knight-race unit also takes 20%
        // less damage per stack. For example, 2 stacks on a base of 20 give 34 damage and a 伤害抗性
        // of 0.64.
        if (状态_公主向日葵状态 > 0)
        {
            for (int i = 0; i < 状态_公主向日葵状态 && i < 3; i++)
            {
                攻击_伤害值 += 攻击_初始伤害值 * 0.35f;
                if (种族_骑士)
                {
                    状态_伤害抗性 *= 0.8f;
                }
            }
        }

        // Stacks are uncapped, and each adds 25% of the base damage.
        if (状态_魔法书叶状态 > 0)
        {
            for (int i = 0; i < 状态_魔法书叶状态; i++)
            {
                攻击_伤害值 += 攻击_初始伤害值 * 0.25f;
            }
        }

        if (状态_骑士向日葵BUFF > 0)
        {
            // The float is used directly as the loop bound. A value of 2.5 runs three times (i =
            // 0, 1, 2) and adds 75% damage with 0.8³ resistance.
            for (int i = 0; i < 状态_骑士向日葵BUFF; i++)
            {
                攻击_伤害值 += 攻击_初始伤害值 * 0.25f;
                状态_伤害抗性 *= 0.8f;
            }
        }

        if (状态_胡萝卜角龙BUFF > 0)
        {
            for (int i = 0; i < 状态_胡萝卜角龙BUFF; i++)
            {
                // Each stack multiplies 状态_物理抗性 by 0.8, so 3 stacks give 0.512.
                状态_物理抗性 *= 0.8f;
            }
        }

        if (状态_迅猛萝幼苗BUFF > 0)
        {
            for (int i = 0; i < 状态_迅猛萝幼苗BUFF; i++)
            {
                攻击_伤害值 += 攻击_初始伤害值 * 0.25f;
            }
        }

        if (状态_迅猛萝猎手BUFF > 0)
        {
            for (int i = 0; i < 状态_迅猛萝猎手BUFF; i++)
            {
                攻击_伤害值 += 攻击_初始伤害值 * 0.25f;
            }
        }

        #endregion
    }
    void 定义_颜色定义()
    {
        // Without an armature the tint fields are still updated but nothing is drawn.
        if (Data_Arm != null)
        {
            // Eases toward the target colour at a rate of about 10 per second, while alpha is set
            // at once. Only direct children of the armature are tinted.
            颜色_显示颜色 = Color.Lerp(颜色_显示颜色, 颜色_当前颜色, Time.deltaTime * 10);
            颜色_显示颜色.a = 颜色_透明度;

            for (int i = 0; i < Data_Arm.transform.childCount; i++)
            {
                Data_Arm.transform.GetChild(i).GetComponent<MeshRenderer>().material.color = 颜色_显示颜色;
            }
        }
    }

    void 事件响应_状态(object[] A)
    {
        // The payload is [name, duration], and the duration must be a boxed float for the cast to
        // succeed.
        string 定义_名称 = A[0].ToString();
        float 定义_时间 = (float)A[1];

        // A linked 判定点 receives the same status before this unit handles it.
        if (替受伤害_判定点 != null)
        {
            输出.输出_状态(替受伤害_判定点.gameObject, 定义_名称, 定义_时间);
        }

        // Non-entity units accept only "受伤". A timer is only ever raised: with 3 s left, a 2 s 冰冻
        // leaves 3 s and a 5 s one sets 5 s. Unknown names are ignored.
        if (!特性_非实体单位 || 定义_名称 == "受伤")
        {
            switch (定义_名称)
            {
                case "受伤":
                    if (定义_时间 > 状态_受伤) { 状态_受伤 = 定义_时间; }
                    break;

                case "冰冻":
                    if (定义_时间 > 状态_冰冻) { 状态_冰冻 = 定义_时间; }
                    break;

                case "魅惑":
                    if (定义_时间 > 状态_魅惑) { 状态_魅惑 = 定义_时间; }
                    break;
                case "史莱姆点燃":
                    if (定义_时间 > 状态_史莱姆点燃) { 状态_史莱姆点燃 = 定义_时间; }
                    break;

                case "电磁":
                    if (定义_时间 > 状态_电磁) { 状态_电磁 = 定义_时间; }
                    break;

                case "油糊地衣油糊":
                    if (定义_时间 > 状态_油糊地衣油糊) { 状态_油糊地衣油糊 = 定义_时间; }
                    break;
                case "黏糊":
                    if (定义_时间 > 状态_黏糊) { 状态_黏糊 = 定义_时间; }
                    break;
                case "伤残":
                    if (定义_时间 > 状态_伤残) { 状态_伤残 = 定义_时间; }
                    break;
                case "眩晕":
                    if (定义_时间 > 状态_眩晕) { 状态_眩晕 = 定义_时间; }
                    break;

                case "Z射线":
                    if (定义_时间 > 状态_Z射线) { 状态_Z射线 = 定义_时间; }
                    break;
                case "Z护盾":
                    if (定义_时间 > 状态_Z护盾) { 状态_Z护盾 = 定义_时间; }
                    break;
                case "Z科技兴奋剂":
                    if (定义_时间 > 状态_Z科技兴奋剂) { 状态_Z科技兴奋剂 = 定义_时间; }
                    break;

                case "蝴蝶兰加速":
                    if (定义_时间 > 状态_蝴蝶兰加速) { 状态_蝴蝶兰加速 = 定义_时间; }
                    break;

                case "狙击豌豆瞄准标志":
                    if (定义_时间 > 状态_狙击豌豆瞄准标志) { 状态_狙击豌豆瞄准标志 = 定义_时间; }
                    break;

                case "黑暗骑士守护":
                    if (定义_时间 > 状态_黑暗骑士守护) { 状态_黑暗骑士守护 = 定义_时间; }
                    break;

                case "恶魔坚果墙诅咒":
                    if (定义_时间 > 状态_恶魔坚果墙诅咒) { 状态_恶魔坚果墙诅咒 = 定义_时间; }
                    break;

                case "荆棘魔地刺休眠":
                    if (定义_时间 > 状态_荆棘魔地刺休眠) { 状态_荆棘魔地刺休眠 = 定义_时间; }
                    break;

                case "美人樱BUFF":
                    if (定义_时间 > 状态_美人樱BUFF) { 状态_美人樱BUFF = 定义_时间; }
                    break;

                case "闹鬼幽灵":
                    if (定义_时间 > 状态_闹鬼幽灵) { 状态_闹鬼幽灵 = 定义_时间; }
                    break;

                case "全息花圈":
                    if (定义_时间 > 状态_全息花圈) { 状态_全息花圈 = 定义_时间; }
                    break;

                case "鲜血花圈":
                    if (定义_时间 > 状态_鲜血花圈) { 状态_鲜血花圈 = 定义_时间; }
                    break;

                case "超新星晕眩":
                    if (定义_时间 > 状态_超新星晕眩) { 状态_超新星晕眩 = 定义_时间; }
                    break;
                case "幽灵辣椒攻击":
                    if (定义_时间 > 状态_幽灵辣椒攻击) { 状态_幽灵辣椒攻击 = 定义_时间; }
                    break;
                case "钢地刺BUFF":
                    if (定义_时间 > 状态_钢地刺BUFF) { 状态_钢地刺BUFF = 定义_时间; }
                    break;

                case "沙子":
                    if (定义_时间 > 状态_沙子) { 状态_沙子 = 定义_时间; }
                    break;

                case "豌豆田BUFF":
                    if (定义_时间 > 状态_豌豆田BUFF) { 状态_豌豆田BUFF = 定义_时间; }
                    break;

                case "法老王BUFF":
                    if (定义_时间 > 状态_法老王BUFF) { 状态_法老王BUFF = 定义_时间; }
                    break;
                case "嘈杂石榴BUFF":
                    if (定义_时间 > 状态_嘈杂石榴BUFF) { 状态_嘈杂石榴BUFF = 定义_时间; }
                    break;
                case "毒爆菇BUFF":
                    if (定义_时间 > 状态_毒爆菇BUFF) { 状态_毒爆菇BUFF = 定义_时间; }
                    break;

                case "双子向日葵BUFF":
                    if (定义_时间 > 状态_双子向日葵BUFF) { 状态_双子向日葵BUFF = 定义_时间; }
                    break;
                case "国王菇BUFF":
                    if (定义_时间 > 状态_国王菇BUFF) { 状态_国王菇BUFF = 定义_时间; }
                    break;
                case "天使棉BUFF":
                    if (定义_时间 > 状态_天使棉BUFF) { 状态_天使棉BUFF = 定义_时间; }
                    break;
                case "豌豆教父BUFF":
                    if (定义_时间 > 状态_豌豆教父BUFF) { 状态_豌豆教父BUFF = 定义_时间; }
                    break;
                case "荆棘剑龙BUFF":
                    if (定义_时间 > 状态_荆棘剑龙BUFF) { 状态_荆棘剑龙BUFF = 定义_时间; }
                    break;
                case "魔法柠檬BUFF":
                    if (定义_时间 > 状态_魔法柠檬BUFF) { 状态_魔法柠檬BUFF = 定义_时间; }
                    break;
                case "毒蝎草毒素":
                    if (定义_时间 > 状态_毒蝎草毒素) { 状态_毒蝎草毒素 = 定义_时间; }
                    break;

                case "榴莲毒素":
                    if (定义_时间 > 状态_榴莲毒素) { 状态_榴莲毒素 = 定义_时间; }
                    break;
                case "毒樟木毒素":
                    if (定义_时间 > 状态_毒樟木毒素) { 状态_毒樟木毒素 = 定义_时间; }
                    break;
                case "蒲公英花粉":
                    if (定义_时间 > 状态_蒲公英花粉) { 状态_蒲公英花粉 = 定义_时间; }
                    break;

                // Only the timer is raised here; the stack count in 状态_公主向日葵状态 is not changed.
                case "公主向日葵状态":
                    if (定义_时间 > 状态_公主向日葵状态时间) { 状态_公主向日葵状态时间 = 定义_时间; }
                    break;

                case "魔法书叶状态":
                    if (定义_时间 > 状态_魔法书叶状态时间) { 状态_魔法书叶状态时间 = 定义_时间; }
                    break;

                case "骑士狂暴":
                    if (定义_时间 > 状态_骑士狂暴) { 状态_骑士狂暴 = 定义_时间; }
                    break;
            }
        }

    }

    void 事件响应_伤害(object[] A)
    {


        if (替受伤害 != null || 替受伤害_判定点 != null)
        {
            GameObject obj = null;

            if (替受伤害 != null)
            {
                obj = 替受伤害.gameObject;
            }
            else
            {
                obj = 替受伤害_判定点.gameObject;
            }

            // The payload is [float damage, int attack type, int property type, int ammo type,
            // bool forced, GameObject source], and the casts require exactly these boxed types.
            var 定义_伤害 = (float)A[0];
            var 定义_攻击类型 = (int)A[1];
            var 定义_属性类型 = (int)A[2];
            var 定义_弹药类型 = (int)A[3];
            var 判定_强制 = (bool)A[4];
            var 定义_子弹阵营 = (GameObject)A[5];

            输出.输出_伤害(定义_子弹阵营, obj, 定义_伤害, (伤害_攻击类型)定义_攻击类型, (伤害_属性类型)定义_属性类型, (伤害_弹药类型)定义_弹药类型, 判定_强制);

        }
        else
        {
            if (!特征_无敌 && !状态_免疫伤害)
            {
                var 定义_伤害 = (float)A[0];
                var 定义_攻击类型 = (int)A[1];
                var 定义_属性类型 = (int)A[2];
                var 定义_弹药类型 = (int)A[3];
                var 判定_强制 = (bool)A[4];
                var 定义_子弹阵营 = (GameObject)A[5];

                var 判断_伤害取消 = false;

                // A bullet with 特性_双倍抗性 makes each resistance loop below run twice, squaring every
                // multiplier. For example, an armour pierce value of 0.5 becomes 0.25.
                int 定义_双倍抗性 = 1;

                var z = 定义_子弹阵营.GetComponent<Data_子弹主属性>();
                if (z != null)
                {
                    if (z.特性_双倍抗性)
                    {
                        定义_双倍抗性 = 2;
                    }
                }

                // With energy left and no active buff, a hit of 1000 or more with a non-zero ammo
                // type is nullified. It costs 1 energy and grants 2 seconds of 宇宙坚果BUFF, during
                // which the rebuild sets 伤害抗性 to 0.
                if (标签 == "宇宙坚果")
                {
                    if (宇宙能量_当前值 > 0)
                    {
                        if (状态_宇宙坚果BUFF <= 0)
                        {
                            if (定义_伤害 >= 1000 && 定义_弹药类型 != 0)
                            {
                                宇宙能量_当前值 -= 1;
                                状态_宇宙坚果BUFF = 2;
                                定义_伤害 = 0;
                            }
                        }
                    }
                }

                // Same-team sources of the 燃爆 race deal nothing to a 燃爆椰子树.
                if (标签 == "燃爆椰子树")
                {
                    var g = 定义_子弹阵营.GetComponent<Data_单位主属性>();
                    if (g != null)
                    {
                        if (g.种族_燃爆)
                        {
                            if (g.判断_阵营 == 判断_阵营)
                            {
                                定义_伤害 = 0;
                            }
                        }
                    }
                }





                // Front-only armour ignores hits from behind for ammo types 0, 1, 2 and 4. Behind
                // means, when facing right, that the source is at or left of this unit's x.
                if (防具_特性_仅前端保护)
                {
                    switch (定义_弹药类型)
                    {

                        case 2:
                        case 4:
                        case 0:
                        case 1:



                            if (判断_当前方向 > 0 && 定义_子弹阵营.transform.position.x <= transform.position.x)
                            {
                                判断_伤害取消 = true;
                            }

                            if (判断_当前方向 < 0 && 定义_子弹阵营.transform.position.x >= transform.position.x)
                            {
                                判断_伤害取消 = true;
                            }
                            break;
                    }
                }

                // Forced hits and hits from behind bypass the armour. When the armour breaks, the
                // overflow keeps the armour multipliers already applied, and the body resistances
                // below multiply it again. For example, 100 armour hit for 150 falls to 0 and
                // passes on 50, or 0 with 吸收多余伤害.
                if (防具_当前值 > 0 && 防具_名称 != "" && !判定_强制 && !判断_伤害取消)
                {
                    for (int i = 0; i < 定义_双倍抗性; i++)
                    {



                        if (定义_攻击类型 == 1) { 定义_伤害 *= 防具_修正_穿刺抗性 * 状态_穿刺抗性; }
                        if (定义_攻击类型 == 2) { 定义_伤害 *= 防具_修正_钝击抗性 * 状态_钝击抗性; }
                        if (定义_攻击类型 == 3) { 定义_伤害 *= 防具_修正_爆炸抗性 * 状态_爆炸抗性; }
                        if (定义_攻击类型 == 0) { 定义_伤害 *= 防具_修正_切割抗性 * 状态_切割抗性; }
                        if (定义_攻击类型 == 4) { 定义_伤害 *= 防具_修正_元素抗性; }

                        if (定义_属性类型 == 4) { 定义_伤害 *= 状态_魔法抗性; }
                        if (定义_属性类型 == 3) { 定义_伤害 *= 状态_毒液抗性; }
                        if (定义_属性类型 == 2) { 定义_伤害 *= 防具_修正_物理抗性 * 状态_物理抗性 * 状态_防具物理抗性; }
                        if (定义_属性类型 == 5) { 定义_伤害 *= 防具_修正_火焰抗性 * 状态_火焰抗性; }
                    }

                    if (特性_不受友方伤害)
                    {
                        var g = 定义_子弹阵营.GetComponent<Data_单位主属性>();
                        if (g != null)
                        {
                            if (判断_阵营 == g.判断_阵营)
                            {
                                定义_伤害 *= 0;
                            }
                        }
                    }


                    if (防具_当前值 >= 定义_伤害)
                    {
                        防具_当前值 -= 定义_伤害;
                        定义_伤害 = 0;
                    }
                    else
                    {
                        if (防具_特性_吸收多余伤害)
                        {
                            定义_伤害 = 0;
                        }
                        else
                        {
                            定义_伤害 -= 防具_当前值;
                        }

                        防具_当前值 = 0;
                    }
                }

                // The behind test is run again here, and a flag already set by the front-armour
                // check stays set. 属性修正_正面物理抗性 applies only to physical hits of ammo type 2 or 4
                // that come from the front.
                if (定义_伤害 > 0)
                {
                    if (判断_当前方向 > 0 && 定义_子弹阵营.transform.position.x <= transform.position.x)
                    {
                        判断_伤害取消 = true;
                    }

                    if (判断_当前方向 < 0 && 定义_子弹阵营.transform.position.x >= transform.position.x)
                    {
                        判断_伤害取消 = true;
                    }

                    for (int i = 0; i < 定义_双倍抗性; i++)
                    {
                        if (定义_属性类型 == 2 && !判断_伤害取消)
                        {
                            if (定义_弹药类型 == 2 || 定义_弹药类型 == 4)
                            {
                                定义_伤害 *= 属性修正_正面物理抗性;
                            }
                        }

                        // Trace: 100 pierce/physical damage of ammo type 2 from the front with
                        // 正面物理抗性 0.5 becomes 50. Neutral pierce and physical leave it at 50, and a
                        // 伤害抗性 of 0.75 brings it to 37.5.
                        if (定义_攻击类型 == 1) { 定义_伤害 *= 属性修正_穿刺抗性 * 状态_穿刺抗性; }
                        if (定义_攻击类型 == 2) { 定义_伤害 *= 属性修正_钝击抗性 * 状态_钝击抗性; }
                        if (定义_攻击类型 == 3) { 定义_伤害 *= 属性修正_爆炸抗性 * 状态_爆炸抗性; }
                        if (定义_攻击类型 == 0) { 定义_伤害 *= 属性修正_切割抗性 * 状态_切割抗性; }
                        if (定义_攻击类型 == 4) { 定义_伤害 *= 属性修正_元素抗性; }

                        // Poison hits are scaled by both the base 属性修正_毒液抗性 and the per-frame
                        // 状态_毒液抗性.
                        if (定义_属性类型 == 3) { 定义_伤害 *= 属性修正_毒液抗性; }
                        if (定义_属性类型 == 4) { 定义_伤害 *= 状态_魔法抗性; }
                        if (定义_属性类型 == 3) { 定义_伤害 *= 状态_毒液抗性; }

                        if (定义_弹药类型 == 1 || 定义_弹药类型 == 0) { 定义_伤害 *= 属性修正_近战抗性; }
                        if (定义_属性类型 == 2) { 定义_伤害 *= 属性修正_物理抗性 * 状态_物理抗性; }
                        if (定义_属性类型 == 5) { 定义_伤害 *= 属性修正_火焰抗性 * 状态_火焰抗性; }
                    }

                    if (特性_不受友方伤害)
                    {
                        var g = 定义_子弹阵营.GetComponent<Data_单位主属性>();
                        if (g != null)
                        {
                            if (判断_阵营 == g.判断_阵营)
                            {
                                定义_伤害 *= 0;
                            }
                        }
                    }

                    定义_伤害 *= 属性修正_受到伤害 * 状态_伤害抗性;

                    生命值_当前值 -= 定义_伤害;
                }


                // A team-2 unit brought to critical HP by ammo type 0 is marked dead once, so it
                // counts only once. Each such kill raises the price counter of every locked 霸王蕉
                // card by 1. At 20 the card unlocks, its price becomes 300 and it switches to its
                // second image.
                if (生命值_当前值 <= 生命值_临界值)
                {
                    if (!判断_已死亡 && 定义_弹药类型 == 0)
                    {
                        if (判断_阵营 == 2)
                        {
                            判断_已死亡 = true;

                            if (Mannger_UI管理器.GetMannger != null)
                            {
                                var o = Mannger_UI管理器.GetMannger.UI_卡牌框集;

                                for (int i = 0; i < o.Count; i++)
                                {
                                    var g = o[i].资源_单位.GetComponent<Data_单位主属性>();

                                    if (g != null)
                                    {
                                        if (g.标签 == "霸王蕉")
                                        {
                                            if (o[i].无法使用)
                                            {
                                                Debug.Log(3);
                                                o[i].资源_初始价格 += 1;
                                                if (o[i].资源_初始价格 >= 20)
                                                {
                                                    o[i].资源_初始价格 = 300;
                                                    o[i].资源_图像 = o[i].资源_图像2;
                                                    o[i].无法使用 = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Repeats the 法老王BUFF hold so HP stays at 1 at once rather than only from the next
                // Update.
                if (生命值_当前值 < 1 && 生命值_临界值 >= 1)
                {
                    if (状态_法老王BUFF > 0)
                    {
                        生命值_当前值 = 1;
                    }
                }

            }
        }

        // Runs after every hit, redirected or blocked ones included, and checks only this unit's
        // HP. In 病毒性扩散, a beaten team-2 unit other than 普通小鬼 spawns two units on random grid rows
        // within 4 y-units and is then destroyed. 普通僵尸 spawns 普通小鬼, and any other unit spawns
        // 普通僵尸.
        if (Mannger_UI管理器.GetMannger.挑战关卡标签 == "病毒性扩散")
        {
            if (判断_阵营 == 2)
            {
                if (标签 != "普通小鬼")
                {
                    if (生命值_当前值 <= 生命值_临界值)
                    {
                        GameObject[] g = GameObject.FindGameObjectsWithTag("地图格子");
                        var t = new List<GameObject>();

                        for (int i = 0; i < g.Length; i++)
                        {
                            if (Mathf.Abs(g[i].transform.position.y - transform.position.y) <= 4)
                            {
                                t.Add(g[i]);
                            }
                        }

                        if (t.Count > 0)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                if (标签 == "普通僵尸")
                                {
                                    var r = Instantiate(Resources.Load<GameObject>("Obj_普通小鬼"), new Vector3(transform.position.x + 判断_前进方向 * -0.1f, t[UnityEngine.Random.Range(0, t.Count)].transform.position.y - 1f, 0), Quaternion.identity);
                                    Instantiate(Resources.Load<GameObject>("Tx_特效_根除者召唤"), r.transform.position, Quaternion.identity);

                                    var dr = r.GetComponent<Data_单位主属性>();
                                    dr.判断_阵营 = 判断_阵营;
                                    dr.判断_前进方向 = 判断_前进方向;
                                }
                                else
                                {
                                    var r = Instantiate(Resources.Load<GameObject>("Obj_普通僵尸"), new Vector3(transform.position.x + 判断_前进方向 * -0.1f, t[UnityEngine.Random.Range(0, t.Count)].transform.position.y - 1f, 0), Quaternion.identity);
                                    Instantiate(Resources.Load<GameObject>("Tx_特效_根除者召唤"), r.transform.position, Quaternion.identity);

                                    var dr = r.GetComponent<Data_单位主属性>();
                                    dr.判断_阵营 = 判断_阵营;
                                    dr.判断_前进方向 = 判断_前进方向;
                                }
                            }
                        }
                        // Runs even when no grid cell is in range, so the unit is still removed
                        // without spawning anything.
                        Destroy(gameObject);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Damages armour directly, whatever 防具_名称 holds and whatever the hit's direction. 防具_当前值 can
    /// go below 0, and nothing carries over to HP.
    /// </summary>
    void 事件响应_防具伤害(object[] A)
    {
        if (!特征_无敌 && !状态_免疫伤害)
        {
            // The payload is [float damage, int attack type, int property type, int ammo type,
            // GameObject source], with no forced flag, so the source sits at index 4.
            var 定义_伤害 = (float)A[0];
            var 定义_攻击类型 = (int)A[1];
            var 定义_属性类型 = (int)A[2];
            var 定义_弹药类型 = (int)A[3];

            var 定义_子弹阵营 = (GameObject)A[4];

            int 定义_双倍抗性 = 1;

            var z = 定义_子弹阵营.GetComponent<Data_子弹主属性>();
            if (z != null)
            {
                if (z.特性_双倍抗性)
                {
                    定义_双倍抗性 = 2;
                }
            }

            for (int i = 0; i < 定义_双倍抗性; i++)
            {
                // Pierce and cut hits use only the armour multiplier here. Blunt and blast hits
                // also use the per-frame 状态 multiplier.
                if (定义_攻击类型 == 1) { 定义_伤害 *= 防具_修正_穿刺抗性; }
                if (定义_攻击类型 == 2) { 定义_伤害 *= 防具_修正_钝击抗性 * 状态_钝击抗性; }
                if (定义_攻击类型 == 3) { 定义_伤害 *= 防具_修正_爆炸抗性 * 状态_爆炸抗性; }
                if (定义_攻击类型 == 0) { 定义_伤害 *= 防具_修正_切割抗性; }
                if (定义_攻击类型 == 4) { 定义_伤害 *= 防具_修正_元素抗性; }

                if (定义_属性类型 == 5) { 定义_伤害 *= 状态_火焰抗性; }
                if (定义_属性类型 == 4) { 定义_伤害 *= 状态_魔法抗性; }
                if (定义_属性类型 == 3) { 定义_伤害 *= 状态_毒液抗性; }
                if (定义_属性类型 == 2) { 定义_伤害 *= 防具_修正_物理抗性 * 状态_物理抗性 * 状态_防具物理抗性; }
            }

            if (特性_不受友方伤害)
            {
                var g = 定义_子弹阵营.GetComponent<Data_单位主属性>();
                if (g != null)
                {
                    if (判断_阵营 == g.判断_阵营)
                    {
                        定义_伤害 *= 0;
                    }
                }
            }

            // Unlike the armour step in 事件响应_伤害, this path also applies 受到伤害 and 伤害抗性, so a 伤害抗性
            // of 0 protects the armour too.
            定义_伤害 *= 属性修正_受到伤害 * 状态_伤害抗性;

            防具_当前值 -= 定义_伤害;
        }
    }

    /// <summary>
    /// Returns true only for a living, biological unit on the same team that is not hidden from
    /// unit detection and is ground, low or low-air. It must also lie within one row and within 5
    /// x-units after subtracting its 判断_厚度. For example, a 厚度 of 0.5 at a distance of 5.4 gives
    /// 4.9, which qualifies.
    /// </summary>
    bool 判断_目标判断_毒蝎草毒素爆炸(Data_单位主属性 data)
    {
        var 定义_可反制目标 = false;

        if (data.生命值_当前值 <= 0)
        {
            return false;
        }

        if (判断_阵营 == data.判断_阵营)
        {
            if (data.判断_生物)
            {
                定义_可反制目标 = true;
            }
        }
        if (data.特性_无法被单位检测)
        {
            定义_可反制目标 = false;
        }

        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            定义_可反制目标 = false;
        }

        if ((Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度) > 5)
        {
            定义_可反制目标 = false;
        }

        if (Mathf.Abs(data.判断_行 - 判断_行) > 1)
        {
            定义_可反制目标 = false;
        }

        return 定义_可反制目标;
    }
}
