/*
 * Drives a lobbed bullet that arcs under gravity along its row and, once it lands, deals an area
 * hit to units of another 阵营 in that row. FixedUpdate moves it and integrates its height and
 * vertical speed in Data_主属性. Reaching zero height sets its life to 0, which plays zd_death once.
 * Frame events from that animation drive the rest: ATTACK runs the splash and DEATH destroys the
 * object.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class BAI_宇宙西瓜子弹ai : MonoBehaviour
{
    public Data_子弹主属性 Data_主属性;

    public bool 命中;
    public bool 投掷阻挡;

    // Start is called before the first frame update
    void Start()
    {
        // Calling FixedUpdate directly places the art at its starting height and sizes the
        // collider before the first drawn frame; the frame-event listener is added after that.
        Data_主属性.Data_Arm.animation.Play("zd_stand", -1);
        FixedUpdate();

        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
    }

    void FixedUpdate()
    {
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        // Lower y draws on top, e.g. y = 2 gives order -100 and y = -1 gives 200.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 100;

        //移动
        if (Data_主属性.生命值_当前值 > 0)
        {
            // Height grows by vertical speed, then that speed drops by 60 per second each step,
            // both scaled by game speed and 判断_速度倍率; inside FixedUpdate Time.deltaTime is the
            // fixed step.
            Data_主属性.判断_高度 += Data_主属性.移动_高度速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.判断_速度倍率;
            Data_主属性.移动_高度速度 -= 60 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Data_主属性.判断_速度倍率;

            // Clamping to the ground and zeroing life lets the death check below fire in this same
            // step.
            if (Data_主属性.判断_高度 <= 0)
            {
                Data_主属性.判断_高度 = 0;
                Data_主属性.生命值_当前值 = 0;
            }

            transform.Translate(Data_主属性.移动_方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
        }

        //设置碰撞箱
        float tx = Mathf.Abs(transform.position.x - Data_主属性.碰撞_碰撞箱上位置);

        // Widens the box by tx, the x distance covered since the last step, and shifts its centre
        // by -tx/2; e.g. tx 0.4 with thickness 0.2 gives width 0.6 and offset -0.2.
        Data_主属性.Data_Col.size = new Vector2(tx + Data_主属性.碰撞_碰撞箱厚度, Data_主属性.Data_Col.size.y);
        Data_主属性.Data_Col.offset = new Vector2(-tx / 2, Data_主属性.Data_Col.offset.y);

        // Kept for the next step's tx.
        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x;

        //死亡
        if (Data_主属性.生命值_当前值 <= 0 && 命中 == false)
        {
            // Life stays at or below 0 after landing, so 命中 is what limits this branch to one run.
            命中 = true;
            Data_主属性.Data_Arm.animation.Play("zd_death", -1);
        }
    }

    //目标判断
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // A unit is hit only if it is of another 阵营, detectable by bullets, of collision type 地面,
        // 低矮 or 伏地, in the same 行, and within reach.
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.特性_无法被子弹检测)
        {
            return false;
        }
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 && data.判断_碰撞类型 != 单位_碰撞类型.伏地)
        {
            return false;
        }
        // Example: bullet at x = 3, unit at x = 5 with 判断_厚度 0.3 gives 2 - 0.3 = 1.7, inside the
        // 2.2 reach.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.判断_厚度 > 2.2f || data.判断_行 != Data_主属性.判断_行)
        {
            return false;
        }
        return true;
    }

    //受击
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":

                // 音效_攻击 needs at least one clip, since Random.Range(0, 0) returns 0 and indexing
                // an empty list throws.
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);

                Mannger_镜头管理器.GetMannger.震动(0.15f);

                // The row's unit set is copied into a local list; a null set leaves it empty and
                // nothing is hit.
                List<Data_单位主属性> data_单位主属性s = new List<Data_单位主属性>();

                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null)
                {
                    data_单位主属性s.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行));
                }

                for (int i = 0; i < data_单位主属性s.Count; i++)
                {
                    if (data_单位主属性s[i] != null && 判断_目标判断(data_单位主属性s[i]))
                    {
                        bool vb = false;

                        // Units with 防具_特性_仅前端保护 also take the same damage through 输出_防具伤害, and vb
                        // = true is passed to the main damage call.
                        if (data_单位主属性s[i].防具_特性_仅前端保护)
                        {
                            vb = true;
                            输出.输出_防具伤害(this.gameObject, data_单位主属性s[i].gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.能量, 伤害_弹药类型.范围伤害);
                        }

                        输出.输出_伤害(this.gameObject, data_单位主属性s[i].gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.钝伤, 伤害_属性类型.能量, 伤害_弹药类型.范围伤害, vb);
                        输出.输出_状态(data_单位主属性s[i].gameObject, "受伤", 0.1f);

                        // Only non-Boss units flagged 判断_生物 get the 眩晕 status of 2.
                        if (data_单位主属性s[i].判断_Boss == false && data_单位主属性s[i].判断_生物)
                        {
                            输出.输出_状态(data_单位主属性s[i].gameObject, "眩晕", 2); 
                        }
                    }
                }

                break;

            case "DEATH":

                // The object stays alive until the death animation raises its DEATH frame event.
                Destroy(this.gameObject);

                break;

            default:

                break;
        }
    }
}
