/*
 * Drives a unit that never moves or attacks. Each frame it maps remaining health onto one of three
 * images in the armature slot 墓碑, keeps the skeleton's facing, scale and animation in line with
 * the shared unit data in Data_主属性, and sets its draw order from its screen height. When health
 * reaches zero it plays a death clip, scatters four fragment prefabs unless 无尽创建 is set, and
 * destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_墓碑ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    /// <summary>
    /// Fragment prefabs spawned once on death. Each must carry a Data_掉落物主属性 component, because the
    /// spawn code reads it through GetComponent with no null check.
    /// </summary>
    public GameObject 掉落物_碎片1;
    public GameObject 掉落物_碎片2;
    public GameObject 掉落物_碎片3;
    public GameObject 掉落物_碎片4;

    /// <summary>
    /// Each clip list must hold at least one clip by the time it is played. Random.Range(0, 0)
    /// returns 0, and indexing an empty list throws.
    /// </summary>
    public List<AudioClip> 音效_受伤 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();

    /// <summary>
    /// Name of the state whose animation was last faded in. Comparing it with 状态机_状态 makes the fade
    /// happen once per state change instead of every frame.
    /// </summary>
    public string 状态机_当前动画;

    // Start is called before the first frame update
    void Start()
    {
        Data_主属性.状态机_状态 = "stand";

        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // One Update pass here applies the slot image, scale and sort order before the first
        // rendered frame.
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

    private void 行动_生命值检测()
    {
        // Bands are measured from 临界值 up to 上限值, not from zero. With 上限值 1000 and 临界值 100 the span
        // is 900, so the cut points are 694 and 397: above 694 shows image 0, 397 to 694 shows
        // image 1, and 100 to 397 shows image 2. The != checks make each band write the slot only
        // on entry. Health at or below 临界值 but above zero matches no band and keeps the last
        // image.
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 > ((Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值))
        {
            Data_主属性.Data_Arm.armature.GetSlot("墓碑").displayIndex = 0;
            Data_主属性.生命值_临界状态 = 0;
        }
        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 <= ((Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值) && Data_主属性.生命值_当前值 > ((Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值))
        {
            Data_主属性.Data_Arm.armature.GetSlot("墓碑").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }
        if (Data_主属性.生命值_临界状态 != 2 && Data_主属性.生命值_当前值 <= ((Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值) && Data_主属性.生命值_当前值 > Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("墓碑").displayIndex = 2;
            Data_主属性.生命值_临界状态 = 2;
        }
        // Destroy runs for any health at or below zero. The sound and fragments are skipped when
        // 无尽创建 is set, and setting 临界状态 to 3 stops them repeating if this runs again before the
        // object is removed.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            if (!Data_主属性.无尽创建)
            {
                if (Data_主属性.生命值_临界状态 < 3)
                {
                    // 音效 死亡
                    输出.输出_音效(音效_死亡[Random.Range(0, 音效_死亡.Count)]);

                    Data_主属性.生命值_临界状态 = 3;
                    Data_掉落物主属性 碎片1 = Instantiate(掉落物_碎片1, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    碎片1.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    // Offsets are in the fragment's own space. X offsets are mirrored by 判断_当前方向
                    // and heights scale with 属性修正_尺寸, so at size 2 this fragment sits 2.2 above
                    // 判断_高度.
                    碎片1.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 1.1f * Data_主属性.属性修正_尺寸);
                    碎片1.Y落点 = transform.position.y;
                    碎片1.尺寸 = Data_主属性.属性修正_尺寸;
                    Data_掉落物主属性 碎片2 = Instantiate(掉落物_碎片2, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    碎片2.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    碎片2.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * 0.25f, Data_主属性.判断_高度 + 0.8f * Data_主属性.属性修正_尺寸);
                    碎片2.Y落点 = transform.position.y;
                    碎片2.尺寸 = Data_主属性.属性修正_尺寸;
                    Data_掉落物主属性 碎片3 = Instantiate(掉落物_碎片3, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    碎片3.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    碎片3.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * -0.25f, Data_主属性.判断_高度 + 0.8f * Data_主属性.属性修正_尺寸);
                    碎片3.Y落点 = transform.position.y;
                    碎片3.尺寸 = Data_主属性.属性修正_尺寸;
                    Data_掉落物主属性 碎片4 = Instantiate(掉落物_碎片4, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                    碎片4.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    碎片4.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * 0.25f, Data_主属性.判断_高度 + 1.4f * Data_主属性.属性修正_尺寸);
                    碎片4.Y落点 = transform.position.y;
                    碎片4.尺寸 = Data_主属性.属性修正_尺寸;
                }
            }
            Destroy(gameObject);
        }
    }

    private void 行动_层更新()
    {
        // Lower positions get higher orders and draw in front: y = 1.25 gives -125 and y = -2
        // gives 200. The int cast truncates, so positions within 0.01 of each other can share an
        // order.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * - 100);
    }

    private void 行动_动画更新()
    {
        // A negative direction mirrors the whole unit by negating its x scale.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;

            int 动画编号 = 0;

            // The clip name is the state plus a number fixed at 0, so stand becomes stand0.
            // SameLayerAndGroup fades out the clip already playing on the same layer and group.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 动画编号.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        if (Data_主属性.状态机_状态 == "stand")
        {
            // The random factor is drawn again every frame, so playback speed jitters between 80%
            // and 120% of the scaled rate rather than holding one offset.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }

    private void 行动_状态机()
    {
    }

    private void 事件响应_伤害(object[] A)
    {
        // The fourth argument must be a boxed int or the cast throws. Only values 1, 2 and 3 play
        // a hurt clip.
        int A0 = (int)A[3];

        if (A0 == 2 || A0 == 3 || A0 == 1)
        {
            // 音效 受伤
            输出.输出_音效(音效_受伤[Random.Range(0, 音效_受伤.Count)]);
        }
    }

    /// <summary>
    /// Registered for armature frame events in Start, and it ignores every event.
    /// </summary>
    private void 响应_事件响应(string type, EventObject obj)
    {
    }
}
