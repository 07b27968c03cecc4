/*
 * Places units in the sandbox, using the side and direction switches for zombies, lets game time
 * pass, then checks health, state names and positions of special zombies. It covers the boxer and
 * suppressor hits, the fortress shield and the pole-vaulter, plus land and water spawns in a
 * backyard level. Units are looked up by label after each wait, so every assertion reads their
 * live values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class 特殊僵尸Tests
{
    static Data_单位主属性[] 单位(string 标签) => Object.FindObjectsOfType<Data_单位主属性>().Where(d => d.标签 == 标签).ToArray();

    [Fact]
    public void 打击与远程_搏击手每个ATTACK打一拳_压制者机器人的子弹击中植物_堡垒机器人的护盾在前挡子弹()
    {
        Play.Start();
        // Peashooters stand in rows 3 and 4 at column 2. The boxer is placed on the row-3 plant's
        // own cell, and the suppressor robot at column 4 of row 4.
        Play.Type("scene 场景_沙盒", "click 卡_豌豆射手", "click 格子_3_2", "click 格子_4_2", "set 阵营 1", "set 方向 1",
            "click 卡_搏击手僵尸", "click 格子_3_2", "click 卡_Z科技压制者机器人", "click 格子_4_4", "wait 3");
        var 植物 = 单位("豌豆射手").ToDictionary(d => d.判断_行);
        Assert.Equal("attack", 单位("搏击手僵尸").Single().状态机_状态);
        // Damage is 300 minus current health. The boxer's total must be a whole number of 50-point
        // punches and the robot's a whole number of 20-point bullets, at least one each. For
        // example, 260 health left gives 40, which is two bullets.
        float 拳 = 300 - 植物[3].生命值_当前值, 弹 = 300 - 植物[4].生命值_当前值;
        Assert.True(拳 >= 50 && 拳 % 50 == 0, "搏击手: " + 拳);
        Assert.True(弹 >= 20 && 弹 % 20 == 0, "压制者机器人: " + 弹);

        // the fortress robot's shield stands on the side it faces: peas hit it until it breaks, then the robot
        Play.Start();
        Play.Type("scene 场景_沙盒", "click 卡_豌豆射手", "click 格子_2_1", "set 阵营 1", "set 方向 1",
            "click 卡_Z科技堡垒机器人", "click 格子_2_4", "wait 3");
        var 堡垒 = 单位("Z科技堡垒机器人").Single();
        var 护盾 = 单位("Z科技堡垒机器人护盾").Single();
        // After three seconds the fortress must still have 2000 health while its shield is below
        // 1200, so the peas hit the shield first.
        Assert.Equal((2000f, true), (堡垒.生命值_当前值, 护盾.生命值_当前值 < 1200));
        // Lowering the shield to 20 makes it break soon. 护盾 == null then uses Unity's overloaded
        // comparison, which is true once the object is destroyed.
        护盾.生命值_当前值 = 20;
        Play.Type("wait 3");
        Assert.True(护盾 == null);
        Assert.True(堡垒.生命值_当前值 < 2000);
    }

    [Fact]
    public void 移动特殊_撑杆僵尸跳过第一株植物后继续走_高坚果挡住它()
    {
        Play.Start();
        Play.Type("scene 场景_沙盒", "click 卡_豌豆射手", "click 格子_3_4", "click 卡_高坚果", "click 格子_2_4", "set 阵营 1", "set 方向 1",
            "click 卡_撑杆僵尸", "click 格子_3_6", "click 格子_2_6");
        var 豌豆 = 单位("豌豆射手").Single();
        // The two pole-vaulters, both at column 6, are told apart by height: y below 1 is the one
        // facing the peashooter, y above 1 the one facing the tall-nut.
        var 撑杆 = 单位("撑杆僵尸").Single(d => d.transform.position.y < 1);
        var 高坚果 = 单位("高坚果").Single();
        var 被挡 = 单位("撑杆僵尸").Single(d => d.transform.position.y > 1);
        Play.Type("wait 10.5");
        // The jumper must end more than 1 unit left of the peashooter without hurting it. The
        // blocked one must stay right of the tall-nut and wear it below 8000.
        Assert.True(撑杆.transform.position.x < 豌豆.transform.position.x - 1, "撑杆僵尸在 " + 撑杆.transform.position.x);
        Assert.Equal(300, 豌豆.生命值_当前值);
        Assert.True(被挡.transform.position.x > 高坚果.transform.position.x);
        Assert.True(高坚果.生命值_当前值 < 8000);
        float x = 撑杆.transform.position.x;
        Play.Type("wait 2");
        Assert.Equal("walk_ty", 撑杆.状态机_状态);
        Assert.True(撑杆.transform.position.x < x);
    }

    [Fact]
    public void 水路_陆地僵尸从陆地行来_救生圈僵尸从水路行来在水中游()
    {
        Play.Start();
        Play.Type("click 后院白天1", "wait 0.1");
        // Takes the first five unfixed 选卡_ cards in FindObjectsOfType order. ToList fixes that set
        // before any click runs.
        foreach (var c in Object.FindObjectsOfType<Data_卡槽>().Where(c => c.name.StartsWith("选卡_") && !c.固定).Take(5).ToList())
            Play.Type("click " + c.name);
        Object.FindObjectsOfType<Data_刷怪器>().Single().开启刷怪器();   // what 开始战斗 does
        // wave 1: six 普通僵尸 at the land rows' spawn points; rows 3 and 4 are water, and none drowns
        var 第一波 = Play.Type("wait 9.5", "show");
        Assert.Contains("wave 1/4", 第一波);
        Assert.DoesNotContain("音效_水花", 第一波);
        Assert.Equal(6, 单位("普通僵尸").Count(d => d.判断_行 != 3 && d.判断_行 != 4));
        // wave 2: six 救生圈普通僵尸, all up the water rows, swimming
        Play.Type("wait 10.5");
        var 水中 = 单位("救生圈普通僵尸").Where(d => d.判断_行 == 3 || d.判断_行 == 4).ToList();
        Assert.Equal(6, 水中.Count);
        Assert.All(水中, d => Assert.Equal("walk_xs", d.状态机_状态));
        // Each swimmer must be left of its 初始位置, so it has moved since spawning.
        Assert.All(水中, d => Assert.True(d.transform.position.x < d.初始位置.x));
    }
}
