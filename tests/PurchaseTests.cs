/*
 * Tests the in-game buy panels on the HUD. Selecting an empty slot or the fox opens a priced
 * panel, and paying with coins or wool grants the goods directly. A real-money price is sent to
 * billing instead, whose log line Output captures, and the purchase is not granted by default.
 * Every path, whether bought, refused or left, must end with AssertResumed's state: game running
 * and time unpaused.
 */
using UnityEngine;
using Xunit;
using State = GameManager.gameState;

public class PurchaseTests : SceneTest
{
	const string Hud = "UI Game Controller";

	static string Text(string path)
	{
		return Find(Hud + "/" + path).GetComponent<UILabel>().text;
	}

	static bool Shown(string path)
	{
		// GameObject.Find only returns active objects, so false means the panel is hidden or gone.
		return GameObject.Find(Hud + "/" + path) != null;
	}

	static void AssertResumed()
	{
		Assert.Equal(State.GAME, Game.currState);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void EmptySlotBuyAsksTheStoreAndResumesUnpaid()
	{
		// Data bullet slot 1 appears as Game.bulletCounts[2], because game slot 0 holds stones and
		// the data slots are offset by one. Emptying it makes Slot2Select open a buy panel priced
		// 4.
		Data.setBulletCounts(1, 0);
		StartRun();
		Tap(Hud, "Slot2Select");
		Assert.Equal("4", Text("Buy Panel/Price Label"));
		string asked = Output(() => Tap(Hud, "inGameBuy"));
		Assert.Contains("billing asked for 008", asked);
		Assert.False(Shown("Buy Panel"));
		Assert.Equal(0, Game.bulletCounts[2]);
		AssertResumed();
		// With stones at zero, selecting them opens the special refill panel. Pause and BackMain
		// then leave it showing without a pause panel, and leaving it still resumes the game.
		Game.bulletCounts[0] = 0;
		Tap(Hud, "StoneSelect");
		Tap(Hud, "PauseOn");
		Tap(Hud, "BackMain");
		Find(Hud + "/Buy Special Panel");
		Assert.Null(GameObject.Find("UI Game/Panel Pause"));
		Tap(Hud, "leaveGameBuySpecial");
		AssertResumed();
	}

	[Fact]
	public void WoolBuysGrantMultiShotsBombsAndFoxCharges()
	{
		// moneySystem 1 prices in wool. Wool moves 300 - 80 (slot 1) - 80 (slot 4) - 60 (fox) =
		// 80, as checked below.
		GameManager.moneySystem = 1;
		Data.myWool.Value = 300;
		Data.setBulletCounts(0, 0);
		Data.setBulletCounts(3, 0);
		StartRun();
		Tap(Hud, "Slot1Select");
		Assert.Equal("80", Text("Buy Panel/Price Label"));
		Tap(Hud, "inGameBuy");
		Assert.Equal(100, Game.bulletCounts[1]);
		Assert.Equal(100, Data.GetBulletCounts(0));
		// Slot 2 keeps its starting 10, so buying slot 1 leaves the other slots alone.
		Assert.Equal(10, Game.bulletCounts[2]);
		Assert.True(UIGameController.Instance.m_slot1.GetComponent<UICheckbox>().isChecked);
		AssertResumed();

		Tap(Hud, "Slot4Select");
		Tap(Hud, "inGameBuy");
		Assert.Equal(30, Game.bulletCounts[4]);
		Assert.Equal(30, Data.GetBulletCounts(3));
		Assert.False(Game.bDogSpecial);

		Tap(Hud, "FoxSelect");
		string log = Output(() => Tap(Hud, "inGameBuyFox"));
		Assert.Equal(10, Data.foxCount);
		Assert.DoesNotContain("continue game", log);
		Assert.Equal(80, Data.myWool.Value);
		Assert.False(Shown("Buy Fox Panel"));
		AssertResumed();
	}

	[Fact]
	public void ShortWoolOpensTheWoolStoreUntilClosed()
	{
		GameManager.moneySystem = 1;
		// 50 wool is below the fox price of 60. The wool store opens with its shortage label, time
		// stays frozen and nothing is charged until it is closed.
		Data.myWool.Value = 50;
		StartRun();
		Tap(Hud, "FoxSelect");
		Assert.Equal("60", Text("Buy Fox Panel/Price Label"));
		Tap(Hud, "inGameBuyFox");
		Find(Hud + "/In Game Buy/Wool List");
		Find(Hud + "/In Game Buy/LackLabel");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0, Data.foxCount);
		Assert.Equal(50, Data.myWool.Value);
		Tap(Hud, "closeBuyWool");
		Assert.False(Shown("In Game Buy"));
		AssertResumed();
	}

	[Fact]
	public void StoneRefillIsPaidWithCoinsOrOfferedInTheStore()
	{
		StartRun();
		Data.myMoney.Value = 300;
		Game.bulletCounts[0] = 0;
		Tap(Hud, "StoneSelect");
		Find(Hud + "/Buy Bullet Panel");
		Assert.Equal(0f, Time.timeScale);
		Tap(Hud, "inGameBuyBullets");
		// Coins fall from 300 to 50, so the refill costs 250 and gives 80 stones. With only 50
		// left, the next empty-stone select offers a real-money refill at 15 instead, and the game
		// stays paused while it is shown.
		Assert.Equal(50, Data.myMoney.Value);
		Assert.Equal(80, Game.bulletCounts[0]);
		Assert.False(Shown("Buy Bullet Panel"));
		AssertResumed();

		Game.bulletCounts[0] = 0;
		Tap(Hud, "StoneSelect");
		Assert.Equal("15", Text("Buy Special Panel/Price Label"));
		Assert.Equal(State.PAUSE, Game.currState);
		string asked = Output(() => Tap(Hud, "inGameBuySpecial"));
		Assert.Contains("billing asked for 003", asked);
		Assert.False(Shown("Buy Special Panel"));
		Assert.Equal(0, Game.bulletCounts[0]);
		Assert.Equal(50, Data.myMoney.Value);
		AssertResumed();
	}

	[Fact]
	public void FoxPanelLeftOrUnpaidStillLetsTheRefillOpen()
	{
		StartRun();
		// 1000 coins make the coin-priced refill panel the one that opens. The test checks that
		// neither an unpaid fox purchase nor leaving the fox panel blocks it.
		Data.myMoney.Value = 1000;
		Game.bulletCounts[0] = 0;
		Tap(Hud, "FoxSelect");
		Assert.Contains("billing asked for", Output(() => Tap(Hud, "inGameBuyFox")));
		Assert.Equal(0, Data.foxCount);
		AssertResumed();
		Tap(Hud, "StoneSelect");
		Find(Hud + "/Buy Bullet Panel");
		Tap(Hud, "leaveGameBuyBullets");

		Tap(Hud, "FoxSelect");
		Find(Hud + "/Buy Fox Panel");
		Tap(Hud, "leaveGameBuyFox");
		Assert.False(Shown("Buy Fox Panel"));
		AssertResumed();
		Tap(Hud, "StoneSelect");
		Find(Hud + "/Buy Bullet Panel");
	}
}
