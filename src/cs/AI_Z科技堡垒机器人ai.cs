/*
 * Drives one robot unit and the shield unit it spawns. A repeating timer picks targets from the
 * manager's list for this unit's row. Each frame it checks health thresholds, runs a string state
 * machine (stand, walk, attack, death), syncs animation speed and draw order, and keeps the shield
 * on top of it. DragonBones frame events do the real work: attack damage and splash, sounds,
 * walking pulses and removal. So state exits and damage timing depend on the animation emitting
 * those event names. The shield is destroyed together with this unit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using DragonBones;

public class AI_Z科技堡垒机器人ai : MonoBehaviour {
    public Data_单位主属性 Data_主属性;

    public GameObject 掉落物_碎片1;
    public GameObject 掉落物_碎片2;
    public GameObject 掉落物_碎片3;
    public GameObject 掉落物_碎片4;
    public GameObject 掉落物_碎片5;
    public GameObject 掉落物_碎片6;
    public GameObject 物体_子弹;
    public GameObject 物体_护盾;
    /// <summary>
    /// Data of the shield created in Start; every frame 行动_状态机 copies this unit's size, facing,
    /// faction, height and position onto it, and Unity treats it as null once the shield destroys
    /// itself.
    /// </summary>
    public Data_单位主属性 护盾;

    /// <summary>
    /// Name of the state whose animation was last started; 行动_动画更新 plays a new animation only when
    /// 状态机_状态 differs from it, and clearing it forces a replay.
    /// </summary>
    public string 状态机_当前动画; //状态机状态值

    public List<AudioClip> 音效_死亡 = new List<AudioClip>(); //死亡用的音频效果集

    public List<AudioClip> 音效_攻击 = new List<AudioClip>(); //攻击用的音频效果集

    public List<AudioClip> 音效_铁桶 = new List<AudioClip>(); //受伤用的音频效果集

    public List<AudioClip> 音效_脚步 = new List<AudioClip>(); //身体控制用的音频效果集

    /// <summary>
    /// Walk multiplier set to 1 or 0.2 by the WALK1/WALK0 animation events and reset to 0 outside
    /// walk, so movement pulses with the stride instead of sliding.
    /// </summary>
    public float 移动速率; //移动速率控制

    private void Start() {
        Mannger_游戏管理器 mannger = Mannger_游戏管理器.GetMannger;
        // The scan starts at the manager's shared offset, which each new unit then advances by a
        // frame time and wraps to 0 past the limit, so units created together scan on staggered
        // ticks.
        InvokeRepeating("行动_目标集判断", mannger.检测_时间点, mannger.检测_时间间隔); //受点时间控制的目标值判定

        mannger.检测_时间点 += Time.deltaTime;
        if (mannger.检测_时间点 > mannger.检测_时间上限) {
            mannger.检测_时间点 = 0;
        }
        //受点时间控制的目标值判定

        Data_主属性.状态机_状态 = "stand"; //状态机初始化待机
                                                                             //---------------------装备生成
        GameObject newGameObject;
        Data_单位主属性 Data_witch;

        // The shield starts at this unit's position and inherits its direction, faction and height
        // before being kept in 护盾.
        newGameObject = Instantiate(物体_护盾,
            transform.position, Quaternion.identity);
        Data_witch = newGameObject.GetComponent<Data_单位主属性>();
        Data_witch.判断_前进方向 = Data_主属性.判断_前进方向;
        Data_witch.判断_阵营 = Data_主属性.判断_阵营;
        Data_witch.判断_高度 = Data_主属性.判断_高度;
        护盾 = Data_witch;

        //---------------------绑定动画事件
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        // Runs one Update immediately so the first frame already has its animation, scale and
        // sorting order set.
        Update();

    }

    private void Update() {
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }

    //---------------------------------------------------

    private void 行动_生命值检测() {
        // Thresholds sit between the critical value and max health; with max 100 and critical 20,
        // stage 1 is at or below 72.8, stage 2 at or below 46.4, stage 3 at or below 20. Each
        // stage fires once because it requires the previous stage number, but a big hit can
        // cascade through several stages in one call.
        if (Data_主属性.生命值_临界状态 == 0 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.66f + Data_主属性.生命值_临界值) {
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 1;  //血量一半1
            Data_主属性.生命值_临界状态 = 1; //头血状态改变
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 1;  //血量一半1
            Data_主属性.生命值_临界状态 = 1; //身血状态改变
        }
        if (Data_主属性.生命值_临界状态 == 1 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0.33f + Data_主属性.生命值_临界值) {
            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 2;  //血量一半1
            Data_主属性.生命值_临界状态 = 2; //头血状态改变
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 2;  //血量一半1
            Data_主属性.生命值_临界状态 = 2; //身血状态改变
        }
        // Final stage: kill the shield, play a death sound, scatter six fragments unless 无尽创建 is
        // set, enter death and set stage 3 so this block never repeats.
        if (Data_主属性.生命值_临界状态 == 2 && Data_主属性.生命值_当前值 <= (Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值) * 0f + Data_主属性.生命值_临界值) {

            if(护盾 != null) {
                护盾.生命值_当前值 = 0; //护盾死
            };

            输出.输出_音效(音效_死亡[Random.Range(0, 音效_死亡.Count)]);
            if (!Data_主属性.无尽创建) {
                Data_掉落物主属性 掉落物;
                掉落物 = Instantiate(掉落物_碎片1,
                    transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                // Each fragment mirrors the unit's facing and size; fragments 1–2 start centered
                // at heights 1.4 and 1.8 times size, 3–4 are 0.6 times size behind, 5–6 ahead, and
                // all fall to the unit's current y.
                掉落物.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                掉落物.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 1.4f * Data_主属性.属性修正_尺寸);
                掉落物.Y落点 = transform.position.y;
                掉落物.尺寸 = Data_主属性.属性修正_尺寸;

                掉落物 = Instantiate(掉落物_碎片2,
                    transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                掉落物.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                掉落物.图像.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 + 1.8f * Data_主属性.属性修正_尺寸);
                掉落物.Y落点 = transform.position.y;
                掉落物.尺寸 = Data_主属性.属性修正_尺寸;

                掉落物 = Instantiate(掉落物_碎片3,
                    transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                掉落物.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                掉落物.图像.transform.localPosition = new Vector2(Data_主属性.判断_前进方向 * -0.6f * Data_主属性.属性修正_尺寸, Data_主属性.判断_高度 + 1.4f * Data_主属性.属性修正_尺寸);
                掉落物.Y落点 = transform.position.y;
                掉落物.尺寸 = Data_主属性.属性修正_尺寸;

                掉落物 = Instantiate(掉落物_碎片4,
                    transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                掉落物.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                掉落物.图像.transform.localPosition = new Vector2(Data_主属性.判断_前进方向 * -0.6f * Data_主属性.属性修正_尺寸, Data_主属性.判断_高度 + 1.8f * Data_主属性.属性修正_尺寸);
                掉落物.Y落点 = transform.position.y;
                掉落物.尺寸 = Data_主属性.属性修正_尺寸;

                掉落物 = Instantiate(掉落物_碎片5,
                    transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                掉落物.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                掉落物.图像.transform.localPosition = new Vector2(Data_主属性.判断_前进方向 * 0.6f * Data_主属性.属性修正_尺寸, Data_主属性.判断_高度 + 1.4f * Data_主属性.属性修正_尺寸);
                掉落物.Y落点 = transform.position.y;
                掉落物.尺寸 = Data_主属性.属性修正_尺寸;

                掉落物 = Instantiate(掉落物_碎片6,
                    transform.position, Quaternion.identity).GetComponent<Data_掉落物主属性>();
                掉落物.图像.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                掉落物.图像.transform.localPosition = new Vector2(Data_主属性.判断_前进方向 * 0.6f * Data_主属性.属性修正_尺寸, Data_主属性.判断_高度 + 1.8f * Data_主属性.属性修正_尺寸);
                掉落物.Y落点 = transform.position.y;
                掉落物.尺寸 = Data_主属性.属性修正_尺寸;
            }
            Data_主属性.状态机_状态 = "death"; //转换为死亡状态
            Data_主属性.生命值_临界状态 = 3; //头血状态改变
        }
        // Forces death at zero health whatever stage the thresholds reached.
        if (Data_主属性.生命值_当前值 <= 0) {
            Data_主属性.状态机_状态 = "death"; //转换为死亡状态
                                          //这个是为了保证掉落物正常产出
        }
    }
   
    //---------------------------------------------------

    //---------------------------------------------------
    private void 行动_层更新() {
        // Lower units draw in front: y = 2.35 gives order -235, y = -1 gives 100; the int cast
        // truncates toward zero.
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    private void 行动_动画更新() { //播放动画
        // Facing is copied from the forward direction each frame; its sign on scale x mirrors the
        // whole rig.
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        //翻转转向

        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        //高度变换
         
        if (Data_主属性.状态机_状态 != 状态机_当前动画) { //当且仅当 状态改变,播放新状态动画
            状态机_当前动画 = Data_主属性.状态机_状态; //刷新状态机状态
            int pek = 0;//临时的状态机参数
            // Animation names are the state plus "0", e.g. "walk0"; fading out the same layer and
            // group replaces the previous clip.
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + pek.ToString(), -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup); //进行动画刷新

        };

        // Time scale is recomputed every frame with fresh random jitter; walk is divided by size
        // so larger units stride slower, and attack uses the faster 1.3–1.4 range.
        if (Data_主属性.状态机_状态 == "stand") {
            //---------------------------------------------------
            //速率控制
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 *
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);

        }
        if (Data_主属性.状态机_状态 == "walk") {
            //---------------------------------------------------
            //速率控制
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 *
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / (Data_主属性.属性修正_尺寸) * Random.Range(0.8f, 1.2f); //根据设定和尺寸一体化

        }
        if (Data_主属性.状态机_状态 == "attack") {
            //---------------------------------------------------
            //速率控制
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 *
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(1.3f,1.4f);
        }
        if (Data_主属性.状态机_状态 == "death") {
            //---------------------------------------------------
            //速率控制
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 *
                Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
        }
    }

    private void 行动_状态机() {
        // Drops a target that fails the validity check; for the current target itself the
        // closer-than-current comparison is skipped, so only health, faction, range, direction and
        // row matter.
        if (Data_主属性.判断_当前目标 != null && 判断_目标判断(Data_主属性.判断_当前目标) == false) {
            Data_主属性.判断_当前目标 = null;
        } //每帧判断目标是否有效

        // Transitions below test this snapshot, so at most one transition per frame comes from the
        // prior state; attack needs a target and walk needs none, so both cannot fire together.
        string state = Data_主属性.状态机_状态; //规范化状态机读取 : 更改状态机状态仅有一个出口
        if (Data_主属性.特征_无法攻击 == false) {

            if (state == "stand" || state == "walk") {
                状态改变_攻击();
            }
        }

        if (Data_主属性.特征_无法移动 == false && state == "stand") {

            状态改变_移动();
        }
        

        if (state != "walk") {
            移动速率 = 0;
        } //停止滑行

        //---------------------------------------------------
        switch (Data_主属性.状态机_状态) {
            case "stand": {
                if (Data_主属性.判断_当前目标 != null && 判断_目标判断(Data_主属性.判断_当前目标) == false) {
                    Data_主属性.判断_当前目标 = null;
                }//判断目标是否有效
                break;
            }

            case "walk": {

                if (Data_主属性.特征_无法移动 == true) {

                    Data_主属性.状态机_状态 = "stand";
                    break;
                }

                if (Data_主属性.特征_无法攻击 == true && Data_主属性.判断_当前目标 != null) {

                    Data_主属性.状态机_状态 = "stand";
                    break;
                }

                // Displacement per frame is facing × base speed × stride multiplier × speed
                // modifiers × deltaTime × game speed, applied in local space.
                transform.Translate(new Vector2(Data_主属性.判断_当前方向, 0) * Data_主属性.移动_移动速度 * 移动速率 * //规格化移动
                    Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度, Space.Self);
                break;
            }
            case "attack": {
                if (Data_主属性.特征_无法攻击 == true) {

                    Data_主属性.状态机_状态 = "stand";

                }
                break;
            }
            case "death": {
                break;
            }
            default: {
                break;
            }
        }
        //状态补充行动检测


        //---------------------------------------------------

        if (护盾 != null) {
            护盾.属性修正_尺寸 = Data_主属性.属性修正_尺寸;
            护盾.判断_前进方向 = Data_主属性.判断_前进方向;
            护盾.判断_阵营 = Data_主属性.判断_阵营;
            护盾.判断_高度 = Data_主属性.判断_高度;
            护盾.transform.position = transform.position;
        };
    }

    //---------------------------------------------------

    //定时检测目标
    private void 行动_目标集判断() {
        // Row 0 means the unit has no row yet, so no scan is done.
        if (Data_主属性.判断_行 != 0) { //是否已经分行
            List<Data_单位主属性> list = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行); //本人所有目标集合
            // The first valid unit becomes the target and later ones replace it only if strictly
            // nearer, so the loop ends on the nearest valid enemy, ties keeping the earlier one.
            for (int i = 0; i < list.Count; i++) { //遍历集合
                if (list[i] != null && 判断_目标判断(list[i]) == true) {
                    Data_主属性.判断_当前目标 = list[i];
                }
            }
        }
    }
    //改变状态 : 攻击
    private void 状态改变_攻击() {
        if (Data_主属性.判断_当前目标 != null && Data_主属性.状态机_状态 != "attack") {
            // Clearing the played-animation name makes the next 行动_动画更新 start the attack clip with
            // a fresh fade.
            状态机_当前动画 = "";//强制刷新动画
            Data_主属性.状态机_状态 = "attack";
        };
    }
    private void 状态改变_移动() {
        // Walking only starts when there is no target; with a target the attack transition wins.
        if (Data_主属性.判断_当前目标 == null) {
            Data_主属性.状态机_状态 = "walk";
        };
    }
    
    //判断函数 : 检测不同阵营 并 目标是否有效
    private bool 判断_目标判断(Data_单位主属性 data) {

        if(data.生命值_当前值 <= 0) {

            return false; //失效目标判断 : 血量
        }

        if(Data_主属性.判断_阵营 == data.判断_阵营) {
            return false; //阵营判断
        }

        if(data.特性_无法被单位检测 == true) {
            return false; //标准不可检测
        }

        if(data.判断_碰撞类型 != 单位_碰撞类型.地面  //碰撞类型判断
            && data.判断_碰撞类型 != 单位_碰撞类型.低空
            && data.判断_碰撞类型 != 单位_碰撞类型.低矮) {
            return false;
        }

        // Only units ahead are valid: facing right rejects any with smaller x, facing left any
        // with larger x; equal x passes both.
        if(Data_主属性.判断_当前方向 > 0) {

            if(data.transform.position.x < transform.position.x) {
                return false;
            }

        }else {

            if(data.transform.position.x > transform.position.x) {
                return false;
            }

        }//方向检测

        // Uses full 2D distance minus the target's thickness; e.g. range 3 at size 1.5 reaches 4.5
        // units to the target's edge.
        if (Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸) {
            return false; //距离计算 : 仅水平方向
        }

        if(data.判断_行 != Data_主属性.判断_行) {
            return false; //行数判断
        }
        //必须项运算 : 单位不可额外选取

        if (Data_主属性.判断_当前目标 != null ) { 
            // A candidate other than the current target must be strictly closer, by edge distance,
            // than the current target to be accepted.
            if(data != Data_主属性.判断_当前目标 && Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度
                >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度) {
                return false;
            } //目标距离比较 : 如果此目标离本体更近
        }

        return true;
    }
    /// <summary>
    /// Splash check: valid enemies in the same row within 1.25 of the current target's position,
    /// excluding that target and ignoring facing; it reads the current target, so it is only called
    /// while one exists.
    /// </summary>
    private bool 判断_目标判断_范围(Data_单位主属性 data) {

        if (data.生命值_当前值 <= 0) {

            return false; //失效目标判断 : 血量
        }
   
        if(data == Data_主属性.判断_当前目标) {
            return false;//目标类型
        }

        if (Data_主属性.判断_阵营 == data.判断_阵营) {
            return false; //阵营判断
        }

        if (data.特性_无法被单位检测 == true) {
            return false; //标准不可检测
        }

        if (data.判断_碰撞类型 != 单位_碰撞类型.地面  //碰撞类型判断
            && data.判断_碰撞类型 != 单位_碰撞类型.低空
            && data.判断_碰撞类型 != 单位_碰撞类型.低矮) {
            return false;
        }

        //-------------

        if (Vector2.Distance(Data_主属性.判断_当前目标.transform.position, data.transform.position) - data.判断_厚度 > 1.25f
            ) {
            return false;
        }

        if (data.判断_行 != Data_主属性.判断_行) {
            return false; //行数判断
        }
        //必须项运算 : 单位不可额外选取

        return true;
    }

    //以下函数皆由事件调用

    //事件监听
    private void 事件响应_伤害(object[] A) {
        // Plays a hit sound when the fourth argument is 1, 2 or 3.
        int Q = (int)A[3];
        if (Q == 2 || Q == 3 || Q == 1) {
            输出.输出_音效(音效_铁桶[Random.Range(0, 音效_铁桶.Count)]);
        }
    }


    void OnDestroy() {

        // The shield is a separate object, so it must be removed here or it would outlive the
        // robot.
        if (护盾 != null) {

            Destroy(护盾.gameObject);

        }
    }
        
        
    //动画事件
    private void 响应_事件响应(string type, EventObject obj) {

        switch (obj.name) {

            // Hits the current target for full damage, spawns an impact effect above it, then
            // deals 30% damage to other enemies near it.
            case "ATTACK":
                if (Data_主属性.判断_当前目标 != null) {
                    //目标判断
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                    //声效
                    bool left = false;

                    //---------伤害计算
                    if (Data_主属性.判断_当前目标.防具_特性_仅前端保护) {
                        left = true;
                    }
                    输出.输出_伤害(gameObject, Data_主属性.判断_当前目标.gameObject,
                        Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值,
                        伤害_攻击类型.爆炸, 伤害_属性类型.能量,
                        伤害_弹药类型.特殊弹药, left);
                    //伤害过滤系统
                    输出.输出_状态(Data_主属性.判断_当前目标.gameObject, "受伤", 0.1f);
                    //----------------



                    //----------------冲击特效表现
                    GameObject obj2;
                    obj2 = Instantiate(物体_子弹,
                        Data_主属性.判断_当前目标.transform.position, Quaternion.identity);
                   
                    // Raises the effect by 0.5 plus the target's body height and its height offset
                    // so it appears on the body rather than at the feet.
                    obj2.transform.Translate(new Vector3(0, 0.5f + Data_主属性.判断_当前目标.判断_身高 + Data_主属性.判断_当前目标.判断_高度, 0));

                    obj2.transform.Rotate(new Vector3(0, 0, 1) * Random.Range(0f,360f));
                    //对自身位置做出变换 

                    //------范围伤害检测
                    List<Data_单位主属性> list = new List<Data_单位主属性>();
                    // The row list is copied before iterating, and a null list leaves it empty.
                    if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null) {
                        list.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                    } //本人所有目标集合
                    for (int i = 0; i < list.Count; i++) { //遍历集合
                        if (list[i] != null && 判断_目标判断_范围(list[i]) == true) {
                            
                            if (list[i].防具_特性_仅前端保护) {
                                left = true;
                            }
                            输出.输出_伤害(gameObject, list[i].gameObject,
                                Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值 *0.3f,
                                伤害_攻击类型.爆炸, 伤害_属性类型.能量,
                                伤害_弹药类型.范围伤害, left);
                            //伤害过滤系统
                            输出.输出_状态(list[i].gameObject, "受伤", 0.1f);
                        }
                    }



                }
                break;

            case "ATTACK_SOUND":
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                break;

            case "B":
                // Heavy footstep: short camera shake plus a step sound.
                Mannger_镜头管理器.GetMannger.震动(0.075f);
                输出.输出_音效(音效_脚步[Random.Range(0, 音效_脚步.Count)]);
                break;

            case "DEATH":
                // Removes the robot when its death animation ends; OnDestroy then takes the shield
                // with it.
                Destroy(gameObject);
                break;

            case "ATTACK_WB":
                //无攻击目标解除动画
                if(Data_主属性.判断_当前目标 == null) {
                    Data_主属性.状态机_状态 = "stand";
                }
                break;

            case "ATTACK_END":
                //动画收尾解除动画
                Data_主属性.状态机_状态 = "stand";
                break;

            // Full movement during the stride frames and 0.2 between them.
            case "WALK1":
                移动速率 = 1;
                break;
            case "WALK0":
                移动速率 = 0.2f;
                break;

        }

    }
}
