/*
 * Checks a cherry bomb, a wall-nut and a lily pad. Units are placed by commands, time passes, and
 * live units are found by label to check health, state, a sprite slot and carried units.
 */
using System.Linq;
using Xunit;

public class 瞬发与防御Tests
{
    static Data_单位主属性[] 单位(string 标签) =>
        UnityEngine.Object.FindObjectsOfType<Data_单位主属性>().Where(d => d.标签 == 标签).ToArray();

    [Fact]
    public void 瞬发_樱桃炸弹炸死周围的普通僵尸后自身消失()
    {
        Play.Start();
        // Two zombies stand next to the bomb cell, at 3_5 and 2_5, and one far off at 4_7. The
        // bomb must still exist at 0.5 seconds and be gone at 2. The near two must end at 0 health
        // or less, while the row-4 one keeps its full 270.
        Play.Type("scene 场景_沙盒", "set 阵营 1", "set 方向 1", "click 卡_普通僵尸", "click 格子_3_5", "click 格子_2_5", "click 格子_4_7",
            "set 阵营 0", "set 方向 0", "click 卡_樱桃炸弹", "click 格子_3_4", "wait 0.5");
        Assert.Single(单位("樱桃炸弹"));
        Play.Type("wait 1.5");
        Assert.Empty(单位("樱桃炸弹"));
        var 僵尸 = 单位("普通僵尸");
        Assert.Equal(2, 僵尸.Count(z => z.生命值_当前值 <= 0));
        var 远处 = Assert.Single(僵尸, z => z.生命值_当前值 > 0);
        Assert.Equal(4, 远处.判断_行);
        Assert.Equal(270, 远处.生命值_当前值);
    }

    [Fact]
    public void 坚果墙_挡住啃咬的僵尸并随生命值掉血换图()
    {
        Play.Start();
        Play.Type("scene 场景_沙盒", "set 阵营 0", "set 方向 0", "click 卡_坚果墙", "click 格子_3_3",
            "set 阵营 1", "set 方向 1", "click 卡_普通僵尸", "click 格子_3_4", "wait 22");
        var 墙 = Assert.Single(单位("坚果墙"));
        var 僵尸 = Assert.Single(单位("普通僵尸"));
        Assert.Equal("attack", 僵尸.状态机_状态);
        Assert.True(僵尸.transform.position.x > 墙.transform.position.x);
        Assert.InRange(墙.生命值_当前值, 1, 2640);
        // After 22 seconds of biting, the wall must be between 1 and 2640 health and its 身体1 slot
        // must show display index 1.
        Assert.Equal(1, 墙.Data_Arm.armature.GetSlot("身体1").displayIndex);
    }

    [Fact]
    public void 睡莲_泳池水路上的陆地植物要种在睡莲上()
    {
        Play.Start();
        Play.Type("scene 场景_关卡_后院白天", "wait 0.1", "click 选卡_睡莲", "click 选卡_土豆地雷", "click 选卡_樱桃炸弹", "click 选卡_坚果墙",
            "click 选卡_咖啡豆", "click 开始战斗", "wait 2", "click 卡槽(Clone)#3", "click 格子_3_2", "wait 0.1");
        // The third slot's card placed straight on 格子_3_2 must not appear. After the second slot's
        // card is placed on that cell first, the same card succeeds and must be listed in 睡莲.承载单位
        // and count as in water.
        Assert.Empty(单位("土豆地雷"));
        Play.Type("click 卡槽(Clone)#2", "click 格子_3_2", "click 卡槽(Clone)#3", "click 格子_3_2", "wait 1");
        var 睡莲 = Assert.Single(单位("睡莲"));
        var 地雷 = Assert.Single(单位("土豆地雷"));
        Assert.Contains(地雷, 睡莲.承载单位);
        Assert.True(地雷.特性_可下水);
        Assert.True(地雷.判断_在水中);
        Assert.Contains("sun 0", Play.Type("show"));
    }
}
