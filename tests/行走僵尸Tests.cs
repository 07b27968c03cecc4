/*
 * Follows walking zombies in the sandbox. A cone zombie with 40 armour must lose its cone to peas
 * before its body, then bite and eat a sunflower. A zombie set to 80 health must drop two items at
 * once and die on its own.
 */
using System.Linq;
using Xunit;

public class 行走僵尸Tests
{
    /// <summary>
    /// Returns the first unit with the label, or null when none remains; the final asserts rely on
    /// that null to check removal.
    /// </summary>
    static Data_单位主属性 单位(string 标签) =>
        UnityEngine.Object.FindObjectsOfType<Data_单位主属性>().FirstOrDefault(d => d.标签 == 标签);

    static int 掉落物数() => UnityEngine.Object.FindObjectsOfType<Data_掉落物主属性>().Length;

    [Fact]
    public void 行走僵尸_路障僵尸走向植物先掉路障再掉血然后吃掉植物()
    {
        Play.Start();
        Play.Type("scene 场景_沙盒", "click 卡_豌豆射手", "click 格子_3_1", "click 卡_向日葵", "click 格子_3_4",
            "set 阵营 1", "set 方向 1", "click 卡_路障僵尸", "set 防具值 40", "click 格子_3_5", "wait 0.1");
        var 路障僵尸 = 单位("路障僵尸");
        float x0 = 路障僵尸.transform.position.x;

        Play.Type("wait 3");
        Assert.True(路障僵尸.transform.position.x < x0 - 0.5f, "it walks left");
        Assert.True(路障僵尸.防具_当前值 < 40 && 路障僵尸.生命值_当前值 == 270, "the cone takes the peas first");

        Play.Type("wait 3");
        Assert.Equal(0, 路障僵尸.防具_当前值);
        Assert.True(路障僵尸.生命值_当前值 < 270, "then the body");
        // Once the armour reaches 0, 防具_临界状态 must read 3.
        Assert.Equal(3, 路障僵尸.防具_临界状态);

        var 向日葵 = 单位("向日葵");
        Play.Type("wait 3");
        Assert.Equal("attack", 路障僵尸.状态机_状态);
        Assert.True(向日葵.生命值_当前值 < 300, "it bites the sunflower");
        Assert.Contains("Obj_路障僵尸.音效_攻击", Play.Type("wait 3", "show"));
        Assert.Null(单位("向日葵"));
    }

    [Fact]
    public void 行走僵尸_低于临界值的僵尸掉手掉头后自行失血倒地消失()
    {
        Play.Start();
        Play.Type("scene 场景_沙盒", "set 阵营 1", "set 方向 1", "click 卡_普通僵尸", "set 生命值 80", "click 格子_3_9", "wait 0.1");
        var 普通僵尸 = 单位("普通僵尸");
        // With 80 health the zombie is already below its threshold when planted. So two drops must
        // exist within 0.1 seconds and 生命值_临界状态 must read 2, before it reaches death and is
        // removed.
        Assert.Equal(2, 掉落物数());
        Assert.Equal(2, 普通僵尸.生命值_临界状态);

        Play.Type("wait 2.7");
        Assert.Equal("death", 普通僵尸.状态机_状态);
        Play.Type("wait 2");
        Assert.Null(单位("普通僵尸"));
    }
}
