/*
 * Drives a large-area explosive unit with a dormant start. In daytime without 特性_使用咖啡豆 it begins
 * in "sj"; otherwise it begins in "attack". The ATTACK frame event runs two damage passes: enemies
 * within 攻击_范围 across seven rows, then non-mushroom units within a fixed small radius across three
 * rows. Frame events then move the state through "attack" to "death" and finally destroy the
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_毁灭菇ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 物体_光芒;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    public string 状态机_当前动画;
    void Start()
    {
        if (Mannger_游戏管理器.GetMannger.游戏属性_白天 && !Data_主属性.特性_使用咖啡豆)
        {
            Data_主属性.状态机_状态 = "sj";
        }
        else
            Data_主属性.状态机_状态 = "attack";

        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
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

            // A unit killed while still in "sj" is removed without playing the death clip.
            if (Data_主属性.状态机_状态 == "sj")
            {
                Destroy(gameObject);
                return;
            }
            Data_主属性.状态机_状态 = "death";
        }
    }
    void 行动_层更新()
    {
        if (Data_主属性.状态机_状态 == "death")
            Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 1000;
        else
            Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        //状态更新
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0,  Data_主属性.判断_高度);
        
        //动作播放
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int _temp = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + _temp.ToString(), -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        //速度更新
        if(Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "sj" || Data_主属性.状态机_状态 == "xl")
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度*  Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,  1.2f);

        if (Data_主属性.状态机_状态 == "attack")
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);

        if (Data_主属性.状态机_状态 == "death")
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(1.3f, 1.4f);
    }
    void 行动_状态机()
    {
        var temp_zt = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        switch (temp_zt)
        {
            case "stand":
                break;
            case "attack":
                break;
            case "death":
                break;
        }
    }

    bool 判断_目标判断(Data_单位主属性 data)
    {
        //——————单位为死亡状态
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }

        if (data.特性_无法被单位检测)
            return false;


        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)
        {//——————单位为空中
            return false;
        }

        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Has no camp check, so allied units that are not 种族_蘑菇 also pass. The radius is fixed at 4 ×
    /// 属性修正_尺寸 instead of 攻击_范围: with 尺寸 1, a unit 4.5 away with thickness 0.8 scores 3.7 and
    /// passes.
    /// </summary>
    bool 判断_目标判断_小范围(Data_单位主属性 data)
    {
        //——————单位为死亡状态
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (data.种族_蘑菇)
        {
            return false;
        }
        if (data.特性_无法被单位检测)
            return false;


        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)
        {//——————单位为空中
            return false;
        }

        if (!(Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 <= 4 * Data_主属性.属性修正_尺寸))
        {
            return false;
        }
        return true;
    }


    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);

                // The glow object is spawned at the world origin, not at this unit's position.
                Instantiate(物体_光芒, new Vector3(0, 0, 0), Quaternion.identity);

                // The first pass covers rows -3 to +3 around the unit's row, with null rows
                // skipped.
                List<Data_单位主属性> _temp_mbzj = new List<Data_单位主属性>();
                var temp_list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                if (temp_list != null)
                    _temp_mbzj.AddRange(temp_list);
                temp_list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1);
                if (temp_list != null)
                    _temp_mbzj.AddRange(temp_list);
                temp_list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 2);
                if (temp_list != null)
                    _temp_mbzj.AddRange(temp_list);
                temp_list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 3);
                if (temp_list != null)
                    _temp_mbzj.AddRange(temp_list);

                temp_list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1);
                if (temp_list != null)
                    _temp_mbzj.AddRange(temp_list);
                temp_list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 2);
                if (temp_list != null)
                    _temp_mbzj.AddRange(temp_list);
                temp_list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 3);
                if (temp_list != null)
                    _temp_mbzj.AddRange(temp_list);

                for (int i = 0; i < _temp_mbzj.Count; i++)
                {
                    if (_temp_mbzj[i] != null)
                    {
                        if (判断_目标判断(_temp_mbzj[i]))
                        {
                            输出.输出_防具伤害(gameObject, _temp_mbzj[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.爆炸, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);
                            输出.输出_伤害(gameObject, _temp_mbzj[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.爆炸, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, true);
                            输出.输出_状态(_temp_mbzj[i].gameObject, "受伤", 0.1f);
                        }
                    }
                }


                // The second pass covers rows -1 to +1 and applies body damage only, with no armor
                // damage. A unit that passes both checks is damaged in both passes.
                _temp_mbzj = new List<Data_单位主属性>();
                temp_list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                if (temp_list != null)
                    _temp_mbzj.AddRange(temp_list);
                temp_list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1);
                if (temp_list != null)
                    _temp_mbzj.AddRange(temp_list);
                temp_list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1);
                if (temp_list != null)
                    _temp_mbzj.AddRange(temp_list);


                for (int i = 0; i < _temp_mbzj.Count; i++)
                {
                    if (_temp_mbzj[i] != null)
                    {
                        if (判断_目标判断_小范围(_temp_mbzj[i]))
                        {
                            输出.输出_伤害(gameObject, _temp_mbzj[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.爆炸, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, true);
                            输出.输出_状态(_temp_mbzj[i].gameObject, "受伤", 0.1f);
                        }
                    }
                }
                break;
            case "ZD":
                // The ZD event only shakes the camera and does not change state.
                Mannger_镜头管理器.GetMannger.震动(0.1f);
                break;
            case "XL_END":
                // XL_END moves the unit into "attack", whose clip carries the ATTACK event.
                Data_主属性.状态机_状态 = "attack";
                break;
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "death";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
}
