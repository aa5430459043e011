/*
 * Plays whole runs through the built scene and checks what the HUD shows. Each test taps objects
 * by name with Tap, advances time with Frames, then reads back label text, sprite names, slot
 * scales and active states. The helpers resolve paths under the HUD object, and Shown counts an
 * object as shown only when GameObject.Find returns it, which the tests use to see that panels are
 * hidden. Scores, counts and modes are set directly through Data, Game and the managers' Value
 * fields, and a Frames(1) lets the HUD pick up the change.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Mode = GameManager.gameMode;
using Option = GameManager.bulletOption;
using State = GameManager.gameState;

public class GameTests : SceneTest
{
	const string Hud = "UI Game Controller";

	static UIGameController Ui
	{
		get { return UIGameController.Instance; }
	}

	static float Bar
	{
		get { return UIController.Instance.m_loadingBar.sliderValue; }
	}

	/// <summary>
	/// The three taps must come in this order: choose story mode, pick the stage by object name
	/// (such as "pass6"), then start it; one frame runs after that.
	/// </summary>
	static void StartStory(string stage)
	{
		Tap("UI Controller", "StoryMode");
		Tap("UI Controller", "StartGame", stage);
		Tap("UI Controller", "StartStage");
		Frames(1);
	}

	static string Text(string path)
	{
		return Find(Hud + "/" + path).GetComponent<UILabel>().text;
	}

	static string Label(GameObject go)
	{
		return go.GetComponent<UILabel>().text;
	}

	static string Sprite(string path)
	{
		return Find(Hud + "/" + path).GetComponent<UISprite>().spriteName;
	}

	static bool Shown(string path)
	{
		return GameObject.Find(path) != null;
	}

	static float Scale(string slot)
	{
		return Find(Hud + "/" + slot).transform.localScale.x;
	}

	static bool Checked(string slot)
	{
		return Find(Hud + "/" + slot).GetComponent<UICheckbox>().isChecked;
	}

	static bool Muted
	{
		get { return Find("gameManager").GetComponent<AudioSource>().mute; }
	}

	[Fact]
	public void EndlessStartSpendsASlingshotAndStartsTheTutorialOnScene3()
	{
		Tap("UI Controller", "StartToOldGameMode");
		Assert.Equal(4, Data.m_numSlingshot.Value);
		Assert.Equal(3, Game.currentScene);
		Assert.Equal("bg5", Find("Scene/Field").renderer.material.mainTexture.name);
		Assert.Equal(Mode.TUTORIAL, Game.currentGameMode);
		// The result is unused; the call itself is the check that the HUD object can be found.
		Find(Hud);
		Assert.False(Shown("UI Controller"));
		Transform menu = UIController.Instance.m_lobbyRoot.transform;
		Assert.False(menu.FindChild("UI Lobby Controller").gameObject.activeSelf);
		Assert.False(menu.FindChild("Buttons").gameObject.activeSelf);
		// The state turns to GAME only after a frame; the run then holds 15 clips and 65 stones in
		// bulletCounts[0].
		Frames(1);
		Assert.Equal(State.GAME, Game.currState);
		Assert.Equal(15, Game.clipCounts);
		Assert.Equal(65, Game.bulletCounts[0]);
	}

	[Fact]
	public void EndlessStartChecksSlingshotsFreeTimeAndGameCount()
	{
		Data.m_numSlingshot.Value = 0;
		Tap("UI Controller", "StartToOldGameMode");
		// With no slingshots, the start is refused through the popup that GameScene registers, and
		// the game root stays hidden.
		Assert.Equal("弹弓不足，去商店购买吧", Find("Panel Popup(Clone)").GetComponent<UIPopup>().explanationLabel.text);
		Assert.False(Shown("UI Game"));

		// With m_SlingshotFreeTime at 100 the run starts and the slingshot count stays 0. With
		// GameCount at 1, the help panel is still not shown 40 frames later.
		Data.m_SlingshotFreeTime.Value = 100;
		Data.GameCount = 1;
		StartRun();
		Assert.Equal(0, Data.m_numSlingshot.Value);
		Assert.Equal(Mode.ENDLESS, Game.currentGameMode);
		Frames(40);
		Assert.False(Shown("UI/Help"));
	}

	[Fact]
	public void HudShowsScoreCountersWaveAndSlotCounts()
	{
		Data.GameCount = 1;
		StartRun();
		// 12345 is shown with a thousands separator as "12,345"; the four slot counts start at 10,
		// 10, 1 and 3.
		ScoreManager.Instance.p_gameScore.Value = 12345;
		Game.p_saveSheep.Value = 7;
		Game.p_hitWolfNum.Value = 9;
		Data.gainedMoney = 4;
		Frames(1);
		Assert.Equal("12,345", Text("Score Label"));
		Assert.Equal("7", Text("Count Panel/Save Count"));
		Assert.Equal("9", Text("Count Panel/Wolf Count"));
		Assert.Equal("4", Label(Ui.m_labelCoinCount));
		Assert.Equal("第1波", Text("Wave Label"));
		Assert.Equal("65", Text("Stone/Count"));
		Assert.Equal("15", Text("Clip Count"));
		Assert.Equal(new[] { "10", "10", "1", "3" },
			new[] { Ui.m_slot1BulletCount, Ui.m_slot2BulletCount, Ui.m_slot3BulletCount, Ui.m_slot4BulletCount }.Select(Label));
		Assert.False(Shown(Hud + "/Quest Panel/Quest1 Label"));
	}

	[Fact]
	public void StoryRunShowsWavesOfMaxAndQuestsAndGoesBackToTheLobby()
	{
		StartStory("pass6");
		Assert.Equal("波数 1/5", Text("Wave Label"));
		Assert.Equal("消灭快狐狸 0/20", Text("Quest Panel/Quest1 Label"));
		Assert.Equal("消灭狐狸 0/20", Text("Quest Panel/Quest2 Label"));
		Assert.False(Shown(Hud + "/Count Panel"));

		Tap(Hud, "BackMain");
		Find("UI Controller/UI Lobby Controller");
		Find("UI Controller/Buttons");
		Assert.False(Shown("UI Game"));
		Assert.Equal(1, Data.GameCount);
	}

	[Fact]
	public void WaveTimerRaisesTheWaveAndNormalModeCountsDown()
	{
		Data.GameCount = 1;
		StartRun();
		// A near-zero wave time raises the wave on the next frame and plays the wave label's
		// rotation tween once. The wave after that comes more than 1490 and at most 1505 frames
		// later.
		TimerScript.Instance.waveSeconds = 0.01f;
		Frames(1);
		Assert.Equal("第2波", Text("Wave Label"));
		Assert.Equal(1, Find(Hud + "/Wave Label").GetComponent<TweenRotation>().playCount);
		Frames(1490);
		Assert.Equal("第2波", Text("Wave Label"));
		Frames(15);
		Assert.Equal("第3波", Text("Wave Label"));

		// In NORMAL mode the label follows waveSeconds: 6.5 gives the announcement line, 3 gives
		// the countdown "3", and 20 hides Next Wave.
		Game.currentGameMode = Mode.NORMAL;
		TimerScript.Instance.waveSeconds = 6.5f;
		Frames(1);
		Assert.Equal("新的一波即将开始", Text("Next Wave/NextWaveLabel"));
		TimerScript.Instance.waveSeconds = 3f;
		Frames(1);
		Assert.Equal("3", Text("Next Wave/NextWaveLabel"));
		TimerScript.Instance.waveSeconds = 20f;
		Frames(1);
		Assert.False(Shown(Hud + "/Next Wave"));
	}

	[Fact]
	public void AchievementsPopOneAFrameAndCloseAfter50Frames()
	{
		StartRun();
		int money = Data.myMoney.Value;
		// Both achievements qualify in the same frame, but only one shows and pays at a time. The
		// first (1000 coins) stays up through 49 frames and is gone at frame 50; the second pops
		// at frame 51 and pays 500 more.
		Data.rescueTotal = 1000;
		Game.p_hitWolfNum.Value = 200;
		Frames(1);
		Assert.Equal("牧羊人", Text("Achievement/LabelTitle"));
		Assert.Equal(money + 1000, Data.myMoney.Value);
		Assert.Equal(1, Data.AchievementRescue1000);
		Assert.Equal(0, Data.AchievementKillWolfSingle200);
		Frames(48);
		Find(Hud + "/Achievement");
		Frames(1);
		Assert.False(Shown(Hud + "/Achievement"));
		Frames(1);
		Assert.Equal("猎狼新手", Text("Achievement/LabelTitle"));
		Assert.Equal(money + 1500, Data.myMoney.Value);
		Assert.Equal(1, Data.AchievementKillWolfSingle200);
	}

	[Fact]
	public void SlotTapsSwitchTheWeaponOrOpenTheBuyPanel()
	{
		Data.SetUnlockSkills(3, 1);
		StartRun();
		// The chosen slot scales to 1.2 and the previous one goes back to 1. Slot3 only sets
		// bDogSpecial and leaves the selection where it was: after Slot4 it stays on Slot4, and
		// after StoneSelect it stays on Stone.
		Tap(Hud, "Slot2Select");
		Assert.Equal(Option.PIERCE, Game.currBulletOption);
		Assert.Equal(1.2f, Scale("Slot2"));
		Assert.Equal(1f, Scale("Stone"));
		Tap(Hud, "SlotItemZero");
		Assert.Equal(Option.NULL, Game.currBulletOption);
		Assert.Equal(1.2f, Scale("Stone"));
		Tap(Hud, "Slot3Select");
		Assert.True(Game.bDogSpecial);
		Tap(Hud, "Slot4Select");
		Tap(Hud, "Slot3Select");
		Assert.Equal(1.2f, Scale("Slot4"));
		Tap(Hud, "StoneSelect");
		Assert.Equal(1f, Scale("Slot4"));
		Tap(Hud, "Slot3Select");
		Assert.Equal(1.2f, Scale("Stone"));

		// With bulletCounts[2] at 0, a Slot2 tap opens the buy panel for skill_pen priced 100 and
		// pauses the game with timeScale 0.
		Game.bulletCounts[2] = 0;
		Tap(Hud, "Slot2Select");
		Assert.Equal("skill_pen", Sprite("Buy Panel/item"));
		Assert.Equal("100", Text("Buy Panel/countLabel"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(State.PAUSE, Game.currState);
	}

	[Fact]
	public void EmptySlotAndDogKeepTheStoneSelected()
	{
		StartRun();
		Game.bulletCounts[2] = 0;
		// The emptied slot does not take the selection: Stone stays checked and scaled.
		// leaveGameBuy closes the buy panel before the next tap.
		Tap(Hud, "Slot2Select");
		Assert.True(Checked("Stone"));
		Assert.Equal(1.2f, Scale("Stone"));
		Assert.Equal(1f, Scale("Slot2"));
		Assert.Equal(Option.NULL, Game.currBulletOption);
		Tap(Hud, "leaveGameBuy");

		Tap(Hud, "Slot3Select");
		Assert.True(Checked("Stone"));
		Assert.Equal(1.2f, Scale("Stone"));
		Assert.Equal(1f, Scale("Slot3"));
		Assert.Equal(1, Data.dogSpecialTotal);
	}

	[Fact]
	public void PauseResumeAndBackMainBankTheRun()
	{
		StartRun();
		// Pausing stops time, sets PAUSE and mutes the AudioSource on gameManager; Resume undoes
		// all three. OnApplicationPause, sent as a message, toggles the same state.
		Tap(Hud, "PauseOn");
		Find("UI Game/Panel Pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(State.PAUSE, Game.currState);
		Assert.True(Muted);
		Tap(Hud, "Resume");
		Assert.False(Shown("UI Game/Panel Pause"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(State.GAME, Game.currState);
		Assert.False(Muted);
		Find(Hud).SendMessage("OnApplicationPause", true);
		Assert.Equal(State.PAUSE, Game.currState);
		Find(Hud).SendMessage("OnApplicationPause", false);
		Assert.Equal(State.GAME, Game.currState);

		int money = Data.myMoney.Value;
		// BackMain from the pause adds gainedMoney (30) to myMoney, zeroes it, counts the game,
		// sets MENU and restores timeScale to 1.
		Data.gainedMoney = 30;
		Tap(Hud, "PauseOn");
		Tap(Hud, "BackMain");
		Assert.Equal(1, Data.GameCount);
		Assert.Equal(money + 30, Data.myMoney.Value);
		Assert.Equal(0, Data.gainedMoney);
		Assert.Equal(State.MENU, Game.currState);
		Assert.Equal(1f, Time.timeScale);
		Find("UI Controller/UI Lobby Controller");
		Assert.False(Shown("UI Game"));
	}

	[Fact]
	public void PauseAndBackAreRefusedWhileABuyPanelIsOpen()
	{
		StartRun();
		Game.bulletCounts[2] = 0;
		Tap(Hud, "Slot2Select");
		// While a buy panel is open, PauseOn and BackMain do nothing: no pause panel appears, the
		// buy panel stays and GameCount stays 0. The fox buy panel blocks the pause the same way
		// until leaveGameBuyFox.
		Tap(Hud, "PauseOn");
		Assert.False(Shown("UI Game/Panel Pause"));
		Tap(Hud, "BackMain");
		Find(Hud + "/Buy Panel");
		Assert.Equal(0, Data.GameCount);
		Tap(Hud, "leaveGameBuy");

		Tap(Hud, "FoxSelect");
		Tap(Hud, "PauseOn");
		Assert.False(Shown("UI Game/Panel Pause"));
		Tap(Hud, "leaveGameBuyFox");
		Tap(Hud, "PauseOn");
		Find("UI Game/Panel Pause");
	}

	[Fact]
	public void BossRoundLostOffersRebirthThenEndsTheRun()
	{
		StartRun();
		Tap(Hud, "startFinalWolf");
		// Two frames into the boss round the countdown reads 9. Left alone for 500 frames, the
		// round prints a billing request, closes its panel and ends the run with the game-over
		// panel up.
		Frames(2);
		Assert.Equal("9", Text("Revange Panel/countdownLabel"));
		string asked = Output(() => Frames(500));
		Assert.Contains("billing asked for 011", asked);
		Assert.False(Shown(Hud + "/Revange Panel"));
		Assert.Equal(State.GAMEOVER, Game.currState);
		Find("UI Game Over/Panel");
		Tap(Hud, "BackMain");
		Find("UI Controller/UI Lobby Controller");
		Assert.False(Shown("UI Game Over/Panel"));
	}

	[Fact]
	public void BossBeatenDownToTenContinuesTheRun()
	{
		StartRun();
		Tap(Hud, "startFinalWolf");
		// 45 rounds of a left and a right beat make 90 taps, which bring the progress bar to 0.1
		// with sprite BOOS3. Five frames later the sprite is BOOS1, and 497 frames after that the
		// panel closes with the run still in GAME.
		for (int i = 0; i < 45; i++)
		{
			Tap(Hud, "beatFinalWolfLeft");
			Tap(Hud, "beatFinalWolfRight");
		}
		Assert.Equal("BOOS3", Sprite("Revange Panel/wolf"));
		Assert.Equal(0.1f, Find(Hud + "/Revange Panel/Progress Bar").GetComponent<UISlider>().sliderValue, 4);
		Frames(5);
		Assert.Equal("BOOS1", Sprite("Revange Panel/wolf"));
		Frames(497);
		Assert.False(Shown(Hud + "/Revange Panel"));
		Assert.Equal(State.GAME, Game.currState);
		Assert.False(Shown("UI Game Over/Panel"));
	}

	[Fact]
	public void BossRoundLeftFromThePauseEndsWithItsRun()
	{
		StartRun();
		Tap(Hud, "startFinalWolf");
		Tap(Hud, "PauseOn");
		Tap(Hud, "BackMain");
		// Leaving through the pause mid-round and starting again does not carry the old round
		// over: no panel shows, and the new run is still in GAME 600 frames later.
		StartRun();
		Assert.False(Shown(Hud + "/Revange Panel"));
		Frames(600);
		Assert.Equal(State.GAME, Game.currState);
	}

	[Fact]
	public void LoadingBarFillsInASecondAndHelpShowsOnTheFirstGame()
	{
		// Before any run, the loading panel is hidden and the bar is full. Just after the start
		// the bar is between 0.01 and 0.1, and 60 frames later it is full and the panel is gone.
		Assert.False(Shown("UI/Loading"));
		Assert.Equal(1f, Bar);
		StartRun();
		Find("UI/Loading");
		Assert.InRange(Bar, 0.01f, 0.1f);
		Assert.False(Shown("UI/Help"));
		Frames(60);
		Assert.Equal(1f, Bar);
		Assert.False(Shown("UI/Loading"));
		Tap("UI/Help", "OnClick");
		Assert.False(Shown("UI/Help"));
	}

	[Fact]
	public void TalksAndTutorShowAvatarsAndLocalizedLines()
	{
		StartRun();
		Assert.Equal("redtalk", Sprite("Tutor/Avatar"));
		Assert.Equal("按住弹弓往后拉，松手发射！", Text("Tutor/talkLabel"));
		Game.tutorStep = 3;
		Frames(1);
		Assert.Equal("wolfkingtalk", Sprite("Tutor/Avatar"));
		Assert.Equal("哼，我会把羊全部抓走！", Text("Tutor/talkLabel"));
		Game.currentGameMode = Mode.ENDLESS;
		Frames(1);
		Assert.False(Shown(Hud + "/Tutor"));

		Ui.showTalk();
		string avatar = Sprite("Talk/Avatar");
		// Maps the avatar's sprite name to its localization key prefix; the label must be one of
		// that speaker's six lines, key + 1 to key + 6.
		string key = avatar == "redtalk" ? "redTalk" : avatar == "wolfkingtalk" ? "wolfTalk" : "grandmaTalk";
		Assert.Contains(Text("Talk/talkLabel"), Enumerable.Range(1, 6).Select(n => Localization.instance.Get(key + n)));
		Assert.DoesNotContain("Talk", Text("Talk/talkLabel"));
		Assert.Equal(1, Find(Hud + "/Talk/talkLabel").GetComponent<TweenAlpha>().playCount);
	}

	[Fact]
	public void EffectLabelsTweensAndParticle()
	{
		StartRun();
		// A combo of 1 shows its label with the combo_scale clip and a +60 bonus; ComboFailed
		// hides both labels.
		ScoreManager.Instance.CheckCombo(true, 1);
		Assert.Equal("1 [ffc800]连击[-]", Text("Combo Label"));
		Assert.Equal("combo_scale", Find(Hud + "/Combo Label").animation.lastPlayed);
		Assert.Equal(1, Find(Hud + "/Combo Label").GetComponent<TweenAlpha>().playCount);
		Assert.Equal("+ 60", Text("Bonus Score Label"));
		Assert.Equal(1, Find(Hud + "/Bonus Score Label").GetComponent<TweenPosition>().playCount);
		Ui.ComboFailed();
		Assert.False(Shown(Hud + "/Combo Label") || Shown(Hud + "/Bonus Score Label"));

		Ui.shiningCoins = 5;
		Ui.GetCoinAnimation();
		Assert.Equal("+ 5", Text("Get Coin Panel/Get Coin Label"));
		Assert.Equal(1, Find(Hud + "/Get Coin Panel/Get Coin Sprite").GetComponent<TweenPosition>().playCount);
		Ui.OffEffectLabelActive();
		Assert.False(Shown(Hud + "/Get Coin Panel/Get Coin Label") || Shown(Hud + "/Get Coin Panel/Get Coin Sprite"));

		Ui.ChangeWaveAnimation();
		Assert.Equal(1, Find(Hud + "/Wave Label").GetComponent<TweenPosition>().playCount);

		ParticleEmitter emitter = Ui.m_bulletPlusParticle.GetComponent<ParticleEmitter>();
		Ui.ShowBulletPlusParticle();
		// The particle is still emitting 49 frames after ShowBulletPlusParticle and has stopped by
		// frame 52.
		Frames(49);
		Assert.True(emitter.emit);
		Frames(3);
		Assert.False(emitter.emit);
	}
}
