/*
 * Drives one shield-support enemy unit through a stand, walk, attack and death state machine kept
 * on its Data_单位主属性 record. A repeating scan picks the nearest valid enemy in its row. Each frame,
 * Update checks health, advances the state, syncs the DragonBones animation and sets the draw
 * order. Its hits deal energy damage through an ATTACK frame event. When its health first reaches
 * zero it gives a Z护盾 status to nearby allies in its row and spawns a shield object for those
 * without one; the DEATH frame event later destroys it.
 */
using DragonBones;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AI_Z科技护盾机器人ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();
    public List<AudioClip> 音效_铁桶 = new List<AudioClip>();

    /// <summary>
    /// This prefab is spawned on allies that have no shield and must carry a TX_Z护盾Buff component.
    /// </summary>
    public GameObject 物体_护盾;

    // Start is called before the first frame update
    void Start()
    {
        Mannger_游戏管理器 游戏管理器 = Mannger_游戏管理器.GetMannger;
        // First scans are staggered through the manager's shared offset, which advances by one
        // frame's time per unit and wraps to 0 past 检测_时间上限.
        InvokeRepeating("行动_目标集判断", 游戏管理器.检测_时间点, 游戏管理器.检测_时间间隔);
        游戏管理器.检测_时间点 += Time.deltaTime;
        if (游戏管理器.检测_时间点 > 游戏管理器.检测_时间上限)
        {
            游戏管理器.检测_时间点 = 0;
        }

        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }


    //-----------------------------------------


    private void 行动_生命值检测()
    {
        // The death state is set again every frame while health is at or below zero. Stage flag 1
        // makes the sound and the ally shield pass run only once.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            if (Data_主属性.生命值_临界状态 != 1)
            {
                Data_主属性.生命值_临界状态 = 1;
                输出.输出_音效(音效_死亡[UnityEngine.Random.Range(0, 音效_死亡.Count)]);

                List<Data_单位主属性> 列表 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
                for (int a = 0; a < 列表.Count; ++a)
                {
                    if (列表[a] != null)
                    {
                        if (判断_目标判断_亡语(列表[a]))
                        {
                            // A shield object is spawned only for allies whose 状态_Z护盾 is 0 or
                            // less. Every eligible ally still receives the Z护盾 status with value
                            // 4.
                            if (列表[a].状态_Z护盾 <= 0)
                            {
                                GameObject 护盾_spawn = Instantiate(物体_护盾);
                                TX_Z护盾Buff 护盾_buff = 护盾_spawn.GetComponent<TX_Z护盾Buff>();
                                // Shield scale grows with body size: 体型 1 gives 0.4 + 0.4 = 0.8,
                                // and 体型 2 gives 1.2.
                                float 缩放比例 = 0.4f + 0.4f * 列表[a].判断_体型;
                                护盾_spawn.transform.localScale = new Vector3(缩放比例, 缩放比例, 缩放比例);
                                护盾_buff.Data_主属性 = 列表[a];
                                护盾_buff.高度 = 0;
                            }
                            输出.输出_状态(列表[a].gameObject, "Z护盾", 4);
                            
                        }
                    }
                }
            }
        }
    }

    private void 行动_层更新()
    {
        // The sorting order is y times -100, so units lower on screen draw in front.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // A clip fades in only when the state changes, and its name is the state plus 0 (for
        // example walk0). Playback speed gets a fresh random 0.8–1.2 factor each frame.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 随机 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 随机, -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        
    }

    private void 行动_状态机()
    {
        // A target that no longer passes the checks is dropped before a transition is chosen.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        string 状态 = Data_主属性.状态机_状态;
        // Stand or walk with a target becomes attack when attacking is allowed. Stand without a
        // target becomes walk when moving is allowed.
        if (!Data_主属性.特征_无法攻击)
        {
            if (状态 == "stand" || 状态 == "walk") { 状态改变_攻击(); }
        }
        if (!Data_主属性.特征_无法移动 && 状态 == "stand")
        {
            状态改变_移动();
        }
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "walk":
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                break;
            // Attack has no end event here; it falls back to stand once the target is lost or
            // attacking is disabled.
            case "attack":
                if (Data_主属性.特征_无法攻击) { Data_主属性.状态机_状态 = "stand"; break; }
                if (Data_主属性.判断_当前目标 == null) { Data_主属性.状态机_状态 = "stand"; break; }
                break;
            case "death":
                break;
        }
    }

    private void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 列表 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int a = 0; a < 列表.Count; ++a)
            {
                if (列表[a] != null)
                {
                    // A candidate must be strictly nearer than the target chosen so far, so the
                    // pass ends on the nearest valid unit.
                    if (判断_目标判断(列表[a])) { Data_主属性.判断_当前目标 = 列表[a]; }
                }
            }
        }
    }


    //-----------------------------------------


    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            Data_主属性.状态机_状态 = "attack";
        }
    }

    private void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null) { Data_主属性.状态机_状态 = "walk"; }
    }

    public string 状态机_当前动画;


    //-----------------------------------------


    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0) { return false; }
        if (Data_主属性.判断_阵营 == data.判断_阵营) { return false; }
        if (data.特性_无法被单位检测) { return false; }
        // Ground, low and low-air units are accepted. The facing check lets through a target that
        // is behind by up to its 厚度.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) { return false; }
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x - data.判断_厚度) { return false; }
        }
        else
        {
            if (data.transform.position.x > transform.position.x + data.判断_厚度) { return false; }
        }
        // Reach is 攻击_范围 times 尺寸, measured to the target's edge (distance minus 厚度).
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸) { return false; }
        if (data.判断_行 != Data_主属性.判断_行) { return false; }
        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度) { return false; }
            }
        }
        return true;
    }

    private bool 判断_目标判断_亡语(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0) { return false; }
        // The death pass picks allies only and skips units whose 标签 is Z科技护盾机器人. It reaches 5 × 尺寸
        // by edge distance within the same row, and facing does not matter.
        if (Data_主属性.判断_阵营 != data.判断_阵营 || data.标签 == "Z科技护盾机器人") { return false; }
        if (data.特性_无法被单位检测) { return false; }
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > 5 * Data_主属性.属性修正_尺寸) { return false; }
        if (data.判断_行 != Data_主属性.判断_行) { return false; }

        return true;
    }

    private void 事件响应_伤害(object[] A)
    {
        // Element 3 is read as the ammo type; melee, straight and area hits each play a 音效_铁桶
        // clip.
        伤害_弹药类型 行 = (伤害_弹药类型)A[3];
        switch (行)
        {
            case 伤害_弹药类型.常规近战:
                输出.输出_音效(音效_铁桶[UnityEngine.Random.Range(0, 音效_铁桶.Count)]);
                break;
            case 伤害_弹药类型.直线弹药:
                输出.输出_音效(音效_铁桶[UnityEngine.Random.Range(0, 音效_铁桶.Count)]);
                break;
            case 伤害_弹药类型.范围伤害:
                输出.输出_音效(音效_铁桶[UnityEngine.Random.Range(0, 音效_铁桶.Count)]);
                break;
        }
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // The attack sound plays on every ATTACK event, even without a target. Damage and
                // the brief 受伤 status need a target.
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                if (Data_主属性.判断_当前目标 != null)
                {
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                    输出.输出_伤害(this.gameObject, Data_主属性.判断_当前目标.gameObject, Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.能量, 伤害_弹药类型.特殊弹药, false);
                }
                break;
            case "DEATH":
                // The unit is removed only when the death animation fires DEATH.
                Destroy(this.gameObject);
                break;
        }
    }
}
