/*
 * Runs one melee zombie unit. Each frame it checks health to swap head sprites and drop the head,
 * runs a string-keyed state machine (stand, walk, attack_redy, attack, stand_redy, death),
 * restarts the DragonBones animation when the state changes, and sets draw order from y. Target
 * search runs on a repeating timer, not in Update, and keeps the nearest valid enemy in the same
 * row. Animation frame events deal damage, advance the ready/attack states, set the walking step
 * rate and destroy the unit at death. All unit state is read and written through the shared
 * Data_主属性 component.
 */
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class AI_搏击手僵尸ai : MonoBehaviour
{
  public Data_单位主属性 Data_主属性;
  public List<AudioClip> 音效_攻击 = new ( );
  public List<AudioClip> 音效_倒地 = new ( );
  public List<AudioClip> 音效_断肢 = new ( );
  public GameObject 掉落物_头部;
  public string 状态机_当前动画;

  public float 移动速率;

  private void Start ( )
  {
    var mgr = Mannger_游戏管理器.GetMannger;

    // 目标集判断;
    InvokeRepeating ( "行动_目标集判断" , mgr.检测_时间点 , mgr.检测_时间间隔 );
    // Each new unit starts its detection timer at the manager's current offset, then moves that
    // offset forward by one frame's delta and wraps it to zero past 检测_时间上限, so units do not all
    // search on the same frame.
    mgr.检测_时间点 += Time.deltaTime;
    if ( mgr.检测_时间点 > mgr.检测_时间上限 )
    {
      mgr.检测_时间点 = 0.0f;
    }
    Data_主属性.状态机_状态 = "stand";
    // The listener is registered here so that frame events such as ATTACK and WALK1 reach 响应_事件响应.
    Data_主属性.Data_Arm.AddEventListener ( "frameEvent" , 响应_事件响应 );
    // 初始动画;
    Update ( );
  }

  private void Update ( )
  {
    // 生命值;
    行动_生命值检测 ( );
    // 状态机;
    行动_状态机 ( );
    // 动画调整;
    行动_动画更新 ( );
    // 层调整;
    行动_层更新 ( );
  }

  /// <summary>
  /// Thresholds are 临界值 + (上限值 - 临界值) × f. With 上限值 100 and 临界值 40, the 0.66 point is 79.6 and the
  /// 0.33 point is 59.8. Above 79.6 sets head display 0, 59.8 to 79.6 sets 1, 40 to 59.8 sets 2,
  /// and at or below 40 the head is lost. Each branch checks the stored 临界状态 so it acts only on a
  /// change.
  /// </summary>
  private void 行动_生命值检测 ( )
  {
    // 头上一点坑;
    if ( Data_主属性.生命值_临界状态 != 0 && Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 > ( Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值 ) * 0.66f + Data_主属性.生命值_临界值 )
    {
      Data_主属性.Data_Arm.armature.GetSlot ( "头部" ).displayIndex = 0;
      Data_主属性.生命值_临界状态 = 0;
    }
    if ( Data_主属性.生命值_临界状态 != 1 && Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 <= ( Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值 ) * 0.66f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > ( Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值 ) * 0.33f + Data_主属性.生命值_临界值 )
    {
      Data_主属性.Data_Arm.armature.GetSlot ( "头部" ).displayIndex = 1;
      Data_主属性.生命值_临界状态 = 1;
    }
    // 头上两个坑;
    if ( Data_主属性.生命值_临界状态 != 2 && Data_主属性.生命值_当前值 <= ( Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值 ) * 0.33f + Data_主属性.生命值_临界值 && Data_主属性.生命值_当前值 > Data_主属性.生命值_临界值 )
    {
      Data_主属性.Data_Arm.armature.GetSlot ( "头部" ).displayIndex = 2;
      Data_主属性.生命值_临界状态 = 2;
    }
    // 头飞了;
    if ( Data_主属性.生命值_临界状态 < 3 && Data_主属性.生命值_当前值 <= ( Data_主属性.生命值_上限值 - Data_主属性.生命值_临界值 ) * 0.00f + Data_主属性.生命值_临界值 )
    {
      // A displayIndex of -1 hides the slot.
      Data_主属性.Data_Arm.armature.GetSlot ( "头部" ).displayIndex = -1;
      var skrill = Data_主属性.Data_Arm.armature.GetSlot ( "嘴" );
      skrill.displayIndex = -1;
      skrill.displayController = "null";
      Data_主属性.生命值_临界状态 = 3;
      // 声音;
      输出.输出_音效 ( 音效_断肢 [ Random.Range ( 0 , 音效_断肢.Count ) ] );
      // 生成掉落物;
      if ( !Data_主属性.无尽创建)
      {
        // The dropped head is mirrored to the current facing, raised to 判断_高度 + 2.4 × size, and
        // lands at this unit's y.
        var drop = Instantiate ( 掉落物_头部 , transform.position , Quaternion.identity ).GetComponent <Data_掉落物主属性> ( );
        drop.图像.localScale = new Vector3 ( Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸 , Data_主属性.属性修正_尺寸 , Data_主属性.属性修正_尺寸 );
        drop.图像.transform.localPosition = new Vector2 ( 0.0f , Data_主属性.判断_高度 + 2.4f * Data_主属性.属性修正_尺寸 );
        drop.Y落点 = transform.position.y;
        drop.尺寸 = Data_主属性.属性修正_尺寸;
      }

    }
    // 无头自动躺下;
    if ( Data_主属性.生命值_临界状态 == 3 )
    {
      // A headless unit loses 60 health per second at game speed 1, so from 40 health it falls in
      // about 0.67 seconds.
      Data_主属性.生命值_当前值 -= ( 60.0f ) * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
    }
    // 死亡;
    if ( Data_主属性.生命值_当前值 <= 0.0f )
    {
      Data_主属性.状态机_状态 = "death";
      // State 4 fails every branch above, so no head change or drain runs after death.
      Data_主属性.生命值_临界状态 = 4;
    }
  }

  private void 行动_层更新 ( )
  {
    // Lower units draw in front: y = 1.5 gives sortingOrder -150.
    Data_主属性.Data_Arm.GetComponent <UnityEngine.Rendering.SortingGroup> ( ).sortingOrder = ( int ) ( transform.position.y * -100.0f );
  }

  private void 行动_动画更新 ( )
  {
    // 方向
    Data_主属性.判断_当前方向 = Data_主属性.判断_前进方向;
    Data_主属性.transform.localScale = new Vector3 ( Data_主属性.判断_当前方向 * Data_主属性.属性修正_尺寸 , Data_主属性.属性修正_尺寸 , Data_主属性.属性修正_尺寸 );
    Data_主属性.Data_Arm.transform.transform.localPosition = new Vector2 ( 0.0f , Data_主属性.判断_高度 );
    // 状态机
    if ( Data_主属性.状态机_状态 != 状态机_当前动画 )
    {
      // 根据当前武器设置动画.
      状态机_当前动画 = Data_主属性.状态机_状态;
      var weapon = 0;

      // The clip name is the state plus "0", for example "walk0", and it only fades in when the
      // state differs from the last played one.
      Data_主属性.Data_Arm.animation.FadeIn ( 状态机_当前动画 + weapon.ToString ( ) , -1.0f , -1 , 0 , null , DragonBones.AnimationFadeOutMode.SameLayerAndGroup );
    }
    // 速度

    if ( Data_主属性.状态机_状态 == "stand" )
    {
      // The animation speed is re-randomized between 0.8 and 1.2 every frame. The walk rate is
      // divided by size, so larger units step more slowly.
      Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range ( 0.8f , 1.2f );
    }
    if ( Data_主属性.状态机_状态 == "walk" )
    {
      Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_移动速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 / Data_主属性.属性修正_尺寸 * Random.Range ( 0.8f , 1.2f );
    }
    if ( Data_主属性.状态机_状态 == "attack" || Data_主属性.状态机_状态 == "attack_redy" || Data_主属性.状态机_状态 == "stand_redy" )
    {
      Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Data_主属性.属性修正_攻击速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range ( 0.8f , 1.2f );
    }
    if ( Data_主属性.状态机_状态 == "death" )
    {
      Data_主属性.Data_Arm.animation.timeScale = Data_主属性.属性修正_全局速度 * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 * Random.Range ( 0.8f , 1.2f );
    }
  }

  /// <summary>
  /// A target that no longer passes the checks is dropped first. Stand or walk can then switch to
  /// attack_redy, and stand with no target can switch to walk.
  /// </summary>
  private void 行动_状态机 ( )
  {
    // 目标下限
    if ( Data_主属性.判断_当前目标 != null && 判断_目标判断 ( Data_主属性.判断_当前目标 ) == false )
    {
      Data_主属性.判断_当前目标 = null;
    }
    // 确认状态
    var status = Data_主属性.状态机_状态;
    // 攻击
    if ( Data_主属性.特征_无法攻击 == false )
    {
      if ( status == "stand" || status == "walk" )
      {
        状态改变_攻击 ( );
      }
    }
    // 移动下限
    if ( Data_主属性.特征_无法移动 == false )
    {
      if ( status == "stand" )
      {
        状态改变_移动 ( );
      }
    }
    if ( status != "walk" )
    {
      // The step rate only carries over while walking, so a new walk starts still until a WALK
      // event sets it.
      移动速率 = 0.0f;
    }

    // 执行状态
    status = Data_主属性.状态机_状态;
    switch ( status )
    {
      case "stand":
        if ( Data_主属性.特征_无法攻击 == true )
        {
          Data_主属性.状态机_状态 = "stand_redy";
        }
        break;
      // Walking falls back to stand if the unit cannot move, or if it cannot attack but has a
      // target. Otherwise it moves along its facing, scaled by 移动速率 (1.0 or 0.2 from WALK1/WALK2
      // events), so the pace follows the animation.
      case "walk":
        if ( Data_主属性.特征_无法移动 == true )
        {
          Data_主属性.状态机_状态 = "stand";
          break;
        }
        if ( Data_主属性.特征_无法攻击 == true )
        {
          if ( Data_主属性.判断_当前目标 != null )
          {
            Data_主属性.状态机_状态 = "stand";
            break;
          }
        }
        // 移动
        transform.Translate ( new Vector2 ( Data_主属性.判断_当前方向 , 0.0f ) * Data_主属性.移动_移动速度 * 移动速率 * Data_主属性.属性修正_移动速度 * Data_主属性.属性修正_全局速度 * Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度 );
        break;
      case "attack":
        break;
      case "death":
        break;
      default:
        break;
    }
  }

  private void 行动_目标集判断 ( )
  {
    // Row 0 is skipped. Since each accepted unit becomes the current target before the next check,
    // the loop ends holding the nearest candidate.
    if ( Data_主属性.判断_行 != 0 )
    {
      var list = Mannger_游戏管理器.GetMannger.单位集_获取 ( Data_主属性.判断_行 );
      for ( int i = 0; i < list.Count; i++ )
      {
        if ( list [ i ] != null && 判断_目标判断 ( list [ i ] ) )
        {
          Data_主属性.判断_当前目标 = list [ i ];
        }
      }
    }
  }

  private void 状态改变_攻击 ( )
  {
    if ( Data_主属性.判断_当前目标 != null )
    {
      if ( Data_主属性.状态机_状态 != "attack_redy" && Data_主属性.状态机_状态 != "attack" )
      {
        状态机_当前动画 = "";
        Data_主属性.状态机_状态 = "attack_redy";
      }
    }
  }

  private void 状态改变_移动 ( )
  {
    if ( Data_主属性.判断_当前目标 == null )
    {
      Data_主属性.状态机_状态 = "walk";
    }
  }

  /// <summary>
  /// Rejects dead, same-faction, undetectable, and non-ground/low-air units, units behind the
  /// facing, units out of range, and units in another row. A different unit must also be strictly
  /// closer than the current target.
  /// </summary>
  private bool 判断_目标判断 ( Data_单位主属性 data )
  {
    if ( data.生命值_当前值 <= 0.0f )
    {
      return false;
    }
    if ( Data_主属性.判断_阵营 == data.判断_阵营 )
    {
      return false;
    }
    if ( data.特性_无法被单位检测 )
    {
      return false;
    }

    if ( data.判断_碰撞类型 != 单位_碰撞类型.地面 && data.判断_碰撞类型 != 单位_碰撞类型.低空 )
    {
      return false;
    }
    // 是否可达目标
    if ( Data_主属性.判断_当前方向 > 0.0f && data.transform.position.x < transform.position.x - data.判断_厚度 )
    {
      return false;
    }
    if ( Data_主属性.判断_当前方向 <= 0.0f && data.transform.position.x > transform.position.x + data.判断_厚度 )
    {
      return false;
    }
    // Range is measured to the target's edge. At distance 3, thickness 0.5, range 2 and size 1,
    // 2.5 > 2 rejects it.
    if ( Vector2.Distance ( transform.position , data.transform.position ) - data.判断_厚度 > Data_主属性.攻击_范围 * Data_主属性.属性修正_尺寸 )
    {
      return false;
    }
    if ( data.判断_行 != Data_主属性.判断_行 )
    {
      return false;
    }
    if ( Data_主属性.判断_当前目标 != null )
    {
      if ( data != Data_主属性.判断_当前目标 )
      {
        if ( Vector2.Distance ( transform.position , data.transform.position ) - data.判断_厚度 >= Vector2.Distance ( transform.position , Data_主属性.判断_当前目标.transform.position ) - Data_主属性.判断_当前目标.判断_厚度 )
        {
          return false;
        }
      }
    }
    return true;
  }

  private void 响应_事件响应 ( string type , DragonBones.EventObject obj )
  {
    switch ( obj.name )
    {
      case "ATTACK":
        // Damage and the hurt status only apply while the head is still on.
        if ( Data_主属性.判断_当前目标 != null && Data_主属性.生命值_临界状态 < 3 )
        {
          // 声音;
          输出.输出_音效 ( 音效_攻击 [ Random.Range ( 0 , 音效_攻击.Count ) ] );
          // 伤害;
          输出.输出_伤害 ( gameObject , Data_主属性.判断_当前目标.gameObject , Data_主属性.攻击_伤害值 * Data_主属性.属性修正_伤害值 , 
            伤害_攻击类型.钝伤 , 伤害_属性类型.物理 , 伤害_弹药类型.常规近战 , false );
          // 状态;
          输出.输出_状态 ( Data_主属性.判断_当前目标.gameObject , "受伤" , 0.1f );
        }
        break;
      case "ATTACK_END":
        // With a target the attack clip simply continues. Without one the unit steps back through
        // stand_redy.
        if ( Data_主属性.判断_当前目标 == null )
        {
          Data_主属性.状态机_状态 = "stand_redy";
        }
        break;
      case "REDY_END":
        Data_主属性.状态机_状态 = "attack";
        break;
      case "STAND_REDY_END":
        Data_主属性.状态机_状态 = "stand";
        break;
      case "DEATH_SOUND":
        输出.输出_音效 ( 音效_倒地 [ Random.Range ( 0 , 音效_倒地.Count ) ] );
        break;
      case "DEATH":
        Destroy ( gameObject );
        break;
      case "WALK1":
        移动速率 = 1.0f;
        break;
      case "WALK2":
        移动速率 = 0.2f;
        break;
      default:
        break;
    }
  }
}
