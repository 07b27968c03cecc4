/*
 * Moves a projectile along its row and deals single-target hits with no splash. Start sets up the
 * idle animation, an immediate FixedUpdate and the DEATH frame event that destroys the object.
 * FixedUpdate moves the projectile while hit points remain, stretches its trigger over each step
 * and starts the death animation once.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class BAI_竹笋炮子弹ai : MonoBehaviour
{
    #region 属性
    public Data_子弹主属性 Data_主属性;
    public bool 命中;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    #endregion

    #region 初始化
    void Start()
    {
        Data_主属性.Data_Arm.animation.Play("zd_stand");
        FixedUpdate();
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
    }
    #endregion

    #region 逻辑处理
    void FixedUpdate()
    {
        //层级
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(this.transform.position.y * -100) + 100;     //放置数越小层级越前
        //移动
        if (Data_主属性.生命值_当前值 > 0)
        {
            this.transform.Translate(Data_主属性.移动_方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);
        }
        //碰撞箱
        float 单次距离 = Mathf.Abs(this.transform.position.x - Data_主属性.碰撞_碰撞箱上位置);
        Data_主属性.Data_Col.size = new Vector2(单次距离 + Data_主属性.碰撞_碰撞箱厚度, Data_主属性.Data_Col.size.y);
        Data_主属性.Data_Col.offset = new Vector2(-单次距离 / 2, Data_主属性.Data_Col.offset.y);
        Data_主属性.碰撞_碰撞箱上位置 = this.transform.position.x;
        //死亡
        if (Data_主属性.生命值_当前值 <= 0 && 命中 == false)
        {
            命中 = true;
            Data_主属性.Data_Arm.animation.Play("zd_death");
            // The death animation runs at 1.5 times speed, so the DEATH event and removal come
            // sooner than at normal speed.
            Data_主属性.Data_Arm.animation.timeScale = 1.5f;
            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * Random.Range(0, 360));
        }
    }
    #endregion

    #region 碰撞
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.生命值_当前值 > 0)
        {
            Data_单位主属性 data = collision.GetComponent<Data_单位主属性>();
            if (data != null)
            {
                //子弹校验
                if (判断_目标判断(data))
                {
                    //解冻
                    if (data.状态_冰冻 > 0)
                    {
                        data.状态_冰冻 = 0;
                    }
                    //伤害
                    Data_主属性.生命值_当前值--;
                    //输出
                    输出.输出_伤害(this.gameObject, data.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.爆炸, 伤害_属性类型.物理, 伤害_弹药类型.直线弹药);
                    输出.输出_状态(data.gameObject, "受伤");
                    // 音效_攻击 needs at least one clip. An empty list makes Random.Range(0, 0) return
                    // 0, and the index fails.
                    输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                }
            }
        }
    }
    #endregion

    #region 校验
    //校验目标
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0)
            return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营)
            return false;
        if (data.特性_无法被子弹检测)
            return false;
        // Only ground and low-air units count; every other collision type is ignored.
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面)
            if (data.判断_碰撞类型 != 单位_碰撞类型.低空)
                return false;
        return true;
    }
    #endregion

    #region 事件堆
    private void 响应_事件响应(string type, EventObject obj)
    {
        // Removal waits for the DEATH frame event rather than happening when hit points reach 0.
        if (obj.name == "DEATH")
        {
            Destroy(this.gameObject);
        }
    }
    #endregion
}
