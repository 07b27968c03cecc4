// The host's scenes: what each Unity scene of the game holds, built in code. The art is left out: UI objects are
// plain game objects with the UI components the scripts read, placed where the scripts expect them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code. Each builder creates fresh game objects, wires button clicks by
/// method name through UnityHost.Wire, and reads unit and card data from Prefabs, so Prefabs.Load
/// has to run before any scene is built.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These names are the keys given to UnityHost.RegisterScene and the arguments that the menu
    /// buttons pass to 切换场景. Program's scene command accepts only names registered here.
    /// </summary>
    public const string 主界面 = "场景_主界面", 选关 = "场景_选关", PVP = "场景_PVP", 沙盒 = "场景_沙盒", 图鉴 = "场景_图鉴";

    // battle scenes: name, day, pool rows, challenge tag, endless
    static readonly (string 名称, bool 白天, bool 泳池, string 挑战, bool 无尽)[] 战斗 =
    {
        ("场景_关卡_前院白天", true, false, "", false),
        ("场景_关卡_前院黑夜", false, false, "", false),
        ("场景_关卡_后院白天", true, true, "", false),
        ("场景_关卡_郊外白天", true, false, "", false),
        ("场景_关卡_郊外黑夜", false, false, "", false),
        ("场景_关卡_郊外黑夜本末倒置", false, false, "", false),
        ("场景_挑战_黄金时间", true, false, "黄金时间", false),
        ("场景_挑战_病毒性扩散", true, false, "病毒性扩散", false),
        ("场景_挑战_蘑菇派对", false, false, "蘑菇派对", false),
        ("场景_无尽_前院白天", true, false, "", true),
    };

    /// <summary>
    /// Program.Start calls this before loading 主界面, so every scene has a builder by the time the
    /// first load happens.
    /// </summary>
    public static void Register()
    {
        UnityHost.RegisterScene(主界面, () => 菜单(true));
        UnityHost.RegisterScene(选关, () => 菜单(false));
        UnityHost.RegisterScene(图鉴, 图鉴界面);
        // Since C# 5 each foreach iteration has its own s, so every lambda keeps its own tuple
        // rather than the last one.
        foreach (var s in 战斗) UnityHost.RegisterScene(s.名称, () => 战场(s.白天, s.泳池, s.挑战, s.无尽, false, false));
        UnityHost.RegisterScene(PVP, () => 战场(true, false, "", false, true, false));
        UnityHost.RegisterScene(沙盒, () => 战场(true, false, "", false, false, true));
    }

    // ---- building blocks ----------------------------------------------------------------------------------------

    public static float 列X(int 列) => -12 + 3 * (列 - 1);
    /// <summary>
    /// Cells are 3 units apart. Rows run downward: 行Y(1)=6, 行Y(5)=-6 and 行Y(6)=-9. 列X puts column 1
    /// at x=-12 and column 9 at x=12, which matches the 3x3 tile colliders.
    /// </summary>
    public static float 行Y(int 行) => 6 - 3 * (行 - 1);

    /// <summary>
    /// The position is set after parenting and through transform.position, so x and y are world
    /// coordinates. With active false the object starts hidden.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent);
        g.transform.position = new Vector3(x, y, 0);
        g.SetActive(active);
        return g;
    }

    static Text 文字(string name, Transform parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image 图像(string name, Transform parent, float x = 0, float y = 0) => Obj(name, parent, x, y).AddComponent<Image>();

    static Button 按钮(string name, Transform parent, Object target, string method, object arg = null) =>
        按钮(Obj(name, parent), target, method, arg);

    /// <summary>
    /// An Image is added only if the object lacks one. The click calls method on target, with arg
    /// when one is given.
    /// </summary>
    static Button 按钮(GameObject g, Object target, string method, object arg = null)
    {
        if (g.GetComponent<Image>() == null) g.AddComponent<Image>();
        var b = g.AddComponent<Button>();
        UnityHost.Wire(b.onClick, target, method, arg);
        return b;
    }

    /// <summary>
    /// Prefabs.Box makes the collider a trigger centred on the object, placed on the given layer.
    /// </summary>
    static BoxCollider2D 触发器(GameObject g, float w, float h, int layer)
    {
        g.layer = layer;
        return Prefabs.Box(g, w, h, 0, 0);
    }

    // ---- main menu and level select -----------------------------------------------------------------------------

    static void 菜单(bool 主)
    {
        // The main menu and level select share Data_主界面UI as the target of their buttons. Each
        // levels.tsv row that has a 场景 key gets a button named after the level, calling 切换关卡_ plus
        // the scene name with 场景_ and 关卡_ removed. For example, 场景_关卡_前院白天 gives 切换关卡_前院白天.
        var root = Obj(主 ? "主界面" : "选关界面");
        var ui = root.AddComponent<Data_主界面UI>();
        if (!主) root.AddComponent<Data_关卡界面初始化>();
        foreach (var 关卡 in Prefabs.Levels.Where(l => l.ContainsKey("场景")))
            按钮(关卡["name"], root.transform, ui, "切换关卡_" + 关卡["场景"].Replace("场景_", "").Replace("关卡_", ""), 关卡["name"]);
        if (主)
        {
            // These are the fields the menu script fills in or toggles for the endless mode's best
            // wave and its new and continue buttons.
            ui.无尽最高波数 = 文字("无尽最高波数", root.transform);
            ui.无尽_UI_新游戏 = 按钮("无尽_UI_新游戏", root.transform, ui, "无尽新游戏");
            ui.无尽_UI_继续游戏 = 按钮("无尽_UI_继续游戏", root.transform, ui, "无尽继续游戏");
            // Scene switches pass the target scene constant as the argument of 切换场景.
            按钮("选关", root.transform, ui, "切换场景", 选关);
            按钮("PVP", root.transform, ui, "切换场景", PVP);
            按钮("沙盒", root.transform, ui, "切换场景", 沙盒);
            按钮("图鉴", root.transform, ui, "切换场景", 图鉴);
            按钮("退出游戏", root.transform, ui, "退出游戏");
        }
        else
        {
            按钮("返回", root.transform, ui, "切换场景", 主界面);
            // The hint box's close button calls 销毁 on the box's own Data_UI提示框, not on the menu
            // script.
            var 提示 = Obj("提示框", root.transform);
            按钮("关闭提示", 提示.transform, 提示.AddComponent<Data_UI提示框>(), "销毁");
        }
    }

    // ---- almanac ------------------------------------------------------------------------------------------------

    static void 图鉴界面()
    {
        var root = Obj("图鉴");
        var m = root.AddComponent<Mannger_图鉴管理器>();
        m.显示图片 = 图像("显示图片", root.transform);
        m.显示文字属性 = 文字("属性", root.transform);
        m.显示文字简介 = 文字("简介", root.transform);
        m.显示文字抗性 = 文字("抗性", root.transform);
        m.显示文字描述 = 文字("描述", root.transform);
        foreach (var name in Prefabs.Units)
        {
            // Entries follow Prefabs.Units, which holds the unit lines in prefabs.tsv order, and
            // read the prefab's Data_单位主属性 values as Fill left them.
            var d = Prefabs.All[name].GetComponent<Data_单位主属性>();
            var g = Obj("图鉴_" + d.标签, root.transform);
            var e = g.AddComponent<Data_图鉴主属性>();
            // 按钮 on an existing object adds its Image and Button. That Image becomes the entry's
            // 显示图片, and clicks call 按下 on the entry.
            e.显示图片 = 按钮(g, e, "按下").GetComponent<Image>();
            e.资源_图片 = new Sprite { name = d.标签 };
            e.资源_文字属性 = $"生命 {d.生命值_上限值}  防具 {d.防具_上限值}  攻击 {d.攻击_伤害值}";
            e.资源_文字简介 = d.标签;
            e.资源_文字抗性 = $"爆炸 {d.属性修正_爆炸抗性}  火焰 {d.属性修正_火焰抗性}";
            // Side 1 reads 植物 and any other side reads 僵尸. It is followed by every true field
            // whose name starts with 种族_, with those three characters cut off, so 种族_X being true
            // adds X.
            e.资源_文字描述 = string.Join(" ", typeof(Data_单位主属性).GetFields().Where(f => f.Name.StartsWith("种族_") && (bool)f.GetValue(d)).Select(f => f.Name.Substring(3)).Prepend(d.判断_阵营 == 1 ? "植物" : "僵尸"));
        }
        // The back button gets its own Data_主界面UI on the almanac root, because this scene has no
        // menu script.
        按钮("返回", root.transform, root.AddComponent<Data_主界面UI>(), "切换场景", 主界面);
    }

    // ---- battle -------------------------------------------------------------------------------------------------

    static void 战场(bool 白天, bool 泳池, string 挑战, bool 无尽, bool pvp, bool 沙盒模式)
    {
        // A pool adds a sixth row, and only rows 3 and 4 of a pool are water.
        int 行数 = 泳池 ? 6 : 5;
        bool 水路(int r) => 泳池 && (r == 3 || r == 4);
        for (int l = 0; l < 32; l++)
        {
            // Row triggers ignore every layer except units, so a row only detects units. Tiles on
            // 界面层 ignore all layers, which keeps them out of the physics contacts.
            Physics2D.IgnoreLayerCollision(Prefabs.行层, l, l != Prefabs.单位层);
            Physics2D.IgnoreLayerCollision(Prefabs.界面层, l, true);
        }

        var gm = Obj("游戏管理器").AddComponent<Mannger_游戏管理器>();
        gm.游戏属性_白天 = 白天;
        gm.最大行数 = 行数;
        // The baselines are the centres of columns 1 and 9 (x -12 and 12). The borders lie half a
        // cell further out, at -13.5 and 13.5.
        gm.地图左底线 = 列X(1);
        gm.地图右底线 = 列X(9);
        gm.地图左边界 = 列X(1) - 1.5f;
        gm.地图右边界 = 列X(9) + 1.5f;
        // The dictionary indexer throws if prefabs.tsv has no Tx_特效_水花 line. The same holds for
        // every Prefabs.All[...] lookup below.
        gm.特效_水花 = Prefabs.All["Tx_特效_水花"];
        gm.音效_水花.Add(Prefabs.Clip("音效_水花"));

        var cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<Mannger_镜头管理器>();

        var canvas = Obj("Canvas");
        // This menu script on the Canvas is the target of the battle's return-to-menu buttons.
        var 菜单UI = canvas.AddComponent<Data_主界面UI>();
        var um = Obj("UI管理器").AddComponent<Mannger_UI管理器>();
        um.模式_PVP = pvp;
        um.沙盒模式 = 沙盒模式;
        um.无尽模式 = 无尽;
        um.挑战关卡标签 = 挑战;
        // Starting sun is 100 in PVP, 9975 in the sandbox and 50 elsewhere.
        um.资源_阳光 = pvp ? 100 : 沙盒模式 ? 9975 : 50;
        um.物体_阳光 = Prefabs.All["Obj_阳光"];
        um.物体_字幕 = Prefabs.All["Ui_字幕"];
        // With no parent, 卡 makes a registered prefab rather than a scene object, and with no unit
        // it stays a bare card frame. After these images, every List<AudioClip> field of the
        // manager receives one clip named after the field.
        um.物体_卡牌框 = 卡(null, "卡槽", null).gameObject;
        um.卡槽图像_绿卡 = um.卡槽图像_紫卡 = Prefabs.空图;
        foreach (var f in typeof(Mannger_UI管理器).GetFields().Where(f => f.FieldType == typeof(List<AudioClip>)))
            ((List<AudioClip>)f.GetValue(um)).Add(Prefabs.Clip(f.Name));
        um.UI_阳光框 = 文字("阳光", canvas.transform);
        // Player 1's sun text sits top left at (-14, 9), and PVP's second counter mirrors it at
        // (14, 9).
        um.UI_阳光框.transform.position = new Vector3(-14, 9, 0);
        um.UI_卡牌框 = Obj("卡牌框", canvas.transform).transform;
        um.UI_关卡名称 = 文字("关卡名称", canvas.transform);
        um.UI_僵尸预览 = Obj("僵尸预览", canvas.transform).transform;
        um.UI_选卡信息图像 = 图像("选卡信息图像", canvas.transform);
        um.UI_选卡信息文字 = 文字("选卡信息文字", canvas.transform);
        um.UI_加速按钮图像 = 按钮("加速", canvas.transform, um, "游戏加速").GetComponent<Image>();
        按钮("暂停", canvas.transform, um, "打开暂停菜单");
        // The pause menu starts hidden. 继续 calls the same method as the 暂停 button.
        um.UI_暂停菜单 = Obj("暂停菜单", canvas.transform, active: false).transform;
        um.暂停菜单_音效 = Obj("音效", um.UI_暂停菜单).AddComponent<Slider>();
        按钮("继续", um.UI_暂停菜单, um, "打开暂停菜单");
        按钮("主菜单", um.UI_暂停菜单, 菜单UI, "切换场景", 主界面);
        um.UI_游戏失败 = Obj("游戏失败", canvas.transform, active: false).transform;
        按钮("返回主菜单", um.UI_游戏失败, 菜单UI, "切换场景", 主界面);

        // the card picker: a card for every plant (PVP: every zombie too, for side 2), and the fixed shovel
        um.UI_总选卡框 = Obj("选卡框", canvas.transform).transform;
        um.UI_选择卡牌框 = Obj("选择卡牌框", um.UI_总选卡框).transform;
        // Only units with 卡.F fields in prefabs.tsv get a card anywhere. Shovel cards come from
        // the Bt_铲子 prefab.
        var 选卡 = Prefabs.Units.Where(u => Prefabs.Cards.ContainsKey(u)).ToList();
        if (沙盒模式)
        {
            // the sandbox holds no picker: its bar has a battle card for every unit, ready to use
            um.卡牌框数 = 0;
            // The sandbox skips card picking: the battle is already started at speed 1, and every
            // card sits directly in the player's bar.
            um.开始战斗 = true;
            gm.游戏属性_游戏速度 = 1;
            foreach (var u in 选卡.Append("Bt_铲子"))
            {
                // Cards are named 卡_ plus the unit's 标签, or 卡_铲子 for the shovel.
                var c = 卡(um.UI_卡牌框, "卡_" + (u == "Bt_铲子" ? "铲子" : 标签(u)), u);
                c.模式_战斗框 = true;
                c.阵营 = 1;
                c.冷却_上限值 = c.冷却_当前值 = c.冷却_默认上限值 = 0;
                c.无法使用 = false;   // every card is free to use there (霸王蕉 too: its two-only rule skips the sandbox)
            }
        }
        else
        {
            // Outside the sandbox the picker shows only side 1 units. Side 2 units go to the
            // second picker, which only PVP builds.
            foreach (var u in 选卡.Where(u => Side(u) == 1)) 卡(um.UI_选择卡牌框, "选卡_" + 标签(u), u).模式_选卡框 = true;
            // The shovel card is marked 固定.
            卡(um.UI_选择卡牌框, "选卡_铲子", "Bt_铲子", 固定: true).模式_选卡框 = true;
        }

        if (pvp)
        {
            um.UI_卡牌框2 = Obj("卡牌框2", canvas.transform).transform;
            um.UI_总选卡框2 = Obj("选卡框2", canvas.transform).transform;
            um.UI_选择卡牌框2 = Obj("选择卡牌框2", um.UI_总选卡框2).transform;
            foreach (var u in 选卡.Where(u => Side(u) == 2))
            {
                var c = 卡(um.UI_选择卡牌框2, "选卡_" + 标签(u), u);
                c.模式_选卡框 = true;
                c.阵营 = 2;
            }
            var 铲子2 = 卡(um.UI_选择卡牌框2, "选卡_铲子2", "Bt_铲子", 固定: true);
            铲子2.模式_选卡框 = true;
            铲子2.阵营 = 2;
            um.UI_选卡信息图像2 = 图像("选卡信息图像2", canvas.transform);
            um.UI_选卡信息文字2 = 文字("选卡信息文字2", canvas.transform);
            um.UI_阳光框2 = 文字("脑子", canvas.transform);
            um.UI_阳光框2.transform.position = new Vector3(14, 9, 0);
            // The second side's resource starts at 100, like side 1's in PVP, and both income caps
            // are 5.
            um.资源_阳光2 = 100;
            um.PVP植物收入_上限 = um.PVP僵尸收入_上限 = 5;
            var 准备1 = 文字("准备1文字", um.UI_总选卡框, "准 备");
            var 准备2 = 文字("准备2文字", um.UI_总选卡框2, "准 备");
            um.开始战斗按钮 = 按钮("准备1", um.UI_总选卡框, um, "PVP准备", 准备1);   // greyed by the manager while its deck has an empty slot
            um.开始战斗按钮2 = 按钮("准备2", um.UI_总选卡框2, um, "PVP准备", 准备2);
            // The score frame starts hidden. Its six children are assigned by reflection to the
            // manager fields of the same names, so each name must match a public field or GetField
            // returns null and the call throws.
            um.分数框 = Obj("分数框", canvas.transform, active: false).transform;
            foreach (var n in new[] { "分数1", "分数2", "分数3", "失去分数1", "失去分数2", "失去分数3" })
                typeof(Mannger_UI管理器).GetField(n).SetValue(um, Obj(n, um.分数框).transform);
            um.UI_植物胜利 = Obj("植物胜利", canvas.transform, active: false).transform;
            um.UI_僵尸胜利 = Obj("僵尸胜利", canvas.transform, active: false).transform;
            for (int 阵营 = 1; 阵营 <= 2; 阵营++)
            {
                // Each side gets a hidden slot chooser bound to its own card bar. It is stored by
                // reflection in UI_PVP卡槽选择框1 or UI_PVP卡槽选择框2.
                var 框 = Obj("PVP卡槽选择框" + 阵营, canvas.transform, active: false);
                var d = 框.AddComponent<Data_PVP卡槽选择框>();
                d.阵营 = 阵营;
                d.卡槽框 = 阵营 == 1 ? um.UI_卡牌框 : um.UI_卡牌框2;
                typeof(Mannger_UI管理器).GetField("UI_PVP卡槽选择框" + 阵营).SetValue(um, 框.transform);
            }
        }

        if (无尽)
        {
            um.UI_无尽波数 = 文字("无尽波数", canvas.transform);
            // The endless wave text and view button start hidden.
            um.UI_无尽波数.gameObject.SetActive(false);
            um.无尽_查看按钮 = 按钮("无尽查看", canvas.transform, um, "无尽查看");
            um.无尽_查看按钮.gameObject.SetActive(false);
            um.UI_游戏胜利_无尽 = Obj("无尽胜利", canvas.transform, active: false).transform;
            按钮("下一波", um.UI_游戏胜利_无尽, um, "无尽下一波");
            um.UI_游戏失败_无尽 = Obj("无尽失败", canvas.transform, active: false).transform;
            um.UI_游戏失败文字_无尽 = 文字("无尽失败文字", um.UI_游戏失败_无尽);
            按钮("返回主菜单", um.UI_游戏失败_无尽, 菜单UI, "切换场景", 主界面);
            // The endless fail panel carries its own new-game and continue buttons. These point at
            // the manager, not at the menu script.
            um.无尽_UI_新游戏 = 按钮("无尽_UI_新游戏", um.UI_游戏失败_无尽, um, "无尽新游戏");
            um.无尽_UI_继续游戏 = 按钮("无尽_UI_继续游戏", um.UI_游戏失败_无尽, um, "无尽继续游戏");
        }

        if (沙盒模式)
        {
            // Every manager field named 沙盒数据栏_X gets a child named X holding a component of that
            // field's type. A new field of that form therefore appears in the bar without further
            // code here.
            var 栏 = Obj("沙盒数据栏", canvas.transform).transform;
            foreach (var f in typeof(Mannger_UI管理器).GetFields().Where(f => f.Name.StartsWith("沙盒数据栏_")))
            {
                var g = Obj(f.Name.Substring("沙盒数据栏_".Length), 栏);
                f.SetValue(um, g.AddComponent(f.FieldType));
            }
            // The day control starts on, and the spawner is built in every battle, though only
            // normal battles get spawn points.
            um.沙盒数据栏_白天.isOn = true;
            按钮("沙盒暂停", 栏, um, "沙盒按钮_暂停");
            按钮("沙盒初始化", 栏, um, "沙盒按钮_初始化");
        }

        // the spawner, with one spawn point per row at the right edge
        var 刷怪 = Obj("刷怪器");
        var sp = 刷怪.AddComponent<Data_刷怪器>();
        um.UI_刷怪器 = sp;
        // Only normal battles get a start button, and it calls 开启刷怪器 on the spawner.
        if (!pvp && !沙盒模式) um.开始战斗按钮 = 按钮("开始战斗", um.UI_总选卡框, sp, "开启刷怪器");
        if (!pvp && !沙盒模式)
            for (int r = 1; r <= 行数; r++)
            {
                // Spawn points sit at x 16, four units right of column 9, with x scale -1 so they
                // face left.
                var p = Obj("出怪点" + r, 刷怪.transform, 列X(9) + 4, 行Y(r));
                p.transform.localScale = new Vector3(-1, 1, 1);
                (水路(r) ? sp.二路出怪点配置 : sp.出怪点配置).Add(p.transform);   // the pool's water rows are the second lane group
            }
        sp.物体_旗帜 = Prefabs.All["Ui_旗帜"];
        // The progress bar starts hidden with zero fill.
        sp.UI_进度条 = Obj("进度条", canvas.transform, active: false).transform;
        sp.UI_进度条框 = Obj("进度条框", sp.UI_进度条).transform;
        sp.进度条_进度 = 图像("进度", sp.UI_进度条);
        sp.进度条_进度.fillAmount = 0;
        sp.进度条_僵尸头部 = 图像("僵尸头部", sp.UI_进度条);
        // The spawner reads player 1's card bar, the same transform the manager fills.
        sp.UI_卡槽 = um.UI_卡牌框;
        sp.UI_胜利面板 = Obj("胜利", canvas.transform, active: false).transform;
        按钮("返回主菜单", sp.UI_胜利面板, 菜单UI, "切换场景", 主界面);
        // The subtitle images are named sprites with no picture. Every List<AudioClip> field of
        // the spawner then receives one clip named after the field.
        sp.图像_字幕_准备 = new Sprite { name = "准备" };
        sp.图像_字幕_安放 = new Sprite { name = "安放" };
        sp.图像_字幕_植物 = new Sprite { name = "植物" };
        sp.图像_字幕_一大波僵尸正在接近 = new Sprite { name = "一大波僵尸正在接近" };
        sp.图像_字幕_最后一波 = new Sprite { name = "最后一波" };
        foreach (var f in typeof(Data_刷怪器).GetFields().Where(f => f.FieldType == typeof(List<AudioClip>)))
            ((List<AudioClip>)f.GetValue(sp)).Add(Prefabs.Clip(f.Name));

        // the lawn: tiles, row triggers, water, mowers, the fail line and the borders
        var 草坪 = Obj("草坪");
        for (int r = 1; r <= 行数; r++)
        {
            bool 水 = 水路(r);
            for (int c = 1; c <= 9; c++)
            {
                // Tile names follow 格子_row_column, and PVP later finds 格子_3_1 and 格子_3_9 by name.
                var g = Obj($"格子_{r}_{c}", 草坪.transform, 列X(c), 行Y(r));
                g.tag = "地图格子";
                g.layer = Prefabs.界面层;
                g.AddComponent<Image>();
                var 格 = g.AddComponent<Data_地图格子>();
                var b = g.AddComponent<Button>();
                UnityHost.Wire(b.onClick, 格, "点击");
                // The 3x3 collider exactly covers one cell at the 3-unit spacing.
                g.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
                // Land tiles allow ground units and water tiles allow water units. Every tile
                // allows air units.
                格.格子类型_地面可放置 = !水;
                格.格子类型_水中可放置 = 水;
                格.格子类型_空中可放置 = true;
                // In PVP, columns 6 to 9 belong to side 2 and face -1.
                if (pvp && c >= 6)
                {
                    格.阵营 = 2;
                    格.方向 = -1;
                }
                // In PVP, columns 1 and 9 are marked as the base line.
                格.底线格子 = pvp && (c == 1 || c == 9);
            }
            var 行 = Obj("行" + r, 草坪.transform, 0, 行Y(r));
            行.AddComponent<Data_行单位集主属性>().序号 = r;
            // The row trigger is 60 wide, covering the whole lawn. Its height of 2.9 stays under
            // the 3-unit row spacing so neighbouring rows do not overlap.
            触发器(行, 60, 2.9f, Prefabs.行层);
            if (水)
            {
                // The water trigger is centred at x 2 and is 30 wide, spanning x -13 to 17.
                var w = Obj("水路" + r, 草坪.transform, 列X(5) + 2, 行Y(r));
                w.tag = "水路";
                w.AddComponent<Data_水路判断>();
                触发器(w, 30, 2.9f, Prefabs.水路层);
            }
            if (!pvp)
            {
                // PVP has no mowers. Each mower sits at x -15.5, half a unit below its row.
                var m = Obj("割草机" + r, null, 列X(1) - 3.5f, 行Y(r) - 0.5f);   // a body of its own: the lawn's borders see it
                var 割草机 = m.AddComponent<Wj_割草机>();
                Prefabs.Box(m, 1.5f, 1, 0, 0.5f);
                割草机.Data_Arm = Prefabs.Armature(m, "割草机");
                割草机.音效_攻击.Add(Prefabs.Clip("割草机"));
            }
        }
        // The fail line stands at x -18 as a 40-tall trigger on layer 0.
        var 底线 = Obj("失败底线", 草坪.transform, 列X(1) - 6, 0);
        底线.AddComponent<Data_失败底线>();
        触发器(底线, 1, 40, 0);
        // Borders sit at x -23 and 25, outside the mowers and spawn points.
        foreach (var x in new[] { 列X(1) - 11, 列X(9) + 13 })
        {
            var 边 = Obj("边界", 草坪.transform, x, 0);
            边.AddComponent<Wj_边界>();
            触发器(边, 2, 40, 0);
        }

        if (pvp)
        {
            for (int 阵营 = 1; 阵营 <= 2; 阵营++)
            {
                var 光标 = Obj("PVP选择地块" + 阵营, canvas.transform);
                var d = 光标.AddComponent<Data_PVP选择地块>();
                d.阵营 = 阵营;
                // Player 1's cursor starts on row 3, column 1, and player 2's on row 3, column 9.
                // First throws if no tagged tile has that name.
                d.地块 = GameObject.FindGameObjectsWithTag("地图格子").First(g => g.name == (阵营 == 1 ? "格子_3_1" : "格子_3_9")).transform;
            }
            // Rows 2 to 4 each get a flag unit at column 9, set to side 2.
            for (int r = 2; r <= 4; r++)
            {
                var 旗 = Object.Instantiate(Prefabs.All["Obj_Z科技旗帜"], new Vector3(列X(9), 行Y(r) - 0.5f, 0), Quaternion.identity);
                旗.GetComponent<Data_单位主属性>().判断_阵营 = 2;
            }
        }
    }

    /// <summary>
    /// Both helpers read the prefab's Data_单位主属性, and the indexer throws for a name missing from
    /// Prefabs.All.
    /// </summary>
    static int Side(string unit) => Prefabs.All[unit].GetComponent<Data_单位主属性>().判断_阵营;
    static string 标签(string unit) => Prefabs.All[unit].GetComponent<Data_单位主属性>().标签;

    // A card (Data_卡槽 with its images, price text and button). With a unit, its card values from prefabs.tsv.
    static Data_卡槽 卡(Transform parent, string name, string unit, bool 固定 = false)
    {
        // Without a parent the card becomes a registered prefab, as used for the card frame
        // template.
        var g = parent == null ? UnityHost.NewPrefab(name) : Obj(name, parent);
        var c = g.AddComponent<Data_卡槽>();
        g.AddComponent<Button>();
        UnityHost.Wire(g.GetComponent<Button>().onClick, c, "点击");
        c.UI_图像框 = g.AddComponent<Image>();
        // The three image children are stored in the fields of the same names, so each name must
        // be a public field of Data_卡槽.
        foreach (var n in new[] { "UI_图像", "UI_冷却遮罩", "UI_选择显示" })
        {
            var child = new GameObject(n);
            child.transform.SetParent(g.transform);
            typeof(Data_卡槽).GetField(n).SetValue(c, child.AddComponent<Image>());
        }
        var price = new GameObject("UI_价格");
        price.transform.SetParent(g.transform);
        c.UI_价格 = price.AddComponent<Text>();
        c.固定 = 固定;
        // A bare card stops here, with only its images, price text and button.
        if (unit == null) return c;
        c.资源_单位 = Prefabs.All[unit];
        c.资源_图像 = c.资源_图像2 = Prefabs.空图;
        // If the prefab has no Data_单位主属性, the info text falls back to the unit name.
        c.资源_信息文字 = Prefabs.All[unit].GetComponent<Data_单位主属性>()?.标签 ?? unit;
        c.绿卡 = true;
        // The unit's 卡.F values are applied last through Prefabs.Set, so they override the
        // defaults above. Set looks for each field on the first component of the card or its
        // children that has it.
        if (Prefabs.Cards.TryGetValue(unit, out var values))
            foreach (var kv in values) Prefabs.Set(g, kv.Key, kv.Value);
        return c;
    }
}
