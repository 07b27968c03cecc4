/*
 * Drives a ranged robot unit each frame. Update checks health, runs the state machine, then
 * updates animation and draw order, all through the shared Data_单位主属性 record. A repeating scan
 * picks a valid enemy in the same row, and having a target puts the unit into attack. Frame events
 * from the attack clip fire bullets, play sounds and return the unit to stand, so each volley
 * repeats. Health stages swap the head display and, at the critical value, drop two fragment props
 * and start the death animation.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using static 命名空间目录;

public class AI_Z科技压制者机器人ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 掉落物_碎片1;
    public GameObject 掉落物_碎片2;
    public GameObject 物体_子弹;
    public string 状态机_当前动画;
    public float 移动速率;
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_铁桶 = new List<AudioClip>();

    #region 基础设置 ---------------------------------------------------------------------------------------------
    void Start()
    {
        Mannger_游戏管理器 mg = Mannger_游戏管理器.GetMannger;
        // Each new unit takes the manager's current offset as its scan start, then pushes that
        // offset forward by one frame and wraps it past 检测_时间上限. This staggers the scans of units
        // spawned together.
        InvokeRepeating("行动_目标集判断", mg.检测_时间点, mg.检测_时间间隔);
        mg.检测_时间点 += Time.deltaTime;
        if (mg.检测_时间点 > mg.检测_时间上限)
        {
            mg.检测_时间点 = 0;
        }
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);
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
        // With a maximum of 300 and a critical value of 100, the head display changes at (300 -
        // 100) * 0.5 + 100 = 200 health.
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.5f + Data_主属性.生命值_临界值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }
        // The zero factor makes this threshold exactly 生命值_临界值. Reaching it plays the death sound,
        // drops two fragments unless 无尽创建 is set, and enters the death state. The robot therefore
        // dies at its critical value rather than draining to 0.
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0 + Data_主属性.生命值_临界值)
        {
            输出.输出_音效(音效_死亡[Random.Range(0, 音效_死亡.Count)]);
            if (!Data_主属性.无尽创建)
            {
                Data_掉落物主属性 dw2 = Instantiate(掉落物_碎片1, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                dw2.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                dw2.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 1 * Data_主属性.属性修正_尺寸);
                dw2.Y落点 = transform.position.y;
                dw2.尺寸 = Data_主属性.属性修正_尺寸;
                Data_掉落物主属性 dw = Instantiate(掉落物_碎片2, transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                dw.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                dw.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 1.4f * Data_主属性.属性修正_尺寸);
                dw.Y落点 = transform.position.y;
                dw.尺寸 = Data_主属性.属性修正_尺寸;
            }
            Data_主属性.状态机_状态 = "death";
            Data_主属性.生命值_临界状态 = 2;
        }
        // Covers damage that takes health straight to 0 from before stage 2, and keeps the state
        // on death on every frame after that.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
        }
    }
    void 行动_层更新()
    {
        // A unit lower on screen draws in front; y = 1.2 gives an order of -120.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 动画随机 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 动画随机, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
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
            // Attack playback uses a random factor of 1.3 to 1.4 instead of 0.8 to 1.2, so the
            // firing clip runs faster than the other states.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(1.3f, 1.4f);
        }
        if (Data_主属性.状态机_状态 == "death")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }
    void 行动_状态机()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }
        }
        //状态判断
        string 状态 = Data_主属性.状态机_状态;
        // Transitions read 状态 from before this call. A standing or walking unit with a target
        // attacks, and a standing unit with none walks.
        if (!Data_主属性.特征_无法攻击)
        {
            if (状态 == "stand" || 状态 == "walk")
            {
                状态改变_攻击();
            }
        }
        if (!Data_主属性.特征_无法移动 && 状态 == "stand")
        {
            状态改变_移动();
        }
        if (状态 != "walk")
        {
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
                    break;
                }
                if (Data_主属性.特征_无法攻击 && Data_主属性.判断_当前目标 != null)
                {
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }
                // This movement does not use 移动速率, so the walk is steady at 移动_移动速度 times the
                // modifiers, delta time and game speed.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.World);
                break;

            case "attack":
                // The attack state deals no damage itself. Damage comes only from the bullets
                // fired on the ATTACK frame event.
                if (Data_主属性.特征_无法攻击)
                {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;

            case "death":

                break;
        }
    }
    #endregion

    #region 目标检测 ---------------------------------------------------------------------------------------------
    /// <summary>
    /// This unit's 判断_目标判断 has no nearest-distance rule, so on each scan the last qualifying unit
    /// in the list becomes the target.
    /// </summary>
    void 行动_目标集判断()
    {
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    if (判断_目标判断(list[i]))
                    {
                        Data_主属性.判断_当前目标 = list[i];
                    }
                }
            }
        }
    }
    #endregion

    #region 状态机控制 ---------------------------------------------------------------------------------------------
    void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            // Clearing 状态机_当前动画 forces the attack clip to fade in again. After ATTACK_END sets
            // stand, the next Update puts the state back to attack before the animation step ever
            // sees stand. Without this reset the names would still match and the volley would not
            // replay.
            if (Data_主属性.状态机_状态 != "attack")
            {
                状态机_当前动画 = "";
                Data_主属性.状态机_状态 = "attack";
            }
        }
    }
    void 状态改变_移动()
    {
        if (Data_主属性.判断_当前目标 == null)
        {
            Data_主属性.状态机_状态 = "walk";
        }
    }
    #endregion

    #region 输入判断 ---------------------------------------------------------------------------------------------
    bool 判断_目标判断(Data_单位主属性 data)
    {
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
        // Only 地面 and 低空 units are accepted here.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }
        // The facing test has no thickness allowance: the target's centre must be at or ahead of
        // this unit's x.
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x )
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > transform.position.x )
            {
                return false;
            }
        }

        // Range is the centre distance minus the target's 判断_厚度, compared with 攻击_范围 scaled by
        // size.
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }

        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region 结算事件 ---------------------------------------------------------------------------------------------
    void 事件响应_伤害(object[] A)
    {
        // A[3] must be a boxed int. Codes 1, 2 and 3 play the metal hit sound whatever the armour
        // value.
        int a = (int)A[3];
        if (a == 2 || a == 3 || a == 1)
        {
            输出.输出_音效(音效_铁桶[Random.Range(0, 音效_铁桶.Count)]);
        }
    }
    #endregion

    #region 触发动画 ---------------------------------------------------------------------------------------------
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // Each ATTACK event spawns one bullet 1 unit ahead along the facing. It carries
                // this unit's faction and a damage scaled by 属性修正_伤害值, and is set to health 1,
                // speed 15, height 1.75 and lifetime 0.65.
                Data_子弹主属性 dw = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1f, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                dw.判断_阵营 = Data_主属性.判断_阵营;
                dw.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                dw.生命值_上限值 = 1f;
                dw.生命值_当前值 = 1f;
                dw.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
                dw.移动_移动速度 = 15f;
                dw.判断_高度 = 1.75f;
                dw.生命周期 = 0.65f;
                // 碰撞_碰撞箱上位置 is seeded with the bullet's spawn x.
                dw.碰撞_碰撞箱上位置 = dw.transform.position.x;
                dw.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                break;

            case "ATTACK_SOUND":
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                break;

            case "DEATH":
                Destroy(gameObject);
                break;

            // Returning to stand ends the volley. If the target is still valid, the next Update
            // goes back into attack and replays the clip.
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";
                break;
        }
    }
    #endregion
}
