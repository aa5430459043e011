/*
 * Keeps the game's persistent player data in Unity PlayerPrefs and serves fixed price and upgrade
 * tables from one component reached through Instance. Most properties read and write one
 * PlayerPrefs key directly, so each set is stored at once and each get reads the key again.
 * List-shaped values (weapon unlocks, weapon levels, stage states and skill states) are stored as
 * comma-joined strings and parsed again on every read. Counters live in ProtectTypeSave fields and
 * prices in ProtectType arrays. Awake creates both, so those members work only after Awake has
 * run.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Cached component returned by Instance. OnApplicationQuit clears it, so a later lookup
    /// searches the scene again.
    /// </summary>
    private static DataManager _instance;

	/// <summary>
	/// Source alphabet for the generated save key. The key can contain only these characters.
	/// </summary>
	private string words = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
	
    /// <summary>
    /// Filled in Awake only when no key is stored, then written to ProtectTypeSaveKey.
    /// </summary>
    private string randomSaveKey;
	/// <summary>
	/// Each ProtectTypeSave field is null until Awake constructs it with its storage name. Reading
	/// Value before that throws a NullReferenceException.
	/// </summary>
	public ProtectTypeSave gameLevel;
	public ProtectTypeSave bestScore;
	
	public ProtectTypeSave myMoney;
	public ProtectTypeSave myWool;
	public ProtectTypeSave mostWolfKill;
	public ProtectTypeSave rescueSheeps;
	
	public ProtectTypeSave m_numSlingshot;
	public ProtectTypeSave m_curAddSlingshotTime;
	public ProtectTypeSave m_SlingshotFreeTime;
	public ProtectTypeSave m_woolCutStartTime;
	
	public ProtectTypeSave m_curPierceCount;
	public ProtectTypeSave m_curMultiCount;
	public ProtectTypeSave m_curBombCount;
	public ProtectTypeSave m_curDogCount;
	public ProtectTypeSave m_requestCount;
	public ProtectTypeSave m_isAnnieGained;
	

	/// <summary>
	/// Nineteen icon names, the same count as the achievement keys that resetAchievements clears.
	/// </summary>
	public string[] m_achIcons = { "resque", "resque", "resque", "kill", "kill", "kill", "resque", "resque", "kill", "kill",
		"fox", "skill_dog", "skill_dog", "skill_dog", "skill_dog", "Character2", "skill_dog", "skill_dog", "skill_dog" };

	
	/// <summary>
	/// ProtectType price tables stay null until Awake calls InitDataSafe. woolPrice gets all four
	/// columns, but tweakerPrice and coinPrice get only columns 0 to 2.
	/// </summary>
	private ProtectType[,] woolPrice = new ProtectType[2,4];
	private ProtectType[,] tweakerPrice = new ProtectType[3,4];
	private ProtectType[,] coinPrice = new ProtectType[3,4];
	private ProtectType[] skillPrice = new ProtectType[4];
	
	/// <summary>
	/// Base amounts per skill, indexed 0 multi, 1 pierce, 2 dog, 3 bomb, the same order
	/// GetBulletCounts uses. addFreeCount and addBulletWithBase multiply these.
	/// </summary>
	private ProtectType[] bulletCounts = new ProtectType[4];
	
	/// <summary>
	/// Awake indexes both arrays by clipLevel after replacing 0 with 1. So clipLevel 1 gives clip
	/// size 15 and max 80, and a clipLevel above 5 falls outside both six-entry arrays.
	/// </summary>
	public int[] clipSizeData = { 15, 15, 20, 25, 30, 35 };
	public int[] clipMaxData = { 80, 80, 100, 120, 150, 200 };
	/// <summary>
	/// Six rows by six columns, read as [row, column] through GetWeaponPrices. The Alter table read
	/// by GetWeaponPricesAlter matches it except in column 0 of rows 3 to 5.
	/// </summary>
	private int[,] weaponUpgradePrice = new int[,] { { 0, 400, 600, 900, 1300, 2600 },
		{ 4000, 800, 1500, 2900, 4000, 8000 }, { 8000, 1200, 2100, 3900, 6600, 13200 },
		{ 12000, 1800, 2900, 5100, 8400, 16800 },{ 8, 2500, 4000, 7000, 11500, 23000 },
		{ 15, 3800, 5800, 9800, 15800, 31600 } };
	private int[,] weaponUpgradePriceAlter = new int[,] { { 0, 400, 600, 900, 1300, 2600 },
		{ 4000, 800, 1500, 2900, 4000, 8000 }, { 8000, 1200, 2100, 3900, 6600, 13200 },
		{ 120, 1800, 2900, 5100, 8400, 16800 },{ 160, 2500, 4000, 7000, 11500, 23000 },
		{ 300, 3800, 5800, 9800, 15800, 31600 } };
	
	public int[] charPirce = new int[] { 0, 10 };
	public int[] charPirceAlter = new int[] { 0, 200 };
	
	public int[] skillUnlockLevel = new int[] { 3, 1, 1, 5 };
	public int[] skillUpgradeCash = new int[] { 6, 6, 9, 9 };
	public int[] skillUpgradeCashAlter = new int[] { 120, 120, 180, 180 };
	public int foxPrice = 4;
	public int foxPriceAlter = 60;
	public int bulletPrice = 250;
	public int[] inGameBulletPrice = new int[] {4,4,4,4 };
	public int[] inGameBulletPriceAlter = new int[] { 80, 80, 80, 80 };
	
	/// <summary>
	/// Public tables that callers index directly. skillUpgradeMoney is 5 rows by 5 columns and
	/// skillUpgradePercentage is 4 rows by 6, so an index pair valid in one is not always valid in
	/// the other.
	/// </summary>
	public int[,] skillUpgradeMoney = new int[,] { { 0, 3000, 5000, 10000, 20000 },
			{ 0, 3000, 5000, 10000, 20000 }, { 0, 5000, 8000, 15000, 30000 },
			{ 0, 5000, 8000, 15000, 30000 }, { 20000, 8000, 12000, 18000, 30000 }};
	public int[,] skillUpgradePercentage = new int[,] { { 0, 0, 10, 20, 30, 40 },
		{ 0, 0, 10, 20, 30, 40 }, { 0, 0, 25, 50, 75, 100 },
		{ 0, 0, 25, 50, 75, 100 } };

	/// <summary>
	/// giftPrice holds three entries and giftPriceAlter five, so indices 3 and 4 exist only in the
	/// second.
	/// </summary>
	public int[] giftPrice = new int[] { 2, 6, 8 };
	public int[] giftPriceAlter = new int[] { 10, 40, 120, 160, 400 };
	
	/// <summary>
	/// Read through FetchWeaponWay; it has six entries, one per slot of the six-entry weapon unlock
	/// and level lists that Awake seeds.
	/// </summary>
	private int[] weaponUpgradeWay = { 0, 0, 0, 0, 1, 1 };
	public int[] tweekBuyWay = { 0, 0, 1 };
	
	/// <summary>
	/// AddKillMoney and getWolfMoney divide these per-kind amounts by 10 with integer division, so
	/// 30 yields 3 and 10 yields 1.
	/// </summary>
	private readonly int[] wolfMoney =
		{ 10, 30, 20, 50, 40, 100 };
		
	/// <summary>
	/// Returns the cached component if there is one, else the first DataManager found in the loaded
	/// scenes, else a new GameObject named dataManager with one added. In that last case Unity runs
	/// the new component's Awake during AddComponent, so the returned instance is already
	/// initialised.
	/// </summary>
	public static DataManager Instance
	{
		get { 
			if ( _instance == null ) {
				_instance = FindObjectOfType ( typeof ( DataManager ) ) as DataManager;
				if ( _instance == null ) {
					_instance = new GameObject ( "dataManager" ).AddComponent<DataManager> ();
				}
			}
			return _instance;
		}
	}


    /// <summary>
    /// Dropping the reference at quit makes the next Instance access search again instead of
    /// returning a component from the session that is ending.
    /// </summary>
    public void OnApplicationQuit()
    {
        _instance = null;
    }
	
	/// <summary>
	/// Fills the price tables and base bullet amounts. Awake calls it once, after the
	/// ProtectTypeSave fields exist and before addFreeCount reads bulletCounts.
	/// </summary>
	private void InitDataSafe ()
	{
		woolPrice[0,0] = new ProtectType(120);
		woolPrice[0,1] = new ProtectType(400);
		woolPrice[0,2] = new ProtectType(1000);
		woolPrice[0,3] = new ProtectType(4500);
		
		woolPrice[1,0] = new ProtectType(990);
		woolPrice[1,1] = new ProtectType(2990);
		woolPrice[1,2] = new ProtectType(6990);
		woolPrice[1,3] = new ProtectType(29990);
		
		tweakerPrice[0,0] = new ProtectType(5);
		tweakerPrice[0,1] = new ProtectType(30);
		tweakerPrice[0,2] = new ProtectType(9999);
		
		tweakerPrice[1,0] = new ProtectType(10000);
		tweakerPrice[1,1] = new ProtectType(60000);
		tweakerPrice[1,2] = new ProtectType(150);
		
		tweakerPrice[2,0] = new ProtectType(10);
		tweakerPrice[2,1] = new ProtectType(50);
		tweakerPrice[2,2] = new ProtectType(300);
		
		coinPrice[0,0] = new ProtectType(4000);
		coinPrice[0,1] = new ProtectType(12000);
		coinPrice[0,2] = new ProtectType(40000);
		
		coinPrice[1,0] = new ProtectType(20);
		coinPrice[1,1] = new ProtectType(50);
		coinPrice[1,2] = new ProtectType(150);
		
		coinPrice[2,0] = new ProtectType(40);
		coinPrice[2,1] = new ProtectType(100);
		coinPrice[2,2] = new ProtectType(300);
		
		skillPrice[0] = new ProtectType(300);
		skillPrice[1] = new ProtectType(400);
		skillPrice[2] = new ProtectType(500);
		skillPrice[3] = new ProtectType(700);
		
		bulletCounts[0] = new ProtectType (10);
		bulletCounts[1] = new ProtectType (10);
		bulletCounts[2] = new ProtectType (1);
		bulletCounts[3] = new ProtectType (3);
	}
	
	/// <summary>
	/// Compared in Awake. PlayerPrefs.GetString returns an empty string for a missing key, so a
	/// first run always differs from nowVersion.
	/// </summary>
	private string gameVersion
	{
		get
		{
			return PlayerPrefs.GetString("gameVersion");
		}
		set
		{
			PlayerPrefs.SetString("gameVersion", value);
		}
	}
	
	/// <summary>
	/// Thin accessors that index the tables directly. Callers must stay inside the cells
	/// InitDataSafe fills; other indices either throw or reach a null ProtectType.
	/// </summary>
	public int GetWoolPrice (int _list, int _idx) { return woolPrice[_list, _idx].Value ; }
	public int GetTweakerPrice (int _list, int _idx) { return tweakerPrice[_list, _idx].Value; }
	public int GetCoinPrice (int _list, int _idx) { return coinPrice[_list, _idx].Value; }
	
	public int GetSkillPrice (int _idx) { return skillPrice[_idx].Value; }

	public int GetWeaponPrices (int _list, int _idx) { return weaponUpgradePrice[_list, _idx]; }
	public int GetWeaponPricesAlter(int _list, int _idx) { return weaponUpgradePriceAlter[_list, _idx]; }
	public int FetchWeaponWay(int _idx) { return weaponUpgradeWay[_idx]; }
	
	/// <summary>
	/// Maps a skill index to its live counter: 0 multi, 1 pierce, 2 dog, 3 bomb. Any other index
	/// returns 0 rather than throwing.
	/// </summary>
	public int GetBulletCounts (int _idx) 
	{ 
		if ( _idx == 0 )
			return m_curMultiCount.Value;
		else if ( _idx == 1 )
			return m_curPierceCount.Value;
		else if ( _idx == 2 )
			return m_curDogCount.Value;
		else if ( _idx == 3 )
			return m_curBombCount.Value;
		
		return 0;
	}
	
	/// <summary>
	/// Uses the same mapping as GetBulletCounts. The four ifs test one value, so at most one
	/// counter changes, and an index outside 0 to 3 changes nothing.
	/// </summary>
	public void setBulletCounts ( int _idx, int v ) 
	{
		if ( _idx == 0 )
			m_curMultiCount.Value = v;
		if ( _idx == 1 )
			m_curPierceCount.Value = v;
		if ( _idx == 2 )
			m_curDogCount.Value = v;
		if ( _idx == 3 )
			m_curBombCount.Value = v;
	}
	
	/// <summary>
	/// Returns the fixed base amount, not the live count. Unlike GetBulletCounts, it throws for an
	/// index outside 0 to 3.
	/// </summary>
	public int GetBulletBaseCounts ( int _idx ) { return bulletCounts[_idx].Value; }
			
	
	/// <summary>
	/// Awake rewrites clipSize and clipMax from clipLevel on every launch. A value set here lasts
	/// only until the next start unless clipLevel matches it.
	/// </summary>
	public int clipSize
	{
		get
		{
			return PlayerPrefs.GetInt("clipSize");
		}
		set
		{
			PlayerPrefs.SetInt("clipSize", value);
		}
	}
	
	public int clipMax
	{
		get
		{
			return PlayerPrefs.GetInt("clipMax");
		}
		set
		{
			PlayerPrefs.SetInt("clipMax", value);
		}
	}
	
	public int clipLevel
	{
		get
		{
			return PlayerPrefs.GetInt("clipLevel");
		}
		set
		{
			PlayerPrefs.SetInt("clipLevel",value);
		}
	}
	
	/// <summary>
	/// An unset key reads as 0, which is also what every such int property returns after the
	/// first-run DeleteAll in Awake.
	/// </summary>
	public int purchaseWay
	{
		get
		{
			return PlayerPrefs.GetInt("purchaseWay");
		}
		set
		{
			PlayerPrefs.SetInt("purchaseWay",value);
		}
	}
	
	public int buyAutoPoped
	{
		get
		{
			return PlayerPrefs.GetInt("buyAutoPoped");
		}
		set
		{
			PlayerPrefs.SetInt("buyAutoPoped",value);
		}
	}
    
    /// <summary>
    /// Joins the flags with commas using bool's text form, so {true, false} becomes "True,False".
    /// GetUnlockWeaponState parses this back with Convert.ToBoolean, which accepts that casing.
    /// </summary>
    public void SetUnlockWeaponState(bool[] _data)
	{
		string _selState = string.Empty;
		for (int i=0; i<_data.Length; i++) 
		{	
			_selState = _selState + _data[i];
			if(i < _data.Length -1) {
				_selState = _selState + ",";
			}
		}
		UnlockWeapon = _selState;
	}

	/// <summary>
	/// Read-modify-write: parses the stored list, sets one flag to true and joins it again. The
	/// string must already exist and the index must be below its length, which is six entries as
	/// Awake seeds them.
	/// </summary>
	public void SetUnlockWeaponState(int _idx)
	{
		string _selState = string.Empty;
		bool[] states = GetUnlockWeaponState();
		states[_idx] = true;
		for (int i=0; i<states.Length; i++) 
		{	
			_selState = _selState + states[i];
			if(i < states.Length -1) {
				_selState = _selState + ",";
			}
		}
		UnlockWeapon = _selState;
	}

	/// <summary>
	/// An empty stored string splits into one empty piece, which Convert.ToBoolean rejects. So this
	/// needs the list that Awake writes on first run.
	/// </summary>
	public bool[] GetUnlockWeaponState()
	{
		string selState = UnlockWeapon;
		string[] statesToInt = selState.Split (','); 
		bool[] _selStates = new bool[statesToInt.Length]; 
		for (int i = 0; i < statesToInt.Length; i++) 
			_selStates [i] = System.Convert.ToBoolean (statesToInt [i]);
		return _selStates;
	}

	/// <summary>
	/// Parses the whole list on each call before indexing it, so calling this in a loop parses the
	/// string again every time.
	/// </summary>
	public bool GetUnlockWeaponState(int _idx)
	{
		string selState = UnlockWeapon;
		string[] statesToInt = selState.Split (','); 
		bool[] _selStates = new bool[statesToInt.Length]; 
		for (int i = 0; i < statesToInt.Length; i++) 
			_selStates [i] = System.Convert.ToBoolean (statesToInt [i]);
		return _selStates[_idx];
	}

	/// <summary>
	/// Private, so only this class writes the weapon-unlock key, and only through the two
	/// SetUnlockWeaponState overloads.
	/// </summary>
	private string UnlockWeapon
	{
		get
		{
			return PlayerPrefs.GetString("unlockWeapon");
		}
		set
		{
			PlayerPrefs.SetString("unlockWeapon", value);
		}
	}

	/// <summary>
	/// Awake sets this to 0 on first run.
	/// </summary>
	public int prevWeapon
	{
		get
		{
			return PlayerPrefs.GetInt("prevWeapon");
		}
		set
		{
			PlayerPrefs.SetInt("prevWeapon", value);
		}
	}

	/// <summary>
	/// Raises one weapon's level by one, capped at 5: a stored 4 becomes 5 and a stored 5 stays 5.
	/// The whole list is then joined and written back, even when nothing changed.
	/// </summary>
	public void LevelUpWeapon(int _weaponIdx)
	{
		int[] states = GetWeaponLevel();
		if( states[_weaponIdx] < 5 )
		{
			states[_weaponIdx]++;
		}

		string _selState = string.Empty;
		for (int i=0; i<states.Length; i++) 
		{	
			_selState = _selState + states[i];
			if(i < states.Length -1) {
				_selState = _selState + ",";
			}
		}
		WeaponLevel = _selState;
	}	
	
	/// <summary>
	/// Awake seeds "0,0,0,0,0,0" on first run, which parses to six zeros.
	/// </summary>
	public int[] GetWeaponLevel()
	{
		string selState = WeaponLevel;
		string[] statesToInt = selState.Split (','); 
		int[] _selStates = new int[statesToInt.Length]; 
		for (int i = 0; i < statesToInt.Length; i++) 
			_selStates [i] = System.Convert.ToInt32 (statesToInt [i]);
		return _selStates;
	}

	/// <summary>
	/// Parses the whole string, then indexes it; the index must be below the stored count.
	/// </summary>
	public int GetWeaponLevel(int _idx)
	{
		string selState = WeaponLevel;
		string[] statesToInt = selState.Split (','); 
		int[] _selStates = new int[statesToInt.Length]; 
		for (int i = 0; i < statesToInt.Length; i++) 
			_selStates [i] = System.Convert.ToInt32 (statesToInt [i]);
		return _selStates[_idx];
	}
	
	/// <summary>
	/// Awake sets the two day strings to empty and launchedDays to 0 on first run.
	/// </summary>
	public string lastLaunchDay
	{
		get
		{
			return PlayerPrefs.GetString("lastLaunchDay");
		}
		set
		{
			PlayerPrefs.SetString("lastLaunchDay", value);
		}
	}

	public string lastRewardDay
	{
		get
		{
			return PlayerPrefs.GetString("lastRewardDay");
		}
		set
		{
			PlayerPrefs.SetString("lastRewardDay", value);
		}
	}

	public int launchedDays
	{
		get
		{
			return PlayerPrefs.GetInt("launchedDays");
		}
		set
		{
			PlayerPrefs.SetInt("launchedDays",value);
		}
	}

	/// <summary>
	/// Private backing store for weapon levels. Awake writes it directly on first run, and
	/// LevelUpWeapon rewrites it.
	/// </summary>
	private string WeaponLevel
	{
		get
		{
			return PlayerPrefs.GetString("weaponLevel");
		}
		set
		{
			PlayerPrefs.SetString("weaponLevel", value);
		}
	}

	public int GameCount
	{
		get
		{
			return PlayerPrefs.GetInt("gameCount");
		}
		set
		{
			PlayerPrefs.SetInt("gameCount", value);
		}
	}

	/// <summary>
	/// Awake resets this to 0 on every launch, so a stored value does not carry over to the next
	/// start.
	/// </summary>
	public int CurEquipPrice
	{
		get
		{
			return PlayerPrefs.GetInt("equipPrice");
		}
		set
		{
			PlayerPrefs.SetInt("equipPrice", value);
		}
	}

	public int BestTime
	{
		get
		{
			return PlayerPrefs.GetInt("time");
		}
		set
		{
			PlayerPrefs.SetInt("time", value);
		}
	}

	public int BestCombo
	{
		get
		{
			return PlayerPrefs.GetInt("bestCombo");
		}
		set
		{
			PlayerPrefs.SetInt("bestCombo", value);
		}
	}

	public int MyTweakers
	{
		get
		{
			return PlayerPrefs.GetInt("tweaker");
		}
		set
		{
			PlayerPrefs.SetInt("tweaker", value);
		}
	}

	public int CurrSlingshotLevel
	{
		get
		{
			return PlayerPrefs.GetInt("slingshot");
		}
		set
		{
			PlayerPrefs.SetInt("slingshot", value);
		}
	}
	
	/// <summary>
	/// First-run marker. A value of 0, the PlayerPrefs default, makes Awake wipe and seed all data,
	/// and Awake sets it to 1 inside that seeding.
	/// </summary>
	public int IsFirstGame
	{
		get
		{
			return PlayerPrefs.GetInt("IsFirstGame");
		}
		set
		{
			PlayerPrefs.SetInt("IsFirstGame", value);
		}
	}
	

	public int IsGameReview
	{
		get
		{
			return PlayerPrefs.GetInt("IsGameReview");
		}
		set
		{
			PlayerPrefs.SetInt("IsGameReview", value);
		}
	}



	public int rescueTotal
	{
		get
		{
			return PlayerPrefs.GetInt("rescueTotal");
		}
		set
		{
			PlayerPrefs.SetInt("rescueTotal", value);
		}
	}
	
	public int killWolfTotal
	{
		get
		{
			return PlayerPrefs.GetInt("killWolfTotal");
		}
		set
		{
			PlayerPrefs.SetInt("killWolfTotal", value);
		}
	}
	
	public int killFoxTotal
	{
		get
		{
			return PlayerPrefs.GetInt("killFoxTotal");
		}
		set
		{
			PlayerPrefs.SetInt("killFoxTotal", value);
		}
	}
	
	public int gainedMoney
	{
		get
		{
			return PlayerPrefs.GetInt("gainedMoney");
		}
		set
		{
			PlayerPrefs.SetInt("gainedMoney", value);
		}
	}
	
	public int dogSpecialTotal
	{
		get
		{
			return PlayerPrefs.GetInt("dogSpecialTotal");
		}
		set
		{
			PlayerPrefs.SetInt("dogSpecialTotal", value);
		}
	}
	
	/// <summary>
	/// Awake sets this to 0 on first run and again whenever the stored version differs.
	/// </summary>
	public int woolCutState
	{
		get
		{
			return PlayerPrefs.GetInt("woolCutState");
		}
		set
		{
			PlayerPrefs.SetInt("woolCutState", value);
		}
	}
	
	/// <summary>
	/// Awake writes 1 to both sound switches right after its first-run DeleteAll. On later launches
	/// they keep the stored value.
	/// </summary>
	public int swBGM
	{
		get
		{
			return PlayerPrefs.GetInt("swBGM");
		}
		set
		{
			PlayerPrefs.SetInt("swBGM", value);
		}
	}

	public int swEffSound
	{
		get
		{
			return PlayerPrefs.GetInt("swEffSound");
		}
		set
		{
			PlayerPrefs.SetInt("swEffSound", value);
		}
	}
	
	/// <summary>
	/// Awake writes 1 here on every launch, so a different stored value does not survive a restart.
	/// </summary>
	public int Character	
	{
		get
		{
			return PlayerPrefs.GetInt("character");
		}		
		set
		{
			PlayerPrefs.SetInt("character", value);
		}
	}
	
	/// <summary>
	/// Writes 0 to all nineteen achievement keys. Awake calls it only inside the first-run block.
	/// </summary>
	public void resetAchievements()
	{
		this.AchievementRescueSingle50 = 0;
		this.AchievementRescueSingle100 = 0;
		this.AchievementRescueSingle200 = 0;
		this.AchievementKillWolfSingle200 = 0;
		this.AchievementKillWolfSingle500 = 0;
		this.AchievementKillWolfSingle800 = 0;
		this.AchievementKillWolf2000 = 0;
		this.AchievementKillWolf10000 = 0;
		this.AchievementRescue1000 = 0;
		this.AchievementRescue5000 = 0;
		
		this.AchievementKillFox100 = 0;
		this.AchievementDogAttack100 = 0;
		this.AchievementClearArea1 = 0;
		this.AchievementClearArea2 = 0;
		this.AchievementClearArea3 = 0;
		this.AchievementBuyAnnie = 0;
		this.AchievementFence1 = 0;
		this.AchievementFence2 = 0;
		this.AchievementFence3 = 0;
	}
	
	/// <summary>
	/// Each achievement property reads and writes the PlayerPrefs key of the same name, and an
	/// unset key reads as 0.
	/// </summary>
	public int AchievementRescue1000
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementRescue1000");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementRescue1000",value);
		}
	}
	
	public int AchievementRescue5000
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementRescue5000");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementRescue5000",value);
		}
	}

	public int AchievementRescueSingle50
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementRescueSingle50");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementRescueSingle50",value);
		}
	}

	public int AchievementRescueSingle100
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementRescueSingle100");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementRescueSingle100",value);
		}
	}
	
	public int AchievementRescueSingle200
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementRescueSingle200");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementRescueSingle200",value);
		}
	}

	public int AchievementKillWolf2000
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementKillWolf2000");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementKillWolf2000",value);
		}
	}

	public int AchievementKillWolf10000
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementKillWolf10000");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementKillWolf10000",value);
		}
	}

	public int AchievementKillWolfSingle200
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementKillWolfSingle200");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementKillWolfSingle200",value);
		}
	}

	public int AchievementKillWolfSingle500
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementKillWolfSingle500");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementKillWolfSingle500",value);
		}
	}
	
	public int AchievementKillWolfSingle800
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementKillWolfSingle800");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementKillWolfSingle800",value);
		}
	}

	public int AchievementKillFox100
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementKillFox100");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementKillFox100",value);
		}
	}

	public int AchievementDogAttack100
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementDogAttack100");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementDogAttack100",value);
		}
	}

	public int AchievementClearArea1
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementClearArea1");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementClearArea1",value);
		}
	}

	public int AchievementClearArea2
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementClearArea2");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementClearArea2",value);
		}
	}

	public int AchievementClearArea3
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementClearArea3");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementClearArea3",value);
		}
	}
	
	public int AchievementBuyAnnie
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementBuyAnnie");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementBuyAnnie",value);
		}
	}
	
	public int AchievementFence1
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementFence1");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementFence1",value);
		}
	}
	
	public int AchievementFence2
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementFence2");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementFence2",value);
		}
	}
	
	public int AchievementFence3
	{
		get
		{
			return PlayerPrefs.GetInt("AchievementFence3");
		}
		set
		{
			PlayerPrefs.SetInt("AchievementFence3",value);
		}
	}
	
	public int Wood
	{
		get
		{
			return PlayerPrefs.GetInt("Wood");
		}
		set
		{
			PlayerPrefs.SetInt("Wood",value);
		}
	}
	
	public int Iron
	{
		get
		{
			return PlayerPrefs.GetInt("Iron");
		}
		set
		{
			PlayerPrefs.SetInt("Iron",value);
		}
	}
	
	public int Nail
	{
		get
		{
			return PlayerPrefs.GetInt("Nail");
		}
		set
		{
			PlayerPrefs.SetInt("Nail",value);
		}
	}
	
	public int Hammer
	{
		get
		{
			return PlayerPrefs.GetInt("Hammer");
		}
		set
		{
			PlayerPrefs.SetInt("Hammer",value);
		}
	}
	
		
	/// <summary>
	/// Awake sets this to 0 on first run.
	/// </summary>
	public int Fence
	{
		get
		{
			return PlayerPrefs.GetInt("Fence");
		}
		set
		{
			PlayerPrefs.SetInt("Fence", value);
		}
	}
	
	/// <summary>
	/// Adds v times each base amount to its live counter; with v = 1 that is multi +10, pierce +10,
	/// dog +1 and bomb +3. Awake calls it with 1 after zeroing all four counters.
	/// </summary>
	public void addFreeCount (int v)
	{
		m_curPierceCount.Value += bulletCounts[1].Value*v;
		m_curMultiCount.Value += bulletCounts[0].Value*v;
		m_curBombCount.Value  += bulletCounts[3].Value*v;
		m_curDogCount.Value   += bulletCounts[2].Value*v;
	}
	/// <summary>
	/// Direct increments without the base multiplier; a negative v subtracts.
	/// </summary>
	public void addDogCount ( int v )   { m_curDogCount.Value   += v; }
	public void addBombCount ( int v )  { m_curBombCount.Value  += v; }
	public void addPierceCount ( int v ){ m_curPierceCount.Value  += v; }
	public void addMultiCount ( int v ) { m_curMultiCount.Value += v; }
	
	/// <summary>
	/// Uses the GetBulletCounts mapping but scales by the base amount, so skill 3 with v = 2 adds 3
	/// × 2 = 6 bombs. Indices outside 0 to 3 change nothing.
	/// </summary>
	public void addBulletWithBase ( int skill, int v )
	{
		if ( skill == 0 )
			m_curMultiCount.Value   += bulletCounts[0].Value*v;
		else if ( skill == 1 )
			m_curPierceCount.Value  += bulletCounts[1].Value*v;
		else if ( skill == 2 )
			m_curDogCount.Value     += bulletCounts[2].Value*v;
		else if ( skill == 3 )
			m_curBombCount.Value    += bulletCounts[3].Value*v;
	}
	
	/// <summary>
	/// Flags stored as 1 or 0; any other stored integer reads as false.
	/// </summary>
	public bool hasGotGift
	{
		get
		{
			return PlayerPrefs.GetInt("hasGotGift") == 1;
		}
		set 
		{
			PlayerPrefs.SetInt("hasGotGift", value ? 1 : 0);
		}
	}
	
	public bool hasGotGift0
	{
		get
		{
			return PlayerPrefs.GetInt("hasGotGift0") == 1;
		}
		set 
		{
			PlayerPrefs.SetInt("hasGotGift0", value ? 1 : 0);
		}
	}
	
	public bool hasGotGift1
	{
		get
		{
			return PlayerPrefs.GetInt("hasGotGift1") == 1;
		}
		set 
		{
			PlayerPrefs.SetInt("hasGotGift1", value ? 1 : 0);
		}
	}
	
	public bool hasGotGift2
	{
		get
		{
			return PlayerPrefs.GetInt("hasGotGift2") == 1;
		}
		set 
		{
			PlayerPrefs.SetInt("hasGotGift2", value ? 1 : 0);
		}
	}
	
	public bool hasGotGift3
	{
		get
		{
			return PlayerPrefs.GetInt("hasGotGift3") == 1;
		}
		set 
		{
			PlayerPrefs.SetInt("hasGotGift3", value ? 1 : 0);
		}
	}

	public bool hasGotGift4
	{
		get
		{
			return PlayerPrefs.GetInt("hasGotGift4") == 1;
		}
		set 
		{
			PlayerPrefs.SetInt("hasGotGift4", value ? 1 : 0);
		}
	}
	
	public bool infinitSlingShot
	{
		get
		{
			return PlayerPrefs.GetInt("infinitSlingShot") == 1;
		}
		set 
		{
			PlayerPrefs.SetInt("infinitSlingShot", value ? 1 : 0);
		}
	}

	/// <summary>
	/// Same comma-joined format as the weapon list but with integers, so {0, -1, -1} becomes
	/// "0,-1,-1".
	/// </summary>
	public void SetUnlockStagesState(int[] _data)
	{
		string _selState = string.Empty;
		for (int i=0; i<_data.Length; i++) 
		{	
			_selState = _selState + _data[i];
			if(i < _data.Length -1) {
				_selState = _selState + ",";
			}
		}
		UnlockStages = _selState;
	}

	/// <summary>
	/// Read-modify-write of one stage entry. The index must be below the stored length, which Awake
	/// seeds as 30.
	/// </summary>
	public void SetUnlockStagesState(int _idx, int value)
	{
		string _selState = string.Empty;
		int[] states = GetUnlockStagesState();
		states[_idx] = value;
		for (int i=0; i<states.Length; i++) 
		{	
			_selState = _selState + states[i];
			if(i < states.Length -1) {
				_selState = _selState + ",";
			}
		}
		UnlockStages = _selState;
	}

	/// <summary>
	/// Each piece goes through Convert.ToInt16 before widening to int. A stored value outside
	/// -32768 to 32767 therefore throws OverflowException, even though the result array holds ints.
	/// </summary>
	public int[] GetUnlockStagesState()
	{
		string selState = UnlockStages;
		string[] statesToInt = selState.Split (','); 
		int[] _selStates = new int[statesToInt.Length]; 
		for (int i = 0; i < statesToInt.Length; i++) 
			_selStates [i] = System.Convert.ToInt16 (statesToInt [i]);
		return _selStates;
	}

	public int GetUnlockStagesState(int _idx)
	{
		string selState = UnlockStages;
		string[] statesToInt = selState.Split (','); 
		int[] _selStates = new int[statesToInt.Length]; 
		for (int i = 0; i < statesToInt.Length; i++) 
			_selStates [i] = System.Convert.ToInt16 (statesToInt [i]);
		return _selStates [_idx];
	}

	private string UnlockStages
	{
		get
		{
			return PlayerPrefs.GetString("unlockStages");
		}
		set
		{
			PlayerPrefs.SetString("unlockStages", value);
		}
	}

	
	/// <summary>
	/// Integer list in the stage format; Awake seeds four entries, "0,1,1,0".
	/// </summary>
	public void SetUnlockSkills(int[] _data)
	{
		string _selState = string.Empty;
		for (int i=0; i<_data.Length; i++) 
		{	
			_selState = _selState + _data[i];
			if(i < _data.Length -1) {
				_selState = _selState + ",";
			}
		}
		UnlockSkills = _selState;
	}
	
	/// <summary>
	/// The index must be below the stored length of four entries.
	/// </summary>
	public void SetUnlockSkills(int _idx, int v)
	{
		string _selState = string.Empty;
		int[] states = GetUnlockSkills();
		states[_idx] = v;
		for (int i=0; i<states.Length; i++) 
		{	
			_selState = _selState + states[i];
			if(i < states.Length -1) {
				_selState = _selState + ",";
			}
		}
		UnlockSkills = _selState;
	}
	
	/// <summary>
	/// Parses through Convert.ToInt16 like the stage list, with the same 16-bit range per entry.
	/// </summary>
	public int[] GetUnlockSkills()
	{
		string selState = UnlockSkills;
		string[] statesToInt = selState.Split (','); 
		int[] _selStates = new int[statesToInt.Length]; 
		for (int i = 0; i < statesToInt.Length; i++) 
			_selStates [i] = System.Convert.ToInt16 (statesToInt [i]);
		return _selStates;
	}

	public int GetUnlockSkills(int _idx)
	{
		string selState = UnlockSkills;
		string[] statesToInt = selState.Split (','); 
		int[] _selStates = new int[statesToInt.Length]; 
		for (int i = 0; i < statesToInt.Length; i++) 
			_selStates [i] = System.Convert.ToInt16 (statesToInt [i]);
		return _selStates [_idx];
	}
	
	private string UnlockSkills
	{
		get
		{
			return PlayerPrefs.GetString("unlockSkills");
		}
		set
		{
			PlayerPrefs.SetString("unlockSkills", value);
		}
	}
	
	/// <summary>
	/// Stored under the key sceneStatus rather than the property name. Awake sets it to 3 on first
	/// run.
	/// </summary>
	public int EndlessModeSceneStatus
	{
		get
		{
			return PlayerPrefs.GetInt ("sceneStatus");
		}
		set
		{
			PlayerPrefs.SetInt ("sceneStatus", value);
		}
	}
	
	public int foxCount
	{
		get
		{
			return PlayerPrefs.GetInt("foxCount");
		}
		set
		{
			PlayerPrefs.SetInt ("foxCount", value);
		}
	}
	

	#region Share Preference
	void Awake()
	{
		// A zero marker means a first run or erased prefs. DeleteAll then removes every key,
		// including any stored save key, before the two sound switches are set back to 1.
		if ( IsFirstGame == 0 ) {
			PlayerPrefs.DeleteAll();
			swBGM = 1;
			swEffSound = 1;
		}
		
		
		CurEquipPrice = 0;
		
		#region Random generating the ProtectTypeSaveKey when the game is first-time loaded
		// Checked after DeleteAll, so a first run always finds the key empty and generates one,
		// while later launches keep the stored key. GetString returns an empty string, not null,
		// for a missing key.
		if (ProtectTypeSaveKey == null || ProtectTypeSaveKey == string.Empty)
		{
			using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			{
				byte[] randomBytes = new byte[16];
				rng.GetBytes(randomBytes);
				// randomSaveKey starts out null, and C# string concatenation treats null as empty.
				// Each random byte is reduced modulo the length of words (62), so it always picks a
				// valid index. For example, byte 200 gives 200 % 62 = 14. The result is always 16
				// characters.
				for (int i = 0; i < randomBytes.Length; i++) randomSaveKey += words[randomBytes[i] % words.Length];
			}
			
			// The key is written before any ProtectTypeSave field below is constructed.
			ProtectTypeSaveKey = randomSaveKey;
		}
		#endregion

		// Each counter gets its storage name here. These must exist before the first-run block and
		// before any method that reads or writes Value.
		gameLevel = new ProtectTypeSave("gameLevel");
		bestScore = new ProtectTypeSave("bestScore");
		
		this.myMoney = new ProtectTypeSave("money");
		this.myWool = new ProtectTypeSave("wool");
		mostWolfKill = new ProtectTypeSave("wolfKill");
		rescueSheeps = new ProtectTypeSave("rescueSheep");
		m_numSlingshot = new ProtectTypeSave("NumSlingshot");
		m_curAddSlingshotTime = new ProtectTypeSave("NumCurAddSlingshotTime");
		m_woolCutStartTime = new ProtectTypeSave ("NumWoolCutStartTime");
		m_SlingshotFreeTime = new ProtectTypeSave("NumSlingshotFreeTime");

		m_curPierceCount = new ProtectTypeSave("pierceCount");
		m_curMultiCount	 = new ProtectTypeSave("multiCount");		
		m_curBombCount   = new ProtectTypeSave("bombCount");
		m_curDogCount	 = new ProtectTypeSave("dogCount");
		m_requestCount	 = new ProtectTypeSave("RequestCount");
		
		m_isAnnieGained  = new ProtectTypeSave ("isAnnieGained");

		// Must run before addFreeCount in the first-run block, which multiplies by bulletCounts.
		InitDataSafe ();
		
		// Written on every launch, not only the first.
		this.Character = 1;

		// First-run seeding writes six weapon flags with only the first unlocked, and thirty stage
		// entries with the first at 0 and the rest at -1. It also writes four skill entries, six
		// zero weapon levels and game level 1.
		if ( IsFirstGame == 0 ) {
			bool[] defWeapon = { true, false, false, false, false, false };
			SetUnlockWeaponState (defWeapon);
			this.Character = 1;
			Fence = 0;
			EndlessModeSceneStatus = 3;
			int[] defStage = new int[30];
			for ( int i=0; i<defStage.Length; i++ ) {
				if ( i == 0 ) defStage[i] = 0;
				else defStage[i] = -1;
			}
			SetUnlockStagesState ( defStage );
			int[] defSkill = { 0, 1, 1, 0 };
			SetUnlockSkills ( defSkill );
			WeaponLevel = "0,0,0,0,0,0";
			gameLevel.Value = 1;
			
			this.lastLaunchDay = string.Empty;
			this.lastRewardDay = string.Empty;
			this.launchedDays = 0;
			this.gainedMoney = 0;
			this.hasGotGift = false;
			this.hasGotGift1 = false;
			this.hasGotGift2 = false;
			this.hasGotGift3 = false;
			this.hasGotGift0 = false;
			this.hasGotGift4 = false;
			this.m_isAnnieGained.Value = 0;

			// Adds SlingshotManager's maximum to the stored count rather than assigning it, so
			// that singleton must be reachable during this Awake.
			this.m_numSlingshot.Value += SlingshotManager.Instance.MAX_NUM_SLINGSHOT;
			this.myMoney.Value = 0;
			
			this.m_curPierceCount.Value = 0;
			this.m_curMultiCount.Value = 0;
			this.m_curBombCount.Value = 0;
			this.m_curDogCount.Value = 0;
		
			// The four counters were just zeroed, so this call leaves multi 10, pierce 10, dog 1
			// and bomb 3.
			addFreeCount(1);
			
			// Reaches GameManager.Instance, another singleton that must be available at this
			// point.
			GameManager.Instance.itemSlot1 = GameManager.bulletGrade.STONE;
			this.prevWeapon = 0;
			
			// Setting the marker stops this block from running on the next launch.
			this.IsFirstGame = 1;
			this.resetAchievements ();
			this.resetScores ();
			this.rescueTotal = 0;
			this.killWolfTotal = 0;
			this.killFoxTotal = 0;
			this.dogSpecialTotal = 0;
			this.clipLevel = 1;
			this.woolCutState = 0;
		}
		
		// Guards the array lookups: a cleared clipLevel of 0 becomes 1, giving clipSize 15 and
		// clipMax 80. The value must stay within 0 to 5 to index the six-entry tables.
		if ( clipLevel == 0 ) clipLevel = 1;
		clipSize = clipSizeData[clipLevel];
		clipMax = clipMaxData[clipLevel];
		
		string nowVersion = "1.5";
		// A differing stored version, including the empty string on a first run, triggers this
		// block. It clears two gift flags, rebuilds two counters under the same storage names, and
		// zeroes the wool-cut start time and state. It then stores nowVersion so it runs once per
		// version change.
		if ( !gameVersion.Equals(nowVersion) ) {
			print ( "1.5 differ " );
			this.hasGotGift0 = false;
			this.hasGotGift4 = false;
			gameVersion = nowVersion;
			this.m_SlingshotFreeTime = new ProtectTypeSave("NumSlingshotFreeTime");
			this.m_woolCutStartTime = new ProtectTypeSave ("NumWoolCutStartTime");
			this.m_woolCutStartTime.Value = 0;
			this.woolCutState = 0;
		}
	}

	public void resetScores()
	{
	}
	#endregion

	/// <summary>
	/// Stored in PlayerPrefs like the other values. Awake generates it only when it is absent, so
	/// it persists across launches until a first-run DeleteAll removes it.
	/// </summary>
	public string ProtectTypeSaveKey
	{
		get
		{
			return PlayerPrefs.GetString("ProtectTypeSaveKey");
		}
		set
		{
			PlayerPrefs.SetString("ProtectTypeSaveKey", value );
		}
	}
	
	/// <summary>
	/// Adds one tenth of the enemy amount to gainedMoney and moves it into myMoney at once; kind 3
	/// gives 50 / 10 = 5. The kind must index the six-entry wolfMoney array.
	/// </summary>
	public void AddKillMoney ( int _enemyKind )
	{
		gainedMoney += wolfMoney [ _enemyKind ] / 10 ;
		addGainedMoney ();
	}

	/// <summary>
	/// Same integer division as AddKillMoney, without changing any stored value.
	/// </summary>
	public int getWolfMoney ( int _enemyKind )
	{
		return wolfMoney [ _enemyKind ] / 10;
	}
	
	/// <summary>
	/// Adds exactly one coin through the same gainedMoney route.
	/// </summary>
	public void AddFoxCoin ()
	{
		gainedMoney += 1;
		addGainedMoney ();
	}
	
	
	/// <summary>
	/// Moves the whole pending gainedMoney into myMoney and zeroes it, so each unit is counted
	/// once. Because gainedMoney is a PlayerPrefs key, an amount written there directly is picked
	/// up by the next call.
	/// </summary>
	public void addGainedMoney()
	{
		myMoney.Value += gainedMoney;
		gainedMoney = 0;
	}
}
