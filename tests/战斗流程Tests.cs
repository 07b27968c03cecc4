// The battle jobs (flow.md J3-J15, J21-J25), each played from the main menu as a person plays: a level button, five
// picker cards (the shovel is fixed), 开始战斗, then deck cards and tiles; what `show` prints and the scene holds.
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

public class 战斗流程Tests
{
    /// <summary>
    /// This is a property, so the singleton is read afresh on every use, including after a test
    /// calls Play.Start again partway through.
    /// </summary>
    static Mannger_UI管理器 UM => Mannger_UI管理器.GetMannger;

    /// <summary>
    /// Returns every unit with the label, on any side or row; tests call Single on the result to
    /// prove there is exactly one.
    /// </summary>
    static List<Data_单位主属性> 单位(string 标签) =>
        Object.FindObjectsOfType<Data_单位主属性>().Where(d => d.标签 == 标签).ToList();

    // from the main menu: the level, its cards, the start, and the 1.75 s until the deck becomes the battle bar (the
    // sounds so far shown)
    static void 开局(string 关卡, params string[] 卡)
    {
        Play.Start();
        // The 0.1 s wait lets the picker appear before its cards are clicked; the text from the
        // final show is discarded.
        Play.Type("click " + 关卡, "wait 0.1");
        Play.Type(卡.Select(k => "click 选卡_" + k).Append("click 开始战斗").Append("wait 2").Append("show").ToArray());
    }

    [Fact]
    public void 战斗准备_建六个卡槽显示关卡名与僵尸预览并复制波次配置()
    {
        Play.Start();
        var s = Play.Type("click 前院白天1", "wait 0.1", "show");
        // Before the battle starts, speed is 0 and sun is 50, and 前院白天1 has three waves.
        Assert.Contains("speed 0  sun 50  level 前院白天1  wave 0/3", s);
        Assert.Contains("card 卡槽(Clone)#1 [deck] Bt_铲子", s);
        Assert.Contains("card 卡槽(Clone)#6 [deck] -", s);
        Assert.Contains("text 关卡名称: 前院白天1", s);
        Assert.Equal(6, UM.UI_卡牌框集.Count);
        var 预览 = UM.UI_僵尸预览.GetChild(0);
        Assert.Equal(new[] { "普通僵尸", "普通小鬼" },
            Enumerable.Range(0, 预览.childCount).Select(i => 预览.GetChild(i).GetComponent<UnityArmatureComponent>().armature.name));
        var sp = UM.UI_刷怪器;
        Assert.Equal(3, sp.最大波数);
        // The spawner should hold the level's wave table: per wave 1, 2 and 4 of the first enemy
        // and 0, 1 and 2 of 普通小鬼, with only the third wave a big attack.
        Assert.Equal(new[] { 1, 2, 4 }, sp.数量1);
        Assert.Equal(new[] { 0, 1, 2 }, sp.数量2);
        Assert.Equal("Obj_普通小鬼", sp.敌人2.name);
        Assert.Equal(new[] { false, false, true }, sp.一大波攻势);
        Assert.Equal(20, sp.初始出兵时间);
    }

    [Fact]
    public void 选卡_选卡进第一个空槽再点收回开始按钮仅在满槽时可按铲子固定()
    {
        Play.Start();
        Play.Type("click 前院白天1", "wait 0.1", "click 选卡_豌豆射手", "click 选卡_向日葵");
        var s = Play.Type("show");
        Assert.Contains("card 卡槽(Clone)#2 [deck] 豌豆射手 price 100", s);
        Assert.Contains("card 卡槽(Clone)#3 [deck] 向日葵 price 50", s);
        Assert.Contains("card 选卡_豌豆射手 [picker] 豌豆射手 price 100 cooldown 7.5/7.5 selected", s);
        // A picked card goes back when its picker entry or its deck slot is clicked; clicking slot
        // #1 or 选卡_铲子 leaves the shovel where it is.
        s = Play.Type("click 选卡_豌豆射手", "click 卡槽(Clone)#3", "click 卡槽(Clone)#1", "click 选卡_铲子", "show");
        Assert.Contains("card 卡槽(Clone)#1 [deck] Bt_铲子", s);
        Assert.Contains("card 卡槽(Clone)#2 [deck] -", s);
        Assert.Contains("card 卡槽(Clone)#3 [deck] -", s);
        Assert.DoesNotContain("向日葵 price 50 cooldown 7.5/7.5 selected", s);
        Assert.Contains("开始战斗(off)", s);
        Assert.Equal("开始战斗 is not interactable", Play.Type("click 开始战斗"));
        // The five picks fill slots #2 to #6 in order, so 豌豆射手 lands in #6; with the deck full the
        // start button turns on and a sixth card is refused.
        s = Play.Type("click 选卡_大喷菇", "click 选卡_蛇草", "click 选卡_急救萝卜", "click 选卡_阳光菇", "click 选卡_豌豆射手", "show");
        Assert.Contains("card 卡槽(Clone)#6 [deck] 豌豆射手", s);
        Assert.Matches("(?m)^buttons .*开始战斗$", s);
        s = Play.Type("click 选卡_向日葵", "show");
        Assert.DoesNotContain("[deck] 向日葵", s);
    }

    [Fact]
    public void 开始战斗_字幕依次出现延时后速度为一卡槽变为战斗栏()
    {
        Play.Start();
        Play.Type("click 前院白天1", "wait 0.1", "click 选卡_豌豆射手", "click 选卡_向日葵", "click 选卡_大喷菇",
            "click 选卡_蛇草", "click 选卡_急救萝卜", "show");
        // The picker closes at once but speed stays 0; the subtitles 准备, 安放 and 植物 follow at 0.5 s
        // steps, and by 1.8 s speed is 1 and the slots have become the bar.
        var s = Play.Type("click 开始战斗", "show");
        Assert.Contains("subtitle 准备", s);
        Assert.Contains("speed 0 ", s);
        Assert.Contains("sounds 音效_准备放置植物", s);
        Assert.Matches("(?m)^panels $", s);   // the picker is gone
        Assert.Contains("[deck] 豌豆射手", s);
        Assert.Contains("subtitle 安放", Play.Type("wait 0.5", "show"));
        s = Play.Type("wait 0.5", "show");
        Assert.Contains("subtitle 植物", s);
        Assert.Contains("speed 0 ", s);
        s = Play.Type("wait 0.8", "show");
        Assert.Contains("speed 1 ", s);
        Assert.Contains("card 卡槽(Clone)#2 [bar] 豌豆射手 price 100 cooldown 7.5/7.5", s);
        Assert.True(UM.开始战斗);
    }

    [Fact]
    public void 选战斗卡_冷却中或阳光不足时报错立即触发卡当场作用于己方_九个贡品召唤贪食茄巨兽()
    {
        // Slots #2 to #6 hold the picks in order, and sun is 50, so 豌豆射手 at 100 is refused with an
        // error sound and nothing is selected.
        开局("前院白天1", "豌豆射手", "向日葵", "阳光菇", "贪食茄贡品", "急救萝卜");
        var s = Play.Type("click 卡槽(Clone)#2", "show");
        Assert.Contains("sounds 音效_错误", s);
        Assert.Null(UM.全局_当前选择卡槽);
        // 阳光菇 at 25 leaves 25 sun, and clicking it again while it cools is an error; 贪食茄贡品 at 25
        // is still affordable and gets selected.
        s = Play.Type("click 卡槽(Clone)#4", "click 格子_3_2", "click 卡槽(Clone)#4", "show");
        Assert.Contains("sun 25 ", s);
        Assert.Contains("sounds 音效_种植植物 音效_错误", s);
        Assert.Null(UM.全局_当前选择卡槽);
        s = Play.Type("click 卡槽(Clone)#5", "show");
        Assert.Contains("[bar] 贪食茄贡品 price 25 cooldown 5/5 selected", s);
        Assert.Equal("贪食茄贡品", UM.全局_当前选择卡槽.资源_单位.GetComponent<Data_单位主属性>().标签);

        // nine tributes in a 3x3 block, the middle one last, summon the 贪食茄巨兽 in their place (sun and cooldown given)
        var 贡品卡 = UM.UI_卡牌框集[4];
        // The block is rows 2 to 4 by columns 4 to 6 around 3_5. Before each reselect the test
        // restores 25 sun and sets the cooldown to its limit, which the bar shows as ready.
        foreach (var 格 in new[] { "2_4", "2_5", "2_6", "3_4", "3_6", "4_4", "4_5", "4_6", "3_5" })
        {
            Play.Type("click 格子_" + 格, "wait 0.1");
            UM.资源_阳光 = 25;
            贡品卡.冷却_当前值 = 贡品卡.冷却_上限值;
            Play.Type("click 卡槽(Clone)#5");
        }
        Assert.Empty(单位("贪食茄贡品"));
        Assert.Equal(new Vector3(0, -0.5f, 0), 单位("贪食茄巨兽").Single().transform.position);

        // PVP: the zombie side's instant card acts on its own units at once, paid in brains
        Play.Start();
        // Both sides pick their cards and ready up; slot #2 plants a 豌豆射手 and slot #8 places a
        // 普通僵尸, both in row 3.
        Play.Type("click PVP", "wait 0.1", "click 选卡_豌豆射手", "click 选卡_向日葵", "click 选卡_阳光菇", "click 选卡_贪食茄贡品",
            "click 选卡_急救萝卜", "click 选卡_普通僵尸", "click 选卡_Z科技兴奋剂", "click 选卡_热狗小鬼", "click 选卡_撑杆僵尸",
            "click 选卡_忍者僵尸", "click 选卡_气球僵尸", "click 准备1", "click 准备2", "wait 0.1",
            "click 卡槽(Clone)#2", "click 格子_3_2", "click 卡槽(Clone)#8", "click 格子_3_8");
        // Slot #9, Z科技兴奋剂, takes no tile: one click pays 50 brains and leaves 0, restarts the
        // cooldown, and clears the zombie side's selection. It gives about 8 s of the status to
        // the zombie only.
        s = Play.Type("click 卡槽(Clone)#9", "show");
        Assert.Contains("brains 0 ", s);
        Assert.Contains("[bar] Z科技兴奋剂 price 50 cooldown 0.02/20", s);
        Assert.Null(UM.全局_当前选择卡槽2);
        Assert.InRange(单位("普通僵尸").Single().状态_Z科技兴奋剂, 7.9f, 8);
        Assert.Equal(0, 单位("豌豆射手").Single().状态_Z科技兴奋剂);
    }

    [Fact]
    public void 种植_付阳光重置冷却落在格子上放置规则拒绝与允许()
    {
        // The slots hold 睡莲, 大喷菇, 南瓜罩, 忧郁菇 and 咖啡豆 from #2 to #6, and sun is set to 1000 so price
        // never blocks a placement.
        开局("后院白天1", "睡莲", "大喷菇", "南瓜罩", "忧郁菇", "咖啡豆");
        UM.资源_阳光 = 1000;
        // refused: a land plant on water without a lily pad, an upgrade without its base, a coffee bean on nothing
        Play.Type("click 卡槽(Clone)#3", "click 格子_3_2", "click 卡槽(Clone)#5", "click 格子_1_2", "click 卡槽(Clone)#6", "click 格子_1_2");
        // A refused placement puts down nothing, takes no sun and plays no error sound.
        Assert.Empty(Object.FindObjectsOfType<Data_单位主属性>());
        Assert.Equal(1000, UM.资源_阳光);
        Assert.DoesNotContain("音效_错误", Play.Type("show"));
        // allowed: lily pad on water, a mushroom on it, a pumpkin shell over it, a coffee bean on the sleeping mushroom
        var s = Play.Type("click 卡槽(Clone)#2", "click 格子_3_2", "click 卡槽(Clone)#3", "click 格子_3_2", "click 卡槽(Clone)#4",
            "click 格子_3_2", "click 卡槽(Clone)#6", "click 格子_3_2", "show");
        // The four placements cost 300 of the 1000 sun, 25 of it for the 睡莲 and 125 for the 南瓜罩,
        // as the bar's prices show.
        Assert.Contains("sun 700 ", s);
        // Each placement restarts its card's cooldown near 0; the 睡莲 was placed first, so it has
        // cooled a little longer than the 南瓜罩.
        Assert.Matches(@"\[bar\] 睡莲 price 25 cooldown 0\.1\d/7\.5", s);
        Assert.Matches(@"\[bar\] 南瓜罩 price 125 cooldown 0\.0\d/30", s);
        foreach (var 标签 in new[] { "睡莲", "大喷菇", "南瓜罩", "咖啡豆" })
            Assert.Contains($"unit {标签} side 1 row 3 at -9,-0.5 ", s);
        Assert.Contains("sounds 音效_种植植物_水中 音效_种植植物_水中 音效_种植植物_水中 音效_种植植物", s);
        Assert.True(单位("大喷菇").Single().特性_可下水);
        // once the cards have cooled: an occupied tile and a coffee bean on the awake mushroom are refused,
        // the upgrade goes over its base (keeping its coffee)
        Play.Type("click 加速", "wait 3.8", "show", "click 卡槽(Clone)#3", "click 格子_3_2");
        Assert.Equal("Obj_大喷菇", UM.全局_当前选择卡槽.资源_单位.name);
        Assert.Single(单位("大喷菇"));
        Play.Type("click 卡槽(Clone)#6", "click 格子_3_2");
        Assert.Equal("Obj_咖啡豆", UM.全局_当前选择卡槽.资源_单位.name);
        Assert.Empty(单位("咖啡豆"));
        Assert.DoesNotContain("音效_", Play.Type("show"));
        // After the 忧郁菇 upgrade, sun reads 550 against 700 before, the 大喷菇 base is gone and its
        // coffee flag carries over; lily pad, pumpkin and 忧郁菇 remain.
        s = Play.Type("click 卡槽(Clone)#5", "click 格子_3_2", "wait 0.1", "show");
        Assert.Contains("sun 550 ", s);
        Assert.Empty(单位("大喷菇"));
        Assert.True(单位("忧郁菇").Single().特性_使用咖啡豆);
        Assert.Equal(3, 单位("南瓜罩").Concat(单位("睡莲")).Concat(单位("忧郁菇")).Count());
    }

    /// <summary>
    /// Selects the shovel in slot #1 and presses at x -9, the column of tile 3_2. InvariantCulture
    /// keeps a point as the decimal mark in any locale.
    /// </summary>
    static string[] 铲(float y) => new[] { "click 卡槽(Clone)#1", "mouse -9 " + y.ToString(System.Globalization.CultureInfo.InvariantCulture), "press", "wait 0.1" };

    /// <summary>
    /// Lists the sorted labels of every unit in the scene; it stands for tile 3_2 because this test
    /// places units only there.
    /// </summary>
    static string 格子3_2() => string.Join(" ", Object.FindObjectsOfType<Data_单位主属性>().Select(d => d.标签).OrderBy(t => t));

    [Fact]
    public void 铲子_上半格先铲普通植物下半格先铲外壳每次只铲一株()
    {
        // Lily pad, pea and pumpkin all go onto tile 3_2 from slots #2, #3 and #4.
        开局("后院白天1", "睡莲", "豌豆射手", "南瓜罩", "大喷菇", "咖啡豆");
        UM.资源_阳光 = 1000;
        Play.Type("click 卡槽(Clone)#2", "click 格子_3_2", "click 卡槽(Clone)#3", "click 格子_3_2", "click 卡槽(Clone)#4", "click 格子_3_2");
        Assert.Equal("南瓜罩 睡莲 豌豆射手", 格子3_2());
        // The upper press takes the ordinary plant before the shell, and using the shovel ends the
        // selection.
        Play.Type(铲(0.5f));
        Assert.Equal("南瓜罩 睡莲", 格子3_2());
        Assert.Null(UM.全局_当前选择卡槽);
        Play.Type("click 卡槽(Clone)#5", "click 格子_3_2");
        // Lower presses take the 南瓜罩 shell first and then the 大喷菇; the last upper press takes the
        // 睡莲, one unit per press.
        Play.Type(铲(-0.5f));
        Assert.Equal("大喷菇 睡莲", 格子3_2());
        Play.Type(铲(-0.5f));
        Assert.Equal("睡莲", 格子3_2());
        var s = Play.Type(铲(0.5f).Append("wait 1").Append("show").ToArray());
        Assert.Equal("", 格子3_2());
        Assert.Contains("card 卡槽(Clone)#1 [bar] Bt_铲子", s);
        Assert.Contains("音效_种植植物_水中 音效_铲子 音效_种植植物_水中 音效_铲子 音效_铲子 音效_铲子", s);
        Assert.DoesNotContain(UnityHost.SceneObjects(), g => g.name.StartsWith("Bt_铲子"));
    }

    [Fact]
    public void 阳光_天降每十五秒向日葵阳光落地自动拾取天降阳光鼠标经过拾取上限9975()
    {
        开局("前院白天1", "向日葵", "豌豆射手", "大喷菇", "蛇草", "急救萝卜");
        // 50 sun, less 50 for the 向日葵, plus one 25 it makes gives 25; the mouse sits at (0, -20),
        // so the cursor picks up nothing.
        var s = Play.Type("click 卡槽(Clone)#2", "click 格子_3_2", "mouse 0 -20", "click 加速", "wait 5", "show");
        Assert.Contains("sun 25 ", s);
        Assert.Contains("text 阳光: 25", s);
        Assert.Contains("Obj_向日葵.音效_攻击 Obj_阳光.音效_拾取", s);
        // No sun is on the field yet; 0.6 s later one sun falls from the sky, starting between y
        // 13 and 14.
        Assert.DoesNotContain("sun on field", Play.Type("wait 2", "show"));
        Play.Type("wait 0.6");
        var 天降 = Object.FindObjectsOfType<Data_阳光>().Single();
        Assert.True(天降.从天而降);
        float y = 天降.transform.position.y;
        Assert.InRange(y, 13, 14);
        Play.Type("wait 0.5");
        Assert.True(天降.transform.position.y < y);
        // Hovering picks up the 25; 9960 plus 25 would be 9985, so the total is capped at 9975.
        UM.资源_阳光 = 9960;
        var p = 天降.transform.position;
        s = Play.Type(System.FormattableString.Invariant($"mouse {p.x} {p.y}"), "wait 0.1", "show");
        Assert.Contains("sun 9975 ", s);
        Assert.Contains("text 阳光: 9975", s);
        Assert.Contains("Obj_阳光.音效_拾取", s);
        Play.Type("wait 1");
        // Unity's overloaded == treats a destroyed object as null, so this checks that the
        // picked-up sun was removed.
        Assert.True(天降 == null);
    }

    // the mouse onto the unit's clickable collider, then the left button
    static string 点(Data_单位主属性 d)
    {
        var p = d.transform.position;
        return Play.Type(System.FormattableString.Invariant($"mouse {p.x} {p.y + 0.75f}"), "press");
    }

    [Fact]
    public void 点击特殊植物_角龙防御霸王蕉停走美须藤施法榛子炮开火再点切回()
    {
        Play.Start();
        // In the sandbox each card is clicked, then its tile, then the card again; the 宇宙豆 goes
        // onto the 宇宙榛子炮's tile.
        Play.Type("click 沙盒", "wait 0.1");
        foreach (var (卡, 格) in new[] { ("胡萝卜角龙", "1_2"), ("霸王蕉", "2_2"), ("美须藤", "3_2"), ("宇宙榛子炮", "4_2"), ("宇宙豆", "4_2") })
            Play.Type("click 卡_" + 卡, "click 格子_" + 格, "click 卡_" + 卡);
        Play.Type("wait 1", "show");
        Data_单位主属性 角龙 = 单位("胡萝卜角龙").Single(), 霸王蕉 = 单位("霸王蕉").Single(), 美须藤 = 单位("美须藤").Single(),
            榛子炮 = 单位("宇宙榛子炮").Single();
        Assert.Equal("walk", 霸王蕉.状态机_状态);
        Assert.Equal(3, 榛子炮.宇宙能量_当前值);
        // A first click switches each plant: 角龙 to defence with crush immunity, 霸王蕉 stops, 美须藤
        // casts, and the 榛子炮 fires away its energy of 3.
        foreach (var d in new[] { 角龙, 霸王蕉, 美须藤, 榛子炮 }) 点(d);
        var s = Play.Type("show");
        Assert.Equal("df", 角龙.状态机_状态);
        Assert.True(角龙.特性_免疫碾压秒杀);
        Assert.Contains("Obj_胡萝卜角龙.音效_状态切换", s);
        Assert.True(霸王蕉.状态_无法移动);
        Assert.Equal("spell", 美须藤.状态机_状态);
        Assert.Equal("attack", 榛子炮.状态机_状态);
        float x = 霸王蕉.transform.position.x;
        Play.Type("wait 2");
        Assert.Equal(x, 霸王蕉.transform.position.x);
        Assert.Equal(0, 榛子炮.宇宙能量_当前值);
        foreach (var d in new[] { 角龙, 霸王蕉, 美须藤 }) 点(d);
        Play.Type("wait 0.5");
        Assert.Equal("stand", 角龙.状态机_状态);
        Assert.False(角龙.特性_免疫碾压秒杀);
        Assert.Equal("stand", 美须藤.状态机_状态);
        Assert.True(霸王蕉.transform.position.x > x);
        Assert.Empty(UnityHost.Errors);
    }

    // runs frames until the condition holds (at most the given seconds), keeping what was shown meanwhile
    static string 等(System.Func<bool> 条件, float 最多)
    {
        // Runs 0.1 s frames for at most about 最多 seconds and fails the test if the condition still
        // does not hold; the output it collects lets callers find subtitles and sounds that were
        // only briefly shown.
        var o = new System.Text.StringBuilder();
        for (float t = 0; !条件() && t < 最多; t += 0.1f) o.AppendLine(Play.Type("wait 0.1", "show"));
        Assert.True(条件());
        return o.ToString();
    }

    /// <summary>
    /// Side 2 is the zombie side, and units in every row count.
    /// </summary>
    static List<Data_单位主属性> 僵尸() => Object.FindObjectsOfType<Data_单位主属性>().Where(d => d.判断_阵营 == 2).ToList();

    // the wave's zombies are finished off (as the plants would), once all of it has come
    static void 消灭(Data_刷怪器 sp)
    {
        // Waits until the spawner stops sending, so that no zombie from the wave arrives after the
        // health reset.
        等(() => !sp.出兵状态, 3);
        foreach (var z in 僵尸()) z.生命值_当前值 = 0;
    }

    [Fact]
    public void 波次_出怪点逐波出僵尸一大波与最后一波字幕进度条前进消灭最后一波后胜利()
    {
        开局("后院白天1", "睡莲", "豌豆射手", "南瓜罩", "大喷菇", "咖啡豆");
        var sp = UM.UI_刷怪器;
        Assert.Single(Enumerable.Range(0, sp.UI_进度条框.childCount), i => sp.UI_进度条框.GetChild(i).name.StartsWith("Ui_旗帜"));
        // At 2x speed, wave 1 must start within 3.5 s, showing the progress bar panel and the
        // attack sound.
        var s = Play.Type("click 加速") + 等(() => sp.波数 == 1, 3.5f);
        Assert.Contains("panels 进度条", s);
        Assert.Contains("音效_开始进攻", s);
        等(() => !sp.出兵状态, 3);
        var 第一波 = 僵尸();
        Assert.Equal(6, 第一波.Count);   // six 普通僵尸, one a spawn point of the land rows (the pool rows are the swimmers' lane group)
        Assert.All(第一波, z => Assert.InRange(z.transform.position.x, 14, 17));
        Assert.All(第一波, z => Assert.Equal(-1, z.判断_前进方向));
        Assert.Equal(new[] { 1, 2, 5, 6 }, 第一波.Select(z => z.判断_行).Distinct().OrderBy(r => r));
        // Each y is 6 - 3 × (row - 1) - 0.8, to three places: row 1 at 5.2, row 2 at 2.2, row 5 at
        // -6.8 and row 6 at -9.8.
        Assert.All(第一波, z => Assert.Equal(z.transform.position.y, 6 - 3 * (z.判断_行 - 1) - 0.8f, 3));
        float 进度 = sp.进度条_进度.fillAmount;
        Assert.True(进度 > 0);
        消灭(sp);
        等(() => sp.波数 == 2, 2);
        消灭(sp);
        等(() => sp.波数 == 3, 2);
        Play.Type("click 加速");
        消灭(sp);
        // Clearing wave 3 brings wave 4, with the big-wave subtitle, the warning sound and a
        // fuller progress bar.
        s = 等(() => sp.波数 == 4, 3);
        Assert.Contains("subtitle 一大波僵尸正在接近", s);
        Assert.Contains("Ui_字幕.音效_警告音", s);
        Assert.Contains("音效_一大波", s);
        Assert.True(sp.进度条_进度.fillAmount > 进度);
        消灭(sp);
        // Finishing the last wave ends the game with the victory panel and sound, and sets game
        // speed to 0.
        s = 等(() => UM.游戏结束, 3);
        Assert.Contains("panels 进度条 胜利", s + Play.Type("show"));
        Assert.Contains("音效_游戏胜利", s);
        Assert.Equal(0, Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
        Assert.Contains("subtitle 最后一波", 等(() => Object.FindObjectsOfType<Data_字幕>().Any(z => z.图像.name == "最后一波"), 3) + Play.Type("show"));
    }

    [Fact]
    public void 割草机与底线_割草机碾过僵尸出界消失僵尸到底线失败不会游泳的落水淹死掉落物落地淡出()
    {
        // sandbox: a fast zombie sets off row 3's mower, which finishes a second zombie on its way and leaves the map
        Play.Start();
        // The speed-3 zombie from 3_1 is expected to set off row 3's mower, and the speed-0.5
        // zombie at 3_6 lies in its path.
        Play.Type("click 沙盒", "wait 0.1", "set 阵营 1", "set 方向 1", "click 卡_普通僵尸", "set 移动速度 3", "click 格子_3_1",
            "set 移动速度 0.5", "click 格子_3_6", "click 卡_普通僵尸", "click 加速");
        var 割草机 = Program.Find("割草机3").GetComponent<Wj_割草机>();
        等(() => 割草机.启动, 2);
        var 掉落物 = Object.FindObjectsOfType<Data_掉落物主属性>();
        Assert.NotEmpty(掉落物);
        var 图像 = 掉落物[0].图像;
        float y = 图像.position.y;
        Play.Type("wait 0.1");
        // Drops rise during the first 0.1 s, then fade and are removed within a second.
        Assert.True(图像.position.y > y);   // thrown up, then falls and fades
        等(() => 图像.GetComponent<SpriteRenderer>().color.a < 1, 2);
        等(() => 掉落物.All(d => d == null), 1);
        等(() => 割草机 == null, 5);
        Assert.DoesNotContain(僵尸(), z => z.生命值_当前值 > 0);
        Assert.NotNull(Program.Find("割草机2"));
        // the row has no mower now: the next zombie walks through to the fail line
        var s = Play.Type("show", "click 卡_普通僵尸", "set 移动速度 3", "click 格子_3_1", "click 卡_普通僵尸") + 等(() => UM.游戏结束, 3);
        Assert.Contains("panels 游戏失败", s);
        Assert.Contains("音效_游戏失败", s);
        Assert.Equal(0, Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);

        // the pool level: of the first wave's six 普通僵尸 (land rows), one pushed into a water row drowns
        开局("后院白天1", "睡莲", "豌豆射手", "南瓜罩", "大喷菇", "咖啡豆");
        var sp = UM.UI_刷怪器;
        Play.Type("click 加速");
        等(() => sp.波数 == 1 && !sp.出兵状态, 5);
        // Rows lie 3 apart in y, so moving a row-2 zombie down by 3 puts it in row 3, a pool row
        // here. It drowns with one splash, leaving 5.
        var 落水 = 僵尸().First(z => z.判断_行 == 2);
        落水.transform.position += new Vector3(0, -3, 0);
        s = Play.Type("wait 0.5", "show");
        Assert.Single(s.Split("音效_水花").Skip(1));
        Assert.True(落水 == null);
        Assert.Equal(5, 僵尸().Count);
    }

    [Fact]
    public void 暂停与音量与加速_Esc空格暂停按钮停走恢复音量滑条定下一声音量加速按钮切换一二倍()
    {
        开局("前院白天1", "向日葵", "豌豆射手", "大喷菇", "蛇草", "急救萝卜");
        Play.Type("click 卡槽(Clone)#2", "click 格子_3_2");
        // Escape pauses the game: speed drops to 0, and the 向日葵 cooldown, restarted at planting,
        // stays near 0 through the whole second.
        var s = Play.Type("key Escape", "wait 1", "show");
        Assert.Contains("speed 0 ", s);
        Assert.Contains("panels 暂停菜单", s);
        Assert.Matches(@"\[bar\] 向日葵 price 50 cooldown 0\.0\d/7\.5", s);   // nothing runs while paused
        s = Play.Type("key Escape", "show");
        Assert.Contains("speed 1 ", s);
        Assert.DoesNotContain("暂停菜单", s);
        // Space also opens the pause menu; 继续 resumes, and the 暂停 button pauses while the 音效
        // slider is set to 0.3.
        Assert.Contains("panels 暂停菜单", Play.Type("key Space", "show"));
        Assert.Contains("speed 1 ", Play.Type("click 继续", "show"));
        Assert.Contains("speed 0 ", Play.Type("click 暂停", "set 音效 0.3", "show"));
        // With the sun spent on the 向日葵, the 豌豆射手 in slot #3 is refused, and its error sound plays
        // at the new volume of 0.3.
        s = Play.Type("click 暂停", "click 卡槽(Clone)#3", "show");
        Assert.Contains("speed 1 ", s);
        Assert.Contains("sounds 音效_错误@0.3", s);
        // 加速 switches to 2x and dims the button's red channel to 0.4; a second click restores 1x
        // and full red.
        s = Play.Type("click 加速", "show");
        Assert.Contains("speed 2 ", s);
        Assert.Equal(0.4f, UM.UI_加速按钮图像.color.r, 3);
        Assert.Contains("speed 1 ", Play.Type("click 加速", "show"));
        Assert.Equal(1, UM.UI_加速按钮图像.color.r);
        Assert.Contains("speed 1 ", Play.Type("click 加速", "key Escape", "key Escape", "show"));   // a pause ends a 2x
        // The 0.3 sound volume is still set after going to the main menu and entering the level
        // again.
        Play.Type("key Escape", "click 主菜单", "wait 0.1", "click 前院白天1", "wait 0.1");
        Assert.Equal(0.3f, UM.暂停菜单_音效.value);
    }

    [Fact]
    public void 字幕预览提示框与解锁_字幕缩小抖动消失僵尸预览站立提示框可关霸王蕉在二十次啃食击杀后解锁()
    {
        // the level select's tip box closes
        Play.Start();
        Assert.Contains("panels 提示框", Play.Type("click 选关", "wait 0.1", "show"));
        Assert.DoesNotContain("提示框", Play.Type("click 关闭提示", "show"));
        // the zombie preview stands; a subtitle shrinks to 1.5, shakes where it was put, and is gone when its life ends
        Play.Type("click 前院白天1", "wait 0.1");
        var 预览 = UM.UI_僵尸预览.GetChild(0);
        Assert.All(Enumerable.Range(0, 预览.childCount), i =>
            Assert.Equal("stand0", 预览.GetChild(i).GetComponent<UnityArmatureComponent>().animation.lastAnimationName));
        Play.Type("click 选卡_豌豆射手", "click 选卡_向日葵", "click 选卡_大喷菇", "click 选卡_蛇草", "click 选卡_急救萝卜", "click 开始战斗", "wait 0.02");
        var 字幕 = Object.FindObjectsOfType<Data_字幕>().Single();
        Assert.Equal("准备", 字幕.字幕.sprite.name);
        // At 0.3 s the subtitle has shrunk to scale 1.5, with x within 0.05 of -2; it starts
        // fading 0.1 s later and is destroyed by 0.52 s.
        Play.Type("wait 0.28");
        Assert.Equal(1.5f, 字幕.transform.localScale.x);
        Assert.InRange(字幕.transform.position.x, -2.05f, -1.95f);
        Play.Type("wait 0.1");
        Assert.True(字幕.字幕.color.a < 1);
        Play.Type("wait 0.12");
        Assert.True(字幕 == null);

        // PVP: the 霸王蕉 card counts the zombies its side finishes off by a bite, and at twenty it unlocks at 300
        Play.Start();
        Play.Type("click PVP", "wait 0.1", "click 选卡_霸王蕉", "click 选卡_迅猛萝幼苗", "click 选卡_蛇草", "click 选卡_玉米狗",
            "click 选卡_向日葵", "click 选卡_普通僵尸", "click 选卡_热狗小鬼", "click 选卡_撑杆僵尸", "click 选卡_忍者僵尸",
            "click 选卡_气球僵尸", "click 选卡_火龙小鬼", "click 准备1", "click 准备2", "wait 0.1");
        var 卡 = UM.UI_卡牌框集[1];
        // The locked 霸王蕉 card shows price 0, and its 资源_初始价格 serves as the kill counter.
        Assert.Contains("card 卡槽(Clone)#2 [bar] 霸王蕉 price 0 cooldown 30/30 locked", Play.Type("show"));
        卡.资源_初始价格 = 18;   // as after eighteen such zombies
        UM.资源_阳光 = 1000;
        // The 玉米狗 from slot #5 and the 普通僵尸 from slot #8 meet in row 3, and the kill raises the
        // count to 19 while the card stays locked.
        Play.Type("click 卡槽(Clone)#5", "click 格子_3_5", "click 卡槽(Clone)#8", "click 格子_3_6", "click 加速");
        等(() => 卡.资源_初始价格 == 19, 5);
        Assert.True(卡.无法使用);
        // A second pair in row 2 takes the count to 20, which unlocks the card at price 300; the
        // 1000 sun covers that when 霸王蕉 is planted at 1_2.
        Play.Type("click 卡槽(Clone)#5", "click 格子_2_5", "click 卡槽(Clone)#8", "click 格子_2_6");
        等(() => !卡.无法使用, 6);
        var s = Play.Type("show");
        Assert.Matches(@"(?m)^card 卡槽\(Clone\)#2 \[bar\] 霸王蕉 price 300 cooldown 30/30$", s);
        Play.Type("click 卡槽(Clone)#2", "click 格子_1_2");
        Assert.Single(单位("霸王蕉"));
    }
}
