/*
 * Plays from the main menu: clicking 前院白天1 must load its battle scene and show the level name and
 * a sixth deck slot.
 */
using Xunit;

public class BuildTests
{
    [Fact]
    public void 主界面的关卡按钮载入战斗场景并由界面管理器布置卡槽()
    {
        Play.Start();
        Assert.Contains("scene 场景_主界面", Play.Type("show"));
        var screen = Play.Type("click 前院白天1", "wait 0.1", "show");
        Assert.Contains("scene 场景_关卡_前院白天", screen);
        Assert.Contains("level 前院白天1", screen);
        Assert.Contains("card 卡槽(Clone)#6 [deck]", screen);
    }
}
