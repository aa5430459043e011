/*
 * Runs the lobby screen: it switches the lobby panels, shows one or two currencies, tracks a
 * seven-day login streak with a daily reward, runs a timed wool-cut event, sells gifts, lists
 * achievements and pays their coins, and opens the in-app purchase panel when money runs short.
 * Lasting state lives in DataManager. This class holds only short-lived flags and frame counters.
 * Start works out the streak and may open the daily panel, setting dailyOn, which
 * SetActivity(true) reads before it offers a wool cut. FixedUpdate counts down the talk, gain and
 * lack-money timers and hands out the wool-cut reward when its talk timer reaches zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

public class UILobbyController : MonoBehaviour
{
	/// <summary>
	/// Backing field for Instance. It is filled lazily on first access, not in Awake.
	/// </summary>
	private static UILobbyController m_uiLobbyController = null;
	/// <summary>
	/// The getter first looks for an existing controller in the scene. Only if none exists does it
	/// create a bare GameObject with this component, and all the inspector-wired panel fields on
	/// that new object are null.
	/// </summary>
	public static UILobbyController Instance
	{
		get
		{
			if(m_uiLobbyController == null)
			{
				m_uiLobbyController = (UILobbyController)FindObjectOfType(typeof(UILobbyController));
				if(m_uiLobbyController == null)
				{
					m_uiLobbyController = new GameObject("UI Lobby Controller").AddComponent<UILobbyController>();
				}	
			}
			
			return m_uiLobbyController;
		}
	}
	
	/// <summary>
	/// m_lobbyState is always set to Shop in this class. m_lobbyScene is set by ShowOld, ShowWeapon
	/// and ShowSkill.
	/// </summary>
	public enum ELobbyState { Rank = 0, Shop }
	public enum ELobbyScene { Old = 0, Char, Weapon, Skill }
	/// <summary>
	/// Set to true when the achievement panel opens. CloseAchievement does not reset it.
	/// </summary>
	public bool bAchivementOn=false;
	public ELobbyState m_lobbyState = ELobbyState.Shop;
	public ELobbyScene m_lobbyScene = ELobbyScene.Old;
	
	public GameObject m_panelShowCoin;
	public GameObject m_gili;
	public GameObject m_equipSprite1;
	public GameObject m_equipSprite2;

	public GameObject m_shopPanel;
	public GameObject m_rightPanel;
	public GameObject m_oldPanel;
	public GameObject m_charPanel;
	public GameObject m_weaponPanel;
	public GameObject m_skillPanel;
	public GameObject m_inappPanel;
	public GameObject m_dailyPanel;
	
	public GameObject m_minislotPanel;
	
	public GameObject m_Buttons;
	public GameObject m_giftSelect;
	public GameObject m_achievementPanel;
	public GameObject m_woolcutPanel;
	public GameObject m_woolcutTalk;
	public int talkCount;
	/// <summary>
	/// True while the daily reward panel is up. It is set in Start and cleared in getDailyReward,
	/// and SetActivity will not start a wool cut while it is true.
	/// </summary>
	bool dailyOn=false;
	
	/// <summary>
	/// Set by showWoolCutDone so that FixedUpdate grants the wool-cut reward when the talk
	/// countdown ends. FixedUpdate clears it at that point.
	/// </summary>
	bool gettingWoolCutReward=false;
	int currentReward=0;	// 1 (1 day) 2 (2 day open) 3 (3 day) 4 (4day) 5 (5 day open) 6 (6 day) 7 (7 day open)
	/// <summary>
	/// Which outcome the last random roll picked: 1 to 5 for the boxed daily rewards, 1 to 6 for
	/// the wool-cut reward. It picks the icon and localization key shown on the gain panel.
	/// </summary>
	int rewardOption=0;		
	/// <summary>
	/// FixedUpdate steps left before the gain panel hides. At zero, FixedUpdate keeps hiding the
	/// panel every step.
	/// </summary>
	int gainCounter=0;
	public GameObject m_gainPanel;
	
	public GameObject m_giftBuyLabel;
	
	public GameObject[] achivements;
	
	public GameObject m_characterLevel;
	
	public GameObject m_giftButton;
	/// <summary>
	/// FixedUpdate steps since the gift button's glow sprite last changed.
	/// </summary>
	float giftAnimCount=0;
	/// <summary>
	/// Position 0 to 7 in the eight-frame glow cycle that FixedUpdate steps through.
	/// </summary>
	int giftIndex=0;
	
	public GameObject m_gift1checkmark;
	public GameObject m_gift2checkmark;
	public GameObject m_gift3checkmark;
	
	public UIButton m_Info;
	public UIButton m_Option;
	public UIButton m_BuyCoin;
	
	/// <summary>
	/// Hierarchy path from m_gili to the bone that holds the bullet models. SetBulletModel switches
	/// that bone's first three children.
	/// </summary>
	private string bulletModelPath = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand/bullet";
	[NonSerialized] public bool m_isFriendRankList = false;
	
	/// <summary>
	/// Fills the gift panel with currency icons and prices, marks owned gifts as bought, then shows
	/// it. The slot objects must be named gift0 to gift4, each with CoinSprite, Price Label and
	/// Bought Label children, or FindChild returns null and the chained call throws.
	/// </summary>
	public void showGiftPanel()
	{
		// With moneySystem 0, all five slots get the diamond icon, but only gift1 to gift3 get a
		// price, read from giftPrice[0] to giftPrice[2]. Slot n shows giftPrice[n-1].
		if(GameManager.moneySystem==0)
		{
			m_giftSelect.transform.FindChild("gift1").FindChild("CoinSprite").GetComponent<UISprite>().spriteName="diamond";
			m_giftSelect.transform.FindChild("gift2").FindChild("CoinSprite").GetComponent<UISprite>().spriteName="diamond";
			m_giftSelect.transform.FindChild("gift3").FindChild("CoinSprite").GetComponent<UISprite>().spriteName="diamond";
			m_giftSelect.transform.FindChild("gift0").FindChild("CoinSprite").GetComponent<UISprite>().spriteName="diamond";
			m_giftSelect.transform.FindChild("gift4").FindChild("CoinSprite").GetComponent<UISprite>().spriteName="diamond";
			
			m_giftSelect.transform.FindChild("gift1").FindChild("Price Label").GetComponent<UILabel>().text=""+DataManager.Instance.giftPrice[0];
			m_giftSelect.transform.FindChild("gift2").FindChild("Price Label").GetComponent<UILabel>().text=""+DataManager.Instance.giftPrice[1];
			m_giftSelect.transform.FindChild("gift3").FindChild("Price Label").GetComponent<UILabel>().text=""+DataManager.Instance.giftPrice[2];
			
			
		}else
		{
			// With any other moneySystem value, each slot n shows the wool icon and
			// giftPriceAlter[n], so giftPriceAlter must hold at least five entries.
			m_giftSelect.transform.FindChild("gift1").FindChild("CoinSprite").GetComponent<UISprite>().spriteName="wool";
			m_giftSelect.transform.FindChild("gift2").FindChild("CoinSprite").GetComponent<UISprite>().spriteName="wool";
			m_giftSelect.transform.FindChild("gift3").FindChild("CoinSprite").GetComponent<UISprite>().spriteName="wool";
			
			m_giftSelect.transform.FindChild("gift0").FindChild("CoinSprite").GetComponent<UISprite>().spriteName="wool";
			m_giftSelect.transform.FindChild("gift4").FindChild("CoinSprite").GetComponent<UISprite>().spriteName="wool";
			
			m_giftSelect.transform.FindChild("gift0").FindChild("Price Label").GetComponent<UILabel>().text=""+DataManager.Instance.giftPriceAlter[0];
			m_giftSelect.transform.FindChild("gift1").FindChild("Price Label").GetComponent<UILabel>().text=""+DataManager.Instance.giftPriceAlter[1];
			m_giftSelect.transform.FindChild("gift2").FindChild("Price Label").GetComponent<UILabel>().text=""+DataManager.Instance.giftPriceAlter[2];
			m_giftSelect.transform.FindChild("gift3").FindChild("Price Label").GetComponent<UILabel>().text=""+DataManager.Instance.giftPriceAlter[3];
			m_giftSelect.transform.FindChild("gift4").FindChild("Price Label").GetComponent<UILabel>().text=""+DataManager.Instance.giftPriceAlter[4];
		}
		
		// Each owned gift gets the same treatment: show "Bought Label", hide the icon and the
		// price. These checks run after the price text is written, so an owned slot still gets a
		// price that simply stays hidden.
		if(DataManager.Instance.hasGotGift0)
		{
			Debug.Log("m0");
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift0").FindChild("Bought Label").gameObject, true);
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift0").FindChild("CoinSprite").gameObject, false);
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift0").FindChild("Price Label").gameObject, false);
		}
		
		if(DataManager.Instance.hasGotGift1)
		{
			Debug.Log("m1");
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift1").FindChild("Bought Label").gameObject, true);
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift1").FindChild("CoinSprite").gameObject, false);
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift1").FindChild("Price Label").gameObject, false);
		}
		
		if(DataManager.Instance.hasGotGift2)
		{
			Debug.Log("m2");
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift2").FindChild("Bought Label").gameObject, true);
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift2").FindChild("CoinSprite").gameObject, false);
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift2").FindChild("Price Label").gameObject, false);
		}
		
		if(DataManager.Instance.hasGotGift3)
		{
			Debug.Log("m3");
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift3").FindChild("Bought Label").gameObject, true);
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift3").FindChild("CoinSprite").gameObject, false);
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift3").FindChild("Price Label").gameObject, false);
		}
		
		if(DataManager.Instance.hasGotGift4)
		{
			Debug.Log("m4");
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift4").FindChild("Bought Label").gameObject, true);
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift4").FindChild("CoinSprite").gameObject, false);
			NGUITools.SetActive(m_giftSelect.transform.FindChild("gift4").FindChild("Price Label").gameObject, false);
		}
		
		NGUITools.SetActive(m_giftSelect, true);
	}
	
	/// <summary>
	/// Refreshes every achievement row before showing the panel, then hides the mini-slot panel and
	/// disables the Info, Option and BuyCoin buttons until CloseAchievement turns them back on.
	/// </summary>
	public void showAchievementPanel()
	{
		
		bAchivementOn= true;
		displayAchievements();
		NGUITools.SetActive(m_achievementPanel, true);
		NGUITools.SetActive(m_minislotPanel, false);
		m_Info.isEnabled = false;
		m_Option.isEnabled = false;
		m_BuyCoin.isEnabled = false;

	}
	
	/// <summary>
	/// Sets the currency display, resets the lobby state, and advances or resets the login streak.
	/// The streak is kept in DataManager.launchedDays (1 to 7) and lastLaunchDay, with dates stored
	/// as "dd-MM-yyyy" strings. If today's string differs from lastRewardDay, it opens the daily
	/// reward panel and hides the main buttons and mini-slot panel until getDailyReward restores
	/// them.
	/// </summary>
	void Start()
	{
		
		dailyOn=false;
		gettingWoolCutReward=false;
		// moneySystem 0 hides the wool counter. Any other value shows it and moves the Coin and
		// Wool counters to fixed local positions so both fit.
		if(GameManager.moneySystem==0)
		{
			Debug.Log("One money");
			NGUITools.SetActive(m_rightPanel.transform.FindChild("Panel Show Coin").FindChild("Wool").gameObject, false);
		}else
		{
			Debug.Log("Two money");
			NGUITools.SetActive(m_rightPanel.transform.FindChild("Panel Show Coin").FindChild("Wool").gameObject, true);
			m_rightPanel.transform.FindChild("Panel Show Coin").FindChild("Coin").transform.localPosition=new Vector3(0,-30,-4);
			m_rightPanel.transform.FindChild("Panel Show Coin").FindChild("Wool").transform.localPosition=new Vector3(52,30,-5);
		}
		
		m_lobbyState = ELobbyState.Shop;
		m_lobbyScene = ELobbyScene.Old;
		
		int launchedDays=DataManager.Instance.launchedDays;
		Debug.Log("lr "+DataManager.Instance.lastRewardDay);
		// launchedDays 0 means no streak has been recorded yet. The streak starts at day 1 and
		// today is stored as the last launch.
		if(launchedDays==0)
		{
			//first time
			DataManager.Instance.launchedDays=1;
			String dateString=System.DateTime.Today.ToString("dd-MM-yyyy");
			DataManager.Instance.lastLaunchDay=dateString;
			
			if(!(dateString.Equals(DataManager.Instance.lastRewardDay, StringComparison.OrdinalIgnoreCase)))
			{
				NGUITools.SetActive(m_Buttons, false);
				NGUITools.SetActive(m_minislotPanel, false);
				NGUITools.SetActive(m_dailyPanel, true);
				m_dailyPanel.GetComponent<PanelDaily>().checkDailyPanel();
				dailyOn=true;
			}
			
		}else
		{
			// The streak goes on only if the last launch was exactly yesterday. A launch later on
			// the same day keeps the day, and lastRewardDay still blocks a second claim.
			String yesterday=System.DateTime.Today.AddDays(-1).ToString("dd-MM-yyyy");
			String lastDay=DataManager.Instance.lastLaunchDay;
			if(yesterday.Equals(lastDay, StringComparison.OrdinalIgnoreCase))
			{
				//continous
				Debug.Log("continuous launched");
				// The streak counts day 1 to 7 and then wraps. For example, launchedDays 7 with a
				// launch yesterday gives 8, which wraps to 1.
				int day=DataManager.Instance.launchedDays+1;
				if(day>7)
				{
					day=1;
				}
				DataManager.Instance.launchedDays=day;
				
				String dateString=System.DateTime.Today.ToString("dd-MM-yyyy");
				DataManager.Instance.lastLaunchDay=dateString;
				
				if(!(dateString.Equals(DataManager.Instance.lastRewardDay, StringComparison.OrdinalIgnoreCase)))
				{
					NGUITools.SetActive(m_Buttons, false);
					NGUITools.SetActive(m_minislotPanel, false);
					NGUITools.SetActive(m_dailyPanel, true);
					m_dailyPanel.GetComponent<PanelDaily>().checkDailyPanel();
					dailyOn=true;
				}
				
			}else
			{
				// A gap of more than one day resets the streak to day 1.
				String dateString=System.DateTime.Today.ToString("dd-MM-yyyy");
				// The streak is reset only when lastLaunchDay is neither yesterday nor today. A
				// same-day relaunch falls into this branch and keeps its day count.
				if(!(dateString.Equals(lastDay, StringComparison.OrdinalIgnoreCase)))
				{
					DataManager.Instance.launchedDays=1;
				}
				DataManager.Instance.lastLaunchDay=dateString;
				
				if(!(dateString.Equals(DataManager.Instance.lastRewardDay, StringComparison.OrdinalIgnoreCase)))
				{
					NGUITools.SetActive(m_Buttons, false);
					NGUITools.SetActive(m_minislotPanel, false);
					NGUITools.SetActive(m_dailyPanel, true);
					m_dailyPanel.GetComponent<PanelDaily>().checkDailyPanel();
					dailyOn=true;
				}
				
			}
		}
	}
	
	/// <summary>
	/// true enters the lobby and false only hides the gain panel. On entry it reports four best
	/// stats to the leaderboard plugin, shows a loading panel for non-guests, resets the lobby
	/// panels and the character level display, opens the shop, and may start a wool cut.
	/// </summary>
	public void SetActivity(bool _state)
	{
		if(_state == true)
		{
			NativeExtention.Instance.ReportScore(NativeExtention.Instance._plugin.bestScore, DataManager.Instance.bestScore.Value);
			NativeExtention.Instance.ReportScore(NativeExtention.Instance._plugin.highestCombo, DataManager.Instance.BestCombo);
			NativeExtention.Instance.ReportScore(NativeExtention.Instance._plugin.highestKilledWolf, DataManager.Instance.mostWolfKill.Value);
			NativeExtention.Instance.ReportScore(NativeExtention.Instance._plugin.highestSavedSheep, DataManager.Instance.rescueSheeps.Value);
			
			if(!(UIController.Instance.m_isGuest))
			{
				UIController.Instance.CreateLoadingPanel(true);
				
				// Zeroing gainCounter makes the next FixedUpdate hide any leftover gain panel.
				gainCounter=0;
			}
			

			NGUITools.SetActive(m_inappPanel, false);
			NGUITools.SetActive(m_minislotPanel, true);
			
			ShowRankOrShopButton();
			
			m_gili.animation.wrapMode= WrapMode.Loop;
			m_gili.animation.Play("Select");
			
			m_characterLevel.transform.FindChild("Count").GetComponent<UILabel>().text = "Lv. " + DataManager.Instance.gameLevel.Value;
			m_characterLevel.transform.FindChild("Percent Count").GetComponent<UILabel>().text = UIController.Instance.CharacterLevelPercent + " %";
			// CharacterLevelPercent is a 0 to 100 value, and the slider takes 0 to 1. For example,
			// 45 gives the label "45 %" and a slider value of 0.45.
			m_characterLevel.transform.FindChild("Progress Bar").GetComponent<UISlider>().sliderValue = UIController.Instance.CharacterLevelPercent * 0.01f;
			
			ShowShop();
			
			// Clears any talk countdown, so a pending talk timeout from before does not fire.
			talkCount=0;
			
			// A new wool cut starts only when none is running (start time 0), the daily panel did
			// not open in Start, and the player is above level 1. This relies on Start having set
			// dailyOn first.
			if(DataManager.Instance.m_woolCutStartTime.Value==0 && !dailyOn && DataManager.Instance.gameLevel.Value>1)
			{
				showWoolCutOpen();
			}
		}
		else
		{
			NGUITools.SetActive(m_gainPanel,false);
		}
		
	}
	
	private void OnRankingButtonClick(GameObject go)
	{
	}
	
	public void ResetRankPanel()
	{
	}
	
	private void ShowRankOrShopButton()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The gift button is hidden once all five gifts are owned, as in FixedUpdate.
		if(DataManager.Instance.hasGotGift0&&DataManager.Instance.hasGotGift1&&DataManager.Instance.hasGotGift2&&DataManager.Instance.hasGotGift3&&DataManager.Instance.hasGotGift4)
		{
			NGUITools.SetActive(m_giftButton, false);
			NGUITools.SetActive(m_giftButton.transform.FindChild("holo").gameObject, false);
			giftAnimCount=0;
		}
		if(DataManager.Instance.m_woolCutStartTime.Value != 0)
		{
			NGUITools.SetActive(m_woolcutPanel, true);
			updateWoolCut();
		}
	}
	
	/// <summary>
	/// All lobby timers here count FixedUpdate steps, not seconds. These are gainCounter,
	/// talkCount, giftAnimCount and shortMoneyCounter.
	/// </summary>
	void FixedUpdate()
	{
		if(gainCounter>0){
			gainCounter--;
		}else{
			gainCounter=0;
			NGUITools.SetActive(m_gainPanel, false);
		}
		
		// talkCount is set to 150 or 100 by the wool-cut messages. The step that brings it to zero
		// closes the talk bubble and, after showWoolCutDone, grants the reward.
		if(talkCount>0)
		{
			talkCount--;
			if(talkCount==0)
			{
				if(gettingWoolCutReward)
				{
					getWoolCutReward();
				}
				NGUITools.SetActive(m_woolcutTalk, false);
				gettingWoolCutReward=false;
			}
		}
		
		if(DataManager.Instance.hasGotGift0&&DataManager.Instance.hasGotGift1&&DataManager.Instance.hasGotGift2&&DataManager.Instance.hasGotGift3&&DataManager.Instance.hasGotGift4)
		{
			NGUITools.SetActive(m_giftButton, false);
			NGUITools.SetActive(m_giftButton.transform.FindChild("holo").gameObject, false);
			giftAnimCount=0;
		}else
		{
			// The sprite moves on every sixth step, once giftAnimCount passes 5. Eight frames
			// therefore make a 48-step loop: holo3 three times, then holo1, then holo2 three
			// times, then holo1.
			giftAnimCount++;
			if(giftAnimCount>5)
			{
				if(giftIndex==0)
				{
					m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName="holo3";
					giftIndex=1;
				}else if(giftIndex==1)
				{
					m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName="holo3";
					giftIndex=2;
				}else if(giftIndex==2)
				{
					m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName="holo3";
					giftIndex=3;
				}else if(giftIndex==3)
				{
					m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName="holo1";
					giftIndex=4;
				}else if(giftIndex==4)
				{
					m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName="holo2";
					giftIndex=5;
				}else if(giftIndex==5)
				{
					m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName="holo2";
					giftIndex=6;
				}else if(giftIndex==6)
				{
					m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName="holo2";
					giftIndex=7;
				}else if(giftIndex==7)
				{
					m_giftButton.transform.FindChild("holo").GetComponent<UISlicedSprite>().spriteName="holo1";
					giftIndex=0;
				}
	
				giftAnimCount=0;
			}
			
		}
		
		// Set by showLackMoney. The lack-money label hides on the 81st step after that.
		if(bShortMoney)
		{
			shortMoneyCounter++;
			if(shortMoneyCounter>80)
			{
				NGUITools.SetActive(m_inappPanel.transform.FindChild("LackLabel").gameObject, false);
				shortMoneyCounter=0;
				bShortMoney=false;
			}
		}
	}
	
	public void SceneLoad()
	{
		UIController.SetLoadingProgress(1);
	}
	
	/// <summary>
	/// Gift number parsed from the clicked button's name by buyGift and selectGift. It indexes
	/// giftPriceAlter.
	/// </summary>
	public int currentGift=0;
	bool bShortMoney=false;
	int shortMoneyCounter=0;
	
	/// <summary>
	/// Switches to the shop state and plays the shop panel's tween forward. It puts GameManager
	/// into the MENU state before the shop controller builds its choose menu.
	/// </summary>
	private void ShowShop()
	{
		m_lobbyState = ELobbyState.Shop;
		ShowRankOrShopButton();
		m_shopPanel.GetComponent<TweenPosition>().Play(true);
		GameManager.Instance.currState = GameManager.gameState.MENU;
		UIShopController.Instance.InitChooseMenu();
	}
	
	/// <summary>
	/// Shows only the old panel among the four lobby scene panels.
	/// </summary>
	public void ShowOld()
	{
		m_lobbyScene = ELobbyScene.Old;
		NGUITools.SetActive(m_oldPanel, true);
		NGUITools.SetActive(m_charPanel, false);
		NGUITools.SetActive(m_weaponPanel, false);
		NGUITools.SetActive(m_skillPanel, false);
	}
	
	/// <summary>
	/// Goes through ShowOld, so the char panel stays hidden and m_lobbyScene becomes Old, not Char.
	/// </summary>
	public void ShowChar()
	{
		ShowOld();
	}
	
	/// <summary>
	/// Shows the weapon panel and hides the char and skill panels. m_oldPanel is left as it was.
	/// </summary>
	public void ShowWeapon()
	{
		m_lobbyScene = ELobbyScene.Weapon;
		NGUITools.SetActive(m_charPanel, false);
		NGUITools.SetActive(m_weaponPanel, true);
		NGUITools.SetActive(m_skillPanel, false);
	}
	
	public void ShowSkill()
	{
		m_lobbyScene = ELobbyScene.Skill;
		NGUITools.SetActive(m_charPanel, false);
		NGUITools.SetActive(m_weaponPanel, false);
		NGUITools.SetActive(m_skillPanel, true);
	}
	
	/// <summary>
	/// Handles a tap on the wool sheep. It does nothing while no wool cut is running or while a
	/// talk message is still counting down. Otherwise it picks the message from the elapsed time,
	/// using the same bands as updateWoolCut: under 4 hours waiting, from 4 up to 5 hours done, 5
	/// hours or more failed.
	/// </summary>
	public void woolSheepClicked()
	{
		MonoBehaviour.print("wool sheep clicked");
		if(DataManager.Instance.m_woolCutStartTime.Value==0)
		{
			return;
		}
		
		if(talkCount>0)
		{
			return;
		}
		// Current time as whole seconds since 1970, computed from local time. Start times are
		// stored the same way, so the difference is elapsed seconds. For example, a cut started
		// 14,400 seconds ago is exactly at the 4-hour mark and counts as done.
		TimeSpan sinceEpoch=System.DateTime.Now.Subtract (new DateTime(1970, 1, 1, 0, 0, 0));
		int nowSeconds=(int)sinceEpoch.TotalSeconds;
		int elapsedSeconds=nowSeconds-DataManager.Instance.m_woolCutStartTime.Value;
		float hour=60*60;
		
		if(elapsedSeconds<4*hour)
		{
			showWoolCutWaiting();
		}else if(elapsedSeconds<5*hour)
		{
			showWoolCutDone();
		}else
		{
			showWoolCutFailed();
		}
		
		
	}
	
	/// <summary>
	/// Starts a wool cut by storing the current second count as the start time. The non-zero start
	/// time is what Update, updateWoolCut and woolSheepClicked check. It then shows the opening
	/// talk for 150 steps.
	/// </summary>
	public void showWoolCutOpen()
	{
		TimeSpan sinceEpoch=System.DateTime.Now.Subtract (new DateTime(1970, 1, 1, 0, 0, 0));
		int nowSeconds=(int)sinceEpoch.TotalSeconds;
		DataManager.Instance.m_woolCutStartTime.Value=nowSeconds;
		
		NGUITools.SetActive(m_woolcutPanel, true);
		NGUITools.SetActive(m_woolcutTalk, true);
		m_woolcutTalk.transform.FindChild("talkLabel").GetComponent<UILabel>().text=Localization.instance.Get("woolCutOpen");
		
		NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Sheep").gameObject,true);
		NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Cover").gameObject, true);
		
		NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Wolfking").gameObject, false);
		
		m_woolcutTalk.transform.FindChild("Avatar").GetComponent<UISprite>().spriteName="grandmatalk";
		
		talkCount=150;
	}
	
	/// <summary>
	/// Only shows a talk message for 100 steps. The timer keeps running.
	/// </summary>
	public void showWoolCutWaiting()
	{
		NGUITools.SetActive(m_woolcutPanel, true);
		NGUITools.SetActive(m_woolcutTalk, true);
		m_woolcutTalk.transform.FindChild("talkLabel").GetComponent<UILabel>().text=Localization.instance.Get("woolCutWaiting");
		
		m_woolcutTalk.transform.FindChild("Avatar").GetComponent<UISprite>().spriteName="grandmatalk";
		
		talkCount=100;
	}
	
	/// <summary>
	/// Ends a cut that succeeded. Zeroing the start time stops the timer. gettingWoolCutReward
	/// makes FixedUpdate pay out when the 100-step talk ends, not at once. The panel is shown and
	/// then hidden within the same call, so only the talk bubble remains.
	/// </summary>
	public void showWoolCutDone()
	{
		NGUITools.SetActive(m_woolcutPanel, true);
		NGUITools.SetActive(m_woolcutTalk, true);
		m_woolcutTalk.transform.FindChild("talkLabel").GetComponent<UILabel>().text=Localization.instance.Get("woolCutDone");
		
		m_woolcutTalk.transform.FindChild("Avatar").GetComponent<UISprite>().spriteName="grandmatalk";
		
		talkCount=100;
		
		NGUITools.SetActive(m_woolcutPanel, false);
		
		gettingWoolCutReward=true;
		
		DataManager.Instance.m_woolCutStartTime.Value=0;
			
	}
	
	/// <summary>
	/// Ends a cut that ran too long: it shows the failure talk for 100 steps and zeroes the start
	/// time, with no reward flag set.
	/// </summary>
	public void showWoolCutFailed()
	{
		NGUITools.SetActive(m_woolcutPanel, true);
		NGUITools.SetActive(m_woolcutTalk, true);
		m_woolcutTalk.transform.FindChild("talkLabel").GetComponent<UILabel>().text=Localization.instance.Get("woolCutFailed");
		
		m_woolcutTalk.transform.FindChild("Avatar").GetComponent<UISprite>().spriteName="wolfkingtalk";
		
		talkCount=100;
		
		NGUITools.SetActive(m_woolcutPanel, false);
		
		DataManager.Instance.m_woolCutStartTime.Value=0;
	}
	
	/// <summary>
	/// Redraws the wool-cut panel from the elapsed time.
	/// </summary>
	public void updateWoolCut()
	{
		if(DataManager.Instance.m_woolCutStartTime.Value==0)
		{
			return;
		}
		TimeSpan sinceEpoch=System.DateTime.Now.Subtract (new DateTime(1970, 1, 1, 0, 0, 0));
		int nowSeconds=(int)sinceEpoch.TotalSeconds;
		int elapsedSeconds=nowSeconds-DataManager.Instance.m_woolCutStartTime.Value;
		float hour=60*60;
		
		if(elapsedSeconds<4*hour)
		{
			NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Sheep").gameObject,true);
			NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Cover").gameObject, true);
			NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Done").gameObject, false);
			NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Wolfking").gameObject, false);
			
			// elapsedSeconds is an int, but 4*hour is a float, so the division is fractional. The
			// cover shrinks from 1 to 0 over four hours. For example, 7,200 seconds gives 1 -
			// 7200/14400 = 0.5.
			m_woolcutPanel.transform.FindChild("Cover").GetComponent<UIFilledSprite>().fillAmount=1-(elapsedSeconds/(4*hour));
		}else if(elapsedSeconds<5*hour)
		{
			NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Sheep").gameObject,true);
			NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Cover").gameObject, true);
			NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Done").gameObject, true);
			NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Wolfking").gameObject, false);
			m_woolcutPanel.transform.FindChild("Cover").GetComponent<UIFilledSprite>().fillAmount=0;
		}else
		{
			NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Sheep").gameObject,false);
			NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Cover").gameObject, false);
			NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Done").gameObject, false);
			NGUITools.SetActive(m_woolcutPanel.transform.FindChild("Wolfking").gameObject, true);
		}
	}
	
	/// <summary>
	/// Shows the icon for the skill in each active slot. Each icon gets its own local scale because
	/// the sprites differ in size. A slot value with no case here leaves the sprite as it was.
	/// </summary>
	public void SetMiniSlot()
	{
		switch(GameManager.Instance.activeSlot1)
		{
			case GameManager.bulletOption.SHOT : 
				m_equipSprite1.GetComponent<UISprite>().spriteName = "skill_shot";
				m_equipSprite1.transform.localScale = new Vector3(76,86,1);
				break;
			case GameManager.bulletOption.PIERCE : 
				m_equipSprite1.GetComponent<UISprite>().spriteName = "skill_pen";
				m_equipSprite1.transform.localScale = new Vector3(90,83,1);
				break;
			case GameManager.bulletOption.BOMB : 
				m_equipSprite1.GetComponent<UISprite>().spriteName = "skill_bomb";
				m_equipSprite1.transform.localScale = new Vector3(69,87,1);
				break;
			case GameManager.bulletOption.DOG :
				m_equipSprite1.GetComponent<UISprite>().spriteName = "skill_dog";
				m_equipSprite1.transform.localScale = new Vector3(74,80,1);
				break;
			case GameManager.bulletOption.NULL :
				m_equipSprite1.GetComponent<UISprite>().spriteName = "bullet_button1";
				m_equipSprite1.transform.localScale = new Vector3(125,135,1);
				break;
		}
		
		switch(GameManager.Instance.activeSlot2)
		{
			case GameManager.bulletOption.SHOT : 
				m_equipSprite2.GetComponent<UISprite>().spriteName = "skill_shot";
				m_equipSprite2.transform.localScale = new Vector3(76,86,1);
				break;
			case GameManager.bulletOption.PIERCE : 
				m_equipSprite2.GetComponent<UISprite>().spriteName = "skill_pen";
				m_equipSprite2.transform.localScale = new Vector3(90,83,1);
				break;
			case GameManager.bulletOption.BOMB : 
				m_equipSprite2.GetComponent<UISprite>().spriteName = "skill_bomb";
				m_equipSprite2.transform.localScale = new Vector3(69,87,1);
				break;
			case GameManager.bulletOption.DOG :
				m_equipSprite2.GetComponent<UISprite>().spriteName = "skill_dog";
				m_equipSprite2.transform.localScale = new Vector3(74,80,1);
				break;
			case GameManager.bulletOption.NULL :
				m_equipSprite2.GetComponent<UISprite>().spriteName = "bullet_button1";
				m_equipSprite2.transform.localScale = new Vector3(125,135,1);
				break;
		}
	}
	
	/// <summary>
	/// Shows exactly one of the bullet bone's first three children, picked by the grade in
	/// itemSlot1: child 2 for NORMAL, 1 for MACE, 0 for WEIGHT. Other grades change nothing. If
	/// bulletModelPath does not match the rig, FindChild returns null and GetChild throws.
	/// </summary>
	private void SetBulletModel()
	{
		if(GameManager.Instance.itemSlot1 == GameManager.bulletGrade.NORMAL)
		{
			Transform _bullet =  m_gili.transform.FindChild(bulletModelPath);
			_bullet.GetChild(2).gameObject.SetActive(true);
			_bullet.GetChild(1).gameObject.SetActive(false);
			_bullet.GetChild(0).gameObject.SetActive(false);
		}
		else if(GameManager.Instance.itemSlot1 == GameManager.bulletGrade.MACE)
		{
			Transform _bullet =  m_gili.transform.FindChild(bulletModelPath);
			_bullet.GetChild(2).gameObject.SetActive(false);
			_bullet.GetChild(1).gameObject.SetActive(true);
			_bullet.GetChild(0).gameObject.SetActive(false);
		}
		else if(GameManager.Instance.itemSlot1 == GameManager.bulletGrade.WEIGHT)
		{
			Transform _bullet =  m_gili.transform.FindChild(bulletModelPath);
			_bullet.GetChild(2).gameObject.SetActive(false);
			_bullet.GetChild(1).gameObject.SetActive(false);
			_bullet.GetChild(0).gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Opens the in-app panel in slingshot mode with the lack label hidden. With moneySystem 0, the
	/// wool tab is removed and the coin tab is moved 10 units up, to y 186.2499.
	/// </summary>
	public void ShowSlingshotInAppPanel()
	{
		NGUITools.SetActive(m_inappPanel, true);
		m_inappPanel.GetComponent<InAppManager>().SetInAppState(InAppManager.EInAppState.Slinghshot);
		NGUITools.SetActive(m_inappPanel.transform.FindChild("LackLabel").gameObject, false);
		
		if(GameManager.moneySystem==0)
		{
			NGUITools.SetActive(m_inappPanel.transform.FindChild("Buy Wool Tap").gameObject, false);
			m_inappPanel.transform.FindChild("Buy Coin Tap").transform.localPosition=new Vector3(140,176.2499f+10,-4);
		}
	}
	
	/// <summary>
	/// Shows the lack-money label and restarts the 81-step timer that FixedUpdate uses to hide it.
	/// Callers set the label text first.
	/// </summary>
	public void showLackMoney()
	{
		NGUITools.SetActive(m_inappPanel.transform.FindChild("LackLabel").gameObject, true);
		bShortMoney=true;
		shortMoneyCounter=0;
	}
	
	/// <summary>
	/// Like ShowSlingshotInAppPanel, but in coin mode, and it also hides the mini-slot panel.
	/// </summary>
	public void ShowCoinInAppPanel()
	{
		NGUITools.SetActive(m_inappPanel, true);
		NGUITools.SetActive(m_minislotPanel, false);
		m_inappPanel.GetComponent<InAppManager>().SetInAppState(InAppManager.EInAppState.Coin);
		NGUITools.SetActive(m_inappPanel.transform.FindChild("LackLabel").gameObject, false);
		if(GameManager.moneySystem==0)
		{
			NGUITools.SetActive(m_inappPanel.transform.FindChild("Buy Wool Tap").gameObject, false);
			m_inappPanel.transform.FindChild("Buy Coin Tap").transform.localPosition=new Vector3(140,176.2499f+10,-4);
		}
	}
	
	/// <summary>
	/// Opens the in-app panel in wool mode. The coin tab is not moved.
	/// </summary>
	public void ShowWoolInAppPanel()
	{
		NGUITools.SetActive(m_inappPanel, true);
		m_inappPanel.GetComponent<InAppManager>().SetInAppState(InAppManager.EInAppState.Wool);
		NGUITools.SetActive(m_inappPanel.transform.FindChild("LackLabel").gameObject, false);
	}
	
	private void HidWoolInAppPanel()
	{
		NGUITools.SetActive(m_inappPanel, false);
		NGUITools.SetActive(m_minislotPanel, true);
	}
	
	/// <summary>
	/// Pays the reward for the current streak day and records today in lastRewardDay, which Start
	/// checks to block a second claim on the same day. It then shows the gain panel for 100 steps
	/// and restores the buttons and mini-slot panel that Start hid. Days 1, 3, 4 and 6 have fixed
	/// rewards. Days 2, 5 and 7 roll for one of five outcomes.
	/// </summary>
	void getDailyReward()
	{
		dailyOn=false;
		Debug.Log("get reward");
		currentReward=DataManager.Instance.launchedDays;
		NGUITools.SetActive(m_gainPanel, true);
		gainCounter=100;
		
		if(currentReward==1)
		{
			DataManager.Instance.myMoney.Value += 400;
		}
		else if(currentReward==2)
		{
			// Random.Range with int bounds excludes the upper bound, so r falls in 1 to 100. The
			// thresholds give 30, 25, 20, 15 and 10 percent. For example, r = 60 fails the first
			// two tests, passes r<=75, and picks option 3, which adds 800 coins.
			int r=UnityEngine.Random.Range(1, 101);// [1-100]
			if(r<=30)//30
			{
				rewardOption=1;
				DataManager.Instance.myMoney.Value += 500;
			}else if(r<=55)//25
			{
				rewardOption=2;
				DataManager.Instance.myMoney.Value += 600;
			}else if(r<=75)//20
			{
				rewardOption=3;
				DataManager.Instance.myMoney.Value += 800;
			}else if(r<=90)//15
			{
				rewardOption=4;
				DataManager.Instance.addDogCount(2);
			}else//10
			{
				rewardOption=5;
				DataManager.Instance.addBombCount(3);
			}
			
		}
		else if(currentReward==3)
		{
			DataManager.Instance.addFreeCount(2);
		}
		else if(currentReward==4)
		{
			DataManager.Instance.myMoney.Value += 1000;
		}
		else if(currentReward==5)
		{
			int r=UnityEngine.Random.Range(1, 101);// [1-100]
			
			if(r<=30)//30
			{
				rewardOption=1;
				DataManager.Instance.myMoney.Value += 1200;
			}else if(r<=55)//25
			{
				rewardOption=2;
				DataManager.Instance.myMoney.Value += 1400;
			}else if(r<=75)//20
			{
				rewardOption=3;
				DataManager.Instance.addBombCount(3);
			}else if(r<=90)//15
			{
				rewardOption=4;
				DataManager.Instance.addDogCount(3);
			}else//10
			{
				rewardOption=5;
				DataManager.Instance.addPierceCount(10);
			}
		}
		else if(currentReward==6)
		{
			DataManager.Instance.myMoney.Value += 1800;
		}
		else if(currentReward==7)
		{
			int r=UnityEngine.Random.Range(1, 101);// [1-100]
			
			if(r<=30)//30
			{
				rewardOption=1;
				DataManager.Instance.myMoney.Value += 2000;
			}else if(r<=55)//25
			{
				rewardOption=2;
				DataManager.Instance.myMoney.Value += 2200;
			}else if(r<=75)//20
			{
				rewardOption=3;
				DataManager.Instance.addBombCount(5);
			}else if(r<=90)//15
			{
				rewardOption=4;
				DataManager.Instance.addDogCount(5);
			}else//10
			{
				rewardOption=5;
				DataManager.Instance.addPierceCount(20);
			}
		}
		
		String dateString=System.DateTime.Today.ToString("dd-MM-yyyy");
		DataManager.Instance.lastRewardDay=dateString;
		
		displayRewardGain();
		
		NGUITools.SetActive(m_dailyPanel, false);
		NGUITools.SetActive(m_minislotPanel, true);
		NGUITools.SetActive(m_Buttons, true);
	}
	
	void getWoolCutReward()
	{

		// Same 1 to 100 roll as the daily boxes, but with six outcomes: 30, 20, 15, 15, 10 and 10
		// percent. For example, r = 70 passes r<=80 and adds 60 pierce uses as option 4.
		int r=UnityEngine.Random.Range(1, 101);// [1-100]
		
		NGUITools.SetActive(m_gainPanel, true);
		gainCounter=100;

		if(r<=30)//30
		{
			rewardOption=1;
			DataManager.Instance.myMoney.Value += 900;
		}else if(r<=50)//20
		{
			rewardOption=2;
			DataManager.Instance.myMoney.Value += 1800;
		}else if(r<=65)//15
		{
			rewardOption=3;
			DataManager.Instance.addMultiCount(60);
		}else if(r<=80)//15
		{
			rewardOption=4;
			DataManager.Instance.addPierceCount(60);
		}else if(r<=90)//10
		{
			rewardOption=5;
			DataManager.Instance.addDogCount(20);
		}
		else//10
		{
			rewardOption=6;
			DataManager.Instance.addBombCount(20);
		}
		
		displayWoolCutRewardGain();
		
		// Restores m_Buttons. The gain panel hides itself through gainCounter.
		NGUITools.SetActive(m_Buttons, true);
	}
	
	/// <summary>
	/// Shows the gold box, picks the item icon from rewardOption, and reads the text from the key
	/// "WoolCutReward" plus the option number, for example "WoolCutReward4".
	/// </summary>
	void displayWoolCutRewardGain()
	{
		NGUITools.SetActive(m_gainPanel.transform.FindChild("box").gameObject, true);
		
		m_gainPanel.transform.FindChild("box").GetComponent<UISprite>().spriteName="goldbox1";
		if(rewardOption==1)
		{
			m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="coin4";
		}else if(rewardOption==2)
		{
			m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="coin4";
		}else if(rewardOption==3)
		{
			m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="skill_shot";
		}else if(rewardOption==6)
		{
			m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="skill_bomb";
		}else if(rewardOption==5)
		{
			m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="skill_dog";
		}else if(rewardOption==4)
		{
			m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="skill_pen";
		}
		
		m_gainPanel.transform.FindChild("gainLabel").GetComponent<UILabel>().text=Localization.instance.Get("WoolCutReward"+rewardOption);
	}
	
	/// <summary>
	/// Days 2, 5 and 7 show a box (wood, copper, gold) with an icon for the rolled option and the
	/// key "Daily&lt;day&gt;Reward&lt;option&gt;", for example "Daily5Reward3". The other days hide
	/// the box and use "Daily&lt;day&gt;Reward".
	/// </summary>
	void displayRewardGain()
	{
		if(currentReward==2||currentReward==5||currentReward==7)
		{
			
			NGUITools.SetActive(m_gainPanel.transform.FindChild("box").gameObject, true);
			
			if(currentReward==2){
				m_gainPanel.transform.FindChild("box").GetComponent<UISprite>().spriteName="woodbox1";
				if(rewardOption==1)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="inapp_coin";
				}else if(rewardOption==2)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="inapp_coin";
				}else if(rewardOption==3)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="coin2";
				}else if(rewardOption==4)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="skill_dog";
				}else if(rewardOption==5)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="skill_bomb";
				}
			}else if(currentReward==5){
				m_gainPanel.transform.FindChild("box").GetComponent<UISprite>().spriteName="copperbox1";
				if(rewardOption==1)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="coin2";
				}else if(rewardOption==2)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="coin2";
				}else if(rewardOption==3)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="skill_bomb";
				}else if(rewardOption==4)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="skill_dog";
				}else if(rewardOption==5)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="skill_pen";
				}
			}else{
				m_gainPanel.transform.FindChild("box").GetComponent<UISprite>().spriteName="goldbox1";
				if(rewardOption==1)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="coin4";
				}else if(rewardOption==2)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="coin4";
				}else if(rewardOption==3)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="skill_bomb";
				}else if(rewardOption==4)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="skill_dog";
				}else if(rewardOption==5)
				{
					m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="skill_pen";
				}
			}
			
			m_gainPanel.transform.FindChild("gainLabel").GetComponent<UILabel>().text=Localization.instance.Get("Daily"+currentReward+"Reward"+rewardOption);
			
		}else{
			NGUITools.SetActive(m_gainPanel.transform.FindChild("box").gameObject, false);
			
			if(currentReward==1)
			{
				m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="inapp_coin";
			}else if(currentReward==3)
			{
				m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="skills";
			}else if(currentReward==4)
			{
				m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="coin2";
			}else if(currentReward==6)
			{
				m_gainPanel.transform.FindChild("item").GetComponent<UISprite>().spriteName="coin4";
			}
			
			m_gainPanel.transform.FindChild("gainLabel").GetComponent<UILabel>().text=Localization.instance.Get("Daily"+currentReward+"Reward");
		}
	}
	
	/// <summary>
	/// Hides the gain panel at once, without waiting for gainCounter.
	/// </summary>
	void leaveGain()
	{
		NGUITools.SetActive(m_gainPanel, false);
	}
	
	/// <summary>
	/// Buys the gift named by the clicked object. "gift" is removed from the object name and the
	/// rest is parsed, so "gift3" gives 3. A name whose rest is not a number makes int.Parse throw.
	/// An owned gift is ignored and the panel stays open.
	/// </summary>
	void buyGift(GameObject go)
	{
		String local = go.name;
		string word = "gift";
		int index = local.IndexOf(word);
		string gift = index < 0 ? local : local.Remove(index, word.Length);
		currentGift=int.Parse(gift);
		
		Debug.Log("gift "+currentGift);
		
		if((currentGift==0&&DataManager.Instance.hasGotGift0)||(currentGift==1&&DataManager.Instance.hasGotGift1)||(currentGift==2&&DataManager.Instance.hasGotGift2)||(currentGift==3&&DataManager.Instance.hasGotGift3)||(currentGift==4&&DataManager.Instance.hasGotGift4))
		{
			return;
		}
		
		NGUITools.SetActive(m_giftSelect,false);
		
		// moneySystem 1 pays in wool from giftPriceAlter and then completes the matching purchase
		// by string id without a store transaction. Too little wool opens the wool shop with the
		// lack message. Any other moneySystem value goes through a store purchase for the gift.
		if(GameManager.moneySystem==1)
		{
			
			int price=DataManager.Instance.giftPriceAlter[currentGift];
			if(DataManager.Instance.myWool.Value>=price){	//wool is engough
				DataManager.Instance.myWool.Value=DataManager.Instance.myWool.Value-price;
				
				if(currentGift==0)
				{
					NativeExtention.Instance.CompleteInAppPurchase(""+32);
				}
				else if(currentGift==1)
				{
					NativeExtention.Instance.CompleteInAppPurchase(""+22);
				}
				else if(currentGift==2)
				{
					NativeExtention.Instance.CompleteInAppPurchase(""+24);
				}
				else if(currentGift==3)
				{
					NativeExtention.Instance.CompleteInAppPurchase(""+25);
				}
				else if(currentGift==4)
				{
					NativeExtention.Instance.CompleteInAppPurchase(""+33);
				}
				
			}else{//not enough
				lackWool();
			}
		}else
		{
			if(currentGift==0)
			{
				NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyGift0);
			}
			else if(currentGift==1)
			{
				NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyGift);
			}
			else if(currentGift==2)
			{
				NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyGift2);
			}
			else if(currentGift==3)
			{
				NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyGift3);
			}
			else if(currentGift==4)
			{
				NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyGift4);
			}
		}
	}
	
	/// <summary>
	/// Parses the gift number the same way as buyGift. Only gifts 1 to 3 are checked for ownership
	/// here. It then clears the three checkmarks, sets the buy label's text, and hides the gift and
	/// mini-slot panels.
	/// </summary>
	void selectGift(GameObject go)
	{
		
		String local = go.name;
		string word = "gift";
		int index = local.IndexOf(word);
		string gift = index < 0 ? local : local.Remove(index, word.Length);
		currentGift=int.Parse(gift);
		
		Debug.Log("gift "+currentGift);
		
		if((currentGift==1&&DataManager.Instance.hasGotGift1)||(currentGift==2&&DataManager.Instance.hasGotGift2)||(currentGift==3&&DataManager.Instance.hasGotGift3))
		{
			return;
		}
		
		m_giftBuyLabel.GetComponent<UILabel>().text="购买";
		
		NGUITools.SetActive(m_gift1checkmark, false);
		NGUITools.SetActive(m_gift2checkmark, false);
		NGUITools.SetActive(m_gift3checkmark, false);
		
		NGUITools.SetActive(m_giftSelect, false);
		NGUITools.SetActive(m_minislotPanel, false);
	}
	
	/// <summary>
	/// Fills every achievement row with a localized title and description, using keys
	/// "ACH&lt;n&gt;T" and "ACH&lt;n&gt;D" with n = i + 1 (i = 0 gives "ACH1T"), and with its icon
	/// from m_achIcons. It then sets the Status marker from that achievement's DataManager value.
	/// </summary>
	public void displayAchievements()
	{
		// All 19 entries are filled. The achivements array must hold 19 objects, and m_achIcons
		// 19 names.
		for(int i=0; i<19; i++)
		{
			achivements[i].transform.FindChild("LabelTitle").GetComponent<UILabel>().text=Localization.instance.Get("ACH"+(i+1)+"T");
			achivements[i].transform.FindChild("LabelDescription").GetComponent<UILabel>().text=Localization.instance.Get("ACH"+(i+1)+"D");
			achivements[i].transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName=DataManager.Instance.m_achIcons[i];
			
			// Status shows only for value 1, meaning the payout can be collected. For 0, and for 2
			// once the coins are paid, it is hidden.
			NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,false);
			if(i==0)
			{
				if(DataManager.Instance.AchievementRescueSingle50==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,false);
				}else if(DataManager.Instance.AchievementRescueSingle50==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==1)
			{
				if(DataManager.Instance.AchievementRescueSingle100==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,false);
				}else if(DataManager.Instance.AchievementRescueSingle100==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==2)
			{
				if(DataManager.Instance.AchievementRescueSingle200==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,false);
				}else if(DataManager.Instance.AchievementRescueSingle200==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==3)
			{
				if(DataManager.Instance.AchievementKillWolfSingle200==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,false);
				}else if(DataManager.Instance.AchievementKillWolfSingle200==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==4)
			{
				if(DataManager.Instance.AchievementKillWolfSingle500==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject	,false);
				}else if(DataManager.Instance.AchievementKillWolfSingle500==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==5)
			{
				if(DataManager.Instance.AchievementKillWolfSingle800==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject	,false);
				}else if(DataManager.Instance.AchievementKillWolfSingle800==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==6)
			{
				if(DataManager.Instance.AchievementRescue1000==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject
					,false);
				}else if(DataManager.Instance.AchievementRescue1000==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==7)
			{
				if(DataManager.Instance.AchievementRescue5000==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,false);
				}else if(DataManager.Instance.AchievementRescue5000==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==8)
			{
				if(DataManager.Instance.AchievementKillWolf2000==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject
					,false);
				}else if(DataManager.Instance.AchievementKillWolf2000==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==9)
			{
				if(DataManager.Instance.AchievementKillWolf10000==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,false);
				}else if(DataManager.Instance.AchievementKillWolf10000==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==10)
			{
				if(DataManager.Instance.AchievementKillFox100==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,false);
				}else if(DataManager.Instance.AchievementKillFox100==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==11)
			{
				if(DataManager.Instance.AchievementDogAttack100==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,false);
				}else if(DataManager.Instance.AchievementDogAttack100==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==12)
			{
				if(DataManager.Instance.AchievementClearArea1==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject	,false);
				}else if(DataManager.Instance.AchievementClearArea1==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==13)
			{
				if(DataManager.Instance.AchievementClearArea2==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,false);
				}else if(DataManager.Instance.AchievementClearArea2==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==14)
			{
				if(DataManager.Instance.AchievementClearArea3==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject	,false);
				}else if(DataManager.Instance.AchievementClearArea3==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==15)
			{
				if(DataManager.Instance.AchievementBuyAnnie==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,false);
				}else if(DataManager.Instance.AchievementBuyAnnie==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==16)
			{
				if(DataManager.Instance.AchievementFence1==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,false);
				}else if(DataManager.Instance.AchievementFence1==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==17)
			{
				if(DataManager.Instance.AchievementFence2==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,false);
				}else if(DataManager.Instance.AchievementFence2==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}else if(i==18)
			{
				if(DataManager.Instance.AchievementFence3==0)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,false);
				}else if(DataManager.Instance.AchievementFence3==1)
				{
					NGUITools.SetActive(achivements[i].transform.FindChild("Status").gameObject,true);
				}
			}
		}
	}
	
	/// <summary>
	/// Each GetAch method pays out in the same way. Only a value of 1 pays. The value is then set
	/// to 2, so a repeated tap does nothing, and the list is redrawn so the Status marker hides.
	/// This one adds 500 coins for AchievementRescueSingle50.
	/// </summary>
	void GetAch1()
	{
		Debug.Log("ach 1");
		if(DataManager.Instance.AchievementRescueSingle50==1)
		{
			DataManager.Instance.myMoney.Value += 500;
			DataManager.Instance.AchievementRescueSingle50=2;
			displayAchievements ();
		}
	}
	
	void GetAch2()
	{
		Debug.Log("ach 2");
		if(DataManager.Instance.AchievementRescueSingle100==1)
		{
			DataManager.Instance.myMoney.Value += 1000;
			DataManager.Instance.AchievementRescueSingle100=2;
			displayAchievements ();
		}
	}
	
	void GetAch3()
	{
		Debug.Log("ach 3");
		if(DataManager.Instance.AchievementRescueSingle200==1)
		{
			DataManager.Instance.myMoney.Value += 2500;
			DataManager.Instance.AchievementRescueSingle200=2;
			displayAchievements ();
		}
	}
	
	/// <summary>
	/// Pays 500 coins for AchievementKillWolfSingle200, which displayAchievements shows in row 3.
	/// </summary>
	void GetAch4()
	{
		Debug.Log("ach 4");
		if(DataManager.Instance.AchievementKillWolfSingle200==1)
		{
			DataManager.Instance.myMoney.Value += 500;
			DataManager.Instance.AchievementKillWolfSingle200=2;
			displayAchievements ();
		}
	}
	
	void GetAch5()
	{
		Debug.Log("ach 5");
		if(DataManager.Instance.AchievementKillWolfSingle500==1)
		{
			DataManager.Instance.myMoney.Value += 1000;
			DataManager.Instance.AchievementKillWolfSingle500=2;
			displayAchievements ();
		}
	}
	
	void GetAch6()
	{
		Debug.Log("ach 6");
		if(DataManager.Instance.AchievementKillWolfSingle800==1)
		{
			DataManager.Instance.myMoney.Value += 2500;
			DataManager.Instance.AchievementKillWolfSingle800=2;
			displayAchievements ();
		}
	}
	
	/// <summary>
	/// Reads AchievementKillFox100, which displayAchievements shows in row 10, not row 6.
	/// </summary>
	void GetAch7()
	{
		Debug.Log("ach 7");
		if(DataManager.Instance.AchievementKillFox100==1)
		{
			DataManager.Instance.myMoney.Value += 1000;
			DataManager.Instance.AchievementKillFox100=2;
			displayAchievements ();
		}
	}
	
	/// <summary>
	/// Moves AchievementDogAttack100 from 1 to 2 and redraws the list, adding no coins.
	/// </summary>
	void GetAch8()
	{
		Debug.Log("ach 8");
		if(DataManager.Instance.AchievementDogAttack100==1)
		{
			DataManager.Instance.AchievementDogAttack100=2;
			displayAchievements ();
		}
	}
	
	/// <summary>
	/// Pays 1000 coins for AchievementRescue1000, which displayAchievements shows in row 6.
	/// </summary>
	void GetAch9()
	{
		Debug.Log("ach 9");
		if(DataManager.Instance.AchievementRescue1000==1)
		{
			DataManager.Instance.myMoney.Value += 1000;
			DataManager.Instance.AchievementRescue1000=2;
			displayAchievements ();
		}
	}
	
	void GetAch10()
	{
		Debug.Log("ach 10");
		if(DataManager.Instance.AchievementRescue5000==1)
		{
			DataManager.Instance.myMoney.Value += 2500;
			DataManager.Instance.AchievementRescue5000=2;
			displayAchievements ();
		}
	}
	
	void GetAch11()
	{
		Debug.Log("ach 11");
		if(DataManager.Instance.AchievementKillWolf2000==1)
		{
			DataManager.Instance.myMoney.Value += 1000;
			DataManager.Instance.AchievementKillWolf2000=2;
			displayAchievements ();
		}
	}
	
	void GetAch12()
	{
		Debug.Log("ach 12");
		if(DataManager.Instance.AchievementKillWolf10000==1)
		{
			DataManager.Instance.myMoney.Value += 2500;
			DataManager.Instance.AchievementKillWolf10000=2;
			displayAchievements ();
		}
	}
	
	/// <summary>
	/// The log line also prints the current AchievementClearArea1 value.
	/// </summary>
	void GetAch13()
	{
		Debug.Log("ach 13"+DataManager.Instance.AchievementClearArea1);
		if(DataManager.Instance.AchievementClearArea1==1)
		{
			DataManager.Instance.myMoney.Value += 1000;
			DataManager.Instance.AchievementClearArea1=2;
			displayAchievements ();
		}
	}
	
	void GetAch14()
	{
		Debug.Log("ach 14");
		if(DataManager.Instance.AchievementClearArea2==1)
		{
			DataManager.Instance.myMoney.Value += 1500;
			DataManager.Instance.AchievementClearArea2=2;
			displayAchievements ();
		}
	}
	
	void GetAch15()
	{
		Debug.Log("ach 15");
		if(DataManager.Instance.AchievementClearArea3==1)
		{
			DataManager.Instance.myMoney.Value += 2000;
			DataManager.Instance.AchievementClearArea3=2;
			displayAchievements ();
		}
	}
	
	void GetAch16()
	{
		Debug.Log("ach 16");
		if(DataManager.Instance.AchievementBuyAnnie==1)
		{
			DataManager.Instance.myMoney.Value += 2000;
			DataManager.Instance.AchievementBuyAnnie=2;
			displayAchievements ();
		}
	}
	
	void GetAch17()	
	{
		Debug.Log("ach 17");
		if(DataManager.Instance.AchievementFence1==1)
		{
			DataManager.Instance.myMoney.Value += 500;
			DataManager.Instance.AchievementFence1=2;
			displayAchievements ();
		}
	}
	
	void GetAch18()
	{
		Debug.Log("ach 18");
		if(DataManager.Instance.AchievementFence2==1)
		{
			DataManager.Instance.myMoney.Value += 1500;
			DataManager.Instance.AchievementFence2=2;
			displayAchievements ();
		}
	}
	
	/// <summary>
	/// Pays 2500 coins for AchievementFence3, the last of the 19 rows.
	/// </summary>
	void GetAch19()
	{
		Debug.Log("ach 19");
		if(DataManager.Instance.AchievementFence3==1)
		{
			DataManager.Instance.myMoney.Value += 2500;
			DataManager.Instance.AchievementFence3=2;
			displayAchievements ();
		}
	}
	
	/// <summary>
	/// The order matters. ShowCoinInAppPanel hides LackLabel, the text is set while it is hidden,
	/// and showLackMoney then shows it and starts its 81-step timer.
	/// </summary>
	public void lackMoney()
	{
		Instance.ShowCoinInAppPanel();
		m_inappPanel.transform.FindChild("LackLabel").GetComponent<UILabel>().text="缺少金币, 请获取";
		Instance.showLackMoney();
	}
	
	/// <summary>
	/// Same sequence as lackMoney, but it opens the wool tab and uses the wool text. buyGift calls
	/// it when wool is short.
	/// </summary>
	public void lackWool()
	{
		Instance.ShowWoolInAppPanel();
		m_inappPanel.transform.FindChild("LackLabel").GetComponent<UILabel>().text="缺少羊毛, 请获取";
		Instance.showLackMoney();
	}
	
	public void CloseAchievement()
	{
		// This hides the panel and undoes the button and mini-slot changes made by showAchievementPanel.
		NGUITools.SetActive(m_achievementPanel, false);
		NGUITools.SetActive(m_minislotPanel, true);
		m_Option.isEnabled = true;
		m_Info.isEnabled = true;
		m_BuyCoin.isEnabled = true;
	}
}
