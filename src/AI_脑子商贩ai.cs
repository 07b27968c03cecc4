/*
 * Runs a stationary shop unit that periodically produces brain pickups and breaks into fragments
 * when destroyed. Update runs health banding, the state machine, the animation sync and the sort
 * order each frame. A cooldown grows until it reaches its cap. The unit then enters attack, and
 * the animation's ATTACK frame event spawns the pickup and resets the cooldown. ATTACK_END returns
 * the unit to stand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

public class AI_脑子商贩ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();
    public List<AudioClip> 音效_受伤 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public GameObject 物体_子弹;
    public GameObject 掉落物_碎片1;
    public GameObject 掉落物_碎片2;
    public GameObject 掉落物_碎片3;
    public GameObject 掉落物_碎片4;
    /// <summary>
    /// Name of the last animation passed to FadeIn; it is compared with 状态机_状态 to detect when to
    /// cross-fade.
    /// </summary>
    public string 状态机_当前动画;
    private void Start()
    {
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", new ListenerDelegate<EventObject>(响应_事件响应));
        Update();
    }
    private void Update()
    {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    private void 行动_生命值检测()
    {
        // The same thirds banding as the zombie AI, here swapping the shop slot's image as health
        // falls between the critical value and the maximum.
        if (Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("商店").displayIndex = 0;
            Data_主属性.生命值_临界状态 = 0;
        }
        if (Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("商店").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }
        if (Data_主属性.生命值_临界状态 != 2 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("商店").displayIndex = 2;
            Data_主属性.生命值_临界状态 = 2;
        }
        // At zero health the object is destroyed in the same frame. Fragments and the death sound
        // come only for units that are not 无尽创建 and have not yet reached state 3.
        if (Data_主属性.生命值_当前值 <= 0f)
        {
            if (!Data_主属性.无尽创建 && Data_主属性.生命值_临界状态 < 3)
            {
                输出.输出_音效(音效_死亡[UnityEngine.Random.Range(0, 音效_死亡.Count)]);
                Data_主属性.生命值_临界状态 = 3;
                // Each of the four fragments is mirrored and scaled like the body, placed at its
                // own height and side offset, and given the unit's ground y as its landing line.
                Data_掉落物主属性 碎片1 = UnityEngine.Object.Instantiate(掉落物_碎片1, base.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                碎片1.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                碎片1.图像.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度 + 1.1f * Data_主属性.属性修正_尺寸);
                碎片1.Y落点 = base.transform.position.y;
                碎片1.尺寸 = Data_主属性.属性修正_尺寸;
                Data_掉落物主属性 碎片2 = UnityEngine.Object.Instantiate(掉落物_碎片2, base.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                碎片2.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                碎片2.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * 0.25f, Data_主属性.判断_高度 + 0.8f * Data_主属性.属性修正_尺寸);
                碎片2.Y落点 = base.transform.position.y;
                碎片2.尺寸 = Data_主属性.属性修正_尺寸;
                Data_掉落物主属性 碎片3 = UnityEngine.Object.Instantiate(掉落物_碎片3, base.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                碎片3.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                碎片3.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * -0.25f, Data_主属性.判断_高度 + 0.8f * Data_主属性.属性修正_尺寸);
                碎片3.Y落点 = base.transform.position.y;
                碎片3.尺寸 = Data_主属性.属性修正_尺寸;
                Data_掉落物主属性 碎片4 = UnityEngine.Object.Instantiate(掉落物_碎片4, base.transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                碎片4.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                碎片4.图像.transform.localPosition = new Vector2(Data_主属性.判断_当前方向 * 0.25f, Data_主属性.判断_高度 + 1.4f * Data_主属性.属性修正_尺寸);
                碎片4.Y落点 = base.transform.position.y;
                碎片4.尺寸 = Data_主属性.属性修正_尺寸;
            }
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
    private void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(base.transform.position.y * -100f);
    }
    private void 行动_动画更新()
    {
        // The facing copied in 行动_状态机 sets the sign of the x scale, which mirrors the armature.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 变体 = 0;
            // The variant index is appended, so the clips played are "stand0" and "attack0".
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 变体, -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }
    private void 行动_状态机()
    {
        string 状态机_状态 = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        // Cooldown rule: with cap 10 and all speed modifiers at 1, the cooldown fills in about 10
        // seconds, and the next frame in stand starts an attack. It can overshoot the cap by one
        // frame's increment.
        if (!Data_主属性.特征_无法攻击 && 状态机_状态 == "stand")
        {
            状态改变_攻击();
        }
        // While the game rule 游戏规则_植物不生产阳光 is set, the cooldown freezes, so no further attacks
        // start.
        if (!Mannger_游戏管理器.GetMannger.游戏规则_植物不生产阳光 && Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }
        string 状态机_状态2 = Data_主属性.状态机_状态;
        if (状态机_状态2 != "stand")
        {
            if (状态机_状态2 != "attack")
            {
                return;
            }
            if (Data_主属性.特征_无法攻击)
            {
                Data_主属性.状态机_状态 = "stand";
            }
        }
    }
    private void 状态改变_攻击()
    {
        // In sandbox mode the cooldown may fill but no attack ever starts.
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && !Mannger_UI管理器.GetMannger.沙盒模式)
        {
            Data_主属性.状态机_状态 = "attack";
        }
    }
    private void 事件响应_伤害(object[] A)
    {
        // A[3] must hold a 伤害_弹药类型. Only melee, straight and thrown ammunition play a hurt sound.
        伤害_弹药类型 弹药类型 = (伤害_弹药类型)A[3];
        if (弹药类型 == 伤害_弹药类型.常规近战 || 弹药类型 == 伤害_弹药类型.直线弹药 || 弹药类型 == 伤害_弹药类型.投掷弹药)
        {
            输出.输出_音效(音效_受伤[UnityEngine.Random.Range(0, 音效_受伤.Count)]);
        }
    }
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // The cooldown restarts at the frame that spawns the pickup, not when the attack
                // state began.
                Data_主属性.攻击_间隔 = 0f;
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                // The pickup appears 1.2 units above the shop, falls to this unit's ground y and
                // is drawn at 1.2 times the unit's size. It carries a fixed 阳光值 of 25.
                GameObject 脑子物体 = UnityEngine.Object.Instantiate(物体_子弹, base.transform.position + new Vector3(0f, 1.2f), Quaternion.identity);
                Data_脑子 脑子 = 脑子物体.GetComponent<Data_脑子>();
                脑子.阳光值 = 25;
                脑子.Y落点 = base.transform.position.y;
                脑子.尺寸 = Data_主属性.属性修正_尺寸;
                脑子物体.transform.localScale = new Vector3(Data_主属性.属性修正_尺寸 * 1.2f, Data_主属性.属性修正_尺寸 * 1.2f, Data_主属性.属性修正_尺寸 * 1.2f);
                break;
            case "ATTACK_END":
                // Returning to stand lets the state machine start the next attack once the
                // cooldown is full again.
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                UnityEngine.Object.Destroy(base.gameObject);
                break;
        }
    }
}
