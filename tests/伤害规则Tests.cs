/*
 * Checks the damage and status rules held on a unit's Data_单位主属性 by calling 输出.输出_伤害 and 输出.输出_状态
 * directly. Each test restarts the host through 摆放. It places a 坚果墙 at tile 1_1, then sets 阵营 and
 * 方向 to 1 and places the named zombie at 3_9. It returns the 坚果墙 object as the damage source. 单位
 * finds a placed unit by its label and takes the first match.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules every family rests on, in Data_单位主属性: units placed through the sandbox, hit through 输出 as the
// game's attackers hit them.
public class 伤害规则Tests
{
    static Data_单位主属性 单位(string 标签) => Object.FindObjectsOfType<Data_单位主属性>().First(d => d.标签 == 标签);

    // a peashooter on the left (the attacker, in front of the zombies) and the given zombie in row 3
    static (GameObject 来源, Data_单位主属性 僵尸) 摆放(string 僵尸)
    {
        Play.Start();
        Play.Type("scene 场景_沙盒", "click 卡_坚果墙", "click 格子_1_1", "set 阵营 1", "set 方向 1",
            "click 卡_" + 僵尸, "click 格子_3_9");
        return (单位("坚果墙").gameObject, 单位(僵尸));
    }

    [Fact]
    public void 伤害按攻击类型属性类型弹药类型折算抗性_无敌不受伤()
    {
        var (来源, 僵尸) = 摆放("普通僵尸");
        僵尸.属性修正_爆炸抗性 = 0.5f;
        僵尸.属性修正_火焰抗性 = 2;
        僵尸.属性修正_近战抗性 = 0.25f;
        float hp = 僵尸.生命值_当前值;

        // Each hit of 40 is expected to be scaled by one matching resistance: 爆炸 at 0.5 gives 20,
        // 火焰 at 2 gives 80 (100 in all), and 啃食近战 at 0.25 gives 10 (110 in all).
        输出.输出_伤害(来源, 僵尸.gameObject, 40, 伤害_攻击类型.爆炸, 伤害_属性类型.能量, 伤害_弹药类型.范围伤害);
        Assert.Equal(hp - 20, 僵尸.生命值_当前值);
        输出.输出_伤害(来源, 僵尸.gameObject, 40, 伤害_攻击类型.元素, 伤害_属性类型.火焰, 伤害_弹药类型.特殊弹药);
        Assert.Equal(hp - 100, 僵尸.生命值_当前值);
        输出.输出_伤害(来源, 僵尸.gameObject, 40, 伤害_攻击类型.刺穿, 伤害_属性类型.能量, 伤害_弹药类型.啃食近战);
        Assert.Equal(hp - 110, 僵尸.生命值_当前值);

        僵尸.特征_无敌 = true;
        输出.输出_伤害(来源, 僵尸.gameObject, 40, 伤害_攻击类型.刺穿, 伤害_属性类型.能量, 伤害_弹药类型.直线弹药);
        Assert.Equal(hp - 110, 僵尸.生命值_当前值);
    }

    [Fact]
    public void 防具先受伤害_多余伤害落到本体_吸收多余伤害与强制伤害()
    {
        var (来源, 僵尸) = 摆放("路障僵尸");
        输出.输出_伤害(来源, 僵尸.gameObject, 400, 伤害_攻击类型.刺穿, 伤害_属性类型.能量, 伤害_弹药类型.直线弹药);
        Assert.Equal(0, 僵尸.防具_当前值);
        Assert.Equal(240, 僵尸.生命值_当前值);

        僵尸.防具_当前值 = 100;
        僵尸.防具_特性_吸收多余伤害 = true;
        // With 防具_特性_吸收多余伤害, the 50 left over once the armour's 100 is spent never reaches health,
        // which stays at 240.
        输出.输出_伤害(来源, 僵尸.gameObject, 150, 伤害_攻击类型.刺穿, 伤害_属性类型.能量, 伤害_弹药类型.直线弹药);
        Assert.Equal(0, 僵尸.防具_当前值);
        Assert.Equal(240, 僵尸.生命值_当前值);

        僵尸.防具_当前值 = 100;
        // The trailing true forces the 50 past the armour, so health goes from 240 to 190 and the
        // armour keeps its 100.
        输出.输出_伤害(来源, 僵尸.gameObject, 50, 伤害_攻击类型.刺穿, 伤害_属性类型.能量, 伤害_弹药类型.直线弹药, true);
        Assert.Equal(100, 僵尸.防具_当前值);
        Assert.Equal(190, 僵尸.生命值_当前值);
    }

    [Fact]
    public void 状态取较长时间_冰冻期间减速_到时恢复()
    {
        var (_, 僵尸) = 摆放("普通僵尸");
        // The shorter 0.5 freeze must not cut the 1 s already set; one 0.1 s frame later speed is
        // halved, and a second later both lift.
        输出.输出_状态(僵尸.gameObject, "冰冻", 1);
        输出.输出_状态(僵尸.gameObject, "冰冻", 0.5f);
        Assert.Equal(1, 僵尸.状态_冰冻);
        Play.Type("wait 0.1");
        Assert.Equal(0.5f, 僵尸.属性修正_全局速度);
        Play.Type("wait 1");
        Assert.True(僵尸.状态_冰冻 <= 0);
        Assert.Equal(1, 僵尸.属性修正_全局速度);
    }

    [Fact]
    public void 不受友方伤害的单位只受敌方伤害()
    {
        var (来源, 僵尸) = 摆放("普通僵尸");
        Play.Type("click 卡_普通小鬼", "click 格子_5_9");
        var 友方 = 单位("普通小鬼").gameObject;
        僵尸.特性_不受友方伤害 = true;
        float hp = 僵尸.生命值_当前值;
        输出.输出_伤害(友方, 僵尸.gameObject, 50, 伤害_攻击类型.刺穿, 伤害_属性类型.能量, 伤害_弹药类型.直线弹药);
        Assert.Equal(hp, 僵尸.生命值_当前值);
        输出.输出_伤害(来源, 僵尸.gameObject, 50, 伤害_攻击类型.刺穿, 伤害_属性类型.能量, 伤害_弹药类型.直线弹药);
        Assert.Equal(hp - 50, 僵尸.生命值_当前值);
    }
}
