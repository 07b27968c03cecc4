// The host's assets: what the Unity project's prefabs and Resources folder would hold, built from plain placeholder
// data files in Assets/ (prefabs.tsv, levels.tsv) and registered with the stand-in engine's Resources.
// A prefab line:  name <TAB> kind <TAB> field=value <TAB> field=value ...
//   kind: unit (Data_单位主属性 + its AI classes), bullet (Data_子弹主属性 + BAI class), effect (a TX class), debris,
//         sun, object (plain components), clip (a blank sound the code loads by name).
//   ai=A,B       the behaviour classes (or engine/DragonBones components) added to the prefab
//   arm=NAME     the armature name (default: 标签 for units, else the prefab name); noarm=1 for none
//   click=1      a "点击碰撞" child collider the player can click
//   box=w,h,x,y  a unit's collider: size and offset (x is toward the side it faces; default 1,1,0,0.5)
//   卡.F=V       a field of the unit's card (Data_卡槽) in the card picker
//   F=V          a field of the first component that has it (Class.F=V to name the component); values: numbers,
//                true/false, enum names, x,y vectors, @prefab references, a|b|c lists, +Type (a child of its own
//                holding that engine component, e.g. +UI.Text for a text the code writes to)
// Every field the data leaves empty is filled as the inspector would hold it: the unit's own Data_单位主属性,
// Data_子弹主属性, armature and collider; a blank clip in every sound list; a blank sprite; a child holding any other
// engine component (a Transform is a picture: a blank SpriteRenderer); the blank effect prefab for a GameObject.
//   anim=C:T:F   a child with script C and an Animator whose clip calls method F at T seconds (the shovel's sprite)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DragonBones;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public static class Prefabs
{
    public const int 单位层 = 11, 子弹层 = 8, 点击层 = 9, 行层 = 12, 水路层 = 4, 界面层 = 5;
    public const string 空特效 = "Tx_空特效";

    public static readonly Dictionary<string, GameObject> All = new Dictionary<string, GameObject>();
    public static readonly Dictionary<string, Dictionary<string, string>> Cards = new Dictionary<string, Dictionary<string, string>>();
    public static readonly List<string> Units = new List<string>();
    public static readonly List<Dictionary<string, string>> Levels = new List<Dictionary<string, string>>();
    static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    public static Sprite 空图 = new Sprite { name = "空图" };
    static string dir;

    public static void Load(string assets)
    {
        dir = assets;
        UnityFactory.factory.LoadDragonBonesData(Path.Combine(assets, "skeletons.tsv"));
        var lines = Read("prefabs.tsv");
        var made = new List<(GameObject, Dictionary<string, string>)>();
        foreach (var f in lines.Where(f => f["kind"] == "clip")) UnityHost.RegisterAsset(f["name"], Clip(f["name"]));
        foreach (var f in lines.Where(f => f["kind"] != "clip")) made.Add((Build(f), f));
        foreach (var (g, f) in made) Fill(g, f);
        foreach (var (g, f) in made) Link(g, g);
        foreach (var f in Read("levels.tsv")) Level(f);
        foreach (var kv in All) UnityHost.RegisterAsset(kv.Key, kv.Value);
    }

    static List<Dictionary<string, string>> Read(string file) =>
        File.ReadAllLines(Path.Combine(dir, file)).Where(l => l.Length > 0 && l[0] != '#').Select(l =>
        {
            var f = l.Split('\t');
            var d = new Dictionary<string, string> { ["name"] = f[0], ["kind"] = f.Length > 1 ? f[1] : "" };
            foreach (var kv in f.Skip(2).Where(x => x.Contains('='))) d[kv.Substring(0, kv.IndexOf('='))] = kv.Substring(kv.IndexOf('=') + 1);
            return d;
        }).ToList();

    public static AudioClip Clip(string name) => clips.TryGetValue(name, out var c) ? c : clips[name] = new AudioClip(name);

    static GameObject Child(GameObject parent, string name)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent.transform);
        g.transform.localPosition = new Vector3(0, 0, 0);
        return g;
    }

    public static UnityArmatureComponent Armature(GameObject parent, string armature)
    {
        var arm = Child(parent, "Arm");
        var a = arm.AddComponent<UnityArmatureComponent>();
        a.armatureName = armature;
        arm.AddComponent<SortingGroup>();
        Child(arm, "Mesh").AddComponent<MeshRenderer>();
        return a;
    }

    public static BoxCollider2D Box(GameObject g, float w, float h, float ox, float oy)
    {
        var c = g.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.offset = new Vector2(ox, oy);
        c.isTrigger = true;
        return c;
    }

    static GameObject Build(Dictionary<string, string> f)
    {
        string name = f["name"], kind = f["kind"];
        var g = UnityHost.NewPrefab(name);
        All[name] = g;
        var card = f.Where(kv => kv.Key.StartsWith("卡.")).ToDictionary(kv => kv.Key.Substring(2), kv => kv.Value);
        if (card.Count > 0) Cards[name] = card;
        var ai = f.TryGetValue("ai", out var s) ? s.Split(',').Select(TypeOf).ToList() : new List<Type>();
        string arm = f.TryGetValue("arm", out var a) ? a : f.TryGetValue("标签", out var t) ? t : name;
        switch (kind)
        {
            case "unit":
                g.tag = "单位";
                g.layer = 单位层;
                g.AddComponent<Data_单位主属性>();
                var box = f.TryGetValue("box", out var bx) ? bx.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray() : new[] { 1, 1, 0, 0.5f };
                Box(g, box[0], box[1], box[2], box[3]);
                Units.Add(name);
                break;
            case "bullet":
                g.layer = 子弹层;
                g.AddComponent<Data_子弹主属性>();
                Box(g, 0.3f, 0.6f, 0, 0.3f);
                break;
            case "sun":
                g.tag = "阳光";
                g.layer = 子弹层;
                Box(g, 1.5f, 1.5f, 0, 0);
                break;
            case "debris":
                g.layer = 子弹层;
                Box(g, 0.5f, 0.5f, 0, 0);
                break;
        }
        foreach (var type in ai) g.AddComponent(type);
        if (kind != "sun" && kind != "debris" && kind != "object" && !f.ContainsKey("noarm")) Armature(g, arm);
        if (f.ContainsKey("click"))
        {
            var c = Child(g, "点击碰撞");
            c.tag = "点击碰撞";
            c.layer = 点击层;
            Box(c, 1.2f, 1.5f, 0, 0.75f);
        }
        return g;
    }

    static Type TypeOf(string name) =>
        typeof(Data_单位主属性).Assembly.GetType(name) ?? typeof(Component).Assembly.GetType("UnityEngine." + name) ??
        typeof(UnityArmatureComponent).Assembly.GetType("DragonBones." + name) ??
        throw new ArgumentException("prefabs.tsv: no class " + name);

    // ---- fields ---------------------------------------------------------------------------------------------------

    static void Fill(GameObject g, Dictionary<string, string> f)
    {
        foreach (var kv in f)
        {
            if (kv.Key is "name" or "kind" or "ai" or "arm" or "click" or "noarm" or "box" || kv.Key.StartsWith("卡.")) continue;
            if (kv.Key == "anim")
            {
                var e = kv.Value.Split(':');
                var child = Child(g, "动画");
                child.AddComponent(TypeOf(e[0]));
                UnityHost.AnimationEvent(child, float.Parse(e[1], CultureInfo.InvariantCulture), e[2]);
                continue;
            }
            Set(g, kv.Key, kv.Value);
        }
    }

    /// <summary>Sets a field, by name, on the first component of the object (or its children) that has it.</summary>
    public static void Set(GameObject g, string key, string value)
    {
        string cls = key.Contains('.') ? key.Substring(0, key.IndexOf('.')) : null;
        string field = cls == null ? key : key.Substring(cls.Length + 1);
        foreach (var c in Components(g))
        {
            if (cls != null && c.GetType().Name != cls) continue;
            var fi = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (fi == null) continue;
            fi.SetValue(c, value.StartsWith("+") ? Part(g, field, fi.FieldType, value.Substring(1)) : Value(fi.FieldType, value));
            return;
        }
        throw new ArgumentException($"{g.name}: no field {key}");
    }

    static object Part(GameObject g, string name, Type t, string type)
    {
        var part = Child(g, name).AddComponent(TypeOf(type));
        return t == typeof(Transform) ? part.transform : part;
    }

    static IEnumerable<Component> Components(GameObject g) =>
        new[] { g }.Concat(Descendants(g.transform)).SelectMany(o => o.GetComponents<Component>());

    static IEnumerable<GameObject> Descendants(Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            yield return t.GetChild(i).gameObject;
            foreach (var d in Descendants(t.GetChild(i))) yield return d;
        }
    }

    public static object Parse(Type t, string v)
    {
        if (t == typeof(string)) return v;
        if (t == typeof(bool)) return v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase);
        if (t == typeof(int)) return int.Parse(v, CultureInfo.InvariantCulture);
        if (t == typeof(float)) return float.Parse(v, CultureInfo.InvariantCulture);
        if (t.IsEnum) return Enum.Parse(t, v);
        var n = v.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
        if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
        if (t == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
        throw new ArgumentException("cannot parse " + t.Name);
    }

    static object Ref(Type t, string v)
    {
        if (t == typeof(AudioClip)) return Clip(v);
        if (t == typeof(Sprite)) return 空图;
        if (!All.TryGetValue(v.TrimStart('@'), out var g)) throw new ArgumentException("prefabs.tsv: no prefab " + v);
        return t == typeof(GameObject) ? g : (object)g.GetComponent(t);
    }

    static object Value(Type t, string v)
    {
        if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return Ref(t, v);
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (IList)Activator.CreateInstance(t);
            foreach (var e in v.Split('|', StringSplitOptions.RemoveEmptyEntries)) list.Add(Value(t.GetGenericArguments()[0], e));
            return list;
        }
        if (t.IsArray)
        {
            var e = v.Split('|', StringSplitOptions.RemoveEmptyEntries);
            var arr = Array.CreateInstance(t.GetElementType(), e.Length);
            for (int i = 0; i < e.Length; i++) arr.SetValue(Value(t.GetElementType(), e[i]), i);
            return arr;
        }
        return Parse(t, v);
    }

    // Fill what the data left empty, as the prefab in the editor would hold it.
    static void Link(GameObject root, GameObject g)
    {
        foreach (var c in Components(g).ToList())
        {
            if (!(c is MonoBehaviour) || c is UnityArmatureComponent) continue;
            foreach (var fi in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                var t = fi.FieldType;
                var v = fi.GetValue(c);
                if (t == typeof(List<AudioClip>) && ((List<AudioClip>)v).Count == 0) ((List<AudioClip>)v).Add(Clip(root.name + "." + fi.Name));
                if (v is UnityEngine.Object o && o != null) continue;
                if (v != null && !(v is UnityEngine.Object)) continue;
                object fill = null;
                if (t == typeof(Data_单位主属性) && fi.Name == "Data_主属性") fill = root.GetComponent<Data_单位主属性>();
                else if (t == typeof(Data_子弹主属性)) fill = root.GetComponent<Data_子弹主属性>();
                else if (t == typeof(UnityArmatureComponent)) fill = root.GetComponentInChildren<UnityArmatureComponent>();
                else if (t == typeof(BoxCollider2D)) fill = root.GetComponent<BoxCollider2D>();
                else if (t == typeof(AudioClip)) fill = Clip(root.name + "." + fi.Name);
                else if (t == typeof(Sprite)) fill = 空图;
                else if (t == typeof(GameObject) && fi.Name != "gameObject") fill = All[空特效];
                else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Component).Assembly)
                {
                    // a picture, text, canvas or sound of its own: a child holding that component
                    var child = Child(root, fi.Name);
                    fill = t == typeof(Transform) ? child.AddComponent<SpriteRenderer>().transform : child.AddComponent(t);
                    if (fill is AudioSource a) a.clip = Clip(root.name + "." + fi.Name);
                }
                if (fill != null) fi.SetValue(c, fill);
            }
        }
    }

    // ---- levels ---------------------------------------------------------------------------------------------------

    // A level line: name <TAB> 场景=battle scene (empty for endless stages) <TAB> Data_刷怪器 fields (waves, counts).
    // It makes the wave config 刷怪器_<name> and the zombie preview 僵尸预览_<name> (one armature per zombie kind).
    static void Level(Dictionary<string, string> f)
    {
        string name = f["name"];
        Levels.Add(f);
        var g = UnityHost.NewPrefab("刷怪器_" + name);
        g.AddComponent<Data_刷怪器>();
        foreach (var kv in f.Where(kv => kv.Key != "name" && kv.Key != "kind" && kv.Key != "场景")) Set(g, kv.Key, kv.Value);
        All[g.name] = g;
        var preview = UnityHost.NewPrefab("僵尸预览_" + name);
        preview.AddComponent<Data_僵尸预览>();
        foreach (var z in f.Where(kv => kv.Key.Contains("敌人")).Select(kv => kv.Value.TrimStart('@')).Distinct())
        {
            Child(preview, z).AddComponent<UnityArmatureComponent>().armatureName = All[z].GetComponent<Data_单位主属性>().标签;
        }
        All[preview.name] = preview;
    }
}
