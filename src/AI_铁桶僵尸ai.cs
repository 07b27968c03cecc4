/*
 * Runs one unit each frame. Health checks come first: armour and health thresholds swap skeleton
 * displays and spawn falling parts. Next comes a stand/walk/attack/death state machine, and then
 * the DragonBones animation and sorting order are synced. A target scan runs on a staggered
 * InvokeRepeating timer and writes the chosen enemy into the shared Data_单位主属性, which the
 * per-frame state machine rechecks and may clear. Frame events from the skeleton's animations feed
 * back in: they set the walk step rate, play attack sounds and destroy the object at the end of
 * the death animation.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AI_铁桶僵尸ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 掉落物_胳膊;
    public GameObject 掉落物_头部;
    public GameObject 掉落物_铁桶;   
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击障碍 = new List<AudioClip>();
    public List<AudioClip> 音效_吞噬 = new List<AudioClip>();
    public List<AudioClip> 音效_断肢 = new List<AudioClip>();
    public List<AudioClip> 音效_倒地 = new List<AudioClip>();
    public List<AudioClip> 音效_铁桶 = new List<AudioClip>();
    public string 状态机_当前动画;
    public float 移动速率;

    // Start is called before the first frame update
    void Start()
    {
        Mannger_游戏管理器 Mannger_游戏管理器 = Mannger_游戏管理器.GetMannger;
        // Each new unit starts its repeating scan at the manager's current offset. It then
        // advances that shared offset by one frame's time, wrapping to 0 past 检测_时间上限, so units
        // spawned together scan on different frames.
        InvokeRepeating("行动_目标集判断", Mannger_游戏管理器.检测_时间点, Mannger_游戏管理器.检测_时间间隔);
        Mannger_游戏管理器.检测_时间点 += Time.deltaTime;
        if (Mannger_游戏管理器.检测_时间点 > Mannger_游戏管理器.检测_时间上限)
        {
            Mannger_游戏管理器.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        // The frameEvent callbacks drive the walk step rate, attack sounds and the final Destroy,
        // so without this listener the unit never moves or goes away.
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
        // Runs one update pass inside Start, so the stand animation, scale and sorting order are
        // applied before the next Update.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // Order matters here: the health checks can set "death" before the state machine runs, and
        // the animation update then fades to whatever state was just chosen.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    private void 行动_生命值检测()
    {
        // Armour stages go 0→1→2→3, and each check reads the stage written by the one before, so
        // one large hit can run all three in a single call. With 防具_上限值 1100 the display changes
        // at 726 and 363; at 0 the slot is hidden and the drop spawns.
        if (Data_主属性.防具_临界状态 == 0 && Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.66f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("铁桶").displayIndex = 1;
            Data_主属性.防具_临界状态 = 1;
        }
        if (Data_主属性.防具_临界状态 == 1 && Data_主属性.防具_当前值 <= Data_主属性.防具_上限值 * 0.33f)
        {
            Data_主属性.Data_Arm.armature.GetSlot("铁桶").displayIndex = 2;
            Data_主属性.防具_临界状态 = 2;
        }
        if (Data_主属性.防具_临界状态 == 2 && Data_主属性.防具_当前值 <= 0)
        {
            Data_主属性.Data_Arm.armature.GetSlot("铁桶").displayIndex = -1;
            Data_主属性.防具_临界状态 = 3;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            // In 无尽创建 mode no drop object is spawned, but the slot change and the sound still
            // happen.
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 Data_掉落物 = Instantiate(掉落物_铁桶, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                // The drop is mirrored with the unit's facing and scaled by its size. Its image
                // starts 2.4 size units above the body height, and Y落点 is set to the unit's own y.
                Data_掉落物.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                Data_掉落物.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2.4f * Data_主属性.属性修正_尺寸);
                Data_掉落物.Y落点 = transform.position.y;
                Data_掉落物.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        // The first health stage fires halfway between the maximum and 生命值_临界值. With 上限 270 and
        // 临界值 90 the threshold is (270-90)*0.5+90 = 180.
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= ((Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值))
        {
            Slot arm = Data_主属性.Data_Arm.armature.GetSlot("右手");
            arm.displayIndex = 1;
            arm.displayController = "death0";
            Data_主属性.生命值_临界状态 = 1;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 Data_掉落物 = Instantiate(掉落物_胳膊, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                Data_掉落物.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                Data_掉落物.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 0.6f * Data_主属性.属性修正_尺寸);
                Data_掉落物.Y落点 = transform.position.y;
                Data_掉落物.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        // The multiplier 0 makes this threshold exactly 生命值_临界值. Reaching it hides the 头部 and 嘴
        // slots and zeroes armour, so on the next call the armour chain above runs through to
        // stage 3 and the 铁桶 drop spawns as well.
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= ((Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值))
        {
            Slot arm0 = Data_主属性.Data_Arm.armature.GetSlot("头部");
            arm0.displayIndex = -1;
            arm0.displayController = "null";
            Slot jaw = Data_主属性.Data_Arm.armature.GetSlot("嘴");
            jaw.displayIndex = -1;
            jaw.displayController = "null";
            Data_主属性.生命值_临界状态 = 2;
            输出.输出_音效(音效_断肢[Random.Range(0, 音效_断肢.Count)]);
            Data_主属性.防具_当前值 = 0;
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 Data_掉落物 = Instantiate(掉落物_头部, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                Data_掉落物.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                Data_掉落物.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 2f * Data_主属性.属性修正_尺寸);
                Data_掉落物.Y落点 = transform.position.y;
                Data_掉落物.尺寸 = Data_主属性.属性修正_尺寸;
            }
        }
        // In stage 2, health drains by 30 per second scaled by game speed until the check below
        // moves the unit to death. Stage 2 also shuts off attack damage and attack sounds.
        if (Data_主属性.生命值_临界状态 == 2)
        {
            Data_主属性.生命值_当前值 -= 30 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        // This is reached by damage or by the drain. Stage 3 is past both "< 2" attack gates, and
        // the death animation's frame events finish the unit.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 3;
        }
    }

    private void 行动_层更新()
    {
        // Units higher on screen draw behind: y 2.5 gives order -250 and y -1 gives 100. The int
        // cast truncates toward zero.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    private void 行动_动画更新()
    {
        // Facing always follows 判断_前进方向 here, and a negative x scale mirrors the whole unit.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // A new animation fades in only when the state changes. The name is the state plus variant
        // 0, so "walk" plays "walk0".
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 变体 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 变体, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        // timeScale is rewritten every frame with a fresh ±20% random factor. For walk it is also
        // divided by size, so size 2 halves the playback rate.
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "walk")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }
    private void 行动_状态机()
    {
        // A held target is dropped as soon as it fails the same test the scan uses, for example
        // when it dies or leaves range.
        if (Data_主属性.判断_当前目标 != null)
        {
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        // The transition checks read this snapshot, while the switch reads the possibly updated
        // field, so a change made here takes effect in the same frame. A unit already in attack or
        // death skips both transitions.
        string 状态机_状态 = Data_主属性.状态机_状态;
        if (!Data_主属性.特征_无法攻击)
        {
            if (状态机_状态 == "stand" || 状态机_状态 == "walk")
            {
                状态改变_攻击();
            }
        }
        if (!Data_主属性.特征_无法移动)
        {
            if (状态机_状态 == "stand")
            {
                状态改变_移动();
            }
        }
        if (状态机_状态 != "walk")
        {
            // Clearing the step rate outside walk means a new walk moves nothing until a WALK1 or
            // WALK2 frame event sets it.
            移动速率 = 0;
        }
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "walk":
                if (Data_主属性.特征_无法移动)
                {
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }
                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }
                // The distance moved is the facing direction times 移动速率 (1 or 0.2 from frame
                // events), times the unit's speed, its modifiers, the frame time and the game
                // speed.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) *
                     Data_主属性.移动_移动速度 * 移动速率 *Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
                break;
            case "attack":
                if (Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }
                if (Data_主属性.判断_当前目标 != null)
                {
                    // Damage is applied continuously as rate × deltaTime. With 攻击_伤害值 100 at 60
                    // fps and all modifiers at 1, that is about 1.67 per frame. Stage 2 and later
                    // deal none.
                    if (Data_主属性.生命值_临界状态 < 2)
                    {
                        输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject,
                        Data_主属性.攻击_伤害值 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Data_主属性.属性修正_伤害值,
                        伤害_攻击类型.切割, 伤害_属性类型.物理, 伤害_弹药类型.啃食近战, false);
                        if (Data_主属性.判断_当前目标.生命值_当前值 <= 0)
                        {
                            输出.输出_音效(音效_吞噬[Random.Range(0, 音效_吞噬.Count)]);
                        }
                    }
                }
                else
                {
                    Data_主属性.状态机_状态 = "stand";
                    return;
                }
                break;
            case "death":
                break;
            default:
                break;
        }
    }
    private void 行动_目标集判断()
    {
        // Row 0 is skipped, so a unit without a row never acquires targets from the scan.
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> 遍历单位集 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            // Every passing unit overwrites the target, and the test rejects anyone not strictly
            // closer than the held target. The loop therefore ends on the nearest by distance
            // minus 厚度, and a tie keeps the earlier one.
            for (int i = 0; i < 遍历单位集.Count; i++)
            {
                if (遍历单位集[i] != null)
                {
                    if (判断_目标判断(遍历单位集[i]))
                    {
                        Data_主属性.判断_当前目标 = 遍历单位集[i];
                    }
                }
            }
        }
    }
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            Data_主属性.状态机_状态 = "attack";
        }
    }
    private void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // Any failed check rejects the candidate. The last check compares thickness-adjusted
        // distances with the held target.
        if (!(data.生命值_当前值 > 0))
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
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        // A target may sit behind by up to its 厚度: facing right at x 5, with 厚度 0.5, accepts
        // targets at x 4.5 or more.
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (!(data.transform.position.x >= transform.position.x - data.判断_厚度))
            {
                return false;
            }
        }
        else
        {
            if (!(data.transform.position.x <= transform.position.x + data.判断_厚度))
            {
                return false;
            }
        }
        // Range grows with size: 攻击_范围 1 at size 1.5 reaches 1.5 beyond the target's 厚度.
        if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸))
        {
            return false;
        }
        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            if (!(Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 < Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度))
            {
                return false;
            }
        }
        return true;
    }

    private void 事件响应_伤害(object[] A)
    {
        int 伤害类型 = (int)A[3];
        if (伤害类型 == 2 || 伤害类型 == 3 || 伤害类型 == 1)
        {
            if (Data_主属性.防具_当前值 > 0)
            {
                输出.输出_音效(音效_铁桶[Random.Range(0, 音效_铁桶.Count)]);
            }
        }
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        // Event names come from the armature's animations, and names not listed are ignored.
        switch (obj.name)
        {
            case "ATTACK":
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (Data_主属性.生命值_临界状态 < 2)
                    {
                        if (Data_主属性.判断_当前目标.判断_障碍物)
                        {
                            输出.输出_音效(音效_攻击障碍[Random.Range(0, 音效_攻击障碍.Count)]);
                        }
                        else
                        {
                            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                        }
                        // The sound and the 受伤 status only mark the hit; the damage itself is
                        // dealt every frame in the attack state.
                        输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                    }
                }
                break;
            case "DEATH_SOUND":
                输出.输出_音效(音效_倒地[Random.Range(0, 音效_倒地.Count)]);
                break;
            case "DEATH":
                // Destroys the unit once the death animation reaches this event.
                Destroy(gameObject);
                break;
            case "WALK1":
                // These set the step speed used by the walk translation: 1 for WALK1 and 0.2 for
                // WALK2.
                移动速率 = 1;
                break;
            case "WALK2":
                移动速率 = 0.2f;
                break;
            default:
                break;
        }
    }
}
