/*
 * Holds a projectile's stats, target and camp for other scripts to read. On Start it caches the
 * collider width and the spawn x position. Update counts down an optional lifetime scaled by game
 * speed.
 */
using UnityEngine;
using DragonBones;

public class Data_子弹主属性: MonoBehaviour
{
    #region // 单位主属性就不重复粘贴过来了] 

    public UnityArmatureComponent Data_Arm;
    public BoxCollider2D Data_Col;
    public float 碰撞_碰撞箱上位置;
    public float 碰撞_碰撞箱厚度;

    public float 生命值_上限值;
    public float 生命值_当前值;

    public Vector2 移动_方向;
    public float 移动_移动速度;
    public float 移动_高度速度;
    public float 攻击_伤害值;


    public Data_单位主属性 判断_当前目标;
    public float 判断_当前方向;
    public float 判断_高度;


    public float 判断_速度倍率;
    public float 生命周期 = -1;
    public int 判断_阵营;
    public int 判断_行;
    public bool 特性_双倍抗性;


    // 初始化数据。
    void Start()
    {
        Data_Col = this.GetComponent<BoxCollider2D>();
        if (this.Data_Col != null) {
            碰撞_碰撞箱厚度 = Data_Col.size.x;
            碰撞_碰撞箱上位置 = this.transform.position.x;
        }
    }
    #endregion

    #region // 处理子弹的生命周期。
    void Update()
    {
            // The default 生命周期 of -1 never counts down. A positive value runs down at game speed,
            // and on reaching 0 the bullet's current health is set to 0.
            if(生命周期 > 0)
            {
                生命周期 -= Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
                if(生命周期 <= 0)
                {
                    生命值_当前值 = 0;
                }
            }
    }
    #endregion
}
