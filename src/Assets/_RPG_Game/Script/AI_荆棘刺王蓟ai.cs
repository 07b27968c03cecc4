/*
 * Runs one ranged unit with the same per-frame pipeline as the melee units: health check, state
 * machine, animation, then draw order. The repeating target scan runs only once the cooldown is
 * full, and it takes the first valid enemy in list order rather than the nearest. The range test
 * uses straight-line distance with no thickness adjustment. The "ATTACK1" and "ATTACK2" frame
 * events each fire a fan of three bullets, one level and two angled up and down by 0.3. ATTACK1
 * fires from one unit behind the facing direction and ATTACK2 from one unit ahead, and each has
 * its own height and lifetime.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_荆棘刺王蓟ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;

    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    public GameObject 物体_子弹;

    public string 状态机_当前动画;

    private void Start()
    {
        // 系统初始化计时
        Mannger_游戏管理器 g = Mannger_游戏管理器.GetMannger;
        // The first scan waits for the manager's shared offset. Each Start then pushes that offset
        // on by one frame's deltaTime and wraps it to 0 past the limit, so later units start
        // scanning at different times.
        InvokeRepeating("行动_目标集判断", g.检测_时间点, g.检测_时间间隔);
        g.检测_时间点 += Time.deltaTime;
        if (g.检测_时间点 > g.检测_时间上限) g.检测_时间点 = 0;

        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);

        // Running Update once here sets the "stand" animation, scale and draw order before the
        // first frame.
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
        // This unit has no damage stages. It is only removed once its health reaches 0.
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(transform.gameObject);
        }
    }

    private void 行动_层更新()
    {
        // The draw order is y times -100, truncated, so units lower on screen draw on top.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)((float)transform.position.y * -100);
    }

    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);

        // 动画变化判断
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int i = 0;
            // The clip name is the state plus "0". Other code clears 状态机_当前动画 to "" so that this
            // branch fires again.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + i.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        // 动画倍速判断
        if (Data_主属性.状态机_状态 == "stand")
        {
            // Only "stand" and "attack" set the time scale. Any other state keeps the last scale.
            // The random factor is drawn again each frame.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8F, 1.2F);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8F, 1.2F);
        }
    }

    private void 行动_状态机()
    {

        // A target that fails the checks again, for example because it died, left range or ended
        // up behind, is cleared here.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        string state = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        if (!Data_主属性.特征_无法攻击 && state == "stand")
        {
            状态改变_攻击();
        }

        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The cooldown grows by scaled time until it reaches the limit. 行动_目标集判断 and 状态改变_攻击
            // both wait on it, and the attack frame events reset it.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        string state_early = Data_主属性.状态机_状态;
        switch (state_early)
        {
            case "stand":
                break;
            case "attack":
                // If the unit loses the ability to attack mid-attack, it returns to "stand", and
                // clearing 状态机_当前动画 forces the stand clip to replay.
                if (Data_主属性.特征_无法攻击)
                {
                    状态机_当前动画 = "";
                    Data_主属性.状态机_状态 = "stand";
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
        // While the unit is cooling down, the scan is skipped and any target it already holds is
        // kept.
        if (Data_主属性.攻击_间隔  < Data_主属性.攻击_间隔上限)
        {
            return;
        }
        if (Data_主属性.判断_行 != 0)
        {
            List<Data_单位主属性> DiTeamers = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            for (int m = 0; m < DiTeamers.Count; m++)
            {
                if (DiTeamers[m] != null)
                {
                    if (判断_目标判断(DiTeamers[m]))
                    {
                        // The break keeps the first match in list order, because this check has no
                        // nearest-target rule.
                        Data_主属性.判断_当前目标 = DiTeamers[m];
                        break;
                    }
                }
            }
        }
    }

    private void 状态改变_攻击()
    {
        // An attack starts only with a target and a full cooldown, and never while the unit is
        // already attacking.
        if (Data_主属性.判断_当前目标 != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack")
        {
            状态机_当前动画 = "";
            Data_主属性.状态机_状态 = "attack";
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // 跳过死亡targetd
        if (data.生命值_当前值 <= 0) return false;

        // 跳过友军target
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;

        // 跳过无法被单位检测target
        if (data.特性_无法被单位检测) return false;

        // 跳过不同层target
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.低空) return false;

        // 跳过背后target
        if (Data_主属性.判断_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x) return false;
        }
        else
        {
            if (data.transform.position.x > transform.position.x) return false;
        }

        // 跳过距离超出target
        if (!(Vector2.Distance(transform.position,data.transform.position) <= Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸)) return false;

        // 跳过不同目标集target
        if (data.判断_行 != Data_主属性.判断_行) return false;

        return true;
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            // 执行攻击
            case "ATTACK1":
                {
                    // The cooldown resets and the volley fires whether or not a target is still
                    // held, because the bullets need only the facing direction.
                    Data_主属性.攻击_间隔 = 0;
                    int a = Random.Range(0, 音效_攻击.Count);
                    输出.输出_音效(音效_攻击[a]);

                    // Bullets spawn one unit behind along the facing direction.
                    Data_子弹主属性 di = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * -1f, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                    di.判断_阵营 = Data_主属性.判断_阵营;
                    di.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                    // Each bullet starts with a health of 3.
                    di.生命值_上限值 = 3;
                    di.生命值_当前值 = 3;
                    // The three bullets move along (facing, 0), (facing, 0.3) and (facing, -0.3),
                    // all at speed 15, which spreads them into a fan.
                    di.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
                    di.移动_移动速度 = 15;
                    di.判断_高度 = 0.9f;
                    // Each ATTACK1 bullet has a lifetime of 0.7 and sits at height 0.9.
                    di.生命周期 = 0.7f;
                    // Each bullet takes its own spawn x as 碰撞_碰撞箱上位置.
                    di.碰撞_碰撞箱上位置 = di.transform.position.x;
                    di.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    Data_子弹主属性 di2 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * -1f, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                    di2.判断_阵营 = Data_主属性.判断_阵营;
                    di2.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                    di2.生命值_上限值 = 3;
                    di2.生命值_当前值 = 3;
                    di2.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0.3f);
                    di2.移动_移动速度 = 15;
                    di2.判断_高度 = 0.9f;
                    di2.生命周期 = 0.7f;
                    di2.碰撞_碰撞箱上位置 = di2.transform.position.x;
                    di2.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    Data_子弹主属性 di3 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * -1f, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                    di3.判断_阵营 = Data_主属性.判断_阵营;
                    di3.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                    di3.生命值_上限值 = 3;
                    di3.生命值_当前值 = 3;
                    di3.移动_方向 = new Vector2(Data_主属性.判断_当前方向, -0.3f);
                    di3.移动_移动速度 = 15;
                    di3.判断_高度 = 0.9f;
                    di3.生命周期 = 0.7f;
                    di3.碰撞_碰撞箱上位置 = di3.transform.position.x;
                    di3.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                }
                break;
            case "ATTACK2":
                {
                    Data_主属性.攻击_间隔 = 0;
                    int a = Random.Range(0, 音效_攻击.Count);
                    输出.输出_音效(音效_攻击[a]);

                    // ATTACK2 spawns its bullets one unit ahead along the facing direction instead
                    // of behind.
                    Data_子弹主属性 di = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                    di.判断_阵营 = Data_主属性.判断_阵营;
                    di.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                    di.生命值_上限值 = 3;
                    di.生命值_当前值 = 3;
                    di.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0);
                    di.移动_移动速度 = 15;
                    di.判断_高度 = 1.1f;
                    // Each ATTACK2 bullet has a lifetime of 0.6 and sits higher, at 1.1.
                    di.生命周期 = 0.6f;
                    di.碰撞_碰撞箱上位置 = di.transform.position.x;
                    di.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    Data_子弹主属性 di2 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                    di2.判断_阵营 = Data_主属性.判断_阵营;
                    di2.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                    di2.生命值_上限值 = 3;
                    di2.生命值_当前值 = 3;
                    di2.移动_方向 = new Vector2(Data_主属性.判断_当前方向, 0.3f);
                    di2.移动_移动速度 = 15;
                    di2.判断_高度 = 1.1f;
                    di2.生命周期 = 0.6f;
                    di2.碰撞_碰撞箱上位置 = di2.transform.position.x;
                    di2.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                    Data_子弹主属性 di3 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 1, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                    di3.判断_阵营 = Data_主属性.判断_阵营;
                    di3.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                    di3.生命值_上限值 = 3;
                    di3.生命值_当前值 = 3;
                    di3.移动_方向 = new Vector2(Data_主属性.判断_当前方向, -0.3f);
                    di3.移动_移动速度 = 15;
                    di3.判断_高度 = 1.1f;
                    di3.生命周期 = 0.6f;
                    di3.碰撞_碰撞箱上位置 = di3.transform.position.x;
                    di3.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                }
                break;

            // 攻击结束
            case "ATTACK_END":
                // Unlike the melee unit, this sets "stand" whatever the current state is.
                Data_主属性.状态机_状态 = "stand";
                break;

            // 死亡结束
            case "DEATH":
                // The DEATH frame event removes the unit once its death clip reaches that frame.
                Destroy(gameObject);
                break;

            default:
                break;
        }
    }


}
