/*
 * Drives a unit whose attack hits every valid enemy ahead in its row at once, dealing damage and
 * applying the 黏糊 status. Start picks the first state: "sj" in daytime unless 特性_使用咖啡豆 is set,
 * otherwise stand; only stand can begin an attack. Update checks health, runs the state machine,
 * and syncs animation, facing and sort order with the shared Data_主属性. A staggered InvokeRepeating
 * scan picks a target once 攻击_间隔 is full. Frame events deal the hits, spawn 物体_子弹, and return the
 * unit to stand.
 */
using DragonBones;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class AI_黏液菇ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 物体_子弹;
    public List<AudioClip> 音效_发射 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    public string 状态机_当前动画;

    void Start()
    {
        Mannger_游戏管理器 MM = Mannger_游戏管理器.GetMannger;
        // Scans start at the manager's shared offset, which each new unit then moves one frame on,
        // wrapping to 0 past 检测_时间上限.
        InvokeRepeating(nameof(行动_目标集判断), MM.检测_时间点, MM.检测_时间间隔);

        MM.检测_时间点 += Time.deltaTime;
        if (MM.检测_时间点 > MM.检测_时间上限)
        {
            MM.检测_时间点 = 0;
        }

        // A unit starting in sj never attacks through 行动_状态机, because attacks begin only from
        // stand; XL_END is the shown event that returns it there.
        if (Mannger_游戏管理器.GetMannger.游戏属性_白天 && Data_主属性.特性_使用咖啡豆 == false)
        {
            Data_主属性.状态机_状态 = "sj";
        }
        else
        {
            Data_主属性.状态机_状态 = "stand";
        }

        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        // One immediate update applies the chosen state's animation, scale and sort order in the
        // first frame.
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
        // Sorting order is y × -100 truncated, so y = 1.27 gives -127 and draws behind a unit at y
        // = 0.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int Index = 0;
            // The state plus "0" names the animation, e.g. "sj0" or "attack0".
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + Index, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        // sj and xl play at the move-speed rate like stand, each frame with a fresh 0.8–1.2 random
        // factor.
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "sj" || Data_主属性.状态机_状态 == "xl")
        {
            Data_主属性.Data_Arm.animation.timeScale =
                Data_主属性.属性修正_全局速度 *
                Data_主属性.属性修正_移动速度 *
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
         if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale =
                Data_主属性.属性修正_全局速度 *
                Data_主属性.属性修正_攻击速度 *
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }
    void 行动_状态机()
    {
        // The held target is re-checked every frame and cleared once it fails; the timed scan is
        // the only source of a new one.
        if (Data_主属性.判断_当前目标 != null && 判断_目标判断(Data_主属性.判断_当前目标) == false)
        {
            Data_主属性.判断_当前目标 = null;
        }

        string Data_当前动画 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        if(Data_主属性.特征_无法攻击 == false)
        {
            if (Data_当前动画 == "stand")
            {
                状态改变_攻击();
            }
        }

        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The interval refills in every state, including sj, scaled by global speed, attack
            // speed and game speed.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;

            case "attack":
                // Losing the ability to attack cancels the attack, and clearing 状态机_当前动画 restarts
                // the stand animation.
                if (Data_主属性.特征_无法攻击)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
                }
                break;

            case "death":
                break;
        }
    }
    void 行动_目标集判断()
    {
        // Scanning waits for a full interval and a nonzero row, then takes the first passing unit
        // in the manager's row list.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> ListData = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

            for (int i = 0; i < ListData.Count; i++)
            {
                if (ListData[i] != null && 判断_目标判断(ListData[i]))
                {
                    Data_主属性.判断_当前目标 = ListData[i];
                    break;
                }
            }
        }
    }
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
            {
                if (Data_主属性.状态机_状态 != "attack")
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "attack";
                }
            }
        }
    }
    bool 判断_目标判断(Data_单位主属性 data)
    {
        // Range is the x/y distance times 属性修正_尺寸 within the same row; 攻击_范围 3 at size 1 reaches
        // 3.
        float 距离 = Vector2.Distance(transform.position, data.transform.position);
        if (data.生命值_当前值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.特性_无法被单位检测)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低矮 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }

        // Enemies behind the facing are rejected; one at the same x passes in both directions.
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > transform.position.x)
            {
                return false;
            }
        }

        if (距离 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 && data.判断_行 == Data_主属性.判断_行)
        {
            return true;
        }

        return false;
    }
    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // The interval restarts near zero with ±0.05 jitter, so with 攻击_间隔上限 1 the next
                // attack needs 0.95–1.05 of scaled time.
                Data_主属性.攻击_间隔 = Random.Range(-0.05f, 0.05f);

                // 音效_发射 must hold a clip, since Random.Range(0, 0) returns 0 and an empty list
                // throws.
                输出.输出_音效(音效_发射[Random.Range(0, 音效_发射.Count)]);

                // Hits every enemy in the row that passes 判断_目标判断, not just 判断_当前目标, under the
                // same range and facing rules.
                List<Data_单位主属性> ListData = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                for (int i = 0; i < ListData.Count; i++)
                {
                    if (ListData[i] != null && 判断_目标判断(ListData[i]))
                    {
                        bool 护甲穿透 = false;
                        // Units with armour that guards only the front or only part of the body
                        // get the armour-damage call and the main hit with 护甲穿透 true; others get
                        // the main hit alone.
                        if(ListData[i].防具_特性_仅前端保护 || ListData[i].防具_特性_仅局部保护)
                        {
                            护甲穿透 = true;
                            输出.输出_防具伤害(gameObject, ListData[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.毒液, 伤害_弹药类型.直线弹药);
                        }
                        输出.输出_伤害(gameObject, ListData[i].gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.毒液, 伤害_弹药类型.直线弹药, 护甲穿透);

                        // A clip from 音效_攻击 is picked for each unit hit, so it too needs at least
                        // one entry once anything is hit.
                        输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                        输出.输出_状态(ListData[i].gameObject, "受伤", 0.1f);

                        // 受伤 is applied for 0.1 to every unit hit, but 黏糊 for 4 is skipped for
                        // units immune to it or to negative effects.
                        if(ListData[i].特性_免疫黏糊 == false && ListData[i].特性_免疫负面效果 == false)
                        {
                            输出.输出_状态(ListData[i].gameObject, "黏糊", 4);
                        }
                    }
                }
                break;
            case "YW":
                // Spawns 物体_子弹 1.5 ahead and 0.9 up, both scaled by size; facing -1 at size 1
                // gives offset (-1.5, 0.9). Its y scale gets 0.8–1.2 jitter, and nothing else is
                // set on it.
                Instantiate(物体_子弹, transform.position + new Vector3(1.5f * Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, 0.9f * Data_主属性.属性修正_尺寸, 0), Quaternion.identity).transform.localScale = new Vector3(Data_主属性.属性修正_尺寸 * Data_主属性.判断_当前方向, Data_主属性.属性修正_尺寸 * Random.Range(0.8f, 1.2f), Data_主属性.属性修正_尺寸);
                break;
            case "ATTACK_END":
                // Returning to stand after each attack lets 行动_状态机 start the next one once the
                // interval is full again.
                Data_主属性.状态机_状态 = "stand";
                break;
            case "XL_END":
                // Leaves the xl state for stand, from which attacks can begin.
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
}
