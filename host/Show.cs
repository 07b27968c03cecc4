// What the screen shows, printed: scene, game speed, sun, cards, units, open panels and texts, subtitles, sounds.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

public static class Show
{
    /// <summary>
    /// Exact object names listed on the panels line when active, in scene order rather than this
    /// order.
    /// </summary>
    static readonly string[] Panels = { "选卡框", "选卡框2", "暂停菜单", "游戏失败", "胜利", "无尽胜利", "无尽失败", "植物胜利", "僵尸胜利", "分数框", "提示框", "进度条" };

    /// <summary>
    /// Up to two decimals, trailing zeros dropped, always with a dot: 2.5 gives "2.5", 3.0 gives
    /// "3", 1.456 gives "1.46".
    /// </summary>
    static string N(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

    public static string Screen()
    {
        var o = new StringBuilder();
        // Taken once so every section and Name see the same set; objects inactive in the hierarchy
        // are left out everywhere below.
        var all = UnityHost.SceneObjects().Where(g => g.activeInHierarchy).ToList();
        var gm = Mannger_游戏管理器.GetMannger;
        var um = Mannger_UI管理器.GetMannger;
        o.Append("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // gm and um are only dereferenced inside this branch, which runs only when some active
        // object carries the UI manager component.
        bool battle = all.Any(g => g.GetComponent<Mannger_UI管理器>() != null);
        if (battle)
        {
            o.Append($"  speed {N(gm.游戏属性_游戏速度)}  sun {um.资源_阳光}");
            if (um.模式_PVP) o.Append($"  brains {um.资源_阳光2}  score {um.分数}");
            if (um.UI_关卡名称 != null && um.UI_关卡名称.text != "") o.Append("  level " + um.UI_关卡名称.text);
            var sp = um.UI_刷怪器;
            if (sp != null) o.Append($"  wave {sp.波数}/{sp.最大波数}");
        }
        o.AppendLine();

        // cards: the deck (battle bar) and the picker
        foreach (var g in all.Where(g => g.GetComponent<Data_卡槽>() != null))
        {
            var c = g.GetComponent<Data_卡槽>();
            // A picker slot that holds a unit, is not selected and whose name lacks the prefix is
            // skipped, so the picker shows only selected, empty or prefixed slots.
            if (c.模式_选卡框 && !c.选中 && c.资源_单位 != null && !g.name.StartsWith("选卡_")) continue;
            string unit = c.资源_单位 == null ? "-" : c.资源_单位.GetComponent<Data_单位主属性>()?.标签 ?? c.资源_单位.name;
            // A card with both flags counts as picker; one with neither is a deck card.
            string where = c.模式_选卡框 ? "picker" : c.模式_战斗框 ? "bar" : "deck";
            o.Append($"card {Name(g, all)} [{where}] {unit}");
            if (c.资源_单位 != null) o.Append($" price {c.资源_价格} cooldown {N(c.冷却_当前值)}/{N(c.冷却_上限值)}");
            if (c.选中) o.Append(" selected");
            if (c.无法使用) o.Append(" locked");
            o.AppendLine();
        }

        // units on the field
        foreach (var d in all.Select(g => g.GetComponent<Data_单位主属性>()).Where(d => d != null))
        {
            var p = d.transform.position;
            o.Append($"unit {d.标签} side {d.判断_阵营} row {d.判断_行} at {N(p.x)},{N(p.y)} hp {N(d.生命值_当前值)}/{N(d.生命值_上限值)}");
            if (d.防具_上限值 > 0) o.Append($" armour {N(d.防具_当前值)}/{N(d.防具_上限值)}");
            o.AppendLine($" state {d.状态机_状态}");
        }
        var bullets = all.Select(g => g.GetComponent<Data_子弹主属性>()).Where(b => b != null).ToList();
        if (bullets.Count > 0)
            o.AppendLine("projectiles " + string.Join(", ", bullets.GroupBy(b => b.name.Replace("(Clone)", "")).Select(g => $"{g.Key} x{g.Count()}")));
        var suns = all.Where(g => g.GetComponent<Data_阳光>() != null || g.GetComponent<Data_脑子>() != null).ToList();
        if (suns.Count > 0) o.AppendLine("sun on field " + string.Join(" ", suns.Select(s => $"{N(s.transform.position.x)},{N(s.transform.position.y)}")));

        // subtitles, texts, panels and buttons (not tiles and cards)
        foreach (var s in all.Select(g => g.GetComponent<Data_字幕>()).Where(s => s != null && s.图像 != null))
            o.AppendLine("subtitle " + s.图像.name);
        // Empty texts and objects with this exact name are skipped.
        foreach (var t in all.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.text != "" && t.gameObject.name != "UI_价格"))
            o.AppendLine($"text {t.gameObject.name}: {t.text}");
        o.AppendLine("panels " + string.Join(" ", all.Where(g => Panels.Contains(g.name)).Select(g => g.name)));
        var buttons = all.Select(g => g.GetComponent<Button>())
            .Where(b => b != null && b.GetComponent<Data_卡槽>() == null && b.GetComponent<Data_地图格子>() == null).ToList();
        if (buttons.Count > 0)
            o.AppendLine("buttons " + string.Join(" ", buttons.Select(b => Name(b.gameObject, all) + (b.interactable ? "" : "(off)"))));

        if (UnityHost.Sounds.Count > 0)
            o.AppendLine("sounds " + string.Join(" ", UnityHost.Sounds.TakeLast(12).Select(s => s.volume == 1 ? s.clip : $"{s.clip}@{N(s.volume)}")));
        // Sounds and errors are cleared on every call, so each report covers only what arrived
        // since the previous one.
        UnityHost.Sounds.Clear();
        if (UnityHost.Errors.Count > 0) o.AppendLine($"errors {UnityHost.Errors.Count}, last: {UnityHost.Errors.Last()}");
        UnityHost.Errors.Clear();
        return o.ToString().TrimEnd();
    }

    // the name a command can use for it: NAME, or NAME#k when several active objects share the name
    static string Name(GameObject g, List<GameObject> all)
    {
        var same = all.Where(x => x.name == g.name).ToList();
        // k counts from 1 in active-object order: three active objects named B give B#1, B#2, B#3,
        // while a lone one keeps its bare name.
        return same.Count == 1 ? g.name : g.name + "#" + (same.IndexOf(g) + 1);
    }
}
