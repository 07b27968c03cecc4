/*
 * Controls a lobbing plant that targets the nearest enemy ahead of it on its own row, preferring
 * ordinary units over obstacles. On its ATTACK event, it throws a projectile whose horizontal
 * speed is sized to the distance to that target. Start staggers the periodic scan on the manager's
 * shared time, sets stand and hooks the DragonBones frame events, and Update runs the health,
 * state, animation and sorting steps each frame. While 攻击_间隔 is full, the scan keeps the best
 * candidate in 判断_当前目标, and the state machine then enters attack. ATTACK throws and resets the
 * interval with jitter, and ATTACK_END returns the unit to stand.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_西瓜投手ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    private void Start()
    {
        Mannger_游戏管理器 manager = Mannger_游戏管理器.GetMannger;
        // Each starting unit pushes the shared first-scan time forward one frame, wrapping to 0
        // past 检测_时间上限, so simultaneous units do not all scan on the same frame.
        InvokeRepeating("行动_目标集判断", manager.检测_时间点, manager.检测_时间间隔);
        manager.检测_时间点 += Time.deltaTime;
        if (manager.检测_时间点 > manager.检测_时间上限) manager.检测_时间点 = 0;
        Data_主属性.状态机_状态 = "stand";
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, (type, eventObject) => { 响应_事件响应(type, eventObject); });
        // One immediate Update applies scale and sort order before the first draw.
        this.Update();//fix 即时更新体型不同导致的物体重叠
    }
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public GameObject 物体_子弹;
    // Update is called once per frame
    void Update()
    {
        // Health runs before the rest; a destroyed unit still completes this frame.
        行动_生命值检测();
        行动_状态机();
        行动_动画更新();
        行动_层更新();
    }
    private void 行动_生命值检测()
    {
        if (Data_主属性.生命值_当前值 <= 0)
        {
            Destroy(gameObject);
        }
    }
    private void 行动_层更新()
    {
        // Sorting is -100 times y, truncated, so y = 0.8 gives -80 and lower units draw in front.
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
    }
    private void 行动_动画更新()
    {
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0, Data_主属性.判断_高度 );

        // Clips are named state plus "0"; emptying 状态机_当前动画 forces a replay.
        if (Data_主属性.状态机_状态 != 状态机_当前动画) 
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int b = 0; //**动画序列代码
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + b, -1, -1, 0, null, DragonBones.AnimationFadeOutMode.SameLayerAndGroup);//**动画播放代码
        }
        // Each frame re-rolls the 0.8–1.2 speed factor on top of the move-speed (stand) or
        // attack-speed (attack) modifier.
        if (Data_主属性.状态机_状态 == "stand")
        {
            //**动画速度代码
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);//用移动速度截一截
        }
        if (Data_主属性.状态机_状态 == "attack") 
        {
            //**动画速度代码
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range(0.8f,1.2f);
        }
    }
    private void 行动_状态机()
    {
        if (Data_主属性.判断_当前目标 != null)
        {
            // A target is kept while it passes either the ordinary or the obstacle check; when
            // tested against itself, both skip the nearer-candidate comparison, so only life,
            // camp, type, facing, range and row matter.
            if (!判断_目标判断(Data_主属性.判断_当前目标) && ! 判断_目标判断_障碍物(Data_主属性.判断_当前目标)) Data_主属性.判断_当前目标 = null;
        }

        string old_state = Data_主属性.状态机_状态;
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        if (!Data_主属性.特征_无法攻击 && old_state == "stand")
        {
            状态改变_攻击();
        }
        //技能计算
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The interval grows by scaled frame time until it reaches the cap.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
        }

        switch (Data_主属性.状态机_状态)
        {
            case "stand":
                break;
            case "attack":
                //修正计算
                if (Data_主属性.特征_无法攻击) { 状态机_当前动画 = ""; Data_主属性.状态机_状态 = "stand"; }//适应可能发生的行为：停止攻击
                break;
            case "death":
                //无变化
                break;
        }
    }
    private void 行动_目标集判断()
    {
        //攻击
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            // Row 0 stops the scan.
            if (Data_主属性.判断_行 == 0) return; //还在种子界面
            List<Data_单位主属性> dataList = Mannger_游戏管理器.GetMannger.单位集_获取(Data_主属性.判断_行);
            // The whole row is visited and 判断_当前目标 is updated in place, so each candidate is
            // measured against the best so far, including a target left from earlier scans.
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i] != null)
                {
                    // An ordinary unit replaces a nearer-losing ordinary target or any obstacle
                    // target, because 判断_目标判断 only runs its distance comparison against a
                    // non-obstacle target.
                    if(判断_目标判断(dataList[i])){
                        Data_主属性.判断_当前目标 = dataList[i];
                    }
                    // Obstacles are considered only when nothing is targeted or the target is
                    // itself an obstacle, so an ordinary target is never swapped for an obstacle.
                    if(Data_主属性.判断_当前目标 == null){
                        if(判断_目标判断_障碍物(dataList[i])){
                            Data_主属性.判断_当前目标 = dataList[i];
                        }
                    }else if(Data_主属性.判断_当前目标.判断_障碍物){
                        if(判断_目标判断_障碍物(dataList[i])){
                            Data_主属性.判断_当前目标 = dataList[i];
                        }
                    }
                }
            }
        }
    }
    private void 状态改变_攻击()
    {
        Data_单位主属性 data = Data_主属性.判断_当前目标;
        if (data != null && Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限 && Data_主属性.状态机_状态 != "attack")
        {
            状态机_当前动画 = ""; Data_主属性.状态机_状态 = "attack";
        }
    }
    public string 状态机_当前动画;

    /// <summary>
    /// Accepts only obstacles, with the same rules as 判断_目标判断 otherwise, except that the nearer
    /// test applies against a current target of either kind.
    /// </summary>
    private bool 判断_目标判断_障碍物(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0)) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;
        if (data.特性_无法被单位检测 || !data.判断_障碍物) return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 
            && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.低空) return false;
        // Only units level with or ahead along the facing count: facing positive needs x ≥ own x,
        // otherwise x ≤ own x.
        if(Data_主属性.判断_当前方向 > 0){
            if(!(data.transform.position.x >= transform.position.x)) return false;
        }else{
            if(!(data.transform.position.x <= transform.position.x)) return false;
        }
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸) return false;
        if (data.判断_行 != Data_主属性.判断_行) return false;
        // Nearness is straight-line distance minus 判断_厚度: against a target at 5 with thickness 1
        // (giving 4), a candidate at 4.5 with thickness 0.2 (giving 4.3) is rejected, and ties
        // keep the current target.
        if(Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 && Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度
        >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度) return false;
        return true;
    }
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (!(data.生命值_当前值 > 0)) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;
        if (data.特性_无法被单位检测 || data.判断_障碍物) return false;
        if (data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低矮 
            && data.判断_碰撞类型 != 单位_碰撞类型.飞行 && data.判断_碰撞类型 != 单位_碰撞类型.低空) return false;
        if(Data_主属性.判断_当前方向 > 0){
            if(!(data.transform.position.x >= transform.position.x)) return false;
        }else{
            if(!(data.transform.position.x <= transform.position.x)) return false;
        }
        if (Vector2.Distance(transform.position, data.transform.position) > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸) return false;
        if (data.判断_行 != Data_主属性.判断_行) return false;
        // The nearer test runs only against a non-obstacle target, so any ordinary enemy in range
        // beats an obstacle.
        if(Data_主属性.判断_当前目标 != null && !Data_主属性.判断_当前目标.判断_障碍物 
        && data != Data_主属性.判断_当前目标 && Vector2.Distance(transform.position, data.transform.position) - data.判断_厚度
        >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) - Data_主属性.判断_当前目标.判断_厚度) return false;
        return true;
    }
    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                //攻击事件，配置攻击数据
                float x = transform.position.x + Data_主属性.判断_当前方向 * 10;
                // The next throw needs nearly the full cap again, with ±0.2 jitter between plants.
                Data_主属性.攻击_间隔 = Random.Range(-0.2f, 0.2f);
                输出.输出_音效(音效_攻击[Random.Range(0, 音效_攻击.Count)]);
                // The projectile starts at the plant's own position and, when a target exists,
                // carries it in 判断_当前目标.
                Data_子弹主属性 myBullet = Instantiate(物体_子弹, transform.position + new Vector3(0, 0, 0), Quaternion.identity).GetComponent<Data_子弹主属性>();
                myBullet.判断_阵营 = Data_主属性.判断_阵营;
                myBullet.攻击_伤害值 = Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值;
                myBullet.生命值_上限值 = 1;
                myBullet.生命值_当前值 = 1;
                myBullet.判断_当前方向 = Data_主属性.判断_当前方向;
                myBullet.移动_方向 =  new Vector2(Data_主属性.判断_当前方向, 0);
                if(Data_主属性.判断_当前目标 != null){
                    // The aim uses the target's x at the moment of the event.
                    x = Data_主属性.判断_当前目标.transform.position.x;
                    myBullet.判断_当前目标 = Data_主属性.判断_当前目标;
                }
                myBullet.判断_行 = Data_主属性.判断_行;
                myBullet.判断_速度倍率 = Random.Range(0.8f,1.2f);
                // Launch height grows with size: size 1 gives 2.2 and 移动_高度速度 27.8, while size 1.5
                // gives 3.3 and 26.7.
                myBullet.判断_高度  = 2.2f * Data_主属性.属性修正_尺寸;
                myBullet.移动_高度速度 = 30-myBullet.判断_高度;
                // Horizontal speed scales with the gap to the aim point: a target 6 units away
                // with multiplier 1 gives 6 × 0.95 = 5.7, and the no-target default gives 9.5
                // times the multiplier.
                myBullet.移动_移动速度 = Mathf.Abs(myBullet.transform.position.x - x) * 0.95f * myBullet.判断_速度倍率;
                myBullet.碰撞_碰撞箱上位置 = myBullet.transform.position.x;
                myBullet.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
                break;
            case "ATTACK_END":
                // The stand clip fades back in because 状态机_当前动画 still reads attack.
                Data_主属性.状态机_状态 = "stand"; 
                break;
            case "DEATH":
                // The DEATH frame event removes the plant.
                Destroy(gameObject);
                break;
        }
    }
}
