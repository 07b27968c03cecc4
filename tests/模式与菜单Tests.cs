/*
 * Runs the game through Play.Type command scripts and checks the main menu, level select, endless,
 * PVP, sandbox, challenge and almanac modes. It reads three things: the text screens returned by
 * "show", PlayerPrefs keys, and live components found with FindObjectsOfType. Each test begins
 * with Play.Start. Commands run in order, so a button can only be clicked after the scene or panel
 * holding it has been entered. The endless test passes the value returned by its first Play.Start
 * back in, to check that its save survives a restart.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class 模式与菜单Tests
{
    /// <summary>
    /// Returns every live unit whose 标签 equals the argument, in FindObjectsOfType order, or an
    /// empty array when none match.
    /// </summary>
    static Data_单位主属性[] 单位(string 标签) =>
        Object.FindObjectsOfType<Data_单位主属性>().Where(d => d.标签 == 标签).ToArray();

    // the units a screen shows: label, side, position, hp (the row is set only after the first physics step)
    static List<string> 场上(string 屏幕) =>
        Regex.Matches(屏幕, @"unit (\S+ side \d) row \d+ (at \S+ hp \S+)").Select(m => m.Groups[1].Value + " " + m.Groups[2].Value).ToList();

    /// <summary>
    /// On a fresh start the menu must show a best endless wave of 0 and the continue button off.
    /// Then each level entry that has a 场景 key is clicked, and its battlefield must open in that
    /// scene at speed 0, show wave 0 of its 最大波数 and leave its name under the 关卡 key.
    /// </summary>
    [Fact]
    public void 主菜单_关卡按钮存关卡名进其战场_场景按钮_无存档不能继续_退出结束程序()
    {
        Play.Start();
        var 菜单 = Play.Type("wait 0.02", "show");
        Assert.Contains("text 无尽最高波数: 历史最高： 0 波", 菜单);
        Assert.Contains(" 无尽_UI_继续游戏(off) ", 菜单);
        // Level entries without a 场景 key are skipped. Each pass first returns to 场景_主界面, so every
        // level is entered from the menu rather than from the previous battlefield.
        foreach (var 关卡 in Prefabs.Levels.Where(l => l.ContainsKey("场景")))
        {
            var 战场 = Play.Type("scene 场景_主界面", "click " + 关卡["name"], "wait 0.02", "show");
            Assert.StartsWith($"scene {关卡["场景"]}  speed 0", 战场);
            Assert.Contains($"level {关卡["name"]}  wave 0/{关卡["最大波数"]}", 战场);
            Assert.Equal(关卡["name"], PlayerPrefs.GetString("关卡"));
        }
        // Each mode button must load the scene named 场景_ followed by the button's label.
        foreach (var 场景 in new[] { "选关", "PVP", "沙盒", "图鉴" })
            Assert.StartsWith("scene 场景_" + 场景, Play.Type("scene 场景_主界面", "click " + 场景, "show"));
        // Quitting is only checked through UnityHost.QuitRequested.
        Play.Type("scene 场景_主界面", "click 退出游戏");
        Assert.True(UnityHost.QuitRequested);
    }

    /// <summary>
    /// Entering a level and leaving through pause keeps its name in the 关卡 key. Opening 选关 must
    /// reset that key to an empty string, and a level clicked there must then load.
    /// </summary>
    [Fact]
    public void 选关_进入时清除已存关卡_从选关进入关卡()
    {
        Play.Start();
        Play.Type("click 前院白天1", "click 暂停", "click 主菜单");
        Assert.Equal("前院白天1", PlayerPrefs.GetString("关卡"));
        Assert.StartsWith("scene 场景_选关", Play.Type("click 选关", "wait 0.02", "show"));
        Assert.Equal("", PlayerPrefs.GetString("关卡"));
        Assert.Contains("level 黄金时间", Play.Type("click 黄金时间", "wait 0.02", "show"));
    }

    /// <summary>
    /// A new endless run starts at 无尽_一阶段1 as wave 1. After the first wave is won, the save keys
    /// must hold the flag 1, the current sun, waves 2, 2 and 2, and a unit count of 6 that matches
    /// the six units on the field.
    /// </summary>
    [Fact]
    public void 无尽_新游戏第一波胜利存档_下一波与重启后继续都载入新阶段并恢复阳光与单位()
    {
        // The returned value is kept for the later Play.Start(存档), whose checks rely on the
        // endless keys written by this run surviving the restart.
        var 存档 = Play.Start();
        var 开局 = Play.Type("click 无尽_UI_新游戏", "wait 0.02", "show");
        Assert.Contains("level 无尽模式  wave 0/2", 开局);
        Assert.Contains("text 无尽波数: 第 1 波", 开局);
        Assert.Equal("无尽_一阶段1", PlayerPrefs.GetString("关卡"));
        Play.Type("click 选卡_向日葵", "click 选卡_豌豆射手", "click 选卡_阳光菇", "click 选卡_宅宅萝卜", "click 选卡_美人樱",
            "click 开始战斗", "wait 2", "click 加速", "click 卡槽(Clone)#2", "click 格子_3_1", "mouse 0 -20", "wait 18");
        var 胜利 = Play.Type("show");
        Assert.Contains("panels 无尽胜利", 胜利);
        // The field list is kept so it can be compared with the field after the next stage and
        // after the restart. Assert.Equal compares lists element by element, so the units must
        // come back in the same order, positions and hp.
        var 单位集 = 场上(胜利);
        Assert.Equal(6, 单位集.Count);
        // Sun is read from the live UI manager instead of being fixed, because the amount at
        // victory depends on play. The same number is then expected in the save and on both later
        // screens.
        int 阳光 = Mannger_UI管理器.GetMannger.资源_阳光;
        Assert.Equal((1, 阳光, 2, 2, 2, 6), (PlayerPrefs.GetInt("无尽存档"), PlayerPrefs.GetInt("无尽存档_阳光"), PlayerPrefs.GetInt("无尽_当前波数"),
            PlayerPrefs.GetInt("无尽_存档波数"), PlayerPrefs.GetInt("无尽_最大波数"), PlayerPrefs.GetInt("无尽存档_单位数")));

        // 下一波 must load stage 无尽_二阶段1 with the saved sun and show wave 2.
        var 下一波 = Play.Type("click 下一波", "wait 0.02", "show");
        Assert.Equal("无尽_二阶段1", PlayerPrefs.GetString("关卡"));
        Assert.Contains($"sun {阳光}  level 无尽模式  wave 0/2", 下一波);
        Assert.Contains("text 无尽波数: 第 2 波", 下一波);
        Assert.Equal(单位集, 场上(下一波));

        // After the restart the best must read 2 waves. 继续游戏 must restore the same stage, sun and
        // units, still offer 开始战斗, and log no errors.
        Play.Start(存档);
        Assert.Contains("历史最高： 2 波", Play.Type("wait 0.02", "show"));
        var 继续 = Play.Type("click 无尽_UI_继续游戏", "wait 0.02", "show");
        Assert.Equal("无尽_二阶段1", PlayerPrefs.GetString("关卡"));
        Assert.Contains($"sun {阳光}  level 无尽模式  wave 0/2", 继续);
        Assert.Equal(单位集, 场上(继续));
        Assert.Contains(" 开始战斗 ", 继续);
        Assert.Empty(UnityHost.Errors);

        // losing: a zombie past the used-up mowers reaches the fail line; the save is cleared and the waves held shown
        Play.Type("click 开始战斗", "wait 2", "click 加速", "wait 8");
        // Every mower is destroyed so none can stop the zombie. Object.Destroy takes effect at the
        // end of the frame, which is why a short wait comes before the zombie is looked up.
        foreach (var m in Object.FindObjectsOfType<Wj_割草机>()) Object.Destroy(m.gameObject);
        Play.Type("wait 0.02");
        var 僵尸 = Object.FindObjectsOfType<Data_单位主属性>().First(d => d.标签 == "普通僵尸");
        // Only x changes; y is kept, so the zombie stays in its row.
        僵尸.transform.position = new Vector3(-17.3f, 僵尸.transform.position.y, 0);
        var 失败 = Play.Type("wait 0.1", "show");
        // The fail panel must report 1 wave held, the 无尽存档 flag must drop to 0, and the continue
        // button must be off again.
        Assert.Contains("panels 无尽失败 进度条", 失败);
        Assert.Contains("text 无尽失败文字: 你坚持了 1 波", 失败);
        Assert.Equal(0, PlayerPrefs.GetInt("无尽存档"));
        Assert.Contains("无尽_UI_继续游戏(off)", 失败);
    }

    /// <summary>
    /// Two PVP rounds. The first checks readying, keyed planting, flag scoring and a plant win. The
    /// second checks incomes, placements, the back-line card and a zombie win. Each round starts
    /// with its own Play.Start.
    /// </summary>
    [Fact]
    public void PVP_双方选卡准备_键盘种植_收入_旗帜计分三分植物胜_僵尸到底线僵尸胜_被动卡结算()
    {
        // plants destroy the three Z-tech flags; the zombie side's insurance pays 300 brains for each
        Play.Start();
        // Play.Type returns the reply to a refused click as text, so the refusal can be checked
        // here.
        Assert.Contains("准备1 is not interactable", Play.Type("click PVP", "click 选卡_豌豆射手", "click 准备1"));   // a slot is empty
        Play.Type("click 选卡_向日葵", "click 选卡_急救萝卜", "click 选卡_美须藤", "click 选卡_西瓜投手",
            "click 选卡_撑杆僵尸", "click 选卡_救生圈塑料盆僵尸", "click 选卡_准备充分", "click 选卡_Z科技保险公司", "click 选卡_大锅",
            "click 准备1", "click 准备2", "click 加速", "key E", "key W", "key Space", "wait 10", "key S", "key S", "key Space", "wait 10", "key W", "key Space");
        // OrderDescending sorts the y values from top to bottom. The three keyed plantings must
        // therefore land at 2.5, -0.5 and -3.5 whatever order they were made in.
        Assert.Equal(new[] { 2.5f, -0.5f, -3.5f }, 单位("豌豆射手").Select(d => d.transform.position.y).OrderDescending());
        var um = Mannger_UI管理器.GetMannger;
        Play.Type("mouse 0 -20", "wait 5");
        // Brains are checked against the plant side's sun at the same moment. With score 1 they
        // must equal sun plus 300 plus 300. With score 3 they must equal sun plus 300 plus 900,
        // which is 300 for each of three flags on top of the same extra 300.
        Assert.Equal((1, um.资源_阳光 + 300 + 300), (um.分数, um.资源_阳光2));
        var 胜 = Play.Type("wait 20", "show");
        Assert.Equal((3, um.资源_阳光 + 300 + 900), (um.分数, um.资源_阳光2));
        Assert.Contains("panels 分数框 植物胜利", 胜);
        // The check runs on every Data_PVP卡槽选择框, so both sides' cursors must read 位置 5 after six
        // presses each.
        Play.Type(Enumerable.Repeat("key E", 6).Concat(Enumerable.Repeat("key I", 6)).ToArray());   // the cursors stop at the last card
        Assert.All(Object.FindObjectsOfType<Data_PVP卡槽选择框>(), c => Assert.Equal(5, c.位置));
        Assert.Empty(UnityHost.Errors);

        // incomes tick; a zombie at the fail line wins; 准备充分 arms a zombie on the back line; 大锅 pays for a lost plant
        Play.Start();
        // This round's keys plant for both sides within five seconds. The screen must then show
        // the starting incomes and score 0, the pole-vaulter's 初始位置 of 3, -0.8, and a sunflower in
        // row 1.
        var 开局 = Play.Type("click PVP", "click 选卡_向日葵", "click 选卡_豌豆射手", "click 选卡_急救萝卜", "click 选卡_美须藤", "click 选卡_西瓜投手",
            "click 选卡_撑杆僵尸", "click 选卡_救生圈塑料盆僵尸", "click 选卡_准备充分", "click 选卡_Z科技保险公司", "click 选卡_大锅",
            "click 准备1", "click 准备2", "key I", "key I", "key Y", "key H", "key H", "key H", "key J", "key U", "key Return",
            "key Q", "key E", "key D", "key A", "key W", "key W", "key Space", "wait 5", "show");
        Assert.Contains("speed 1  sun 75  brains 50  score 0", 开局);
        Assert.Equal(new Vector2(3, -0.8f), 单位("撑杆僵尸").Single().初始位置);
        Assert.Contains("unit 向日葵 side 1 row 1 at -12,5.5", 开局);
        // The newline right after 分数框 means no result panel is open yet.
        Assert.Contains("panels 分数框\n", 开局);
        Play.Type("key Q", "wait 0.1", "key Space", "key I", "key U", "key K", "key K", "key K", "wait 5", "key Return", "wait 0.1");
        var 救生圈 = 单位("救生圈塑料盆僵尸").Single();
        // After 准备充分 is used, the lifebuoy zombie must sit at y 2.2 with exactly 462.5 armour, and
        // no sunflower may remain.
        Assert.Equal((2.2f, 462.5f), (救生圈.transform.position.y, 救生圈.防具_当前值));
        Assert.Empty(单位("向日葵"));
        var 僵尸胜 = Play.Type("click 加速", "wait 8", "show");
        // After the zombie win, speed must be 0 and sun 150 and brains 70 must be exact, so any
        // change to incomes or payouts shows up here.
        Assert.Contains("speed 0  sun 150  brains 70  score 0", 僵尸胜);
        Assert.Contains("panels 分数框 僵尸胜利", 僵尸胜);
        Assert.Empty(UnityHost.Errors);
    }

    /// <summary>
    /// Panel settings apply to the next unit planted. Side 1 gives 判断_阵营 2, direction 1 gives 前进方向
    /// -1, and health 500 sets both the cap and the current value. The second click on 格子_3_5 adds
    /// nothing while 植物叠加 is off. Turning it on allows a second peashooter on the same cell.
    /// </summary>
    [Fact]
    public void 沙盒_面板阵营方向数值开关作用于种下单位_植物叠加跳过规则_暂停_初始化_白天()
    {
        Play.Start();
        Play.Type("click 沙盒", "click 卡_豌豆射手", "set 阵营 1", "set 方向 1", "set 生命值 500", "set 生命值 -", "set 无敌 1", "set 无法攻击 1",
            "click 格子_3_5", "click 格子_3_5");
        var d = 单位("豌豆射手").Single();
        Assert.Equal((2, -1f, 500f, 500f, true, true), (d.判断_阵营, d.判断_前进方向, d.生命值_上限值, d.生命值_当前值, d.特征_无敌, d.状态_无法攻击));
        Assert.DoesNotContain(UnityHost.Errors, e => e.Contains("Exception"));     // half-typed text keeps the last number
        Play.Type("set 植物叠加 1", "click 格子_3_5", "set 白天 0");
        Assert.Equal(2, 单位("豌豆射手").Length);
        Assert.False(Mannger_游戏管理器.GetMannger.游戏属性_白天);
        // 沙盒暂停 toggles: the first click gives speed 0, the second speed 1.
        Assert.Contains("speed 0", Play.Type("click 沙盒暂停", "show"));
        Assert.Contains("speed 1", Play.Type("click 沙盒暂停", "show"));
        // 沙盒初始化 must remove the planted units and set 白天 back to true.
        Play.Type("click 沙盒初始化", "wait 0.02");
        Assert.Empty(单位("豌豆射手"));
        Assert.True(Mannger_游戏管理器.GetMannger.游戏属性_白天);
    }

    /// <summary>
    /// Three challenge levels in turn. In 黄金时间, sunflowers produce until the big-wave subtitle
    /// appears. 游戏规则_植物不生产阳光 then turns on, and the sunflower's 攻击_间隔 must stay the same over one
    /// more second.
    /// </summary>
    [Fact]
    public void 挑战_黄金时间大波警告后停产阳光_病毒性扩散僵尸临死分裂为两个_蘑菇派对死去植物换成小喷菇()
    {
        Play.Start();
        Play.Type("click 黄金时间", "click 选卡_向日葵", "click 选卡_豌豆射手", "click 选卡_阳光菇", "click 选卡_宅宅萝卜", "click 选卡_美人樱",
            "click 开始战斗", "wait 2", "click 加速", "click 卡槽(Clone)#2", "click 格子_3_1", "mouse 0 -20", "wait 20");
        var 向日葵 = 单位("向日葵").Single();
        Assert.Contains("sun 50 ", Play.Type("show"));
        Assert.False(Mannger_游戏管理器.GetMannger.游戏规则_植物不生产阳光);
        var 警告 = Play.Type("wait 1.5", "show");
        Assert.Contains("subtitle 一大波僵尸正在接近", 警告);
        Assert.True(Mannger_游戏管理器.GetMannger.游戏规则_植物不生产阳光);
        float 间隔 = 向日葵.攻击_间隔;
        Play.Type("wait 1");
        Assert.Equal(间隔, 向日葵.攻击_间隔);

        Play.Start();
        Play.Type("click 病毒性扩散", "click 选卡_急救萝卜", "click 选卡_豌豆射手", "click 选卡_向日葵", "click 选卡_宅宅萝卜", "click 选卡_美人樱",
            "click 开始战斗", "wait 2", "click 加速", "wait 10.5");
        // Single requires exactly one 普通僵尸 after 10.5 seconds. Its 判断_行 then picks the row for the
        // planting.
        var 僵尸 = 单位("普通僵尸").Single();
        // The second slot's card goes at column 9 of that zombie's row. Six seconds later the
        // zombie must be gone and exactly two 普通小鬼 present.
        Play.Type("wait 0.02", "click 卡槽(Clone)#2", $"click 格子_{僵尸.判断_行}_9", "wait 6");
        Assert.Empty(单位("普通僵尸"));
        Assert.Equal(2, 单位("普通小鬼").Length);

        Play.Start();
        Play.Type("click 蘑菇派对", "click 选卡_向日葵", "click 选卡_豌豆射手", "click 选卡_急救萝卜", "click 选卡_宅宅萝卜", "click 选卡_美人樱",
            "click 开始战斗", "wait 2", "click 卡槽(Clone)#2", "click 格子_3_1", "click 卡槽(Clone)#1", "click 格子_3_1", "wait 0.1");
        Assert.Empty(单位("向日葵"));
        var 小喷菇 = 单位("小喷菇").Single();
        Assert.Equal((1, new Vector3(-12, -0.5f, 0)), (小喷菇.判断_阵营, 小喷菇.transform.position));
        Assert.Empty(UnityHost.Errors);
    }

    /// <summary>
    /// Clicking an entry must make it 当前选择图鉴 and show its sprite, intro and stats. Clicking a
    /// second entry switches the image and both texts.
    /// </summary>
    [Fact]
    public void 图鉴_按下条目选中它并显示其图片与文字()
    {
        Play.Start();
        var 屏幕 = Play.Type("click 图鉴", "click 图鉴_普通僵尸", "show");
        var m = Mannger_图鉴管理器.GetMannger;
        Assert.Equal("图鉴_普通僵尸", m.当前选择图鉴.name);
        Assert.Equal("普通僵尸", m.显示图片.sprite.name);
        Assert.Contains("text 简介: 普通僵尸", 屏幕);
        Assert.Contains("text 属性: 生命 270  防具 0  攻击 100", 屏幕);
        Play.Type("click 图鉴_豌豆射手");
        Assert.Equal("豌豆射手", m.显示图片.sprite.name);
        Assert.Equal("豌豆射手", m.显示文字简介.text);
        Assert.Equal("植物 豌豆", m.显示文字描述.text);
    }
}
