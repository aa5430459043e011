/*
 * Tests purchases through NativeExtention with CmBillingAndroid answering. By default billing does
 * not answer paid, so nothing is granted. After answerPaid is set, each purchase id grants its own
 * goods. The tests also check that platform calls log their bridge requests, and that Goods'
 * snapshot of every purchasable counter is unchanged by unpaid purchases.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Id = NativeExtention.EInAppPurchseID;

public class StoreTests : SceneTest
{
	static NativeExtention Store
	{
		get { return NativeExtention.Instance; }
	}

	[Fact]
	public void PurchaseGrantsTheGoodsOnlyWhenBillingAnswersPaid()
	{
		StartRun();
		Tap("UI Game Controller", "FoxSelect");
		// An unpaid purchase is logged as asked, grants no fox and still resumes the game.
		string asked = Output(() => Tap("UI Game Controller", "inGameBuyFox"));
		Assert.Contains("CmBillingAndroid: billing asked for", asked);
		Assert.Equal(0, Data.foxCount);
		Assert.Equal(GameManager.gameState.GAME, Game.currState);
		Assert.Equal(1f, Time.timeScale);

		CmBillingAndroid.Instance.answerPaid = true;
		Tap("UI Game Controller", "FoxSelect");
		Tap("UI Game Controller", "inGameBuyFox");

		Assert.Equal(10, Data.foxCount);
		Assert.Equal(GameManager.gameState.GAME, Game.currState);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RefusedRebirthEndsTheRunAndAPaidOneContinuesIt()
	{
		StartRun();
		// An unpaid continue ends the run on the Game Over panel. A paid one resumes the game and
		// removes the panel.
		Game.continueBuy();
		Assert.Equal(GameManager.gameState.GAMEOVER, Game.currState);
		Assert.True(Find("UI Game Over/Panel").activeSelf);

		CmBillingAndroid.Instance.answerPaid = true;
		Game.continueBuy();

		Assert.Equal(GameManager.gameState.GAME, Game.currState);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("UI Game Over/Panel"));
	}

	[Fact]
	public void PaidPurchasesGrantTheGoodsOfTheirId()
	{
		CmBillingAndroid.Instance.answerPaid = true;
		// These two ids together bring money to 12000 and wool to 400.
		Store.InAppPurchase(Id.InAppPurchaseC02);
		Store.InAppPurchase(Id.InAppPurchase002);
		Assert.Equal(12000, Data.myMoney.Value);
		Assert.Equal(400, Data.myWool.Value);

		// The 30-slingshot pack adds 30 to give 35. Max sets the count to 9999 rather than adding,
		// and the 5-pack then adds on top to give 10004.
		Store.InAppPurchase(Id.InAppBySlingshot30);
		Assert.Equal(35, Data.m_numSlingshot.Value);
		Store.InAppPurchase(Id.InAppBySlingshotMax);
		Assert.Equal(9999, Data.m_numSlingshot.Value);
		Store.InAppPurchase(Id.InAppBySlingshot5);
		Assert.Equal(10004, Data.m_numSlingshot.Value);

		Store.InAppPurchase(Id.InAppBuyWeapon4);
		Assert.Equal(new[] { true, false, false, true, false, false }, Data.GetUnlockWeaponState());
		Assert.Null(GameObject.Find("UI Shop/Weapon4/Lock"));

		// Gift 2 unlocks weapon 2, adds 20 slingshots, and raises the bullet counts from
		// {10,10,1,3} to {110,110,11,33}.
		Store.InAppPurchase(Id.InAppBuyGift2);
		Assert.True(Data.hasGotGift2);
		Assert.True(Data.GetUnlockWeaponState(2));
		Assert.Equal(10024, Data.m_numSlingshot.Value);
		Assert.Equal(new[] { 110, 110, 11, 33 }, Enumerable.Range(0, 4).Select(Data.GetBulletCounts));

		// Upgrading skill 3 sets index 2 to 5 and updates the shop label to match.
		Store.InAppPurchase(Id.InAppUpgradeSkill3);
		Assert.Equal(new[] { 0, 1, 5, 0 }, Data.GetUnlockSkills());
		Assert.Equal("Lv. 5", Find("UI Shop/Skill3/Level Label").GetComponent<UILabel>().text);
	}

	[Fact]
	public void PlatformCallsReachTheirStandIns()
	{
		const string bridge = "[Android] com.game.NativeBridge.";
		// Each call is checked by the request text it logs through the bridge, except MoreGame,
		// which is logged by billing.
		Assert.Contains(bridge + "request({\"action\":\"LoasdStore\"})", Output(Store.LoadStore));
		Assert.Contains(bridge + "request({\"action\":\"ShowGameCenter\"})", Output(Store.ShowGameCenter));
		Assert.Contains(bridge + "request({\"action\":\"Rating\"})", Output(Store.Rating));
		Assert.Contains(bridge + "reportScore(bestScore, 42)", Output(() => Store.ReportScore(Store._plugin.bestScore, 42)));
		Assert.Contains("CmBillingAndroid: more games page asked for", Output(Store.MoreGame));
	}

	[Fact]
	public void UnpaidPurchasesGrantNothing()
	{
		string before = Goods();
		// Every id except InAppRebirth is tried unpaid, and each must leave the Goods snapshot and
		// the menu state unchanged.
		foreach (Id id in Enum.GetValues(typeof(Id)).Cast<Id>().Where(id => id != Id.InAppRebirth))
		{
			Store.InAppPurchase(id);
		}
		Assert.Equal(before, Goods());
		Assert.Equal(GameManager.gameState.MENU, Game.currState);
	}

	/// <summary>
	/// Joins every purchasable counter into one comma-separated string, so a single equality check
	/// compares all of them.
	/// </summary>
	static string Goods()
	{
		DataManager d = Data;
		return string.Join(",", new object[] { d.myMoney.Value, d.myWool.Value, d.m_numSlingshot.Value, d.m_SlingshotFreeTime.Value,
			d.foxCount, d.clipLevel, d.m_isAnnieGained.Value, d.hasGotGift0, d.hasGotGift1, d.hasGotGift2, d.hasGotGift3, d.hasGotGift4 }
			.Concat(d.GetUnlockWeaponState().Cast<object>()).Concat(d.GetUnlockSkills().Cast<object>())
			.Concat(Enumerable.Range(0, 4).Select(i => (object)d.GetBulletCounts(i))));
	}
}
