/*
 * Checks the lobby against saved profile data. Tests change DataManager values, call Relaunch or
 * advance frames, tap lobby handlers by name, and read back panels, labels and sprites. Lobby
 * resolves paths through FindChild, which reaches inactive objects, so the assertions use
 * activeSelf for an object's own flag and activeInHierarchy where a parent may be off. Day and Now
 * give the date string and the time in seconds that the daily streak and the wool-cut timer are
 * set against. Wealth sums coins and four skill counts, so a reward of any of these kinds shows as
 * a rise.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LobbyTests : SceneTest
{
	const string L = "UI Lobby Controller";

	static GameObject Lobby(string path)
	{
		return Find("UI Controller").transform.FindChild(L + "/" + path).gameObject;
	}

	static string Text(string path)
	{
		return Lobby(path).GetComponent<UILabel>().text;
	}

	static string Sprite(string path)
	{
		return Lobby(path).GetComponent<UISprite>().spriteName;
	}

	static string Day(int offset)
	{
		// Day(-1) is yesterday in dd-MM-yyyy form, the form these tests store in lastLaunchDay and
		// lastRewardDay.
		return DateTime.Today.AddDays(offset).ToString("dd-MM-yyyy");
	}

	static int Now()
	{
		// Seconds since the Unix epoch, counted from local time; Now() - 3600 marks a start one
		// hour ago.
		return (int)DateTime.Now.Subtract(new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
	}

	static int Wealth()
	{
		return Data.myMoney.Value + Data.m_curMultiCount.Value + Data.m_curPierceCount.Value + Data.m_curDogCount.Value + Data.m_curBombCount.Value;
	}

	[Fact]
	public void EnteringTheLobbyReportsScoresShowsTheLevelAndOpensTheWoolCut()
	{
		// The wool cut stays shut at level 3 with no reward claimed today, and at level 1 with
		// today's reward claimed; only the third relaunch, at level 3 with today's reward, opens
		// it.
		Data.gameLevel.Value = 3;
		Relaunch();
		Assert.False(Lobby("Panel WoolCut").activeSelf);
		Data.lastRewardDay = Day(0);
		Data.gameLevel.Value = 1;
		Relaunch();
		Assert.False(Lobby("Panel WoolCut").activeSelf);
		Data.gameLevel.Value = 3;
		Data.bestScore.Value = 7500;

		// Output captures what the relaunch prints, where each of the four best values is reported
		// by name.
		string output = Output(Relaunch);

		Assert.Contains("reportScore(bestScore, 7500)", output);
		Assert.Contains("reportScore(highestCombo, 0)", output);
		Assert.Contains("reportScore(highestKilledWolf, 0)", output);
		Assert.Contains("reportScore(highestSavedSheep, 0)", output);
		Assert.Equal("Lv. 3", Text("Character Level/Count"));
		// At level 3 the level readout shows 50 % on both the label and the slider.
		Assert.Equal("50 %", Text("Character Level/Percent Count"));
		Assert.Equal(0.5f, Lobby("Character Level/Progress Bar").GetComponent<UISlider>().sliderValue, 3);
		Assert.Equal(GameManager.gameState.MENU, Game.currState);
		Assert.False(Find("UI Shop/Weapon1").transform.FindChild("Lock").gameObject.activeSelf);
		Assert.True(Find("UI Shop/Weapon2/Lock").activeSelf);
		Assert.Equal("Lv. 1", Find("UI Shop/Skill2/Level Label").GetComponent<UILabel>().text);
		Assert.True(Lobby("Panel WoolCut").activeSelf);
		Assert.Equal("羊毛4小时后长好，记得在5小时内来剪哦！", Text("WoolCut Talk/talkLabel"));
		// Opening the wool cut starts its timer at the current time, within 5 seconds of slack.
		Assert.InRange(Data.m_woolCutStartTime.Value, Now() - 5, Now());
	}

	[Fact]
	public void TheStreakGoesOnAfterYesterdayAndThePanelStaysShutOnceClaimed()
	{
		// A fresh profile is on day 1 of the streak, with the daily panel up and the lobby buttons
		// hidden.
		Assert.Equal(1, Data.launchedDays);
		Assert.Equal(Day(0), Data.lastLaunchDay);
		Assert.True(Lobby("Panel Daily/Day1/Today").activeInHierarchy);
		Assert.False(Lobby("Lobby Buttons").activeSelf);
		// A launch yesterday continues the streak: 3 becomes 4, Day3 shows done and Day4 shows
		// today. Once today's reward is claimed the panel stays shut, and a second launch on the
		// same day is not counted.
		Data.launchedDays = 3;
		Data.lastLaunchDay = Day(-1);
		Relaunch();
		Assert.Equal(4, Data.launchedDays);
		Assert.True(Lobby("Panel Daily/Day3/Done").activeInHierarchy);
		Assert.True(Lobby("Panel Daily/Day4/Today").activeInHierarchy);
		Assert.False(Lobby("Panel Daily/Day4/Done").activeSelf);
		Data.lastLaunchDay = Day(-1);
		Data.lastRewardDay = Day(0);
		Relaunch();
		Assert.Equal(5, Data.launchedDays);
		Assert.False(Lobby("Panel Daily").activeSelf);
		Assert.True(Lobby("Lobby Buttons").activeSelf);
		Relaunch();
		Assert.Equal(5, Data.launchedDays);
		Assert.False(Lobby("Panel Daily").activeSelf);
	}

	[Fact]
	public void TheStreakWrapsAfterDaySevenAndRestartsAfterAGap()
	{
		// After day 7, a launch the next day wraps the streak to 1; a two-day gap resets a streak
		// of 5 to 1 and shows the panel again.
		Data.launchedDays = 7;
		Data.lastLaunchDay = Day(-1);
		Relaunch();
		Assert.Equal(1, Data.launchedDays);
		Assert.True(Lobby("Panel Daily/Day1/Today").activeInHierarchy);
		Data.launchedDays = 5;
		Data.lastLaunchDay = Day(-2);
		Relaunch();
		Assert.Equal(1, Data.launchedDays);
		Assert.True(Lobby("Panel Daily").activeSelf);
	}

	[Fact]
	public void ClaimingTheDailyRewardPaysTheDayAndShowsTheGain()
	{
		// Day 1 pays 400 coins and shows the coin item without a box; day 3 pays 30 multi shots,
		// shown as skills; day 7 shows goldbox1.
		Tap(L, "getDailyReward");
		Assert.Equal(400, Data.myMoney.Value);
		Assert.Equal(Day(0), Data.lastRewardDay);
		Assert.True(Lobby("Panel Gain").activeSelf);
		Assert.False(Lobby("Panel Gain/box").activeSelf);
		Assert.Equal("inapp_coin", Sprite("Panel Gain/item"));
		Assert.Equal("获得400金币", Text("Panel Gain/gainLabel"));
		Assert.False(Lobby("Panel Daily").activeSelf);
		Assert.True(Lobby("Lobby Buttons").activeSelf);
		Data.launchedDays = 3;
		Tap(L, "getDailyReward");
		Assert.Equal(30, Data.m_curMultiCount.Value);
		Assert.Equal("skills", Sprite("Panel Gain/item"));
		Data.launchedDays = 7;
		Tap(L, "getDailyReward");
		Assert.True(Lobby("Panel Gain/box").activeSelf);
		Assert.Equal("goldbox1", Sprite("Panel Gain/box"));
		Assert.StartsWith("获得", Text("Panel Gain/gainLabel"));
	}

	[Fact]
	public void TheWoolCutWaitsThenPaysAfterTheSpeechOrIsLost()
	{
		Tap(L, "showWoolCutOpen");
		// The talk opened by showWoolCutOpen closes within 150 frames; a sheep tap before the wool
		// is ready only gives the waiting line.
		Frames(150);
		Assert.False(Lobby("WoolCut Talk").activeSelf);
		Tap(L, "woolSheepClicked");
		Assert.Equal("羊毛还没长好，再等等吧。", Text("WoolCut Talk/talkLabel"));
		// The wool takes four hours (14400 s) to grow. One hour in, the cover reads 1 − 3600/14400
		// = 0.75; at 16200 s (4.5 h) it reads 0 and Done is shown.
		Data.m_woolCutStartTime.Value = Now() - 3600;
		Frames(100);
		Assert.Equal(0.75f, Lobby("Panel WoolCut/Cover").GetComponent<UIFilledSprite>().fillAmount, 2);
		Data.m_woolCutStartTime.Value = Now() - 16200;
		Frames(1);
		Assert.True(Lobby("Panel WoolCut/Done").activeSelf);
		Assert.Equal(0f, Lobby("Panel WoolCut/Cover").GetComponent<UIFilledSprite>().fillAmount);
		int wealth = Wealth();
		// Cutting clears the start time at once but pays only on the 100th frame, shown with
		// goldbox1, and the talk then closes.
		Tap(L, "woolSheepClicked");
		Assert.Equal("羊毛剪好了，这是给你的奖励！", Text("WoolCut Talk/talkLabel"));
		Assert.Equal(0, Data.m_woolCutStartTime.Value);
		Frames(99);
		Assert.Equal(wealth, Wealth());
		Frames(1);
		Assert.True(Wealth() > wealth);
		Assert.Equal("goldbox1", Sprite("Panel Gain/box"));
		Assert.False(Lobby("WoolCut Talk").activeSelf);
		wealth = Wealth();
		// Past five hours the wolf king replaces the sheep, his line is shown and nothing is paid.
		Data.m_woolCutStartTime.Value = Now() - 6 * 3600;
		Frames(1);
		Assert.True(Lobby("Panel WoolCut/Wolfking").activeSelf);
		Assert.False(Lobby("Panel WoolCut/Sheep").activeSelf);
		Tap(L, "woolSheepClicked");
		Assert.Equal("wolfkingtalk", Sprite("WoolCut Talk/Avatar"));
		Assert.Equal("你来晚了，羊毛归我了！", Text("WoolCut Talk/talkLabel"));
		Frames(100);
		Assert.Equal(wealth, Wealth());
	}

	[Fact]
	public void WoolIsReadyAtExactlyFourHoursAndLostAtExactlyFive()
	{
		// Both edges are inclusive: exactly 14400 s is ready and exactly 18000 s is lost. The 100
		// frames let the first payout finish before the second case.
		Data.m_woolCutStartTime.Value = Now() - 4 * 3600;
		Frames(1);
		Assert.True(Lobby("Panel WoolCut/Done").activeSelf);
		Tap(L, "woolSheepClicked");
		Assert.Equal("羊毛剪好了，这是给你的奖励！", Text("WoolCut Talk/talkLabel"));
		Frames(100);
		Data.m_woolCutStartTime.Value = Now() - 5 * 3600;
		Frames(1);
		Assert.True(Lobby("Panel WoolCut/Wolfking").activeSelf);
		Tap(L, "woolSheepClicked");
		Assert.Equal("你来晚了，羊毛归我了！", Text("WoolCut Talk/talkLabel"));
	}

	[Fact]
	public void GiftPacksShowPricesAndGrantTheBoughtGift()
	{
		// With moneySystem 0, prices show beside the diamond sprite, and an owned gift shows its
		// Bought label instead of a price. Selecting the owned gift2 keeps the panel open; gift3
		// closes it and sets the buy label.
		Data.hasGotGift2 = true;
		Tap(L, "showGiftPanel");
		Assert.Equal("diamond", Sprite("Gift Select/gift1/CoinSprite"));
		Assert.Equal("2", Text("Gift Select/gift1/Price Label"));
		Assert.Equal("8", Text("Gift Select/gift3/Price Label"));
		Assert.True(Lobby("Gift Select/gift2/Bought Label").activeSelf);
		Assert.False(Lobby("Gift Select/gift2/Price Label").activeSelf);
		Tap(L, "selectGift", "gift2");
		Assert.True(Lobby("Gift Select").activeSelf);
		Tap(L, "selectGift", "gift3");
		Assert.False(Lobby("Gift Select").activeSelf);
		Assert.Equal("购买", Text("Gift Select/Buy Label"));
		Tap(L, "showGiftPanel");
		// Buying with moneySystem 0 prints a billing request and closes the panel; with no paid
		// answer the gift stays unowned.
		string output = Output(() => Tap(L, "buyGift", "gift1"));
		Assert.Contains("billing asked for 013", output);
		Assert.False(Data.hasGotGift1);
		Assert.False(Lobby("Gift Select").activeSelf);
		// With moneySystem 1 gifts cost wool: gift0 takes 10 of 1000 and gives 2000 coins, and
		// gift4 takes 400 more (990 to 590) and sets m_isAnnieGained to 1.
		GameManager.moneySystem = 1;
		Data.myWool.Value = 1000;
		Tap(L, "showGiftPanel");
		Assert.Equal("wool", Sprite("Gift Select/gift0/CoinSprite"));
		Assert.Equal("10", Text("Gift Select/gift0/Price Label"));
		Assert.Equal("400", Text("Gift Select/gift4/Price Label"));
		Tap(L, "buyGift", "gift0");
		Assert.True(Data.hasGotGift0);
		Assert.Equal(2000, Data.myMoney.Value);
		Assert.Equal(990, Data.myWool.Value);
		Tap(L, "showGiftPanel");
		Tap(L, "buyGift", "gift4");
		Assert.True(Data.hasGotGift4);
		Assert.Equal(1, Data.m_isAnnieGained.Value);
		Assert.Equal(590, Data.myWool.Value);
	}

	[Fact]
	public void AnOwnedGiftIsNotSoldAgain()
	{
		GameManager.moneySystem = 1;
		Data.myWool.Value = 1000;
		Data.hasGotGift0 = true;
		Data.hasGotGift4 = true;
		// Owned gifts are neither charged nor closed: wool and coins are unchanged and the panel
		// stays up. An owned gift1 sends no billing request even with answerPaid set.
		Tap(L, "showGiftPanel");
		Tap(L, "buyGift", "gift0");
		Tap(L, "buyGift", "gift4");
		Assert.Equal(1000, Data.myWool.Value);
		Assert.Equal(0, Data.myMoney.Value);
		Assert.True(Lobby("Gift Select").activeSelf);
		GameManager.moneySystem = 0;
		CmBillingAndroid.Instance.answerPaid = true;
		Data.hasGotGift1 = true;
		int slingshots = Data.m_numSlingshot.Value;
		Assert.DoesNotContain("billing", Output(() => Tap(L, "buyGift", "gift1")));
		Assert.Equal(slingshots, Data.m_numSlingshot.Value);
	}

	[Fact]
	public void TheAchievementPanelShowsWhatCanBeCollectedAndPaysOnce()
	{
		// State 1 marks an achievement as ready to collect and shows its Status. Collecting pays
		// 500 once and moves the state to 2, so the second tap pays nothing. The panel hides Mini
		// Slot and disables the lobby buttons until CloseAchievement.
		Data.AchievementRescueSingle50 = 1;
		Tap(L, "showAchievementPanel");
		Assert.True(Lobby("Panel Achievement").activeSelf);
		Assert.False(Lobby("Mini Slot").activeSelf);
		Assert.False(Lobby("Lobby Buttons/Info Button").GetComponent<UIButton>().isEnabled);
		Assert.Equal("救援新手", Text("Panel Achievement/Ach1/LabelTitle"));
		Assert.True(Lobby("Panel Achievement/Ach1/Status").activeSelf);
		Assert.False(Lobby("Panel Achievement/Ach2/Status").activeSelf);
		Tap(L, "GetAch1");
		Tap(L, "GetAch1");
		Assert.Equal(500, Data.myMoney.Value);
		Assert.Equal(2, Data.AchievementRescueSingle50);
		Assert.False(Lobby("Panel Achievement/Ach1/Status").activeSelf);
		Tap(L, "CloseAchievement");
		Assert.False(Lobby("Panel Achievement").activeSelf);
		Assert.True(Lobby("Mini Slot").activeSelf);
		Assert.True(Lobby("Lobby Buttons/Option Button").GetComponent<UIButton>().isEnabled);
		Assert.True(Lobby("Lobby Buttons/Buy Coin Button").GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void TheLaterAchievementsShowTheirStatusToo()
	{
		// buyAnnieDone alone makes Ach16 collectable, while Ach19 stays uncollectable.
		UIShopController.Instance.buyAnnieDone();
		Tap(L, "showAchievementPanel");
		Assert.Equal("安妮来了", Text("Panel Achievement/Ach16/LabelTitle"));
		Assert.Equal("Character2", Lobby("Panel Achievement/Ach16/icon").GetComponent<UISlicedSprite>().spriteName);
		Assert.True(Lobby("Panel Achievement/Ach16/Status").activeSelf);
		Assert.False(Lobby("Panel Achievement/Ach19/Status").activeSelf);
	}

	[Fact]
	public void EveryAchievementPaysOnlyOnce()
	{
		// Reflection finds every public DataManager property whose name starts with Achievement,
		// 19 of them. With each set to 1, the first round of GetAch1 to GetAch19 pays 27000 in all
		// and the second pays nothing.
		PropertyInfo[] states = typeof(DataManager).GetProperties().Where(p => p.Name.StartsWith("Achievement")).ToArray();
		Assert.Equal(19, states.Length);
		foreach (PropertyInfo p in states)
		{
			p.SetValue(Data, 1);
		}
		for (int round = 0; round < 2; round++)
		{
			for (int i = 1; i <= 19; i++)
			{
				Tap(L, "GetAch" + i);
			}
			Assert.Equal(27000, Data.myMoney.Value);
		}
		Assert.All(states, p => Assert.Equal(2, p.GetValue(Data)));
	}

	[Fact]
	public void StorePanelsShowTheirListAndTheLackLabelHidesAfterItsTicks()
	{
		// Each store tap shows its one list and hides the others, along with Mini Slot. lackMoney
		// switches to the coin list and shows the lack label, which stays up through 80 frames and
		// is hidden at 81.
		Tap(L, "ShowCoinInAppPanel");
		Assert.True(Lobby("Panel InApp/Coin List").activeInHierarchy);
		Assert.False(Lobby("Panel InApp/Slingshot List").activeSelf);
		Assert.False(Lobby("Panel InApp/Buy Wool Tap").activeSelf);
		Assert.False(Lobby("Mini Slot").activeSelf);
		Tap(L, "ShowWoolInAppPanel");
		Assert.True(Lobby("Panel InApp/Wool List").activeSelf);
		Assert.False(Lobby("Panel InApp/Coin List").activeSelf);
		Tap(L, "ShowSlingshotInAppPanel");
		Assert.True(Lobby("Panel InApp/Slingshot List").activeSelf);
		Assert.False(Lobby("Panel InApp/Wool List").activeSelf);
		Tap(L, "lackMoney");
		Assert.True(Lobby("Panel InApp/Coin List").activeSelf);
		Assert.True(Lobby("Panel InApp/LackLabel").activeSelf);
		Assert.Equal("缺少金币, 请获取", Text("Panel InApp/LackLabel"));
		Frames(80);
		Assert.True(Lobby("Panel InApp/LackLabel").activeSelf);
		Frames(1);
		Assert.False(Lobby("Panel InApp/LackLabel").activeSelf);
		Data.hasGotGift0 = Data.hasGotGift1 = Data.hasGotGift2 = Data.hasGotGift3 = Data.hasGotGift4 = true;
		Tap(L, "lackWool");
		Assert.True(Lobby("Panel InApp/Wool List").activeSelf);
		Assert.Equal("缺少羊毛, 请获取", Text("Panel InApp/LackLabel"));
		Frames(81);
		Assert.False(Lobby("Panel InApp/LackLabel").activeSelf);
	}

	[Fact]
	public void LobbySlotsAndPanelsFollowTheChoiceAndTheGiftButtonGlowsUntilOwned()
	{
		UILobbyController lobby = Find(L).GetComponent<UILobbyController>();
		Game.activeSlot1 = GameManager.bulletOption.PIERCE;
		Game.activeSlot2 = GameManager.bulletOption.NULL;
		// A PIERCE slot shows skill_pen at scale 90×83; a NULL slot shows bullet_button1 at
		// 125×135.
		lobby.SetMiniSlot();
		Assert.Equal("skill_pen", Sprite("Mini Slot/Equip1"));
		Assert.Equal(new Vector3(90, 83, 1), Lobby("Mini Slot/Equip1").transform.localScale);
		Assert.Equal("bullet_button1", Sprite("Mini Slot/Equip2"));
		Assert.Equal(new Vector3(125, 135, 1), Lobby("Mini Slot/Equip2").transform.localScale);
		lobby.ShowWeapon();
		Assert.True(Lobby("Shop Panel/Weapon Panel").activeSelf);
		lobby.ShowSkill();
		Assert.True(Lobby("Shop Panel/Skill Panel").activeSelf);
		Assert.False(Lobby("Shop Panel/Weapon Panel").activeSelf);
		lobby.ShowChar();
		Assert.True(Lobby("Shop Panel/Old Panel").activeSelf);
		Assert.False(Lobby("Shop Panel/Skill Panel").activeSelf);
		Assert.Equal(UILobbyController.ELobbyScene.Old, lobby.m_lobbyScene);
		string[] glow = { null, "holo3", "holo3", "holo3", "holo1", "holo2", "holo2", "holo2", "holo1", "holo3" };
		// The glow first changes on the fifth frame and then every sixth frame. Each loop checks
		// the old sprite, steps one frame to the new one, then waits five, running through the
		// sequence in glow.
		Frames(4);
		for (int i = 1; i < glow.Length; i++)
		{
			Assert.Equal(glow[i - 1], Sprite("Lobby Buttons/Gift Button/holo"));
			Frames(1);
			Assert.Equal(glow[i], Sprite("Lobby Buttons/Gift Button/holo"));
			Frames(5);
		}
		// The gift button stays while gift0 or gift4 is unowned and hides once all five gifts are
		// owned.
		Data.hasGotGift1 = Data.hasGotGift2 = Data.hasGotGift3 = true;
		Frames(1);
		Assert.True(Lobby("Lobby Buttons/Gift Button").activeSelf);
		Data.hasGotGift0 = Data.hasGotGift4 = true;
		Frames(1);
		Assert.False(Lobby("Lobby Buttons/Gift Button").activeSelf);
	}
}
