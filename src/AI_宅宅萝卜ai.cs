/*
 * Runs a stationary unit with no targeting. On spawn it may drop a Data_阳光 object; each frame it
 * checks health and keeps facing, animation and draw order current. When a damage event with A[3]
 * equal to 0 finds its health at zero or below, it sets 状态_吃了宅宅萝卜 on the attacker and destroys
 * itself.
 */
using DragonBones;
using UnityEngine;

public class AI_宅宅萝卜ai : MonoBehaviour
{
    public Data_单位主属性 Data_主属性;
    
    public GameObject 物体_子弹;

    public string 状态机_当前动画;

    public bool 被吃掉;

    private void Start()
    {
        Data_主属性.状态机_状态 = "stand";
        Update();
        // Units made with 无尽创建 skip both branches. In sandbox mode 特性_不能被铲掉 is cleared and nothing
        // drops. Otherwise, unless 游戏规则_植物不生产阳光 is set, a 物体_子弹 instance spawns 1.2 above and is
        // given this unit's y as its 落点.
        if (!Data_主属性.无尽创建)
        {
            if (Mannger_UI管理器.GetMannger.沙盒模式)
            {
                Data_主属性.特性_不能被铲掉 = false;
            }
            else if (!Mannger_游戏管理器.GetMannger.游戏规则_植物不生产阳光)
            {
                GameObject 局部_子弹 = Object.Instantiate(物体_子弹, base.transform.position + new Vector3(0f, 1.2f, 0f), Quaternion.identity);
                Data_阳光 component = 局部_子弹.GetComponent<Data_阳光>();
                // The 阳光值 is 100 by day and 50 at night.
                component.阳光值 = ((!Mannger_游戏管理器.GetMannger.游戏属性_白天) ? 50 : 100);
                component.Y落点 = base.transform.position.y;
                component.尺寸 = Data_主属性.属性修正_尺寸;
                局部_子弹.transform.localScale = new Vector3(Data_主属性.属性修正_尺寸 * 1.75f, Data_主属性.属性修正_尺寸 * 1.75f, Data_主属性.属性修正_尺寸 * 1.75f);
            }
        }
    }

    private void Update()
    {
        行动_生命值检测();
        行动_动画更新();
        行动_层更新();
    }

    private void 行动_生命值检测()
    {
        // On the first frame health is below maximum, four slots switch to display index 1.
        // Setting 生命值_临界状态 to 1 stops this from repeating, and nothing here resets it.
        if (Data_主属性.生命值_临界状态 == 0&&Data_主属性.生命值_当前值<Data_主属性.生命值_上限值)
        {
            Data_主属性.Data_Arm.armature.GetSlot("身体").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("右眼").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("左眼").displayIndex = 1;
            Data_主属性.Data_Arm.armature.GetSlot("嘴").displayIndex = 1;
            Data_主属性.生命值_临界状态 = 1;
        }
        if (Data_主属性.生命值_当前值 <= 0f)
        {
            Object.Destroy(base.gameObject);
        }
    }

    private void 行动_层更新()
    {
        Data_主属性.Data_Arm.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = (int)(transform.position.y * -100f);
    }

    private void 行动_动画更新()
    {
        Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
        Data_主属性.transform.localScale = new Vector3(Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸, Data_主属性.属性修正_尺寸);
        Data_主属性.Data_Arm.transform.localPosition = new Vector2(0f, Data_主属性.判断_高度);
        if (Data_主属性.状态机_状态 != 状态机_当前动画)
        {
            状态机_当前动画 = Data_主属性.状态机_状态;
            int layer = 0;
            Data_主属性.Data_Arm.animation.FadeIn(状态机_当前动画 + layer.ToString(), -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.状态机_状态 == "stand")
        {
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }

    private void 事件响应_伤害(object[] A)
    {
        GameObject 局部_攻击源 = (GameObject)A[5];
        // A[5] holds the attacking GameObject. 被吃掉 stops a second qualifying event, arriving
        // before the deferred Destroy completes, from marking another attacker. Attackers without
        // Data_单位主属性 get no mark and do not trigger the destroy here.
        if (!被吃掉&& (int)A[3] == 0 && Data_主属性.生命值_当前值 <= 0f)
        {
            Data_单位主属性 局部_攻击源主属性 = 局部_攻击源.GetComponent<Data_单位主属性>();
            if (局部_攻击源主属性 != null)
            {
                局部_攻击源主属性.状态_吃了宅宅萝卜 = 1f;
                被吃掉 = true;
                Object.Destroy(base.gameObject);
            }
        }
    }
}
