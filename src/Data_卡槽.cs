/*
 * Runs one card slot in one of four modes (battle slot, choose-card slot, chosen slot, info slot),
 * using shared state held by the Mannger_UI管理器 and Mannger_游戏管理器 singletons. Each frame Update
 * recomputes the battle price and advances the cooldown by game speed. It then tints the image,
 * frame and price text according to selection, affordability against the faction's sun pool (资源_阳光
 * or 资源_阳光2) and cooldown. 点击 handles a click: a choose-card slot copies its card into the first
 * empty slot of the faction's list and links the two through 选卡关联; a chosen slot clears itself and
 * frees its source; a battle slot becomes the manager's current selection after its checks pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Data_卡槽 : MonoBehaviour
{
    #region 各模式变量初始化
    #region 共用地带
    //模式_
    public bool 模式_战斗框;
    public bool 模式_选卡框;
    public bool 模式_被选卡框;
    public bool 模式_信息框;

    //主要属性_
    public bool 选中;
    public bool 紫卡;
    public bool 蓝卡;
	public bool 绿卡;
    public bool 固定;
    public bool 点击立即触发;
    public bool 无法使用;
    public int 阵营 = 1; //0：中立  1：我方  2：敌方
	/// <summary>
	/// Two-way link between a choose-card slot and the chosen slot holding its copy, set on both
	/// sides in 点击 and cleared on both sides when the card is removed.
	/// </summary>
	public Data_卡槽 选卡关联;

	#region 同时服务于各个卡槽前台部分的UI组件
	public Text UI_价格;
    public Image UI_图像;
    public Image UI_图像框;
    public Image UI_冷却遮罩;
    public Image UI_选择显示;
    #endregion

    //线性数据_(战斗框有效)
    public int 资源_初始价格;
    /// <summary>
    /// In battle mode this is rebuilt from 资源_初始价格 every frame, so discounts never accumulate
    /// across frames.
    /// </summary>
    public int 资源_价格;
    public Sprite 资源_图像;
    public Sprite 资源_图像2;
    public GameObject 资源_单位;
    //(信息框有效)
    public string 资源_信息文字;
    //(选卡框和战斗框有效)
    public float 冷却_默认上限值;
    public float 冷却_上限值;
    public float 冷却_当前值;

    //种植条件_(战斗框有效)
    public bool 种植_地面单位;
    public bool 种植_水中单位;
    public bool 种植_空中单位;
    public bool 种植_所有;
    public bool 种植_普通;
    public bool 种植_外壳;
    public bool 种植_底座;
    public bool 种植_咖啡豆;
	public bool 种植_宇宙豆;
    public bool 种植_墓碑放置;
    #endregion
    #region 战斗框数据
    #endregion
    #region 选卡框数据
    #endregion
    #region 被选框
    #endregion
    #region 信息框
    #endregion
    #endregion
    #region 启动
    void Start()
    {
        #region 霸王蕉占位
        // A card whose unit is tagged 霸王蕉 becomes usable in endless mode when PlayerPrefs key
        // 无尽存档_霸王蕉 is 1. It then costs 300 and shows its second sprite.
        if (资源_单位 != null)
        {
            Data_单位主属性 d = 资源_单位.GetComponent<Data_单位主属性>();
            if (d != null && d.标签 == "霸王蕉" && Mannger_UI管理器.GetMannger.无尽模式 && PlayerPrefs.GetInt("无尽存档_霸王蕉") == 1)
            {
                资源_初始价格 = 300;
                资源_价格 = 300;
                资源_图像 = 资源_图像2;
                无法使用 = false;
            }
        }
        #endregion
        // Runs one Update pass right away, so the image, price and tints are correct before the
        // first rendered frame.
        Update();
    }
    #endregion
    #region 持续运行
    void Update()
    {
        #region 全局Update运行项目
        //自动点击启动
        if (模式_选卡框 && 固定 && (选中 == false))
        {
            // A fixed card in a choose-card slot clicks itself each frame until it is selected, so
            // it lands in a chosen slot with no user input. If every chosen slot is full, 选中 stays
            // false and the click repeats on the next frame.
            点击();
        }

        //针对蓝卡不是固定卡槽
        if (蓝卡 == false)
        {
            //变换卡槽框样式_紫卡
            if (紫卡 == true)
            {
                UI_图像框.sprite = Mannger_UI管理器.GetMannger.卡槽图像_紫卡;
            }
            //变换卡槽框样式_绿卡
            if (绿卡 == true)
            {
                UI_图像框.sprite = Mannger_UI管理器.GetMannger.卡槽图像_绿卡;
            }
        }
        #endregion
        #region 战斗框Update
        if (模式_战斗框)
        {
            #region 关于迅猛萝对卡价格的影响
            // Price example for the 迅猛萝猎手 card: base 100 with 3 units tagged 迅猛萝幼苗 gives 70. With
            // 12 such units the loop stops at the 10th, with the price clamped to 0.
            资源_价格 = 资源_初始价格;
            Data_单位主属性 d = 资源_单位 != null ? 资源_单位.GetComponent<Data_单位主属性>() : null;
            if (d != null && d.标签 == "迅猛萝猎手")
            {
                List<Data_单位主属性> 幼苗集 = new List<Data_单位主属性>();
                // Gathers the unit collections for ids 1 to 6 into one list, skipping any id that
                // returns null.
                if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
                {
                    幼苗集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
                {
                    幼苗集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
                {
                    幼苗集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
                {
                    幼苗集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
                {
                    幼苗集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
                }
                if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
                {
                    幼苗集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
                }
                for (int i = 0; i < 幼苗集.Count; i++)
                {
                    if (幼苗集[i] != null)
                    {
                        if (幼苗集[i].标签 == "迅猛萝幼苗")
                        {
                            资源_价格 -= 10;
                            if (资源_价格 <= 0)
                            {
                                资源_价格 = 0;
                                break;
                            }

                        }
                    }
                }

            }
            #endregion
            #region 冷却
            //冷却_当前值Update
            if (冷却_当前值 < 冷却_上限值)
            {
                // Cooldown counts up in game-speed-scaled seconds, so it pauses when 游戏属性_游戏速度 is
                // 0.
                冷却_当前值 += Time.deltaTime * Mannger_游戏管理器.GetMannger.游戏属性_游戏速度;
            }

            //冷却_重设
            if (冷却_当前值 >= 冷却_上限值 && 冷却_默认上限值 != 0)
            {
                冷却_上限值 = 冷却_默认上限值;
                冷却_当前值 = 冷却_上限值;
                冷却_默认上限值 = 0;
            }

            //冷却_当前值max值保护
            if (冷却_当前值 > 冷却_上限值)
            {
                // Clamps any overshoot from the last frame's increment so the ready checks and the
                // mask never see a value above the limit.
                冷却_当前值 = 冷却_上限值;
            }

            //冷却遮罩填充数值校准
            if (UI_冷却遮罩 != null)
            {
                // The mask covers the unfinished share of the cooldown. Example: 当前值 5 of 上限值 20
                // gives fill 0.75; a ready card gives 0.
                UI_冷却遮罩.fillAmount = 1 - (冷却_当前值 / 冷却_上限值);
            }
            #endregion
        }
        else
        {
            if (UI_冷却遮罩 != null)
            {
                // Non-battle slots never show a cooldown mask.
                UI_冷却遮罩.fillAmount = 0;
            }
        }
        #endregion

        #region 无资源与不同模式处理
        //选择框遮罩整体处理
        if (UI_选择显示 != null)
        {
            // The selection highlight is hidden every frame. It is turned back on below only for a
            // selected info slot, or for a selected battle slot the faction can afford.
            UI_选择显示.gameObject.SetActive(false);
        }

        //单位为空
        if (资源_单位 == null && 模式_信息框 == false)
        {
            //是否显示图像
            UI_图像.sprite = null;
            if (UI_图像 != null)
            {
                UI_图像.gameObject.SetActive(false);
            }

            //是否显示价格
            if (UI_价格 != null)
            {
                UI_价格.gameObject.SetActive(false);
            }
        }
        else
        {
            //是否显示图像
            UI_图像.sprite = 资源_图像;
            if (UI_图像 != null)
            {
                UI_图像.gameObject.SetActive(true);
            }

            //是否显示价格
            if (UI_价格 != null)
            {
                UI_价格.gameObject.SetActive(true);
            }

            #region 信息框处理
            if (模式_信息框)
            {
                if (选中)
                {
                    // 0.3 grey marks the selected state. The same shade is used in battle and
                    // choose-card modes.
                    UI_图像.color = new Color(0.3f, 0.3f, 0.3f);
                    UI_图像框.color = new Color(0.3f, 0.3f, 0.3f);

                    UI_选择显示.gameObject.SetActive(true);
                }
                else
                {
                    UI_图像.color = new Color(1f, 1f, 1f);
                    UI_图像框.color = new Color(1f, 1f, 1f);
                }
            }
            #endregion

            #region 战斗框处理
            //价格大于阳光         
            if (模式_战斗框 && UI_图像 != null && 资源_图像 != null)
            {
                // Affordability is checked against the pool of the slot's own faction. A faction
                // other than 1 or 2 is never affordable, so its card stays at 0.5 grey.
                if ((阵营==1 && Mannger_UI管理器.GetMannger.资源_阳光 >= 资源_价格) || (阵营==2 && Mannger_UI管理器.GetMannger.资源_阳光2 >= 资源_价格)) //按钮显示     
                {
                    if (选中)
                    {
                        UI_图像.color = new Color(0.3f, 0.3f, 0.3f);
                        UI_图像框.color = new Color(0.3f, 0.3f, 0.3f);

                        UI_选择显示.gameObject.SetActive(true);
                    }
                    else
                    {
                        // An affordable, unselected card is full white only when its cooldown is
                        // complete; while it is still cooling it is 0.6 grey.
                        if (冷却_当前值 >= 冷却_上限值) //按钮显示处理
                        {
                            UI_图像.color = new Color(1f, 1f, 1f);
                            UI_图像框.color = new Color(1f, 1f, 1f);
                        }
                        else
                        {
                            UI_图像.color = new Color(0.6f, 0.6f, 0.6f);
                            UI_图像框.color = new Color(0.6f, 0.6f, 0.6f);
                        }
                    }
                }
                else
                {
                    UI_图像.color = new Color(0.5f, 0.5f, 0.5f);
                    UI_图像框.color = new Color(0.5f, 0.5f, 0.5f);
                }

            }
            #endregion

            #region 选卡框处理
            if (模式_选卡框)
            {
                if (选中)
                {
                    UI_图像.color = new Color(0.3f, 0.3f, 0.3f);
                    UI_图像框.color = new Color(0.3f, 0.3f, 0.3f);
                }
                else
                {
                    UI_图像.color = new Color(1f, 1f, 1f);
                    UI_图像框.color = new Color(1f, 1f, 1f);
                }
            }
            #endregion
        }

        //无价格
        if (UI_价格 != null)
        {
            // The price text is written in every mode, but only battle mode recolours it: white
            // when affordable, red otherwise. Other modes keep whatever colour the text already
            // has.
            UI_价格.text = 资源_价格.ToString();
            #region 价格显示
            if ((模式_战斗框) && ((阵营==1 && Mannger_UI管理器.GetMannger.资源_阳光 >= 资源_价格) || (阵营==2 && Mannger_UI管理器.GetMannger.资源_阳光2 >= 资源_价格)))
            {
                UI_价格.color = new Color(1f, 1f, 1f);
            }
            else if (模式_战斗框)
            {
                UI_价格.color = new Color(1f, 0.25f, 0.25f);
            }
            #endregion
        }
        #endregion
    }
    #endregion
    #region 左键点击
    /// <summary>
    /// Called from the UI on left click, and from Update for fixed choose-card slots. What it does
    /// depends on the mode flags, and more than one mode block can run if several flags are set.
    /// </summary>
    public void 点击()
    {
        #region 选卡框(选择框)变量调换
        if (模式_选卡框)
        {
            if(阵营==1)
            {
				#region 信息缩窗同步处理            
				// Faction 1 updates the first info panel; any other faction updates the second.
				Mannger_UI管理器.GetMannger.UI_选卡信息图像.sprite = 资源_图像;
                Mannger_UI管理器.GetMannger.UI_选卡信息图像.color = new Color(1f, 1f, 1f, 1f);
                Mannger_UI管理器.GetMannger.UI_选卡信息文字.text = 资源_信息文字;
            }
            else
            {
                Mannger_UI管理器.GetMannger.UI_选卡信息图像2.sprite = 资源_图像;
                Mannger_UI管理器.GetMannger.UI_选卡信息图像2.color = new Color(1f, 1f, 1f, 1f);
                Mannger_UI管理器.GetMannger.UI_选卡信息文字2.text = 资源_信息文字;
            }
			#endregion 

			#region 取消选中且不是固定卡槽
            // Clicking a selected, non-fixed choose-card slot returns its chosen slot to the empty
            // defaults (绿卡 true, 阵营 1, no unit) and breaks the link on both sides. Clicking a
            // selected fixed card only refreshes the info panel.
            if (选中)
            {
                if (固定 == false)
                {
                    选卡关联.资源_单位 = null;
                    选卡关联.资源_价格 = 0;
					选卡关联.阵营 = 1;
                    选卡关联.资源_图像 = null;
					选卡关联.资源_图像2 = null;
					选卡关联.资源_信息文字 = null;
                    选卡关联.冷却_默认上限值 = 0;
                    选卡关联.冷却_上限值 = 0;
                    选卡关联.冷却_当前值 = 0;
                    选卡关联.紫卡=false;
                    选卡关联.绿卡=true;
                    选卡关联.种植_地面单位 =false;
                    选卡关联.种植_水中单位 =false;
                    选卡关联.种植_空中单位 =false;
                    选卡关联.种植_所有 =false;
                    选卡关联.种植_普通 =false;
                    选卡关联.种植_外壳 =false;
                    选卡关联.种植_底座 =false;
                    选卡关联.种植_咖啡豆 =false;
                    选卡关联.种植_宇宙豆 = false;
                    选卡关联.种植_墓碑放置 = false;
                    选卡关联.无法使用 = false;
                    选卡关联.点击立即触发 = false;


					选中 = false;

					选卡关联.选卡关联 = null;
	                选卡关联 = null;

					输出.输出_音效(Mannger_UI管理器.GetMannger.音效_选取卡槽[UnityEngine.Random.Range(0, Mannger_UI管理器.GetMannger.音效_选取卡槽.Count)]);
                }
            }
			#endregion
			#region 没被选中状态下为选卡框点击后的处理
			else
            {                
                #region 选择语句和信息移交
                //判断被选框是否已满判断
                List<Data_卡槽> 当前列表 = Mannger_UI管理器.GetMannger.UI_卡牌框集;
                if (阵营==2)
                {
                    当前列表 = Mannger_UI管理器.GetMannger.UI_卡牌框集2;
                }

                for (int i = 0; i < 当前列表.Count; i++)
                {
                    #region 信息交换处理区，满足条件时
                    // Only the first slot with no unit is filled, thanks to the break. It receives
                    // every field, including 固定 and the live cooldown values. If no slot is empty,
                    // nothing changes and no sound plays.
                    if (当前列表[i].资源_单位 == null)
                    {
                        选中 = true;
                        选卡关联 = 当前列表[i];

                        当前列表[i].固定 = 固定;
                        当前列表[i].选卡关联 = this;
                        当前列表[i].资源_单位 = 资源_单位;
                        当前列表[i].资源_价格 = 资源_价格;
                        当前列表[i].阵营 = 阵营;
                        当前列表[i].资源_图像 = 资源_图像;
						当前列表[i].资源_图像2 = 资源_图像2;
						当前列表[i].资源_信息文字 = 资源_信息文字;
                        当前列表[i].冷却_默认上限值 = 冷却_默认上限值;
                        当前列表[i].冷却_上限值 = 冷却_上限值;
                        当前列表[i].冷却_当前值 = 冷却_当前值;
                        当前列表[i].紫卡 = 紫卡;
                        当前列表[i].绿卡 = 绿卡;
                        当前列表[i].种植_地面单位 = 种植_地面单位;
                        当前列表[i].种植_水中单位 = 种植_水中单位;
                        当前列表[i].种植_空中单位 = 种植_空中单位;
                        当前列表[i].种植_所有 = 种植_所有;
                        当前列表[i].种植_普通 = 种植_普通;
                        当前列表[i].种植_外壳 = 种植_外壳;
                        当前列表[i].种植_底座 = 种植_底座;
                        当前列表[i].种植_咖啡豆 = 种植_咖啡豆;
                        当前列表[i].种植_宇宙豆 = 种植_宇宙豆;
                        当前列表[i].种植_墓碑放置 = 种植_墓碑放置;
                        当前列表[i].无法使用 = 无法使用;
                        当前列表[i].点击立即触发 = 点击立即触发;

                        输出.输出_音效(Mannger_UI管理器.GetMannger.音效_选取卡槽[UnityEngine.Random.Range(0, Mannger_UI管理器.GetMannger.音效_选取卡槽.Count)]);

                        break;
                    }
                    #endregion
                }
                #endregion
            }
            #endregion

        }
        #endregion
        #region 选卡框(信息框)变量调换
        if (模式_信息框)
        {
            // Info slots toggle their own selection and blank the faction's info panel, hiding its
            // image by setting alpha to 0.
            if (阵营==1)
            {


				#region 选中状态调换
				if (选中)
                {
                    选中 = false;

                }
                else
                {
                    选中 = true;
                }
				#endregion

				#region 信息缩窗归零处理
				Mannger_UI管理器.GetMannger.UI_选卡信息图像.sprite = null;
                Mannger_UI管理器.GetMannger.UI_选卡信息图像.color = new Color(1f, 1f, 1f, 0f);
                Mannger_UI管理器.GetMannger.UI_选卡信息文字.text = "";
            }
            else
            {
                if (选中)
                {
                    选中 = false;

                }
                else
                {
                    选中 = true;
                }
                Mannger_UI管理器.GetMannger.UI_选卡信息图像2.sprite = null;
                Mannger_UI管理器.GetMannger.UI_选卡信息图像2.color = new Color(1f, 1f, 1f, 0f);
                Mannger_UI管理器.GetMannger.UI_选卡信息文字2.text = "";
            }
			#endregion

		}
		#endregion
		#region 选卡框(被选框)变量清空
		// A chosen slot empties itself and clears 选中 on its source choose-card slot, so that card
		// can be picked again. This relies on 选卡关联 having been set when the card was placed. Fixed
		// cards cannot be removed this way.
		if (模式_被选卡框 && 资源_单位 != null && 固定 == false)
        {
            #region 变量清空
            选卡关联.选中 = false;

            资源_单位 = null;
            资源_价格 =0;
            阵营 = 1;
            资源_图像 = null;
            资源_图像 = null;
            资源_信息文字 = null;
            冷却_默认上限值 = 0;
            冷却_上限值 = 0;
            冷却_当前值 = 0;
            紫卡 = false;
            绿卡 = true;
            种植_地面单位 = false;
            种植_水中单位 = false;
            种植_空中单位 = false;
            种植_所有 = false;
            种植_普通 = false;
            种植_外壳 = false;
            种植_底座 = false;
            种植_咖啡豆 = false;
            种植_宇宙豆 = false;
            选卡关联 = null;
            无法使用 = false;
            点击立即触发 = false;

            输出.输出_音效(Mannger_UI管理器.GetMannger.音效_选取卡槽[UnityEngine.Random.Range(0, Mannger_UI管理器.GetMannger.音效_选取卡槽.Count)]);
            #endregion
        }
        #endregion
        #region 战斗卡左键点击
        if (模式_战斗框)
        {
            // Set by the 霸王蕉 count check below. When it is set, the selection block is skipped
            // entirely, with no error sound.
            bool 禁止点击 = false;
            Data_单位主属性 单位属性 = 资源_单位.GetComponent<Data_单位主属性>();
            // Immediate-trigger cards act without being selected, and only the Z科技兴奋剂 tag has an
            // effect here. When the card is ready and affordable, it applies status Z科技兴奋剂 with
            // value 8 to every unit of the same faction with 判断_体型 at most 1 and 判断_生物 set. It
            // then restarts the cooldown and charges the faction's pool. A card that is not ready
            // or not affordable does nothing, with no error sound.
            if (点击立即触发)
            {
                if (单位属性 != null)                
                {
                    if ((冷却_当前值 >= 冷却_上限值) && ((阵营==1 && Mannger_UI管理器.GetMannger.资源_阳光 >= 资源_价格) || (阵营==2 && Mannger_UI管理器.GetMannger.资源_阳光2 >= 资源_价格)))
                    {
                        if (单位属性.标签 == "Z科技兴奋剂")
                        {
                            List<Data_单位主属性> 单位集=new List<Data_单位主属性>();
                            if (Mannger_游戏管理器.GetMannger.单位集_获取(1) != null)
                            {
                                单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(1));
                            }
                            if (Mannger_游戏管理器.GetMannger.单位集_获取(2) != null)
                            {
                                单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(2));
                            }
                            if (Mannger_游戏管理器.GetMannger.单位集_获取(3) != null)
                            {
                                单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(3));
                            }
                            if (Mannger_游戏管理器.GetMannger.单位集_获取(4) != null)
                            {
                                单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(4));
                            }
                            if (Mannger_游戏管理器.GetMannger.单位集_获取(5) != null)
                            {
                                单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(5));
                            }
                            if (Mannger_游戏管理器.GetMannger.单位集_获取(6) != null)
                            {
                                单位集.AddRange(Mannger_游戏管理器.GetMannger.单位集_获取(6));
                            }
                            for (int i = 0; i < 单位集.Count; i++)
                            {
                                if (单位集[i] != null) 
                                {
                                    if (单位集[i].判断_阵营 == 阵营 && 单位集[i].判断_体型 <= 1 && 单位集[i].判断_生物)
                                    {
                                        输出.输出_状态(单位集[i].gameObject, "Z科技兴奋剂", 8);
                                    }
                                }
                            }
                            冷却_当前值 = 0;
                            if (阵营==1)
                            {
                                Mannger_UI管理器.GetMannger.资源_阳光 -= 资源_价格;
                            }
                            else
                            {
                                Mannger_UI管理器.GetMannger.资源_阳光2 -= 资源_价格;
                            } 
                        }
                    }
                }
            }
            else
            {
                if (单位属性 != null)
                {
                    // Outside sandbox mode, a usable 霸王蕉 card is blocked once two or more objects
                    // tagged 单位 carry a unit tagged 霸王蕉. The count stops as soon as it reaches
                    // two.
                    if (单位属性.标签 == "霸王蕉" && 无法使用 == false && Mannger_UI管理器.GetMannger.沙盒模式 == false)
                    {
                        int 霸王蕉数 = 0;
                        GameObject[] 单位集 = GameObject.FindGameObjectsWithTag("单位");
                        for (int i = 0; i < 单位集.Length; i++)
                        {
                            Data_单位主属性 判断单位 = 单位集[i].GetComponent<Data_单位主属性>();
                            if (判断单位 != null)
                            {
                                if (判断单位.标签 == "霸王蕉")
                                {
                                    霸王蕉数 += 1;
                                    if (霸王蕉数 >= 2)
                                    {
                                        禁止点击 = true;
                                        break;
                                    }
                                }

                            }

                        }
                    }
                }

                if (无法使用 == false && 禁止点击 == false)
                {
                    if (冷却_当前值 >= 冷却_上限值) //满足冷却的情况下
                    {
                        if ((阵营==1 && Mannger_UI管理器.GetMannger.资源_阳光 >= 资源_价格) || (阵营==2 && Mannger_UI管理器.GetMannger.资源_阳光2 >= 资源_价格))
                        {
                            #region 父级存储以取消他人选择
                            // Deselects every sibling slot under the same parent before toggling
                            // this one, so at most one battle slot per parent stays selected.
                            // Every sibling must carry a Data_卡槽 component.
                            Transform 父级 = this.transform.parent;
                            for (int i = 0; i < 父级.childCount; i++)
                            {
                                if (父级.GetChild(i) != this.transform)
                                {
                                    父级.GetChild(i).GetComponent<Data_卡槽>().选中 = false;
                                }
                            }
                            #endregion

                            if (选中 == false) //选中
                            {
                                #region 选中处理
                                if (阵营==1)
                                {
                                    // The manager keeps one current slot per faction. Faction 1
                                    // writes 全局_当前选择卡槽; any other faction writes 全局_当前选择卡槽2.
                                    Mannger_UI管理器.GetMannger.全局_当前选择卡槽 = this;
                                }
                                else
                                {
                                    Mannger_UI管理器.GetMannger.全局_当前选择卡槽2 = this;
                                }
                                选中 = true;
                                if (Mannger_UI管理器.GetMannger.模式_PVP)
                                {
									if (阵营==1)
									{
										// In PVP mode, stores this slot's sibling index as the 位置
										// of the faction's selection frame. For example, the third
										// child writes 2.
										for (int i = 0; i < this.transform.parent.childCount; i++)
										{
											if (this.transform.parent.GetChild(i) == this.transform)
											{
												Mannger_UI管理器.GetMannger.UI_PVP卡槽选择框1.transform.GetComponent<Data_PVP卡槽选择框>().位置 = i;
												break;
											}
										}
									}
									else
									{
										for (int i = 0; i < this.transform.parent.childCount; i++)
										{
											if (this.transform.parent.GetChild(i) == this.transform)
											{
												Mannger_UI管理器.GetMannger.UI_PVP卡槽选择框2.transform.GetComponent<Data_PVP卡槽选择框>().位置 = i;
												break;
											}
										}
									}                                 
								}                               
                                if(Mannger_UI管理器.GetMannger.沙盒模式)
                                {
                                    Data_单位主属性 沙盒单位属性=资源_单位.GetComponent<Data_单位主属性>();
                                    if(沙盒单位属性!=null)
                                    {
                                        Mannger_UI管理器.GetMannger.沙盒数据栏_生命值.text=沙盒单位属性.生命值_上限值.ToString();
                                        Mannger_UI管理器.GetMannger.沙盒数据栏_临界值.text=沙盒单位属性.生命值_临界值.ToString();
                                        Mannger_UI管理器.GetMannger.沙盒数据栏_防具值.text=沙盒单位属性.防具_上限值.ToString();
                                        Mannger_UI管理器.GetMannger.沙盒数据栏_攻击力.text=沙盒单位属性.攻击_伤害值.ToString();
                                        Mannger_UI管理器.GetMannger.沙盒数据栏_移动速度.text=沙盒单位属性.移动_移动速度.ToString();
                                        Mannger_UI管理器.GetMannger.沙盒数据栏_攻击范围.text=沙盒单位属性.攻击_范围.ToString();
                                        // 尺寸 is shown scaled by 100; for example, a 属性修正_尺寸 of 1.2
                                        // displays as 120.
                                        Mannger_UI管理器.GetMannger.沙盒数据栏_尺寸.text=(沙盒单位属性.属性修正_尺寸*100).ToString();
                                    }
                                }
                                #endregion
                            }
                            else //取消选中
                            {
                                #region 取消处理
                                if (阵营==1)
                                {
                                    // Deselecting clears the faction's global current slot and, in
                                    // sandbox mode, blanks every data field.
                                    Mannger_UI管理器.GetMannger.全局_当前选择卡槽 = null;
                                }
                                else
                                {
                                    Mannger_UI管理器.GetMannger.全局_当前选择卡槽2 = null;
                                }
                                选中 = false;
                                if(Mannger_UI管理器.GetMannger.沙盒模式)
                                {
                                    Mannger_UI管理器.GetMannger.沙盒数据栏_生命值.text="";
                                    Mannger_UI管理器.GetMannger.沙盒数据栏_临界值.text="";
                                    Mannger_UI管理器.GetMannger.沙盒数据栏_防具值.text="";
                                    Mannger_UI管理器.GetMannger.沙盒数据栏_攻击力.text="";
                                    Mannger_UI管理器.GetMannger.沙盒数据栏_移动速度.text="";
                                    Mannger_UI管理器.GetMannger.沙盒数据栏_攻击范围.text="";
                                    Mannger_UI管理器.GetMannger.沙盒数据栏_尺寸.text="";                   
                                }                                
                                #endregion
                            }
                        }
                        else
                        {
                            // The cooldown is ready but the faction cannot afford the price.
                            输出.输出_音效(Mannger_UI管理器.GetMannger.音效_错误[UnityEngine.Random.Range(0, Mannger_UI管理器.GetMannger.音效_错误.Count)]);
                        }
                    }
                    else
                    {
                        // The cooldown is still running; this error sound plays whether or not the
                        // card is affordable.
                        输出.输出_音效(Mannger_UI管理器.GetMannger.音效_错误[UnityEngine.Random.Range(0, Mannger_UI管理器.GetMannger.音效_错误.Count)]);
                    }
                }
            }
        }
        #endregion
    }
    #endregion
}
