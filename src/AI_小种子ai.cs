/*
 * Drives a unit that needs no target: as soon as 攻击_间隔 reaches 攻击_间隔上限 it switches from stand to
 * "attack". The ATTACK frame event creates a random eligible unit from the card frame at its own
 * position, with its own direction and faction. ATTACK_END then destroys it. While attacking it
 * draws in front and takes collision type 无.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_小种子ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public string 状态机_当前动画;
    void Start()
    {
        // Always starts in stand, whatever the time of day.
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        // Runs one full update in the Start frame so scale, animation and sorting are applied
        // before the first draw.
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
            // At zero health the unit is destroyed only when its interval is not yet full or it
            // cannot attack; otherwise it lives on so the pending attack can run, e.g. interval 2
            // with limit 2 survives.
            if (!(Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限) || Data_主属性.特征_无法攻击 == true)
            {
                Destroy(gameObject);
            }
        }
    }
    void 行动_层更新()
    {
        if(Data_主属性.状态机_状态 == "attack")
        {
            // The +100 offset draws the attacking unit in front of neighbours at the same height.
            Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 100;
        }
        else
        {
            Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
        }
    }
    void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0,Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 0,-1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }
    void 行动_状态机()
    {
        string data = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        // Attack starts on the interval alone; no target or range check is involved.
        if (data == "stand")
        {
            if(Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
            {
                Data_主属性.状态机_状态 = "attack";
            }
        }
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The interval fills at attack speed times the global and game speed modifiers, and
            // stops once it reaches the limit.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        switch (Data_主属性.状态机_状态)
        {
            case ("stand"):
                break;
            case ("attack"):
                // This is set every frame while attacking; the target filters in this document
                // accept only 地面, 低矮 or 低空, so such scans skip the unit.
                Data_主属性.判断_碰撞类型 = 单位_碰撞类型.无;
                if (Data_主属性.特征_无法攻击 == true)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
        }
    }
    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name) 
        {
            case ("ATTACK"):
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                List<GameObject> plantlist = new List<GameObject>();
                // Candidates are the card slots under UI_卡牌框 whose unit prefab occupies a grid
                // cell, passes 种植判断_普通, is not 种族_种子, and whose slot is usable and 绿卡.
                if (Mannger_UI管理器.GetMannger.UI_卡牌框 != null)
                {
                    GameObject ui_plantlist = Mannger_UI管理器.GetMannger.UI_卡牌框.gameObject;
                    if (ui_plantlist != null)
                    {
                        for (int j = 0; j < ui_plantlist.transform.childCount; j++)
                        {
                            Data_卡槽 plantble = ui_plantlist.transform.GetChild(j).GetComponent<Data_卡槽>();
                            if (plantble != null)
                            {
                                Data_单位主属性 UnitObjectData = plantble.资源_单位.GetComponent<Data_单位主属性>();
                                if (UnitObjectData != null && UnitObjectData.判断_占据格子 == true && UnitObjectData.种植判断_普通 == true &&
                                    UnitObjectData.种族_种子 == false && plantble.无法使用 == false && plantble.绿卡 == true)
                                {
                                    plantlist.Add(plantble.资源_单位);
                                }
                            }
                        }
                    }
                }
                
                // With no candidates nothing is created, but ATTACK_END still removes this unit.
                if (plantlist.Count > 0)
                {
                    // Picks one candidate uniformly and copies this unit's forward direction and
                    // faction onto the new instance.
                    GameObject plant_use = plantlist[Random.Range(0, plantlist.Count)];
                    Data_单位主属性 New = Instantiate(plant_use, transform.position, Quaternion.identity).GetComponent<Data_单位主属性>();
                    New.判断_前进方向 = Data_主属性.判断_前进方向;
                    New.判断_阵营 = Data_主属性.判断_阵营;
                }
                break;
            case ("ATTACK_END"):
                Destroy(gameObject);
                break;
        }
    }
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
}
