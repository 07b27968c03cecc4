/*
 * Checks sun production and two buffs. A sunflower in 前院白天1 must raise sun from 0 to 25. 美人樱 must
 * mark nearby peashooters, with one TX_美人樱Buff following each. An 油糊地衣 effect must follow its
 * zombie and go away when the status ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class 生产与增益Tests
{
    /// <summary>
    /// Sorted by y ascending, so index 0 is the lowest unit.
    /// </summary>
    static Data_单位主属性[] 单位(string 标签) =>
        Object.FindObjectsOfType<Data_单位主属性>().Where(d => d.标签 == 标签).OrderBy(d => d.transform.position.y).ToArray();

    [Fact]
    public void 生产者_关卡中向日葵产出阳光落地自动拾取增加阳光数()
    {
        Play.Start();
        Play.Type("click 前院白天1", "click 选卡_向日葵", "click 选卡_豌豆射手", "click 选卡_双子向日葵", "click 选卡_阳光菇",
            "click 选卡_宅宅萝卜", "click 开始战斗", "wait 4", "click 卡槽(Clone)#2", "click 格子_3_2", "mouse 0 -20");
        Assert.Contains("sun 0 ", Play.Type("show"));
        var screen = Play.Type("wait 8.5", "show");
        Assert.Contains("sun 25 ", screen);
        Assert.Contains("Obj_向日葵.音效_攻击 Obj_阳光.音效_拾取", screen);
    }

    [Fact]
    public void 增益植物_美人樱给两行内邻近植物加上美人樱状态()
    {
        Play.Start();
        Play.Type("click 沙盒", "click 卡_豌豆射手", "click 格子_3_5", "click 格子_2_3", "click 格子_1_3",
            "click 卡_美人樱", "click 格子_3_2", "wait 6");
        var 豌豆 = 单位("豌豆射手");
        // The lowest peashooter must get no buff, while the other two must each hold a value
        // between 0.1 and 6.
        Assert.Equal(0, 豌豆[0].状态_美人樱BUFF);
        Assert.All(豌豆.Skip(1), d => Assert.InRange(d.状态_美人樱BUFF, 0.1f, 6));
        var 跟随 = Object.FindObjectsOfType<TX_美人樱Buff>().Select(t => t.Data_主属性);
        // Both sequences are sorted by GetHashCode so they can be compared as sets. Each buffed
        // plant must have exactly one following effect, and no effect may follow anything else.
        Assert.Equal(豌豆.Skip(1).OrderBy(d => d.GetHashCode()), 跟随.OrderBy(d => d.GetHashCode()));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void 增益特效_油糊跟随僵尸并随状态结束消失()
    {
        Play.Start();
        Play.Type("click 沙盒", "click 卡_油糊地衣", "click 格子_3_5", "set 阵营 1", "set 方向 1", "click 卡_普通僵尸", "click 格子_3_6", "wait 5");
        var 僵尸 = 单位("普通僵尸").Single();
        var 油糊 = Object.FindObjectsOfType<TX_油糊地衣油糊Buff>().Single();
        Assert.True(僵尸.状态_油糊地衣油糊 > 0);
        // After the lichen is shoveled, the effect must still sit at the zombie's x, then vanish
        // once the status runs out while the zombie lives on.
        Play.Type("click 卡_铲子", "click 格子_3_5", "wait 2");
        Assert.Equal(僵尸.transform.position.x, 油糊.transform.position.x);
        Play.Type("wait 6.5");
        Assert.True(僵尸.状态_油糊地衣油糊 <= 0);
        Assert.Empty(Object.FindObjectsOfType<TX_油糊地衣油糊Buff>());
        Assert.True(僵尸 != null);
    }
}
