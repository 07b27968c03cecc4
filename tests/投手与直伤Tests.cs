// 投手 and 直伤: planted from their sandbox cards, lobbers land on the zombie they aimed at (not on a zombie
// further back), and every direct-damage plant hurts the zombie it reaches; a fume mushroom hurts every zombie in its
// reach at night and sleeps by day. Upgrades go over their base plant. Clicked plants toggle their state.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class 投手与直伤Tests
{
    static List<Data_单位主属性> 僵尸(int 行) => Object.FindObjectsOfType<Data_单位主属性>()
        .Where(d => d.判断_阵营 == 2 && d.判断_行 == 行).OrderBy(d => d.transform.position.x).ToList();

    static Data_单位主属性 植物(string 标签) => Object.FindObjectsOfType<Data_单位主属性>().FirstOrDefault(d => d.标签 == 标签);

    static bool 受伤(Data_单位主属性 d) => d.生命值_当前值 < d.生命值_上限值;

    // plants the cards in order (an upgrade after its base), then a zombie on each tile given
    static void 布阵(bool 白天, (string 卡, int 行, int 列)[] 植物, params (int 行, int 列)[] 僵尸)
    {
        Play.Type("scene 场景_沙盒", "set 白天 " + (白天 ? 1 : 0));
        foreach (var (卡, 行, 列) in 植物) Play.Type("click 卡_" + 卡, $"click 格子_{行}_{列}", "click 卡_" + 卡);
        if (僵尸.Length > 0)
            Play.Type(new[] { "set 阵营 1", "set 方向 1", "click 卡_普通僵尸" }.Concat(僵尸.Select(z => $"click 格子_{z.行}_{z.列}"))
                .Append("click 卡_普通僵尸").ToArray());
    }

    // the last card planted on each row stands there, and an upgraded base plant is gone
    static IEnumerable<(string 卡, int 行)> 各行(IEnumerable<(string 卡, int 行, int 列)> 植物) =>
        植物.GroupBy(t => t.行).Select(g =>
        {
            Assert.Contains(Object.FindObjectsOfType<Data_单位主属性>(), d => d.标签 == g.Last().卡 && d.判断_行 == g.Key);
            foreach (var 底 in g.SkipLast(1))
                Assert.DoesNotContain(Object.FindObjectsOfType<Data_单位主属性>(), d => d.标签 == 底.卡 && d.判断_行 == g.Key);
            return (g.Last().卡, g.Key);
        }).ToList();

    [Fact]
    public void 投手_投掷的子弹落在瞄准的僵尸上而不伤其后的僵尸()
    {
        Play.Start();
        var 轮次 = new[]
        {
            new[] { ("西瓜投手", 1, 1), ("榴莲投手", 3, 1), ("宇宙西瓜", 5, 1) },
            new[] { ("西瓜投手", 1, 1), ("冰西瓜投手", 1, 1), ("西瓜投手", 3, 1), ("恶魔西瓜投手", 3, 1) },
        };
        foreach (var 投手 in 轮次)
        {
            布阵(true, 投手, 投手.SelectMany(t => new[] { (t.Item2, 6), (t.Item2, 9) }).Distinct().ToArray());
            Play.Type("wait 5.5");
            foreach (var (卡, 行) in 各行(投手))
            {
                var z = 僵尸(行);
                Assert.True(受伤(z[0]), 卡 + " 未击中瞄准的僵尸");
                Assert.False(受伤(z[1]), 卡 + " 击中了后面的僵尸");
            }
        }
    }

    [Fact]
    public void 直伤_每种植物伤害够得着的僵尸_大喷菇夜里伤害射程内每只僵尸白天睡觉()
    {
        Play.Start();
        布阵(false, new[] { ("大喷菇", 1, 2), ("黏液菇", 2, 2), ("雷蘑菇", 3, 2), ("大锤菇", 4, 2) },
            (1, 3), (1, 5), (1, 8), (2, 3), (3, 3), (4, 3), (5, 3));
        Play.Type("wait 6");
        var 喷 = 僵尸(1);
        Assert.True(受伤(喷[0]) && 受伤(喷[1]), "大喷菇 未伤害射程内的僵尸");
        Assert.False(受伤(喷[2]), "大喷菇 伤害了射程外的僵尸");
        foreach (var 行 in new[] { 2, 3, 4 }) Assert.True(受伤(僵尸(行)[0]), "第" + 行 + "行未受伤");
        Assert.False(受伤(僵尸(5)[0]), "无植物的行受伤");

        var 轮次 = new[]
        {
            new[] { ("大嘴花", 1, 2), ("山竹花", 2, 2), ("无赖花", 3, 2), ("蛇草", 4, 2), ("急救萝卜", 5, 2) },
            new[] { ("骑士向日葵", 1, 2), ("胡萝卜角龙", 2, 2), ("美须藤", 3, 2), ("鼓风草", 4, 2), ("迅猛萝幼苗", 5, 2) },
            new[] { ("迅猛萝猎手", 1, 2), ("玉米狗", 2, 2), ("荆棘地刺", 3, 2), ("荆棘地刺", 4, 2), ("荆棘钢地刺", 4, 2), ("荆棘地刺", 5, 2), ("荆棘魔地刺", 5, 2) },
            new[] { ("大喷菇", 2, 2), ("忧郁菇", 2, 2), ("野虎草", 5, 2) },
        };
        foreach (var 植 in 轮次)
        {
            var 行列 = 植.Select(p => p.Item2).Distinct().ToList();
            var 目标 = 植.Any(p => p.Item1 == "忧郁菇") ? new[] { (1, 3), (2, 3), (3, 3), (5, 3) }
                : 行列.Select(r => (r, 植.Any(p => p.Item2 == r && p.Item1.StartsWith("荆棘")) ? 2 : 3)).ToArray();
            布阵(false, 植, 目标);
            Play.Type("wait 6");
            foreach (var (卡, 行) in 各行(植)) Assert.True(僵尸(行).All(受伤), 卡 + " 未伤害僵尸");
            if (植.Any(p => p.Item1 == "忧郁菇")) Assert.True(僵尸(1).All(受伤) && 僵尸(3).All(受伤), "忧郁菇 未伤害相邻行");
        }

        // by day the fume mushroom sleeps; the sniper (over a pea) shoots a zombie in another row
        布阵(true, new[] { ("大喷菇", 1, 2), ("豌豆射手", 4, 4), ("狙击豌豆", 4, 4) }, (1, 3), (5, 8));
        Play.Type("wait 6");
        Assert.Equal("sj", 植物("大喷菇").状态机_状态);
        Assert.False(受伤(僵尸(1)[0]), "白天的大喷菇开火了");
        Assert.True(受伤(僵尸(5)[0]), "狙击豌豆 未击中别行的僵尸");

        // a 野虎草 poisoned by a 毒樟木 bites with three quarters of its 20 damage, the modifier taken once
        布阵(true, new[] { ("毒樟木", 3, 2) });
        Play.Type("set 阵营 1", "set 方向 1", "click 卡_野虎草", "click 格子_3_3", "click 卡_野虎草", "wait 4.5");
        var 毒樟木 = 植物("毒樟木");
        var 前 = 毒樟木.生命值_当前值;
        Play.Type("wait 2");
        Assert.True(毒樟木.生命值_当前值 < 前 && (前 - 毒樟木.生命值_当前值) % 15 == 0, "中毒的野虎草一口伤害 " + (前 - 毒樟木.生命值_当前值));
    }

    [Fact]
    public void 直伤_点击胡萝卜角龙切换防御_点击美须藤切换护盾()
    {
        Play.Start();
        布阵(true, new[] { ("胡萝卜角龙", 3, 2), ("美须藤", 2, 2), ("豌豆射手", 2, 3) });
        var 角龙 = 植物("胡萝卜角龙");
        var 美须藤 = 植物("美须藤");
        Play.Type("mouse -9 0", "press");
        Assert.Equal("df", 角龙.状态机_状态);
        Assert.True(角龙.特性_免疫碾压秒杀);
        Play.Type("mouse -9 3", "press", "wait 0.3");
        Assert.Equal("spell", 美须藤.状态机_状态);
        Assert.Equal(美须藤, 植物("豌豆射手").替受伤害);
        Play.Type("mouse -9 0", "press", "mouse -9 3", "press");
        Assert.Equal("stand", 角龙.状态机_状态);
        Assert.False(角龙.特性_免疫碾压秒杀);
        Assert.Equal("stand", 美须藤.状态机_状态);
        Assert.Null(植物("豌豆射手").替受伤害);
    }
}
