using UnityEngine;

/// <summary>
/// The state of the game and of the current run: mode, stage, waves, weapon slots, bullet counts,
/// skill statuses and the run's counters. Setting bStartGame starts a run on the next Update.
/// </summary>
public class GameManager : MonoBehaviour
{
	static GameManager _instance;

	// 0 is the carrier store (billing codes), 1 is wool.
	public static int moneySystem = 0;

	public enum gameState { MENU, GAME, PAUSE, GAMEOVER }
	public enum gameMode { NORMAL, STAGE, ENDLESS, TUTORIAL }
	// The values index bulletCounts: 0 stones, 1 multi, 2 pierce, 3 dog, 4 bomb.
	public enum bulletOption { NULL = 0, SHOT, PIERCE, DOG, BOMB }
	public enum bulletGrade { NORMAL, STONE, MACE, WEIGHT, EGG, FRUIT, TOOL }
	public enum gameSkillStatus { NORMAL, OPEN, FORBIDDEN }

	public gameState currState;
	public gameMode currentGameMode;
	public int currentStage;
	public int currentScene;
	public int currentWave;
	public int currLevel;

	public bool bStartGame;
	public bool bDogSpecial;
	public bool bFoxCalled;
	public bool bInBonus;
	public bool bInSpecialWave;

	public int tutorStep;
	public bool tutorWolfAlive;

	// Every profile has the stone; DataManager sets it again on a first launch.
	public bulletGrade itemSlot1 = bulletGrade.STONE;
	public bulletOption itemSlot2;
	public bulletOption itemSlot3;
	public bulletOption itemSlot4;
	public bulletOption itemSlot5;
	public bulletOption activeSlot1;
	public bulletOption activeSlot2;
	public bulletOption currBulletOption;
	public bulletOption prevBulletOption;

	public int[] bulletCounts = new int[5];
	public int clipCounts;
	public int extraBulletsCounts;
	public int skillUsedCount;

	public ProtectType p_saveSheep = new ProtectType();
	public ProtectType p_hitWolfNum = new ProtectType();

	public gameSkillStatus normalWeaponStatus;
	public gameSkillStatus foxSkillStatus;
	public gameSkillStatus multiSkillStatus;
	public gameSkillStatus pierceSkillStatus;
	public gameSkillStatus dogSkillStatus;
	public gameSkillStatus bombSkillStatus;

	/// <summary>
	/// Quest counters in the order UIGameController's quest names first name them; a quest id is
	/// an index here.
	/// </summary>
	public static readonly string[] QUEST_NAMES = {
		"killWolfCount", "sheepCatchedCount", "savedSheepCount", "pierceKillHidden", "killFoxCount", "itemUsedCount",
		"sheepWolfKillCount", "waveKilled", "dogKilledCount", "3SecondsKilledCount", "killFastFoxCount", "sheepKeptCount",
		"KillHiddenCount", "skillUsedCount", "killBigCount", "10SecondsKillBigCount", "killFlyingCount", "killDayCount",
		"multiKillCount", "bombKillCount", "killSheepWolfCount", "killNightCount", "15SecondsKilledCount", "RadioFrightenedCount",
		"injuredCount", "killNightSheepWolfCount", "fullKillCount", "fullKillBigCount", "killGoldCount" };

	/// <summary>
	/// One row per stage: quest id, target, quest id, target.
	/// </summary>
	public int[,] arrayQuest = {
		{ 0, 10, 1, 10 },
		{ 2, 12, 3, 12 },
		{ 4, 14, 5, 14 },
		{ 6, 16, 7, 16 },
		{ 8, 18, 9, 18 },
		{ 10, 20, 4, 20 },
		{ 0, 22, 2, 22 },
		{ 11, 24, 4, 24 },
		{ 12, 26, 13, 26 },
		{ 14, 28, 15, 28 },
		{ 16, 30, 17, 30 },
		{ 2, 32, 18, 32 },
		{ 9, 34, 19, 34 },
		{ 0, 36, 20, 36 },
		{ 4, 38, 10, 38 },
		{ 21, 40, 7, 40 },
		{ 3, 42, 22, 42 },
		{ 23, 44, 0, 44 },
		{ 24, 46, 20, 46 },
		{ 14, 48, 13, 48 },
		{ 0, 50, 7, 50 },
		{ 2, 52, 17, 52 },
		{ 18, 54, 9, 54 },
		{ 12, 56, 2, 56 },
		{ 4, 58, 10, 58 },
		{ 21, 60, 25, 60 },
		{ 8, 62, 14, 62 },
		{ 26, 64, 27, 64 },
		{ 16, 66, 7, 66 },
		{ 2, 68, 28, 68 } };

	// The run's count per quest id, for the counters not kept elsewhere; gameplay raises them.
	public int[] questCounts = new int[QUEST_NAMES.Length];

	public static GameManager Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType(typeof(GameManager)) as GameManager;

				if( _instance == null )
				{
					GameObject gameManager = new GameObject("gameManager");
					_instance = gameManager.AddComponent<GameManager>();
				}
			}

			return _instance;
		}
	}

	void Update()
	{
		if( bStartGame )
		{
			bStartGame = false;
			StartRun();
		}
	}

	void StartRun()
	{
		currState = gameState.GAME;
		currLevel = 1;
		TimerScript.Instance.waveSeconds = TimerScript.WAVE_SECONDS;
		ScoreManager.Instance.InitScore();

		p_saveSheep.Value = 0;
		p_hitWolfNum.Value = 0;
		skillUsedCount = 0;
		extraBulletsCounts = 0;
		questCounts = new int[QUEST_NAMES.Length];
		bFoxCalled = false;
		bDogSpecial = false;
		currBulletOption = bulletOption.NULL;

		bulletCounts[0] = DataManager.Instance.clipMax;
		clipCounts = 0;
		startReload();

		normalWeaponStatus = gameSkillStatus.NORMAL;
		foxSkillStatus = gameSkillStatus.NORMAL;
		multiSkillStatus = gameSkillStatus.NORMAL;
		pierceSkillStatus = gameSkillStatus.NORMAL;
		dogSkillStatus = gameSkillStatus.NORMAL;
		bombSkillStatus = gameSkillStatus.NORMAL;

		if( currentGameMode == gameMode.TUTORIAL )
			tutorStep = 1;

		Time.timeScale = 1f;
	}

	/// <summary>
	/// Fills the clip from the stones, up to the clip size.
	/// </summary>
	public void startReload()
	{
		int n = System.Math.Min( DataManager.Instance.clipSize - clipCounts, bulletCounts[0] );
		bulletCounts[0] -= n;
		clipCounts += n;
	}

	/// <summary>
	/// Offers the rebirth; the store's answer goes to continueGame (paid) or GameOver (refused).
	/// </summary>
	public void continueBuy()
	{
		Time.timeScale = 0f;
		currState = gameState.PAUSE;
		NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppRebirth);
	}

	public void continueGame()
	{
		currState = gameState.GAME;
		Time.timeScale = 1f;
		NGUITools.SetActive(UIGameOverController.Instance.m_panel, false);
	}

	/// <summary>
	/// Ends the run: keeps the bests, adds the run to the totals, raises the level to what the best
	/// score earns and shows the game-over panel.
	/// </summary>
	public void GameOver()
	{
		currState = gameState.GAMEOVER;
		DataManager data = DataManager.Instance;
		ScoreManager score = ScoreManager.Instance;

		if( score.GetGameScore() > data.bestScore.Value )
			data.bestScore.Value = score.GetGameScore();
		int combo = System.Math.Max( score.p_bestCombo.Value, score.p_combo.Value );
		if( combo > data.BestCombo )
			data.BestCombo = combo;
		if( p_hitWolfNum.Value > data.mostWolfKill.Value )
			data.mostWolfKill.Value = p_hitWolfNum.Value;
		if( p_saveSheep.Value > data.rescueSheeps.Value )
			data.rescueSheeps.Value = p_saveSheep.Value;

		data.rescueTotal += p_saveSheep.Value;
		data.killWolfTotal += p_hitWolfNum.Value;

		int level = 1 + data.bestScore.Value / UIController.SCORE_PER_LEVEL;
		if( level > data.gameLevel.Value )
			data.gameLevel.Value = level;

		UIGameOverController.Instance.Show();
	}

	public void callPetWakenInGame()
	{
		bDogSpecial = true;
		PetManager.Instance.bUseSazawhoo = true;
	}

	public void callFox()
	{
		bFoxCalled = true;
	}

	/// <summary>
	/// Stages 1-5 have one quest, the others two.
	/// </summary>
	public int questCountOfStage( int stage )
	{
		return stage <= 5 ? 1 : 2;
	}

	public int getCountOfQuest( int id )
	{
		switch( QUEST_NAMES[id] )
		{
			case "killWolfCount": return p_hitWolfNum.Value;
			case "savedSheepCount": return p_saveSheep.Value;
			case "skillUsedCount": return skillUsedCount;
		}
		return questCounts[id];
	}

	/// <summary>
	/// Waves of the current stage: 5 in chapter one, 6 in chapter two, 7 in chapter three.
	/// </summary>
	public int maxWaves()
	{
		return 5 + ( currentStage - 1 ) / 10;
	}
}
