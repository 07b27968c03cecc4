/*
 * Runs a unit with no attack of its own that tracks a coconut count. Each frame it shows as many
 * coconut slots as 椰子 holds, swaps the body display across three health bands, and syncs animation
 * and sort order. Dropping into a lower band, or reaching 0 health, spends a coconut on 椰子爆炸,
 * which damages every other detectable unit nearby, allies included, and spawns an explosion
 * effect. 事件响应_伤害 adds coconuts up to three. After death, the DEATH_ATTACK frame event hits nearby
 * foes at full damage, and DEATH destroys the object.
 */
using System;
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;

public class AI_燃爆椰子树ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 物体_爆炸;
    public string 状态机_当前动画;
    /// <summary>
    /// Coconut count: each addition is capped at 3, a coconut is spent only when the count is
    /// positive, and only values 0 to 3 change the slot displays.
    /// </summary>
    public int 椰子;
    void Start()
    {
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener(DragonBones.EventObject.FRAME_EVENT, 响应_事件响应);
        // Calling Update once here applies slots, body display, scale and the first animation
        // before the first frame.
        Update();
    }

    void Update()
    {
        行动_生命值检测();
        行动_动画更新();
        行动_层更新();
    }

    private void 行动_生命值检测()
    {
        if (椰子 == 0)
        {
            // displayIndex -1 hides a slot and 0 shows its first display, so the count sets how
            // many coconut slots are visible.
            Data_主属性.Data_Arm.armature.GetSlot("椰子1").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("椰子2").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("椰子3").displayIndex = -1;
        }
        if (椰子 == 1)
        {
            Data_主属性.Data_Arm.armature.GetSlot("椰子1").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("椰子2").displayIndex = -1;
            Data_主属性.Data_Arm.armature.GetSlot("椰子3").displayIndex = -1;
        }
        if (椰子 == 2)
        {
            Data_主属性.Data_Arm.armature.GetSlot("椰子1").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("椰子2").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("椰子3").displayIndex = -1;
        }
        if (椰子 == 3)
        {
            Data_主属性.Data_Arm.armature.GetSlot("椰子1").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("椰子2").displayIndex = 0;
            Data_主属性.Data_Arm.armature.GetSlot("椰子3").displayIndex = 0;
        }

        //行动部分
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 0;
            Data_主属性.生命值_临界状态 = 0;
        }
        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值
            && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 1;
            // A coconut bursts only when moving down into this band; healing back to band 0 resets
            // the state without a burst, so a later drop bursts again.
            if (椰子 > 0 && Data_主属性.生命值_临界状态 < 1)
            {
                椰子爆炸();
            }
            Data_主属性.生命值_临界状态 = 1;
        }
        if (Data_主属性.生命值_临界状态 != 2 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 2;
            // A drop from 80 to 30 in one frame skips band 1 entirely, so only one coconut bursts
            // for it.
            if (椰子 > 0 && Data_主属性.生命值_临界状态 < 2)
            {
                椰子爆炸();
            }
            Data_主属性.生命值_临界状态 = 2;
        }

        // This runs every frame, so at 0 health the coconuts burst one per frame until none
        // remain.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            if (椰子 > 0)
            {
                椰子爆炸();
            }
        }
    }
    public void 椰子爆炸()
    {
        椰子--;
        Mannger_镜头管理器.GetMannger.震动(0.2f);
        输出.输出_音效(音效_死亡[Random.Range(0, 音效_死亡.Count)]);

        List<Data_单位主属性> units = new List<Data_单位主属性>();
        if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
        {
            units.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
        }
        if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
        {
            units.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
        }
        if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
        {
            units.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
        }
        for (int i = 0; i < units.Count; i++)
        {
            if (units[i] != null)
            {
                if (判断_目标判断_椰子(units[i]))
                {
                    // Same-row units take half of 攻击_伤害值 and adjacent-row units a quarter, both
                    // times the modifier: 攻击_伤害值 40 gives 20 and 10.
                    if (units[i].判断_行 == Data_主属性.判断_行)
                    {
                        输出.输出_伤害(gameObject, units[i].gameObject,  Data_主属性.攻击_伤害值 * 0.5f * Data_主属性.属性修正_伤害值, 伤害_攻击类型.爆炸, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, false);
                    }
                    else
                    {
                        输出.输出_伤害(gameObject, units[i].gameObject,  Data_主属性.攻击_伤害值 * 0.25f * Data_主属性.属性修正_伤害值, 伤害_攻击类型.爆炸, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, false);
                    }
                    输出.输出_状态(units[i].gameObject, "受伤", 0.1f);
                }
            }
        }
        // The effect spawns at this unit's height offset and is mirrored to its facing.
        GameObject _死亡爆炸 = Instantiate(物体_爆炸, transform.position + new Vector3(0, Data_主属性.判断_高度, 0), Quaternion.identity);
        _死亡爆炸.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
    }
    private void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    //AI行为方法,判断范围目标
    bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        // Foe filter for DEATH_ATTACK: alive, other faction, detectable, one of five collision
        // types, and horizontal gap minus the target's thickness within 4.
        if (data.生命值_当前值 <= 0)
            return false;
        //判断目标是否为同阵营
        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;
        if (data.特性_无法被单位检测)
            return false;

        //切换可行走判断
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)
            return false;

        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 > 4)
            return false;

        return true;
    }
    bool 判断_目标判断_椰子(Data_单位主属性 data)
    {
        // Burst filter with no faction check, so allies in reach are hit too; only this unit
        // itself is excluded.
        if (data.生命值_当前值 <= 0)
            return false;
        if (data == Data_主属性)
            return false;
        if (data.特性_无法被单位检测)
            return false;

        //切换可行走判断
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低空 && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)
            return false;

        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 > 4)
            return false;

        return true;
    }
    private void 行动_动画更新()
    {
        // Facing is copied from the forward direction before scaling, so a change in 判断_前进方向
        // mirrors the sprite in the same frame.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int point = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + point, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        // Only stand and death set playback speed, each with a fresh 0.8–1.2 random factor every
        // frame.
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        Debug.Log(obj.name);
        //动画帧事件
        switch (obj.name)
        {
            case "DEATH_ATTACK":
                Mannger_镜头管理器.GetMannger.震动(0.2f);
                输出.输出_音效(音效_死亡[Random.Range(0, 音效_死亡.Count)]);

                List<Data_单位主属性> units = new List<Data_单位主属性>();
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    units.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                {
                    units.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                {
                    units.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));
                }
                for (int i = 0; i < units.Count; i++)
                {
                    if (units[i] != null)
                    {
                        if (判断_目标判断_范围(units[i]))
                        {
                            // Each foe takes armor damage and regular damage of the full 攻击_伤害值
                            // times the modifier, double the same-row coconut amount, then a 0.1
                            // 受伤 status.
                            输出.输出_防具伤害(gameObject, units[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.爆炸, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害);
                            输出.输出_伤害(gameObject, units[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.爆炸, 伤害_属性类型.物理, 伤害_弹药类型.范围伤害, true);
                            输出.输出_状态(units[i].gameObject, "受伤", 0.1f);
                        }
                    }
                }
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
    private void 事件响应_伤害(object[] A)
    {
        // Element 5 of the argument array is cast to a GameObject; a coconut is added only if it
        // carries Data_单位主属性 with 种族_燃爆 set and the same faction, up to 3.
        Data_单位主属性 _单位 = ((GameObject)A[5]).GetComponent<Data_单位主属性>();
        if (_单位 && _单位.种族_燃爆 && _单位.判断_阵营 == Data_主属性.判断_阵营 && 椰子 < 3)
        {
            椰子 += 1;
        }
    }
    //音效
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();
}
