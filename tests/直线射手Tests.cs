// 直线射手: each shooter, planted from its sandbox card at night, shoots the zombie in its row; the zombie in a row
// with no shooter is untouched. Purple upgrades go over their base plant. Ice peas slow through 冰冻; mushrooms sleep by day.
using System.Linq;
using UnityEngine;
using Xunit;

public class 直线射手Tests
{
    /// <summary>
    /// First zombie in the row, or null once it has been destroyed.
    /// </summary>
    static Data_单位主属性 僵尸(int 行) =>
        Object.FindObjectsOfType<Data_单位主属性>().FirstOrDefault(d => d.判断_阵营 == 2 && d.判断_行 == 行);

    static bool 有(string 标签, int 行) =>
        Object.FindObjectsOfType<Data_单位主属性>().Any(d => d.标签 == 标签 && d.判断_行 == 行);

    // plants the cards (卡, 行, 列) in order, then a zombie at column 4 of each row named and of row 5
    static void 布阵(bool 白天, params (string 卡, int 行, int 列)[] 射手)
    {
        Play.Type("scene 场景_沙盒", "set 白天 " + (白天 ? 1 : 0));
        foreach (var (卡, 行, 列) in 射手)
        {
            bool 叠加 = 卡 == "侍卫菇" || 卡 == "魔法闪耀根";   // 侍卫菇 needs a 国王菇, 闪耀根 five magic plants
            Play.Type("set 植物叠加 " + (叠加 ? 1 : 0), "click 卡_" + 卡, $"click 格子_{行}_{列}", "click 卡_" + 卡);
        }
        // Row 5 always gets a zombie as an untouched control. Distinct keeps one zombie per row
        // when several plants share it.
        var 僵尸行 = 射手.Select(s => s.行).Append(5).Distinct();
        // Stacking is turned off before zombies are placed, and side and facing are set back to 0
        // so the next round plants for the player again.
        Play.Type(new[] { "set 植物叠加 0", "set 阵营 1", "set 方向 1", "click 卡_普通僵尸" }
            .Concat(僵尸行.Select(r => $"click 格子_{r}_4")).Concat(new[] { "click 卡_普通僵尸", "set 阵营 0", "set 方向 0" }).ToArray());
    }

    [Fact]
    public void 直线射手_每种射手击中同行僵尸而无射手的行不受伤()
    {
        Play.Start();
        var 轮次 = new[]
        {
            new[] { ("豌豆射手", 1, 2), ("寒冰豌豆", 2, 2), ("双重豌豆", 3, 2), ("裂荚豌豆", 4, 2) },
            new[] { ("豌豆教父", 1, 2), ("燃爆豌豆", 2, 2), ("荆棘射手", 3, 2), ("小蛙", 4, 2) },
            new[] { ("双重豌豆", 1, 2), ("机枪豌豆", 1, 2), ("燃爆豌豆", 2, 2), ("燃爆机关豌豆", 2, 2), ("荆棘射手", 3, 2), ("荆棘刺王蓟", 3, 2), ("竹笋炮", 4, 2) },
            new[] { ("火龙果炮", 1, 2), ("魔法柠檬", 2, 2), ("魔法玫瑰", 3, 2), ("魔法莲蓬", 4, 2) },
            new[] { ("复制松果", 1, 1), ("毒蝎草", 2, 3), ("荆棘剑龙", 3, 2), ("嘈杂石榴", 4, 2) },
            new[] { ("小喷菇", 1, 2), ("胆小菇", 2, 2), ("复仇菇", 3, 1), ("复仇菇", 3, 2), ("侍卫菇", 4, 2) },
            new[] { ("魔法闪耀根", 1, 2), ("宇宙苹果", 2, 2), ("宇宙榛子炮", 3, 2) },
        };
        foreach (var 射手 in 轮次)
        {
            // 布阵 reloads the sandbox scene, so each round starts from an empty board.
            布阵(false, 射手);
            if (射手.Any(s => s.Item1 == "复仇菇")) Play.Type("click 卡_铲子", "click 格子_3_2");      // a mushroom dies: revenge
            if (射手.Any(s => s.Item1 == "宇宙榛子炮"))
            {
                // An energy of 1 lets it fire on the click that follows.
                Object.FindObjectsOfType<Data_单位主属性>().First(d => d.标签 == "宇宙榛子炮").宇宙能量_当前值 = 1;
                Play.Type("mouse -9 0", "press");                                                  // it fires on a click
            }
            Play.Type("wait 4.5");
            foreach (var 行 in 射手.Select(s => s.Item2).Distinct())
                Assert.True(僵尸(行) == null || 僵尸(行).生命值_当前值 < 270, $"{string.Join(",", 射手)}: row {行} untouched");
            // The control row has no shooter and must stay at full health.
            Assert.Equal(270, 僵尸(5).生命值_当前值);
            Assert.DoesNotContain(UnityHost.Errors, e => e.Contains("Exception"));
            if (射手.Any(s => s.Item1 == "机枪豌豆"))                                             // upgrades replaced their bases
                Assert.True(有("机枪豌豆", 1) && !有("双重豌豆", 1) && 有("燃爆机关豌豆", 2) && !有("燃爆豌豆", 2) && !有("荆棘射手", 3));
        }
    }

    [Fact]
    public void 直线射手_燃爆豌豆被啃时爆炸炸死僵尸而邻行的己方植物无伤()
    {
        Play.Start();
        Play.Type("scene 场景_沙盒", "click 卡_燃爆豌豆", "click 格子_3_3", "click 卡_豌豆射手", "click 格子_2_3", "click 卡_豌豆射手",
            "set 阵营 1", "set 方向 1", "click 卡_普通僵尸", "click 格子_3_4", "click 卡_普通僵尸", "wait 9");
        Assert.False(有("燃爆豌豆", 3));
        Assert.Null(僵尸(3));
        // The 豌豆射手 in the neighbouring row keeps its full 300.
        Assert.Equal(300, Object.FindObjectsOfType<Data_单位主属性>().Single(d => d.标签 == "豌豆射手").生命值_当前值);
    }

    [Fact]
    public void 直线射手_寒冰豌豆以冰冻减慢同行僵尸()
    {
        Play.Start();
        布阵(true, ("寒冰豌豆", 1, 2), ("豌豆射手", 2, 2));
        Play.Type("wait 6");
        Assert.True(僵尸(1).状态_冰冻 > 0);
        Assert.Equal(0, 僵尸(2).状态_冰冻);
        // Zombies walk left, so the slowed one stays behind by more than 0.3.
        Assert.True(僵尸(1).transform.position.x > 僵尸(2).transform.position.x + 0.3f);
    }

    [Fact]
    public void 直线射手_蘑菇白天睡觉不开火()
    {
        Play.Start();
        布阵(true, ("小喷菇", 1, 2), ("胆小菇", 2, 2), ("复仇菇", 3, 1), ("复仇菇", 3, 2));
        // Shovelling one 复仇菇 would trigger revenge, but by day it must stay asleep.
        Play.Type("click 卡_铲子", "click 格子_3_2", "wait 3");
        foreach (var 行 in new[] { 1, 2, 3 })
        {
            Assert.Equal(270, 僵尸(行).生命值_当前值);
            // Every own-side plant in rows 1 to 3 must be in the sleep state "sj".
            Assert.All(Object.FindObjectsOfType<Data_单位主属性>().Where(d => d.判断_阵营 == 1 && d.判断_行 == 行), d => Assert.Equal("sj", d.状态机_状态));
        }
    }
}
