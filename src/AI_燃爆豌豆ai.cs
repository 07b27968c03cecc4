/*
 * Runs one unit that fires a bullet at the first valid enemy ahead of it in its own row, and on
 * death blasts units in its row and the two rows next to it. Each frame, Update checks health,
 * steps the state machine, syncs the DragonBones animation and sets the draw order. A repeating
 * timer picks the target, and frame events from the animation fire the shot, the blast and the
 * removal. Data_主属性 holds the shared state; 状态机_当前动画 remembers the last animation started.
 */
using DragonBones;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Rendering;

public class AI_燃爆豌豆ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();
    public GameObject 物体_子弹;

    public string 状态机_当前动画;

    // Use this for initialization
    void Start()
    {
        Mannger_游戏管理器 管理器 = Mannger_游戏管理器.GetMannger;
        // The scan start time comes from the manager's shared 检测_时间点, which each new unit moves
        // forward by deltaTime and which wraps to 0 past 检测_时间上限; with deltaTime 0.02, three units
        // made together start scanning at 0, 0.02 and 0.04.
        InvokeRepeating("行动_目标集判断", 管理器.检测_时间点, 管理器.检测_时间间隔);
        管理器.检测_时间点 += Time.deltaTime;
        if (管理器.检测_时间点 > 管理器.检测_时间上限)
            管理器.检测_时间点 = 0;

        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        // Calling Update once here sets the scale, draw order and first animation before the first
        // frame is drawn.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        // Health goes first so a fresh "death" state is animated in this same frame.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();

        行动_层更新();
    }

    //------------------------------------------------------------

    private void 行动_生命值检测()
    {
        if(Data_主属性.生命值_当前值 <= 0)
        {
            Data_主属性.状态机_状态 = "death";
        }

    }

    private void 行动_层更新()
    {
        // Lower units draw in front: y = 2.5 gives order -250 and y = 1 gives -100.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        // The direction sign (±1) mirrors the rig on X.
        Data_主属性.transform.localScale = new Vector3(
            Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸,
            Data_主属性.属性修正_尺寸,
            Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // An animation restarts only when the state differs from the last one played; clips are
        // named state plus "0", such as "attack0".
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 形态 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(
                状态机_当前动画 + 形态.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        // Each frame the play speed is scaled by a random factor from 0.8 to 1.2.
        if (Data_主属性.状态机_状态 == "stand")
            Data_主属性.Data_Arm.animation.timeScale =
                Data_主属性.属性修正_全局速度 *
                Data_主属性.属性修正_移动速度 *
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);

        if (Data_主属性.状态机_状态 == "attack")
            Data_主属性.Data_Arm.animation.timeScale =
                Data_主属性.属性修正_全局速度 *
                Data_主属性.属性修正_攻击速度 *
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);

        if (Data_主属性.状态机_状态 == "death")
            Data_主属性.Data_Arm.animation.timeScale =
                Data_主属性.属性修正_全局速度 *
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
    }

    private void 行动_状态机()
    {
        // A target that stops passing the checks is dropped, so the next timer scan can choose
        // another one.
        if (Data_主属性.判断_当前目标 != null)
            if (!判断_目标判断(Data_主属性.判断_当前目标))
                Data_主属性.判断_当前目标 = null;

        string 状态 = Data_主属性.状态机_状态;

        //方向判定
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        // An attack can only start from "stand".
        if (Data_主属性.特征_无法攻击 == false)
            if (状态 == "stand")
                状态改变_攻击();

        // The cooldown counts up in scaled time until it reaches its cap; with both modifiers at
        // 1, game speed 2 and deltaTime 0.02, it gains 0.04 per frame.
        if(Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
            Data_主属性.攻击_间隔 +=
                 Time.deltaTime *
                 Data_主属性.属性修正_全局速度 *
                 Data_主属性.属性修正_攻击速度 *
                 Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;

            case "attack":
                // A unit that loses the ability to attack partway through falls back to "stand",
                // and the cleared name makes that animation replay.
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

    //行动附带，判定是行动结果
    private void 行动_目标集判断()
    {
        // The scan runs only when the cooldown is full and the row is not 0. The first unit in the
        // list that passes wins, and if none pass the old target is kept.
        if(Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
            if (Data_主属性.判断_行 != 0)
            {
                 List<Data_单位主属性> 检测目标 = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

                for (int n = 0; n < 检测目标.Count; n++)
                {
                    if (检测目标[n] != null)
                        if (判断_目标判断(检测目标[n]) == true)
                        {
                            Data_主属性.判断_当前目标 = 检测目标[n];
                            return;
                        }
                }
            }
    }

    //攻击状态改变
    private void 状态改变_攻击()
    {
        if (Data_主属性.判断_当前目标 != null)
            if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                if (Data_主属性.状态机_状态 != "attack")
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "attack";
                }
    }

    //--------------------------------------------------------

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // Single-target check: the unit must be alive, on the other side, detectable, of a ground,
        // low or low-air type, in front of the facing direction, within range and in the same row.
        if (data.生命值_当前值 <= 0)
            return false;

        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;

        if (data.特性_无法被单位检测)
            return false;

        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低矮 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低空)
            return false;

        if(Data_主属性.判断_当前方向 > 0)
        {
            if(data.transform.position.x < transform.position.x)
                return false;
        }
        else
        {
            if (data.transform.position.x > transform.position.x)
                return false;
        }

        // Range grows with size: range 10 at size 1.5 reaches 15.
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
            return false;

        if (data.判断_行 != Data_主属性.判断_行)
            return false;

        return true;
    }

    private bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        // Blast check: it also accepts flying and prone types, ignores facing and row, and
        // measures X distance only, minus the target's thickness.
        if (data.生命值_当前值 <= 0)
            return false;

        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;

        if (data.特性_无法被单位检测)
            return false;

        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低矮 &&
            data.判断_碰撞类型 != 单位_碰撞类型.低空 && 
            data.判断_碰撞类型 != 单位_碰撞类型.飞行 &&
            data.判断_碰撞类型 != 单位_碰撞类型.伏地)
            return false;

        // Example: a gap of 5 with thickness 1.5 gives 3.5, which is within 4, so the unit is hit.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 > 4)
            return false;

        return true;
    }

    //----------------------------------------------------------

    //0 敌方 1 碰撞 2 类型 3 伤害值 
    private void 事件响应_伤害(object[] A)
    {
        // Any damage of the physical type sets health to 0 whatever the amount, and the health
        // check turns that into death on the next frame.
        if ((int)A[2] == (int)伤害_属性类型.物理)
            Data_主属性.生命值_当前值 = 0;
    }

    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        // Ending the attack animation returns the unit to "stand", and the state machine can then
        // attack again once the cooldown is full.
        if (obj.name == "ATTACK_END")
            Data_主属性.状态机_状态 = "stand";

        if (obj.name == "ATTACK")
        {
            // The cooldown restarts near zero, with ±0.1 jitter to spread out shots.
            Data_主属性.攻击_间隔 = Random.Range(-0.1f, 0.1f);
            输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
            // The bullet appears one unit ahead in the facing direction and inherits side, row and
            // scaled damage.
            GameObject 物体 = Instantiate(
                物体_子弹,
                transform.position + new Vector3(Data_主属性.判断_当前方向 * 1, 0, 0),
                Quaternion.identity);
            Data_子弹主属性 子弹 = 物体.GetComponent<Data_子弹主属性>();
            子弹.判断_阵营 = Data_主属性.判断_阵营;
            子弹.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
            子弹.判断_行 = Data_主属性.判断_行;
            子弹.生命值_上限值 = 1;
            子弹.生命值_当前值 = 1;
            子弹.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
            子弹.移动_移动速度 = 12;
            子弹.判断_高度 = 1.2f;
            子弹.碰撞_碰撞箱上位置 = 子弹.transform.position.x;


            子弹.transform.localScale = new Vector3(
                Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸,
                Data_主属性.属性修正_尺寸,
                Data_主属性.属性修正_尺寸);
        }

        // The blast event plays a shake and a sound, then gathers units from this row and the rows
        // just above and below.
        if (obj.name == "DEATH_ATTACK")
        {
            Mannger_镜头管理器.GetMannger.震动(0.2f);
            输出.输出_音效(音效_死亡[Random.Range(0, 音效_死亡.Count)]);

            //对本行及相邻两行的单位直接进行伤害造成

            List<Data_单位主属性> 单位综合 = new List<Data_单位主属性>();

            // A row the manager returns as null is skipped.
            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                单位综合.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));

            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null)
                单位综合.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1));

            if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null)
                单位综合.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1));

            for (int i = 0; i < 单位综合.Count; i++)
            {
                if (单位综合[i] != null)
                    if (判断_目标判断_范围(单位综合[i]) == true)
                    {
                        // Each unit that passes takes 1000 scaled damage, dealt as armor damage
                        // first and then normal damage, plus a brief "受伤" status.
                        输出.输出_防具伤害(
                            gameObject,
                            单位综合[i].gameObject,
                            1000 * Data_主属性.属性修正_伤害值,
                            伤害_攻击类型.爆炸,
                            伤害_属性类型.物理,
                            伤害_弹药类型.范围伤害);

                        输出.输出_伤害(
                            gameObject,
                            单位综合[i].gameObject,
                            1000 * Data_主属性.属性修正_伤害值,
                            伤害_攻击类型.爆炸,
                            伤害_属性类型.物理,
                            伤害_弹药类型.范围伤害,
                            true);

                        输出.输出_状态(单位综合[i].gameObject, "受伤", 0.1f);
                    }
            }
        }

        // The final death event removes the object once the death animation reaches it.
        if (obj.name == "DEATH")
            Destroy(gameObject);
    }
}
