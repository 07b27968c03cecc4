// Z4 giants and bosses, Z5 zombie-side objects and summons: played in the sandbox and in PVP.
using System.Linq;
using UnityEngine;
using Xunit;

public class 巨人与物件Tests
{
    /// <summary>
    /// Matches on both label and row, so units of one kind in row 1 and row 3 can be counted apart.
    /// </summary>
    static Data_单位主属性[] 单位(string 标签, int 行) =>
        Object.FindObjectsOfType<Data_单位主属性>().Where(d => d.标签 == 标签 && d.判断_行 == 行).ToArray();

    [Fact]
    public void 巨人_普通巨尸砸扁挡路植物并震动镜头_失去头部后流血倒下()
    {
        Play.Start();
        // The giant at 3_3 has a 豌豆射手 in its row, and 生命值 620 is set before the second giant goes
        // to 1_9.
        Play.Type("scene 场景_沙盒", "click 卡_豌豆射手", "click 格子_3_2", "click 格子_1_1", "set 阵营 1", "set 方向 1",
            "click 卡_普通巨尸", "click 格子_3_3", "set 生命值 620", "click 格子_1_9");
        var 镜头 = Mannger_镜头管理器.GetMannger.transform;
        bool 震动 = false;
        // 250 frames of 0.02 s run five seconds, and the loop notes whether the camera ever leaves
        // local x 0.
        for (int i = 0; i < 250; i++)
        {
            UnityHost.Run(0.02f);
            震动 |= 镜头.localPosition.x != 0;
        }
        var 声音 = UnityHost.Sounds.Select(s => s.clip).ToList();
        Assert.True(震动);
        Assert.Empty(单位("豌豆射手", 3));
        Assert.Contains("Obj_普通巨尸.音效_碾碎", 声音);
        Assert.Contains("Obj_普通巨尸.音效_断肢", 声音);
        // The row-1 giant is expected to drop below 600 within those five seconds and to be gone
        // 12 s later, while the row-3 giant stays.
        Assert.True(单位("普通巨尸", 1).Single().生命值_当前值 < 600);
        Assert.NotEmpty(Object.FindObjectsOfType<Data_掉落物主属性>());
        Play.Type("wait 12");
        Assert.Empty(单位("普通巨尸", 1));
        Assert.Single(单位("普通巨尸", 3));
    }

    [Fact]
    public void 法老王僵尸_法老王BUFF让同行僵尸停在1点生命()
    {
        Play.Start();
        // The 普通僵尸 at 3_8 shares row 3 with the 法老王僵尸 and starts at 80 health; the one at 2_8 is
        // in another row.
        Play.Type("scene 场景_沙盒", "set 阵营 1", "set 方向 1", "click 卡_法老王僵尸", "click 格子_3_9",
            "click 卡_普通僵尸", "set 生命值 80", "click 格子_3_8", "click 格子_2_8", "wait 6");
        var 受佑 = 单位("普通僵尸", 3).Single();
        Assert.InRange(受佑.生命值_当前值, 0.1f, 1);
        Assert.NotEqual("death", 受佑.状态机_状态);
        Assert.Single(Object.FindObjectsOfType<TX_法老王Buff>());
        Assert.Empty(单位("普通僵尸", 2));
        Play.Type("wait 6");
        Assert.InRange(单位("普通僵尸", 3).Single().生命值_当前值, 0.1f, 1);
    }

    [Fact]
    public void Z科技旗帜_PVP中植物打倒旗帜得分()
    {
        Play.Start();
        Play.Type("click PVP", "wait 0.1", "click 选卡_豌豆射手", "click 选卡_向日葵", "click 选卡_急救萝卜", "click 选卡_美须藤",
            "click 选卡_西瓜投手", "click 选卡_普通僵尸", "click 选卡_撑杆僵尸", "click 选卡_热狗小鬼", "click 选卡_忍者僵尸", "click 选卡_墓碑",
            "click 准备1", "click 准备2");
        // Slot #2 holds the first plant card picked, 豌豆射手, which is planted at 3_5 in the same row
        // as the flag expected to fall.
        Assert.Contains("score 0", Play.Type("click 卡槽(Clone)#2", "click 格子_3_5", "show"));
        var screen = Play.Type("wait 40", "show");
        Assert.Contains("score 1", screen);
        Assert.Empty(单位("Z科技旗帜", 3));
        // After row 3's flag falls, two flag AIs are expected to remain.
        Assert.Equal(2, Object.FindObjectsOfType<AI_Z科技旗帜ai>().Length);
    }
}
