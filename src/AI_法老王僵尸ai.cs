using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives one unit through a string state machine ("redy", "stand", "walk", "attack", "death"),
/// polls for targets on a repeating timer, and reacts to DragonBones frame events for hits, sounds,
/// state changes and self-destruction.
/// </summary>
public class AI_法老王僵尸ai : MonoBehaviour
{
    /// <summary>
    /// All unit state shared by these methods is read and written through this component, so it
    /// must be assigned before Start runs.
    /// </summary>
    public Data_单位主属性 Data_主属性;

    void Start()
    {
        // Each instance starts its repeating target poll at the manager's current 检测_时间点, then
        // pushes that shared point forward by one frame's deltaTime and wraps it to 0 past
        // 检测_时间上限, so units created one after another get staggered first-poll offsets.
        Mannger_游戏管理器 mannger = Mannger_游戏管理器.GetMannger;
            InvokeRepeating("行动_目标集判断", mannger.检测_时间点, mannger.检测_时间间隔);
            mannger.检测_时间点 += Time.deltaTime;
            if (mannger.检测_时间点 > mannger.检测_时间上限)
        {
            mannger.检测_时间点 = 0;
        }

        // The unit begins in "redy"; only the REDY_END frame event moves it on to "stand".
        Data_主属性.状态机_状态 = "redy";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        // Runs one full Update pass inside Start, so the "redy" animation, scale and sorting order
        // are already set here; Unity still calls Update itself in this same frame.
        Update();
    }

    void Update()
    {
        // Health is checked first, so a death detected this frame is already in 状态机_状态 when the
        // state machine and animation steps run.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    public GameObject 物体_BUFF;
    public GameObject 掉落物_碎片1;
    public GameObject 掉落物_碎片2;
    public GameObject 掉落物_碎片3;
    public GameObject 掉落物_碎片4;
    public GameObject 掉落物_碎片5;
    public GameObject 掉落物_碎片6;
    void 行动_生命值检测()
    {
        // Band limits are 临界值 + (上限值 - 临界值) * k; with 上限值 100 and 临界值 10 they are 69.4 and 39.7.
        // The "!= state" tests make each branch fire only on a band change, and "< 3" keeps a dead
        // unit's lid from reverting.
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("棺材盖1").displayIndex = 0;
            Data_主属性.生命值_临界状态 = 0;

        }

        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值 &&
            Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("棺材盖1").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }

        // Health at or below 临界值 but above 0 matches no branch, so the last lid index and state
        // are kept.
        if (Data_主属性.生命值_临界状态 != 2 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("棺材盖1").displayIndex = 2;
            Data_主属性.生命值_临界状态 = 2;
        }

        // This runs every frame while health is at or below zero, so the "death" state is
        // reasserted each frame.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            // Units flagged 无尽创建 die without dropping any shards.
            if (Data_主属性.无尽创建 == false)
            {
                // Setting 临界状态 to 3 latches the drop, so the six shards are spawned only once
                // although this code runs every frame.
                if (Data_主属性.生命值_临界状态 < 3)
                {
                    // 生成碎片
                    Data_主属性.生命值_临界状态 = 3;

                    // Each shard is mirrored by 判断_当前方向 and scaled by 属性修正_尺寸. Its height is 判断_高度
                    // + k * size; with size 2, k = 1.1 gives 2.2 above 判断_高度. The ±0.25 side
                    // offsets follow the facing but are not scaled, and Y落点 is the unit's current
                    // ground y.
                    Data_掉落物主属性 data1 = Instantiate(掉落物_碎片1, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data1.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data1.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 1.1f * Data_主属性.属性修正_尺寸);
                    data1.Y落点 = transform.position.y;
                    data1.尺寸 = Data_主属性.属性修正_尺寸;
                    Data_掉落物主属性 data2 = Instantiate(掉落物_碎片2, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data2.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data2.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * 0.25f, Data_主属性.判断_高度 + 0.8f * Data_主属性.属性修正_尺寸);
                    data2.Y落点 = transform.position.y;
                    data2.尺寸 = Data_主属性.属性修正_尺寸;
                    Data_掉落物主属性 data3 = Instantiate(掉落物_碎片3, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data3.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data3.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * -0.25f, Data_主属性.判断_高度 + 0.8f * Data_主属性.属性修正_尺寸);
                    data3.Y落点 = transform.position.y;
                    data3.尺寸 = Data_主属性.属性修正_尺寸;
                    Data_掉落物主属性 data4 = Instantiate(掉落物_碎片4, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data4.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data4.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * 0.25f, Data_主属性.判断_高度 + 1.4f * Data_主属性.属性修正_尺寸);
                    data4.Y落点 = transform.position.y;
                    data4.尺寸 = Data_主属性.属性修正_尺寸;
                    Data_掉落物主属性 data5 = Instantiate(掉落物_碎片5, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data5.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data5.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * -0.25f, Data_主属性.判断_高度 + 1.4f * Data_主属性.属性修正_尺寸);
                    data5.Y落点 = transform.position.y;
                    data5.尺寸 = Data_主属性.属性修正_尺寸;
                    Data_掉落物主属性 data6 = Instantiate(掉落物_碎片6, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    data6.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    data6.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
                    data6.Y落点 = transform.position.y;
                    data6.尺寸 = Data_主属性.属性修正_尺寸;
                }
            }
        }


    }

    void 行动_层更新()
    {
        // A higher y gives a lower sorting order, so units further down the screen draw in front;
        // y = 2.35 gives -235, with the int cast truncating toward zero.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    //动画行为
    public string 状态机_当前动画;
    void 行动_动画更新()
    {
        // Facing is copied from 判断_前进方向 every frame, and its sign flips the X scale on the next
        // line.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // A fade is started only when the state string changes. The clip name is the state plus
        // "0", such as "attack0". The -1 arguments leave fade time and play count to the animation
        // data.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int num = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + num, -1.0f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        // timeScale is recomputed every frame with a fresh 0.8–1.2 random factor, so playback
        // speed jitters from frame to frame.
        if (Data_主属性.状态机_状态 == "stand" || Data_主属性.状态机_状态 == "redy")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);
        }

        if (Data_主属性.状态机_状态 == "walk")
        {
            // Walking divides by size, so a unit at size 2 plays its walk cycle at half speed.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * Random.Range(0.8f, 1.2f);
        }

        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }

        if (Data_主属性.状态机_状态 == "death")
        {
            // Death playback ignores the move and attack speed modifiers.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }

    void 行动_状态机()
    {

        // The attack cooldown builds up scaled time until it reaches 攻击_间隔上限. It can overshoot by
        // one frame's step, and it is reset to 0 by the ATTACK frame event.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += (Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
        }

        // A target that no longer passes 判断_目标判断 is dropped here, between polls.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (!判断_目标判断(Data_主属性.判断_当前目标))
                Data_主属性.判断_当前目标 = null;
        }


        // "stand" and "walk" may switch to "attack", and "attack" falls back to "stand" when
        // attacking is disabled. "death" has no exit; it ends only through the DEATH event.
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                if (Data_主属性.特征_无法攻击 == false) // 攻击状态判断
                {
                    状态改变_攻击();
                }
                break;
            case "walk":

                if (Data_主属性.特征_无法攻击 == false) // 攻击状态判断
                {
                    状态改变_攻击();
                }

                break;
            case "attack":

                if (Data_主属性.特征_无法攻击 == true)
                {
                    Data_主属性.状态机_状态 = "stand";
                }

                break;
            case "death":

                break;
        }
    }

    void 行动_目标集判断()
    {
        // Row 0 means the unit takes part in no row, and no target is searched for. The loop does
        // not break, so the last qualifying unit in the list wins; if none qualify, the earlier
        // target is kept.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && 判断_目标判断(list[i]))
                {
                    Data_主属性.判断_当前目标 = list[i];
                }
            }
        }
    }

    void 状态改变_攻击()
    {
        // Attacking needs both a target and a full cooldown; otherwise the state is left
        // unchanged.
        if (Data_主属性.判断_当前目标 == null)
            return;


        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            Data_主属性.状态机_状态 = "attack";

        }
    }

    //攻击返回
    bool 判断_目标判断(Data_单位主属性 data)
    {
        // A unit qualifies when it is alive, has 状态_法老王BUFF at 2 or less, is not itself labelled
        // 法老王僵尸, is in the same camp, and is a creature that can be detected.
        if (data.生命值_当前值 <= 0 || data.状态_法老王BUFF > 2 || data.标签 == "法老王僵尸")
            return false;

        if (Data_主属性.判断_阵营 != data.判断_阵营 || !data.判断_生物)
            return false;

        if (data.特性_无法被单位检测)
            return false;

        // Units behind the facing direction by more than their own 判断_厚度 are rejected.
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x - data.判断_厚度)
                return false;
        }
        else
        {
            if (data.transform.position.x > transform.position.x + data.判断_厚度)
                return false;
        }

        // With 攻击_范围 3 and size 1.5 the reach is 4.5, so a unit 5 away with 判断_厚度 0.6 (5 - 0.6 =
        // 4.4) is still in range.
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
            return false;

        if (data.判断_行 != Data_主属性.判断_行)
            return false;

        return true;
    }

    //音频事件
    void 事件响应_伤害(object[] A)
    {
        // Element 3 of the payload is cast to int, and only types 1 to 3 play a hurt sound.
        int type = (int)A[3];
        switch (type)
        {
            case 1:
            case 2:
            case 3:
                // Random.Range with int bounds excludes the maximum, so any clip can be picked;
                // each sound list must hold at least one clip.
                输出.输出_音效(音效_受伤[Random.Range(0, 音效_受伤.Count)]);
                break;
        }
    }

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_受伤 = new List<AudioClip>();
    public List<AudioClip> 音效_落地 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();
    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK"://攻击
                // The cooldown restarts on the attack frame itself, not when the "attack" state is
                // entered.
                Data_主属性.攻击_间隔 = 0;
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                if (Data_主属性.判断_当前目标 != null)
                {
                    // The row's units are copied into a new list and looped over from that copy.
                    List<Data_单位主属性> list_temp = new List<Data_单位主属性>();//临时变量
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                        list_temp.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));//增加给锁定的单位
                    // a counts the units affected; at most three qualifying units, in list order,
                    // are hit per attack.
                    int a = 0;
                    for (int i = 0; i < list_temp.Count; i++)
                    {
                        if (list_temp[i] != null && 判断_目标判断(list_temp[i]))
                        {
                            // The BUFF visual is spawned only for a unit that has no buff yet,
                            // placed at 判断_身高 * 属性修正_尺寸. The status call below runs for every
                            // qualifying unit.
                            if (list_temp[i].状态_法老王BUFF <= 0)
                            {
                                 TX_法老王Buff BUFF = Instantiate(物体_BUFF).GetComponent<TX_法老王Buff>();
                                BUFF.Data_主属性 = list_temp[i];
                                BUFF.高度 = list_temp[i].判断_身高* list_temp[i].属性修正_尺寸;
                            }
                            输出.输出_状态(list_temp[i].gameObject, "法老王BUFF", 8);
                            a++;
                            if (a >= 3)
                                break;
                        }
                    }
                }
                break;
            case "DEATH_SOUND"://死亡
                输出.输出_音效(音效_死亡[Random.Range(0, 音效_死亡.Count)]);
                break;
            // The end of the spawn animation hands the unit to the state machine in "stand".
            case "REDY_END"://出生结束
                Data_主属性.状态机_状态 = "stand";
                break;
            case "REDY":
                输出.输出_音效(音效_落地[Random.Range(0, 音效_落地.Count)]);
                break;
            case "ATTACK_END"://攻击结束
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH"://死亡
                // The object is destroyed only when the death animation reaches its DEATH frame.
                Destroy(gameObject);
                break;
        }
    }
}
