/*
 * Holds shared game settings and map bounds for other scripts, reached through the static
 * GetMannger set in Awake, plus per-row unit lists that callers fill and empty with the add and
 * remove methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mannger_游戏管理器 : MonoBehaviour
{
    public static Mannger_游戏管理器 GetMannger;

    [Header("游戏属性")]
    public float 游戏属性_游戏速度;
    public bool 游戏属性_白天 = true;
    public bool 游戏规则_植物不生产阳光;
    public int 最大行数 = 5;

    [Header("地图")]
    public float 地图左底线;
    public float 地图右底线;
    public float 地图左边界;
    public float 地图右边界;

    [Header("目标检测")]
    public float 检测_时间点;
    public float 检测_时间间隔 = 0.1f;
    public float 检测_时间上限 = 0.1f;

    [Header("水花")]
    public GameObject 特效_水花;
    public List<AudioClip> 音效_水花 = new List<AudioClip>();

    public List<Data_单位主属性> Obj总单位集 = new List<Data_单位主属性>();
    List<Data_单位主属性>[] 单位集;

    void Awake()
    {
        GetMannger = this;
        // Sized once in Awake from 最大行数, so later changes don't resize it; rows start at 1 and
        // slot 0 stays null, with at least rows 1–6: 5 rows gives length 7, 8 gives 9.
        单位集 = new List<Data_单位主属性>[最大行数 > 6 ? 最大行数 + 1 : 7];
        for (int i = 1; i < 单位集.Length; i++)
        {
            单位集[i] = new List<Data_单位主属性>();
        }
    }

    public List<Data_单位主属性> 单位集_获取(int 行)
    {
        if (行 < 1 || 行 >= 单位集.Length)
        {
            return null;
        }
        return 单位集[行];
    }

    public void 单位集_添加(int 行, Data_单位主属性 单位)
    {
        var 集 = 单位集_获取(行);
        if (集 != null && 单位 != null && !集.Contains(单位))
        {
            集.Add(单位);
        }
    }

    public void 单位集_删除(int 行, Data_单位主属性 单位)
    {
        var 集 = 单位集_获取(行);
        if (集 != null)
        {
            集.Remove(单位);
        }
    }
}
