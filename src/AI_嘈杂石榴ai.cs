/*
 * Drives a ranged unit that stands in its row, fires a projectile at the first enemy it finds
 * ahead of it within range, and pops up a random caption with each shot. A repeating timer scans
 * the unit's row for a target once the attack interval is full. Update runs the health check,
 * state machine, animation and draw order every frame. The state machine moves from "stand" to
 * "attack" when there is a target and the interval is full; DragonBones frame events on the
 * armature then fire the shot, return to "stand", or destroy the object. All unit state lives on
 * the shared Data_单位主属性 component.
 */
using UnityEngine;
using System.Collections.Generic;
using DragonBones;
using UnityEngine.UI;

public class AI_嘈杂石榴ai : MonoBehaviour
{
    private void Start()
    {
        Mannger_游戏管理器 manager = Mannger_游戏管理器.GetMannger;
        // The first scan is delayed by the manager's shared counter, which then grows by one
        // frame's deltaTime per spawned unit and wraps to zero past 检测_时间上限, so units created
        // together scan at staggered times rather than in the same frame.
        InvokeRepeating("行动_目标集判断", manager.检测_时间点, manager.检测_时间间隔);

        manager.检测_时间点 += Time.deltaTime;
        if (manager.检测_时间点 > manager.检测_时间上限)
        {
            manager.检测_时间点 = 0;
        }

        Data_主属性.状态机_状态 = "stand";
        // Routes the armature's ATTACK, ATTACK_END and DEATH frame events into 响应_事件响应.
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // Runs one full update during Start so scale, animation and sort order are applied before
        // the first frame.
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
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(this.gameObject);
        }
    }


    private void 行动_层更新()
    {
        // Lower units get higher sort orders and draw in front: y = 2.5 gives -250, y = 1 gives
        // -100.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        // The sign of 判断_当前方向 mirrors the armature horizontally, and the size modifier scales all
        // three axes.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // Other methods set 状态机_当前动画 to "" to force the animation to restart even when the state
        // name has not changed.
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int state = 0;
            // Animation names carry a "0" suffix, so state "attack" plays "attack0".
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + state, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        if (Data_主属性.状态机_状态 == "stand")
        {
            // The random factor is redrawn every frame, so playback speed varies slightly from
            // frame to frame.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }

        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }

    private void 行动_状态机()
    {
        // A target that died, moved out of range or otherwise stopped qualifying is dropped each
        // frame.
        if (Data_主属性.判断_当前目标 != null)
            if (!判断_目标判断(Data_主属性.判断_当前目标))
            {
                Data_主属性.判断_当前目标 = null;
            }

        string state_current = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;

        if (!Data_主属性.特征_无法攻击)
        {
            if (state_current == "stand")
            {
                状态改变_攻击();
            }
        }

        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The interval charges with the same speed modifiers as attack playback and stops once
            // it reaches the upper limit.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "attack":
                {
                    // An attack in progress is cancelled as soon as the unit can no longer attack.
                    if (Data_主属性.特征_无法攻击)
                    {
                        状态机_当前动画 = "";
                        Data_主属性.状态机_状态 = "stand";
                    }
                    break;
                }
            case "death":
                break;
        }
    }

    private void 行动_目标集判断()
    {
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            // Row 0 means no row, so no scan happens.
            if (Data_主属性.判断_行 != 0)
            {
                // The first unit in list order that passes 判断_目标判断 becomes the target, and the
                // rest are not examined.
                List<Data_单位主属性> list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);

                for (int state = 0; state < list.Count; state++)
                {

                    if (list[state] != null)
                    {
                        if (判断_目标判断(list[state]))
                        {
                            Data_主属性.判断_当前目标 = list[state];
                            return;
                        }
                    }
                }
            }
        }
    }

    private void 状态改变_攻击()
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

    private bool 判断_目标判断(Data_单位主属性 data)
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

        // Only ground, low and low-air collision types can be targeted.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空)
        {
            return false;
        }



        // Targets behind the unit are rejected. When it faces right (positive direction), anything
        // with a smaller x fails; otherwise, anything with a larger x fails.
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

        // Range grows with size: an 攻击_范围 of 5 at size 1.2 allows a distance of 6.
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)
        {
            return false;
        }

        if (data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }

        return true;
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                {
                    // Restarting the cooldown near zero with a ±0.1 jitter keeps units from firing
                    // in lockstep.
                    Data_主属性.攻击_间隔 = UnityEngine.Random.Range(-0.1f, 0.1f);
                    输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                    // The bullet spawns one unit ahead in the facing direction, travels
                    // horizontally at speed 15 and starts with 1 hit point.
                    Data_子弹主属性 data = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1f, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                    data.判断_阵营 = Data_主属性.判断_阵营;
                    data.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                    data.生命值_上限值 = 1;
                    data.生命值_当前值 = 1;
                    data.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
                    data.移动_移动速度 = 15f;
                    data.判断_高度 = 1.4f;
                    data.碰撞_碰撞箱上位置 = data.transform.position.x;
                    data.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);

                    // The caption text is drawn at random from 文字 and placed above the head at
                    // 判断_高度 plus 1.75 times the size. Y落点 records the unit's own y.
                    Data_嘈杂石榴字幕主属性 content = Instantiate(字幕, transform.position, Quaternion.identity).GetComponent<Data_嘈杂石榴字幕主属性>();
                    content.图像.GetComponent<Text>().text = 文字[UnityEngine.Random.Range(0, 文字.Count)];
                    content.图像.localScale = new Vector3(Data_主属性.属性修正_尺寸 * 0.025f, Data_主属性.属性修正_尺寸 * 0.025f, Data_主属性.属性修正_尺寸 * 0.025f);
                    content.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 1.75f * Data_主属性.属性修正_尺寸);
                    content.Y落点 = this.transform.position.y;
                    content.尺寸 = Data_主属性.属性修正_尺寸;
                    break;
                }

            case "ATTACK_END":
                {
                    // Returning to "stand" lets the next full interval trigger another attack.
                    Data_主属性.状态机_状态 = "stand";
                    break;
                }

            case "DEATH":
                {
                    Destroy(this.gameObject);
                    break;
                }
        }
    }
    public List<string> 文字 = new List<string>();
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public Data_单位主属性 Data_主属性;
    public GameObject 字幕;
    public GameObject 物体_子弹;
    /// <summary>
    /// Name of the animation last faded in, compared against the current state every frame.
    /// </summary>
    public string 状态机_当前动画;
}
