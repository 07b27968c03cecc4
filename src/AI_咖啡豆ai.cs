/*
 * Runs a coffee bean that stays in "stand" and acts through its armature's frame events. On
 * "ATTACK" it plays a random clip, and for every unit in its own row that passes 判断_目标判断 it sets
 * the unit's state to "xl" and 特性_使用咖啡豆 to true. On "DEATH" it destroys the bean.
 */
using System;
using UnityEngine;
using DragonBones;
using UnityEngine.Rendering;
using System.Collections.Generic;

public class AI_咖啡豆ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    //
    public string 状态机_当前动画;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    //
    void Start()
    {
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        Update();
    }
    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);
        }
    }
    void 行动_层更新()
    {
        // The extra 10 raises the bean above a unit at the same y that has no offset, for example
        // -90 instead of -100 at y = 1.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 10;
    }
    void 行动_动画更新()
    {
        //处理状态机
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, (float)Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 编号 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 编号.ToString());
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }
    void 行动_状态机()
    {
        //1.检测状态
        string ss = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                //待机
                break;
            case "death":
                //死亡
                break;
        }
    }
    //单位判断
    public bool 判断_目标判断(Data_单位主属性 data)
    {
        // A unit qualifies only if it is alive, in the same camp, detectable, in state "sj", in
        // the same row and close enough. The distance minus the target's 判断_厚度 must not exceed
        // 攻击_范围 times size, so 2.5 - 0.5 = 2.0 against 2 * 1.2 = 2.4 passes.
        if (data.生命值_当前值 <= 0) { return false; }
        if (Data_主属性.判断_阵营 != data.判断_阵营) { return false; }
        if (data.特性_无法被单位检测 == true) { return false; }
        if (data.状态机_状态 != "sj") { return false; }
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸) { return false; }
        if (data.判断_行 != Data_主属性.判断_行) { return false; }

        return true;
    }
    //
    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // 音效_攻击 needs at least one clip.
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                List<Data_单位主属性> 集合 = new List<Data_单位主属性>();
                // Only the bean's own row is scanned, and null entries are skipped.
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null) { 集合.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行)); }

                for (int q = 0; q < 集合.Count; q++)
                {
                    if (集合[q] != null && 判断_目标判断(集合[q]))
                    {
                        集合[q].状态机_状态 = "xl";
                        集合[q].特性_使用咖啡豆 = true;
                    }
                }
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
}
