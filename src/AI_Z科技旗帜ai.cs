/*
 * Drives a stationary unit that reacts only to its own health. Each frame it picks one of three
 * body images from how far health sits above the critical value, keeps its facing, animation and
 * draw order in step, and removes itself once health reaches zero. Health stage 3 marks the death
 * as handled, so the death sound and the four fragment drops happen at most once. The fragments
 * copy the unit's facing and size and land at its current y. Animation frame events are routed to
 * 响应_事件响应 from Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class AI_Z科技旗帜ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public List<AudioClip> 音效_受伤 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();

    public GameObject 掉落物_碎片1;
    public GameObject 掉落物_碎片2;
    public GameObject 掉落物_碎片3;
    public GameObject 掉落物_碎片4;
    /// <summary>
    /// Name of the state whose clip was last faded in; it is compared each frame with 状态机_状态 so a
    /// clip starts only when the state changes.
    /// </summary>
    public string 状态机_当前动画;

    // Start is called before the first frame update
    void Start()
    {
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, this.响应_事件响应);
        // Runs one full Update pass at once, so the body image, animation and sorting order are
        // already set during Start.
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

    void 行动_生命值检测()
    {
        // Health is split into thirds of the span between 生命值_临界值 and 生命值_上限值. With maximum 100
        // and critical 10 the span is 90: above 69.4 shows image 0, 39.7 to 69.4 shows image 1,
        // and 10 to 39.7 shows image 2. The stage guards let a health increase switch the image
        // back, and they keep stage 3 out of the first two checks.
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_临界状态 < 3)
        {
            if (Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 0;
                Data_主属性.生命值_临界状态 = 0;
            }
        }
        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_临界状态 < 3)
        {
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值
                && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 1;
                Data_主属性.生命值_临界状态 = 1;
            }
        }
        if (Data_主属性.生命值_临界状态 != 2)
        {
            if (Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值
                && Data_主属性.生命值_当前值 > Data_主属性.生命值_临界值)
            {
                Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 2;
                Data_主属性.生命值_临界状态 = 2;
            }
        }
        if (Data_主属性.生命值_当前值 <= 0)
        {
            // When 无尽创建 is set, no sound or fragments are produced and stage 3 is never set, but
            // the score still rises and the object is still destroyed.
            if (Data_主属性.无尽创建 == false && Data_主属性.生命值_临界状态 < 3)
            {
                输出.输出_音效(音效_死亡[UnityEngine.Random.Range(0, 音效_死亡.Count)]);
                Data_主属性.生命值_临界状态 = 3;

                // Each fragment is mirrored by the current facing and scaled by 属性修正_尺寸. It is
                // placed at its own offset above the unit's height and given this unit's y as the
                // point it falls to.
                Data_掉落物主属性 dwj_1 = Instantiate(掉落物_碎片1, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                dwj_1.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                dwj_1.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 1.1f * Data_主属性.属性修正_尺寸);
                dwj_1.Y落点 = transform.position.y;
                dwj_1.尺寸 = Data_主属性.属性修正_尺寸;

                Data_掉落物主属性 dwj_2 = Instantiate(掉落物_碎片2, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                dwj_2.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                dwj_2.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * 0.25f, Data_主属性.判断_高度 + 0.8f * Data_主属性.属性修正_尺寸);
                dwj_2.Y落点 = transform.position.y;
                dwj_2.尺寸 = Data_主属性.属性修正_尺寸;

                Data_掉落物主属性 dwj_3 = Instantiate(掉落物_碎片3, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                dwj_3.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                dwj_3.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * -0.25f, Data_主属性.判断_高度 + 0.8f * Data_主属性.属性修正_尺寸);
                dwj_3.Y落点 = transform.position.y;
                dwj_3.尺寸 = Data_主属性.属性修正_尺寸;

                Data_掉落物主属性 dwj_4 = Instantiate(掉落物_碎片4, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                dwj_4.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                dwj_4.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * 0.25f, Data_主属性.判断_高度 + 1.4f * Data_主属性.属性修正_尺寸);
                dwj_4.Y落点 = transform.position.y;
                dwj_4.尺寸 = Data_主属性.属性修正_尺寸;
            }

            Mannger_UI管理器.GetMannger.分数++;
            // Unity applies Destroy after the current frame's updates, so the remaining Update
            // steps still run once on this object.
            Destroy(gameObject);
        }
    }

    void 行动_层更新()
    {
        // Lower units get a higher order: y = 1.5 gives -150 and y = -2 gives 200, so units nearer
        // the bottom of the screen draw in front.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int i = 0;
            // The clip name is the state name with a 0 suffix, so the state stand plays the clip
            // stand0.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + i, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        if (Data_主属性.状态机_状态 == "stand")
        {
            // The random factor from 0.8 to 1.2 is drawn again every frame, which jitters playback
            // speed around the product of global, movement and game speed.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }

    void 行动_状态机()
    {
        string 判断_当前状态 = Data_主属性.状态机_状态;

        if (判断_当前状态 == "stand")
        {

        }
    }

    void 事件响应_伤害(object[] A)
    {
        // A[3] carries the ammo type id. Only the three types tested below play a random hurt
        // clip.
        int 类型ID = (int)A[3];
        if (类型ID == (int)伤害_弹药类型.直线弹药)
        {
            输出.输出_音效(音效_受伤[UnityEngine.Random.Range(0, 音效_受伤.Count)]);
        }
        if (类型ID == (int)伤害_弹药类型.范围伤害)
        {
            输出.输出_音效(音效_受伤[UnityEngine.Random.Range(0, 音效_受伤.Count)]);
        }
        if (类型ID == (int)伤害_弹药类型.常规近战)
        {
            输出.输出_音效(音效_受伤[UnityEngine.Random.Range(0, 音效_受伤.Count)]);
        }
    }

    void 响应_事件响应(string type, EventObject obj)
    {
        string str = obj.name;
        switch (str)
        {

        }
    }
}
