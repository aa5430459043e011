/*
 * Drives the menu scene by tapping named handlers on the menu root and then checking which child
 * panels are active, how the mode buttons are scaled, which field texture is loaded and what the
 * game manager now holds. The menu root is looked up once in the constructor, and the small
 * helpers resolve slash-separated child paths beneath it. Each test is one ordered sequence. A
 * later tap often depends on the panel an earlier tap opened, so reordering steps changes what is
 * being checked.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	/// <summary>
	/// Serves both as the object passed to every Tap and as the root that child lookups start from.
	/// </summary>
	const string M = "UI Controller";

	readonly GameObject menu;

	public MenuTests()
	{
		// xUnit builds a new instance for each test, so this lookup runs once per test.
		menu = Find(M);
	}

	GameObject Menu(string path)
	{
		// FindChild walks a path relative to the menu root, so "Buttons/GameButtons/..." descends
		// several levels. If a path is wrong, this throws and the test fails.
		return menu.transform.FindChild(path).gameObject;
	}

	string Text(string path)
	{
		return Menu(path).GetComponent<UILabel>().text;
	}

	Vector3 Scale(string path)
	{
		return Menu(path).transform.localScale;
	}

	static string FieldTexture()
	{
		// The name of the field's texture shows which background a stage or scene loaded, such as
		// bg1, bg3 or bg5.
		return Find("Scene/Field").renderer.material.mainTexture.name;
	}

	[Fact]
	public void MenuTapsSwitchThePanelsAndScaleTheModeButtons()
	{
		Tap(M, "EndlessMode");
		Assert.Equal(GameManager.gameMode.ENDLESS, Game.currentGameMode);
		Assert.True(Menu("UI Endless Mode").activeSelf);
		Assert.False(Menu("UI Lobby Controller").activeSelf);
		// The selected mode button grows to 180x48. Each unselected button keeps its own resting
		// size: 120x40 for this lobby sprite and 150x40 for the mode buttons.
		Assert.Equal(new Vector3(180, 48, 1), Scale("Buttons/GameButtons/Endless Mode Button/Sprite"));
		Assert.Equal(new Vector3(120, 40, 1), Scale("Buttons/GameButtons/Lobby Button/Sprite"));
		Tap(M, "StoryMode");
		Assert.Equal(GameManager.gameMode.STAGE, Game.currentGameMode);
		Assert.True(Menu("UI Story Mode").activeSelf);
		Assert.False(Menu("UI Endless Mode").activeSelf);
		Assert.Equal(new Vector3(180, 48, 1), Scale("Buttons/GameButtons/Story Mode Button/Sprite"));
		Assert.Equal(new Vector3(150, 40, 1), Scale("Buttons/GameButtons/Endless Mode Button/Sprite"));
		// Opening stage 2 first is what gives LeaveStage a stage panel to close, after which Story
		// Mode and the game button row come back.
		Tap(M, "StartGame", "pass2");
		Tap(M, "LeaveStage");
		Assert.False(Menu("PanelStage").activeSelf);
		Assert.True(Menu("UI Story Mode").activeSelf);
		Assert.True(Menu("Buttons/GameButtons").activeSelf);
		Assert.False(Menu("Buttons/UIButtons").activeSelf);
		Tap(M, "Lobby");
		Assert.True(Menu("UI Lobby Controller").activeSelf);
		Assert.False(Menu("UI Story Mode").activeSelf);
		// This lobby sprite sits directly under Buttons, a different path from the lobby button
		// inside GameButtons checked earlier.
		Assert.Equal(new Vector3(150, 50, 1), Scale("Buttons/Lobby Button/Sprite"));
		Assert.Equal(new Vector3(150, 40, 1), Scale("Buttons/Story Mode Button/Sprite"));
		// Entering the shop swaps the button row from GameButtons to UIButtons. The shop tabs
		// after this show one sub-panel at a time.
		Tap(M, "LobbyToWeapon");
		Assert.True(Menu("Buttons/UIButtons").activeSelf);
		Assert.False(Menu("Buttons/GameButtons").activeSelf);
		Assert.True(Menu("UI Lobby Controller/Shop Panel/Weapon Panel").activeSelf);
		Tap(M, "LobbyToSkill");
		Assert.True(Menu("UI Lobby Controller/Shop Panel/Skill Panel").activeSelf);
		Assert.False(Menu("UI Lobby Controller/Shop Panel/Weapon Panel").activeSelf);
		Tap(M, "LobbyToChar");
		Assert.True(Menu("UI Lobby Controller/Shop Panel/Old Panel").activeSelf);
		Assert.False(Menu("UI Lobby Controller/Shop Panel/Skill Panel").activeSelf);
		// Unlike the shop tabs, this view hides the whole Buttons row as well as the lobby.
		Tap(M, "IdentifyFence");
		Assert.True(Menu("UI Identify Fence").activeSelf);
		Assert.False(Menu("UI Lobby Controller").activeSelf);
		Assert.False(Menu("Buttons").activeSelf);
	}

	[Fact]
	public void StoryModeAsksForAnnieThenSlingshotsThenOpensTheStoryMenu()
	{
		// On the starting profile this first tap opens Gift Select rather than Story Mode. The
		// flags set just below are what move the flow on.
		Tap(M, "StartToGameMode");
		Assert.True(Menu("UI Lobby Controller/Gift Select").activeSelf);
		Assert.False(Menu("UI Story Mode").activeSelf);
		// With Annie gained but no slingshots, Story Mode still stays shut and a popup explains
		// instead.
		Data.m_isAnnieGained.Value = 1;
		Data.m_numSlingshot.Value = 0;
		Tap(M, "StartToGameMode");
		Assert.Equal("弹弓不足，去商店购买吧", Find("Panel Popup(Clone)/Explanation Label").GetComponent<UILabel>().text);
		Assert.False(Menu("UI Story Mode").activeSelf);
		Tap("Panel Popup(Clone)", "OnOkClick");
		Assert.Null(GameObject.Find("Panel Popup(Clone)"));
		// activeInHierarchy is used because the list only shows when its parent panels are active
		// too.
		Assert.True(Menu("UI Lobby Controller/Panel InApp/Slingshot List").activeInHierarchy);
		Data.m_numSlingshot.Value = 5;
		Tap(M, "StartToGameMode");
		Assert.True(Menu("UI Story Mode").activeSelf);
		Assert.False(Menu("UI Lobby Controller").activeSelf);
		Assert.True(Menu("Buttons/GameButtons").activeSelf);
		Assert.False(Menu("Buttons/UIButtons").activeSelf);
	}

	[Fact]
	public void PickingAStageFillsItsPanelAndAnOpenSceneStartsARun()
	{
		Tap(M, "StoryMode");
		// The argument "pass12" selects stage 12, and the labels and the bg3 texture come from
		// that stage. Only the panel opens; no run starts yet.
		Tap(M, "StartGame", "pass12");
		Assert.Equal(12, Game.currentStage);
		Assert.True(Menu("PanelStage").activeSelf);
		Assert.Equal("12", Text("PanelStage/StageLabel"));
		Assert.Equal("救出羊 32", Text("PanelStage/Quest1Label"));
		Assert.Equal("一发多杀 32", Text("PanelStage/Quest2Label"));
		Assert.Equal("bg3", FieldTexture());
		Assert.False(Menu("UI Story Mode").activeSelf);
		Assert.Null(GameObject.Find("UI Game"));
		Tap(M, "EndlessMode");
		// A status of 1 lets Scene1 open but not Scene2, which shows the red requirement label and
		// starts no run.
		Data.EndlessModeSceneStatus = 1;
		Tap(M, "StartGame", "Scene2");
		Assert.Equal("[ff0000]需要剧情模式第一章通关[-]", Text("UI Endless Mode/Requirement Label"));
		Assert.True(Menu("UI Endless Mode/Requirement Label").activeSelf);
		Assert.Null(GameObject.Find("UI Game"));
		int slingshots = Data.m_numSlingshot.Value;
		Tap(M, "StartGame", "Scene1");
		// The result is discarded; the lookup itself checks that a run's UI Game now exists.
		Find("UI Game");
		Assert.False(menu.activeSelf);
		Assert.Equal("bg1", FieldTexture());
		Assert.True(Game.bStartGame);
		// Starting a run costs exactly one slingshot.
		Assert.Equal(slingshots - 1, Data.m_numSlingshot.Value);
	}

	[Fact]
	public void ClearedChaptersOpenTheLaterScenes()
	{
		// Stage 9 cleared raises the status to 2, which is still short of what Scene3 needs.
		// Clearing stage 19 raises it to 3 and opens Scene3 on bg5, so StartGame recomputes the
		// status from the stage states.
		Data.EndlessModeSceneStatus = 1;
		Data.SetUnlockStagesState(9, 0);
		Tap(M, "EndlessMode");
		Tap(M, "StartGame", "Scene3");
		Assert.Equal("[ff0000]需要剧情模式第二章通关[-]", Text("UI Endless Mode/Requirement Label"));
		Assert.Equal(2, Data.EndlessModeSceneStatus);
		Assert.Null(GameObject.Find("UI Game"));
		Data.SetUnlockStagesState(19, 0);
		Tap(M, "StartGame", "Scene3");
		Find("UI Game");
		Assert.Equal(3, Data.EndlessModeSceneStatus);
		Assert.Equal("bg5", FieldTexture());
	}

	[Fact]
	public void AChapterStageShowsItsPictureAndTheEnterTapStartsTheRunOnce()
	{
		Tap(M, "StoryMode");
		Tap(M, "StartGame", "pass1");
		// StartStage picks the chapter picture from currentStage: 11 gives tex1, 21 gives tex2 and
		// 1 gives tex3. None of these taps starts a run until Enter is pressed.
		Game.currentStage = 11;
		Tap(M, "StartStage");
		Assert.Equal("tex1", Find("Chapter Texture/Background").GetComponent<UISprite>().spriteName);
		Game.currentStage = 21;
		Tap(M, "StartStage");
		Assert.Equal("tex2", Find("Chapter Texture/Background").GetComponent<UISprite>().spriteName);
		Game.currentStage = 1;
		int slingshots = Data.m_numSlingshot.Value;
		Tap(M, "StartStage");
		Assert.Equal("tex3", Find("Chapter Texture/Background").GetComponent<UISprite>().spriteName);
		Assert.False(Menu("Buttons").activeSelf);
		Assert.Null(GameObject.Find("UI Game"));
		// Pressing Enter starts the run, hides the chapter picture and takes one slingshot.
		Tap("Chapter Texture/Enter Button", "OnClick");
		Find("UI Game");
		Assert.False(Menu("Chapter Texture").activeSelf);
		Assert.Equal(slingshots - 1, Data.m_numSlingshot.Value);
		Assert.Equal(1, Game.currentStage);
		// After going back to the menu, StartStage must show the Enter button again, so the
		// chapter screen can be used more than once.
		Tap("UI Game Controller", "BackMain");
		Tap(M, "StartStage");
		Find("Chapter Texture/Enter Button");
	}
}
