/*
 * Runs a twin sunflower as a charge-and-fire loop. 攻击_间隔 fills each frame toward 攻击_间隔上限 unless
 * the game rule blocks sun production, and once it is full, outside sandbox mode, a standing plant
 * switches to "attack". The DragonBones frame events do the work from there: "ATTACK" resets the
 * charge, drops two 25-value sun objects on either side and buffs nearby allied sunflowers,
 * "ATTACK_END" returns to "stand", and "DEATH" destroys the plant.
 */
using System;
using UnityEngine;
using DragonBones;
using UnityEngine.Rendering;
using System.Collections.Generic;
public class AI_双子向日葵ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    public GameObject 物体_子弹;
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    //
    public string 状态机_当前动画;
    void Start()
    {
        Data_主属性.状态机_状态 = "stand";
        // Without this listener the attack animation plays, but no sun is made and the state
        // leaves "attack" only if 特征_无法攻击 becomes true.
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
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);
        }
    }
    void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    void 行动_动画更新()
    {
        //处理状态机
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, (float)Data_主属性.判断_高度);

        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int 编号 = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + 编号.ToString());
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            // Stand plays at move speed and attack at attack speed, each with a fresh random
            // factor between 0.8 and 1.2 every frame.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
        if (Data_主属性.状态机_状态 == "attack")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }
    void 行动_状态机()
    {
        //1.检测状态
        string ss = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        // Attack can only be entered from stand, so the charge is not checked while an attack is
        // running.
        if (Data_主属性.特征_无法攻击 == false && ss == "stand") { 状态改变_攻击(); }
        // Example: deltaTime 0.02, 全局速度 1.5, 攻击速度 1.5 and game speed 1 add 0.02*1.5*1.5 = 0.045
        // per frame. Charging stops at the cap and starts again once ATTACK resets it to 0.
        if (Mannger_游戏管理器.GetMannger.游戏规则_植物不生产阳光 == false && Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限) { Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度; }
        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                //待机
                break;
            case "attack":
                //攻击
                if (Data_主属性.特征_无法攻击 == true)
                {
                    // Leaving attack early changes the state, so the next animation update fades
                    // back to "stand0".
                    Data_主属性.状态机_状态 = "stand";
                }
                break;
            case "death":
                //死亡
                break;
        }
    }
    //检测状态切换
    void 状态改变_攻击()
    {
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Mannger_UI管理器.GetMannger.沙盒模式 == false)
        {
            Data_主属性.状态机_状态 = "attack";
        }

    }
    //
    bool 判断_目标判断_范围(Data_单位主属性 data)
    {
        // Accepts only live, detectable allied sunflowers other than itself that are within 攻击_范围
        // times size horizontally and at most one row away. For example, range 3 and size 1.2
        // allow 3.6 units.
        if (data.生命值_当前值 <= 0) { return false; }
        if (data == Data_主属性) { return false; }
        if (Data_主属性.判断_阵营 != data.判断_阵营) { return false; }
        if (data.种族_向日葵 == false) { return false; }
        if (data.特性_无法被单位检测 == true) { return false; }
        if (Mathf.Abs(transform.position.x - data.transform.position.x) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸) { return false; }
        if (Mathf.Abs(data.判断_行 - Data_主属性.判断_行) > 1) { return false; }
        return true;
    }
    //
    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                Data_主属性.攻击_间隔 = 0f;
                // 音效_攻击 needs at least one clip, and because Range's int upper bound is exclusive
                // every index it returns is valid.
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                // The two suns start 0.5 units behind and ahead along the facing direction and 1.2
                // up, and each gets the plant's own y as Y落点.
                GameObject g1 = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * -0.5f, 1.2f, 0), Quaternion.identity);
                Data_阳光 d1 = g1.GetComponent<Data_阳光>();
                d1.阳光值 = 25;
                d1.Y落点 = transform.position.y;
                d1.尺寸 = Data_主属性.属性修正_尺寸;
                g1.transform.localScale = new Vector3(Data_主属性.属性修正_尺寸 * 1.2f, Data_主属性.属性修正_尺寸 * 1.2f, Data_主属性.属性修正_尺寸 * 1.2f);
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                GameObject g = Instantiate(物体_子弹, transform.position + new Vector3(Data_主属性.判断_当前方向 * 0.5f, 1.2f, 0), Quaternion.identity);
                Data_阳光 d = g.GetComponent<Data_阳光>();
                d.阳光值 = 25;
                d.Y落点 = transform.position.y;
                d.尺寸 = Data_主属性.属性修正_尺寸;
                g.transform.localScale = new Vector3(Data_主属性.属性修正_尺寸 * 1.2f, Data_主属性.属性修正_尺寸 * 1.2f, Data_主属性.属性修正_尺寸 * 1.2f);

                // Units come from this row and the rows above and below, and null results from the
                // manager are skipped.
                List<Data_单位主属性> 集合 = new List<Data_单位主属性>();
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行) != null) { 集合.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行)); }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1) != null) { 集合.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 + 1)); }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1) != null) { 集合.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行 - 1)); }

                for (int q = 0; q < 集合.Count; q++)
                {
                    if (集合[q] != null && 判断_目标判断_范围(集合[q]))
                    {
                        // Each matching unit gets the 双子向日葵BUFF status with the value 12.
                        输出.输出_状态(集合[q].gameObject, "双子向日葵BUFF", 12f);
                    }
                }
                break;
            case "ATTACK_END":
                Data_主属性.状态机_状态 = "stand";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
}
