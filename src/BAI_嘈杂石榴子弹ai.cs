/*
 * Moves a bullet each physics step and, on touching a valid enemy unit, spends one life point,
 * deals sound-type element damage, plays a random hit sound and may add the 嘈杂石榴BUFF status for 5.
 * Start runs FixedUpdate once so height, draw order and collider are set before physics begins,
 * then listens for armature frame events. At zero life the death animation plays once at 1.5x
 * speed, and a frame event named DEATH destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 物件：嘈杂石榴子弹
/// 动态：攻击目标产生效果
/// </summary>
public class BAI_嘈杂石榴子弹ai : MonoBehaviour
{
    // 数据
    public Data_子弹主属性 Data_主属性;

    // 内置
    public bool 命中;
    //
    void Start()
    {
        Data_主属性.Data_Arm.animation.Play("zd_stand");//动画
        FixedUpdate();
        //

        Data_主属性.Data_Arm.AddEventListener("frameEvent", 响应_事件响应);

    }
    void FixedUpdate()
    {
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度);//高度
        // Lower objects draw in front: y = 2.5 gives -250 + 100 = -150.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100) + 100;//图层
        //*移动
        if (Data_主属性.生命值_当前值 > 0)
            transform.Translate(Data_主属性.移动_方向 * Data_主属性.移动_移动速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度);

        //*碰撞箱
        float 碰撞箱高度 = Mathf.Abs(transform.position.x - Data_主属性.碰撞_碰撞箱上位置);
        // The collider covers the distance moved since the last step so a fast bullet cannot skip
        // past a unit; moving from x 3.0 to 3.2 with thickness 0.3 gives width 0.5 and offset
        // -0.1.
        Data_主属性.Data_Col.size = new Vector2(碰撞箱高度 + Data_主属性.碰撞_碰撞箱厚度, Data_主属性.Data_Col.size.y);
        Data_主属性.Data_Col.offset = new Vector2((-碰撞箱高度) / 2, Data_主属性.Data_Col.offset.y);
        Data_主属性.碰撞_碰撞箱上位置 = transform.position.x; //将碰撞箱上部位置对齐子弹实际位置

        if (Data_主属性.生命值_当前值 <= 0 && !命中)//死亡
        {
            命中 = true;
            Data_主属性.Data_Arm.animation.Play("zd_death");//动画
            Data_主属性.Data_Arm.animation.timeScale = 1.5f;
            Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, 1) * UnityEngine.Random.Range(0f, 360));//旋转

        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data_主属性.生命值_当前值 > 0)
        {
            Data_单位主属性 T = collision.GetComponent<Data_单位主属性>();
            if (T != null && 判断_目标判断(T))
            {
                //扣除本身生命
                Data_主属性.生命值_当前值 -= 1;
                //
                bool BOOL = false;
                // BOOL becomes true when the bullet sits on the side checked below, e.g. a target
                // facing +1 at x 5 with the bullet at x 4; then the armor's freeze immunity stops
                // blocking the buff.
                if (T.防具_特性_仅前端保护)
                {
                    //同向
                    if (T.判断_当前方向 > 0 && transform.position.x <= T.transform.position.x) BOOL = true;
                    if (T.判断_当前方向 < 0 && transform.position.x >= T.transform.position.x) BOOL = true;
                }
                //
                输出.输出_伤害(gameObject, T.gameObject, Data_主属性.攻击_伤害值, 伤害_攻击类型.元素, 伤害_属性类型.音波, 伤害_弹药类型.直线弹药); //对目标输出伤害
                输出.输出_状态(T.gameObject, "受伤", 0.1f);
                //
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                //
                if (!(T.特性_免疫冰冻 || T.特性_免疫负面效果) && !(T.防具_当前值 > 0 && T.防具_名称 != "" && (T.防具_特性_免疫冰冻 && !BOOL)))
                {
                    // Withheld if the unit is immune to freeze or negative effects, or if it wears
                    // live, named armor that is freeze-immune while BOOL is false.
                    输出.输出_状态(T.gameObject, "嘈杂石榴BUFF", 5);
                }


            }
        }
    }
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.生命值_当前值 <= 0) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;
        if (data.特性_无法被子弹检测) return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空) return false;   //卧
        return true;
    }
    private void 响应_事件响应(string type, DragonBones.EventObject obj)
    {
        if (obj.name == "DEATH")
            Destroy(gameObject);
    }
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();


}
