/*
 * Runs the in-game HUD for a Unity scene built with NGUI widgets. Every frame Update copies state
 * from GameManager, DataManager, ScoreManager and TimerScript into labels, sliders and skill-slot
 * cooldown covers, then unlocks at most one achievement. Slot buttons either switch GameManager's
 * current bullet option or, when the item is empty, pause the game and open a buy panel. Purchases
 * go either to the NativeExtention store or to the wool balance. The flags pauseOn, buyPanelOn and
 * bShowBuyPanel tie the panels to Pause and Resume, which drive Time.timeScale and muting. A timed
 * final-wolf round runs from startFinalWolf through the beat handlers and FixedUpdate, and then
 * hands control back to GameManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reached through the static Instance property. The inspector fields are dereferenced directly
/// throughout, so every one must be assigned in the scene. The slot selectors also read
/// m_prevSelectSlot, so SetActivity(true), StoneSelect or SlotItemZero must run before any
/// Slot*Select call.
/// </summary>
public class UIGameController : MonoBehaviour
{
    #region variables

    // Achievements

    public enum gameAchievements
    {
        /// <summary>
        /// Within this class the members are only compared for equality. Each member's name is
        /// repeated in the hard-coded TitleOf and TextOf localization keys in showAchievement, so
        /// renaming a member means changing those strings as well.
        /// </summary>
        achRescueSingle50 = 0,
        achRescueSingle100,
        achRescueSingle200,

        achKillWolfSingle200,
        achKillWolfSingle500,
        achKillWolfSingle800,

        achRescue1000,
        achRescue5000,

        achKillWolf2000,
        achKillWolf10000,

        achKillFox100,
        achDogKill100,

        achClearArea1,
        achClearArea2,
        achClearArea3,

        achBuyAnnie,

        achFence1,
        achFence2,
        achFence3
    }


    /// <summary>
    /// Update rewrites these labels every frame with this run's figures: score, extra bullets,
    /// saved sheep, wolves hit and coins gained.
    /// </summary>
    public GameObject m_scoreLabel;
    public GameObject m_labelBulletsCount;
    public GameObject m_labelSaveCount;
    public GameObject m_labelWolfCount;
    public GameObject m_labelCoinCount;

    /// <summary>
    /// The quest labels are shown only in STAGE mode. This class only ever deactivates the two
    /// quest sprites; it never shows them.
    /// </summary>
    public GameObject m_quest1Label;
    public GameObject m_quest2Label;
    public GameObject m_quest1Sprite;
    public GameObject m_quest2Sprite;

    /// <summary>
    /// m_talk is filled by showTalk and m_tutor by showTutor. In tutorial mode, Update shows
    /// m_circle while GameManager.tutorWolfAlive is true.
    /// </summary>
    public GameObject m_talk;
    public GameObject m_tutor;
    public GameObject m_circle;

    /// <summary>
    /// m_stone is the base-weapon button. m_slot1 to m_slot4 show GameManager.itemSlot2 to
    /// itemSlot5, one position off. The selected button is drawn at scale 1.2 and the others at 1.
    /// Each needs a UICheckbox and a child named Choose, and the four slots also need a Cover child
    /// holding a UIFilledSprite.
    /// </summary>
    public GameObject m_stone;
    public GameObject m_slot1;
    public GameObject m_slot2;
    public GameObject m_slot3;
    public GameObject m_slot4;
    public GameObject m_slotFox;

    /// <summary>
    /// Update activates m_exBullets once GameManager.extraBulletsCounts reaches 30, and swaps
    /// m_bulletsButton between two sprites and sizes while it is active.
    /// </summary>
    public GameObject m_exBullets;
    public GameObject m_bulletsButton;

    /// <summary>
    /// Count labels refreshed by Update. m_stoneCount shows bulletCounts[0]; the slot labels show
    /// bulletCounts at each slot's item, or are blank for an empty slot.
    /// </summary>
    public GameObject m_stoneCount;
    public GameObject m_slot1BulletCount;
    public GameObject m_slot2BulletCount;
    public GameObject m_slot3BulletCount;
    public GameObject m_slot4BulletCount;
    public GameObject m_clipCount;
    public GameObject m_slotFoxCount;

    /// <summary>
    /// Achievement banner with LabelTitle, LabelDescription and icon children. showAchievement
    /// fills it and Update hides it after a countdown.
    /// </summary>
    public GameObject m_achievement;

    public GameObject m_inGameBuy;
    /// <summary>
    /// Update sets its fill to clipCounts divided by clipSize. For example, 3 of 6 gives 0.5.
    /// </summary>
    public UISlider m_baseStoneSlider;
    public GameObject QuestPanel;
    public GameObject CoinPanel;
    public GameObject CountPanel;
    public GameObject GetCoinPanel;
    public GameObject m_nextWave;
    public GameObject m_currency;

    /// <summary>
    /// pauseOn is true only between PauseOn and Resume. buyPanelOn makes PauseOn and most of
    /// BackMain return early, and Resume clears it.
    /// </summary>
    public bool pauseOn = false;
    public bool buyPanelOn = false;

    public GameObject finishPrafab;
    public GameObject m_waveLabel;
    public GameObject m_comboLabel;
    public GameObject m_GetCoinSprite;
    public GameObject m_GetCoinLabel;
    public GameObject m_bonusScoreLabel;
    public GameObject m_bulletPlusParticle;

    /// <summary>
    /// Modal panels. Each opener pauses the game, and each leave or buy handler hides its panel
    /// again.
    /// </summary>
    public GameObject m_pausePanel;
    public GameObject m_buyPanel;
    public GameObject m_buyFoxPanel;
    public GameObject m_buyBulletPanel;
	public GameObject m_buySpecialPanel;
    public GameObject m_RevangePanel;

    /// <summary>
    /// Read only by GetCoinAnimation in this class and reset to 0 in Start.
    /// </summary>
    public int shiningCoins = 0;

    public UISlider m_afterSlider;

    public UISlider m_beforeSlider;


    /// <summary>
    /// The last button the player confirmed as a selection. Slot*Select calls re-check it when a
    /// choice is refused, so it must not be null by then.
    /// </summary>
    GameObject m_prevSelectSlot;

    /// <summary>
    /// Seconds of the fake loading bar still to run. StartLoading counts it down from
    /// m_loadingTime.
    /// </summary>
    float m_time;

    /// <summary>
    /// Which slot position, 1 to 4, the open buy panel is for. It picks the sprite, the price index
    /// (m_buyOption - 1), the store product, and on the wool path the completion id 11 +
    /// m_buyOption.
    /// </summary>
    int m_buyOption;
    /// <summary>
    /// bRevanging marks the final-wolf round. revangingCount holds frames until the hit pose
    /// resets. countdownNumber holds fixed steps left in the round.
    /// </summary>
    public bool bRevanging;
    int revangingCount;
    int countdownNumber;
    int beatCount;

    /// <summary>
    /// While bShowAchievement is set, checkAchievements and showAchievement do nothing.
    /// achievementStayCount counts down the frames the banner stays up.
    /// </summary>
    bool bShowAchievement = false;
    int achievementStayCount;

    /// <summary>
    /// Set while a buy panel is open. showBuyBullets will not open a second panel while it is set.
    /// </summary>
    bool bShowBuyPanel = false;

    private static UIGameController m_uiGameController;

    /// <summary>
    /// Lazy singleton. It first searches the scene for an existing component. If none exists it
    /// creates a new GameObject with this component, whose inspector fields are all unassigned.
    /// </summary>
    public static UIGameController Instance
    {
        get
        {
            if (m_uiGameController == null)
            {
                m_uiGameController = FindObjectOfType(typeof(UIGameController)) as UIGameController;
                if (m_uiGameController == null)
                {
                    m_uiGameController = new GameObject("UI Game Controller").AddComponent<UIGameController>();
                }
            }
            return m_uiGameController;
        }
    }

    /// <summary>
    /// Health in the final-wolf round. startFinalWolf sets it to 100, each beat lowers it, and
    /// FixedUpdate compares it with 10 when time runs out.
    /// </summary>
    float wolfHP;

    /// <summary>
    /// Indexed by DataManager.Fence in BackMain, so that value must stay between 0 and 3.
    /// </summary>
    public GameObject[] Fences = new GameObject[4];

    /// <summary>
    /// Frame counter that paces the blinking of the extra-bullets button.
    /// </summary>
    int counter = 0;

    float timer = 2;
    #endregion

	#region QuestString
	/// <summary>
	/// Localization keys for the quest texts, two per stage in order. Index 2*(stage-1)+quest gives
	/// the key. For example, stage 3 quest 1 reads entry 5, "itemUsedCount". A stage with no pair
	/// here throws.
	/// </summary>
	private readonly string[] qStrings = {
		"killWolfCount"
			, "sheepCatchedCount"
			, "savedSheepCount"
			, "pierceKillHidden"
			, "killFoxCount"
			, "itemUsedCount"
			, "sheepWolfKillCount"
			, "waveKilled"
			, "dogKilledCount"
			, "3SecondsKilledCount"
			, "killFastFoxCount"
			, "killFoxCount"
			, "killWolfCount"
			, "savedSheepCount"
			, "sheepKeptCount"
			, "killFoxCount"
			, "KillHiddenCount"
			, "skillUsedCount"
			, "killBigCount"
			, "10SecondsKillBigCount"
			, "killFlyingCount"
			, "killDayCount"
			, "savedSheepCount"
			, "multiKillCount"
			, "3SecondsKilledCount"
			, "bombKillCount"
			, "killWolfCount"
			, "killSheepWolfCount"
			, "killFoxCount"
			, "killFastFoxCount"
			, "killNightCount"
			, "waveKilled"
			, "pierceKillHidden"
			, "15SecondsKilledCount"
			, "RadioFrightenedCount"
			, "killWolfCount"
			, "injuredCount"
			, "killSheepWolfCount"
			, "killBigCount"
			, "skillUsedCount"
			, "killWolfCount"
			, "waveKilled"
			, "savedSheepCount"
			, "killDayCount"
			, "multiKillCount"
			, "3SecondsKilledCount"
			, "KillHiddenCount"
			, "savedSheepCount"
			, "killFoxCount"
			, "killFastFoxCount"
			, "killNightCount"
			, "killNightSheepWolfCount"
			, "dogKilledCount"
			, "killBigCount"
			, "fullKillCount"
			, "fullKillBigCount"
			, "killFlyingCount"
			, "waveKilled"
			, "savedSheepCount"
			, "killGoldCount"};

    #endregion

    #region BulletNames
    /// <summary>
    /// Parallel to the SpriteName enum. Entry n is the sprite for SpriteName value n, so both must
    /// keep the same order and length.
    /// </summary>
    readonly string[] m_bulletSpriteNames = 
    {
        "null",
        "skill_shot",
        "skill_pen",
        "skill_bomb",
        "skill_dog",
        "bullet_1",
        "bullet_2",
        "bullet_3",
        "egg",
        "fruit",
        "spanner"
    };

    /// <summary>
    /// Indexed by m_buyOption, the slot position 1 to 4, and not by SpriteName. That is why dog and
    /// bomb appear here in the opposite order from m_bulletSpriteNames.
    /// </summary>
    readonly string[] m_buySpriteNames ={
        "null",
        "skill_shot",
        "skill_pen",
        "skill_dog",
        "skill_bomb"
    };

    /// <summary>
    /// Pixel sizes for the Choose icon, also parallel to SpriteName. SetActivity reads entry n as
    /// the localScale for sprite n.
    /// </summary>
    readonly Vector3[] m_bulletSpriteScale = 
    {
        new Vector3(44f, 44f, 1f),
        new Vector3(49f, 55f, 1f),
        new Vector3(58f, 53f, 1f),
        new Vector3(44f, 56f, 1f),
        new Vector3(53f, 57f, 1f),
        new Vector3(48f, 44f, 1f),
        new Vector3(48f, 54f, 1f),
        new Vector3(47f, 53f, 1f),
        new Vector3(39f, 48f, 1f),
        new Vector3(53f, 50f, 1f),
        new Vector3(56f, 54f, 1f)
    };

    /// <summary>
    /// The order of these values is the index into m_bulletSpriteNames and m_bulletSpriteScale.
    /// </summary>
    enum SpriteName
    {
        empty = 0,
        shot,
        pierce,
        bomb,
        dog,
        bullet1,
        bullet2,
        bullet3,
        egg,
        fruit,
        spanner
    }

    /// <summary>
    /// SetActivity fills the stone and slot values. Update derives m_bulletSpriteName from the
    /// current bullet option and falls back to the stone sprite for NULL.
    /// </summary>
    SpriteName m_bulletSpriteName;
    SpriteName m_stoneSpriteName;
    SpriteName m_slot1SpriteName;
    SpriteName m_slot2SpriteName;
    SpriteName m_slot3SpriteName;
    SpriteName m_slot4SpriteName;

    #endregion

    #region Loading

    /// <summary>
    /// Length of the simulated loading bar in seconds.
    /// </summary>
    const float m_loadingTime = 1f;

    #endregion

    /// <summary>
    /// Resets the per-run flags and hides the achievement, in-game buy and coin panels before the
    /// first Update.
    /// </summary>
    void Start()
    {
        bRevanging = false;

        NGUITools.SetActive(m_achievement, false);
        bShowAchievement = false;


        shiningCoins = 0;

        NGUITools.SetActive(m_inGameBuy, false);
        NGUITools.SetActive(CoinPanel, false);

        // STAGE mode has no count panel and moves the quest, coin and get-coin panels to fixed
        // local positions.
        if (GameManager.Instance.currentGameMode == GameManager.gameMode.STAGE)
        {
            NGUITools.SetActive(CountPanel, false);

            CoinPanel.transform.localPosition = new Vector3(24, 126, 0);
            QuestPanel.transform.localPosition = new Vector3(23, 242, 0);
            GetCoinPanel.transform.localPosition = new Vector3(260, 143, 0);
        }

        // moneySystem 0 uses a single currency. Update also hides the wool label and sprite every
        // frame in this mode.
        if (GameManager.moneySystem == 0)
        {
            NGUITools.SetActive(m_currency, true);
        }
    }

    /// <summary>
    /// Per-frame HUD refresh. Tutorial widgets are handled first, then the final-wolf round returns
    /// early. Labels, quests, slot counts, layout, achievements, the next-wave banner and the
    /// banner timeout follow.
    /// </summary>
    void Update()
    {
        // showTutor is called every frame during the tutorial, so the text always follows
        // GameManager.tutorStep.
        if (GameManager.Instance.currentGameMode == GameManager.gameMode.TUTORIAL)
        {
            showTutor(GameManager.Instance.tutorStep);
            NGUITools.SetActive(m_circle, GameManager.Instance.tutorWolfAlive);
        }
        else
        {
            hideTutor();
            NGUITools.SetActive(m_circle, false);
        }

        // During the final-wolf round nothing below runs. The HUD is frozen and no achievements
        // are checked until FixedUpdate ends the round.
        if (bRevanging == true)
        {
            // beatFinalWolfLeft and beatFinalWolfRight set the count to 5. After five frames the
            // idle wolf and hand sprites come back.
            if (revangingCount > 0)
            {
                revangingCount--;
                if (revangingCount <= 0)
                {
                    m_RevangePanel.transform.FindChild("wolf").GetComponent<UISlicedSprite>().spriteName = "BOOS1";
                    m_RevangePanel.transform.FindChild("leftHand").GetComponent<UISlicedSprite>().spriteName = "finger3";
                    m_RevangePanel.transform.FindChild("rightHand").GetComponent<UISlicedSprite>().spriteName = "finger1";
                }
            }
            return;
        }

        if (GameManager.moneySystem == 0)
        {
            NGUITools.SetActive(m_currency.transform.FindChild("countLabel2").gameObject, false);
            NGUITools.SetActive(m_currency.transform.FindChild("Sprite Wool").gameObject, false);
        }
        // The coin balance is always shown. The wool balance is written only when moneySystem is
        // 1.
        m_currency.transform.FindChild("countLabel").GetComponent<UILabel>().text = DataManager.Instance.myMoney.Value.ToString();
        if (GameManager.moneySystem == 1)
        {
			m_currency.transform.FindChild("countLabel2").GetComponent<UILabel>().text = DataManager.Instance.myWool.Value.ToString(); 
        }

        // Values under 1000, including 0 and negatives, are printed plainly. Larger ones get
        // thousands separators, so 12345 becomes "12,345". The "#,###" format alone would turn 0
        // into an empty string.
        int val = ScoreManager.Instance.GetGameScore();
        if (val < 1000) m_scoreLabel.GetComponent<UILabel>().text = val.ToString();
        else m_scoreLabel.GetComponent<UILabel>().text = string.Format("{0:#,###}", val);

        m_labelSaveCount.GetComponent<UILabel>().text = GameManager.Instance.p_saveSheep.Value.ToString();
        m_labelWolfCount.GetComponent<UILabel>().text = GameManager.Instance.p_hitWolfNum.Value.ToString();

        m_labelCoinCount.GetComponent<UILabel>().text = DataManager.Instance.gainedMoney.ToString();

        m_labelBulletsCount.GetComponent<UILabel>().text = GameManager.Instance.extraBulletsCounts.ToString();
        // With 30 or more extra bullets the button swaps sprite and size every 11 frames, as
        // counter goes from 1 to 11 and resets. Because the count is per frame, the blink speed
        // follows the frame rate.
        if (GameManager.Instance.extraBulletsCounts >= 30)
        {
            NGUITools.SetActive(m_exBullets, true);
            counter++;
            if (counter > 10)
            {
                if (m_bulletsButton.GetComponent<UISprite>().spriteName == "bBtn1")
                {
                    m_bulletsButton.GetComponent<UISprite>().spriteName = "bBtn2";
                    m_bulletsButton.transform.localScale = new Vector3(287, 123, 1);
                }
                else
                {
                    m_bulletsButton.GetComponent<UISprite>().spriteName = "bBtn1";
                    m_bulletsButton.transform.localScale = new Vector3(246, 85, 1);
                }
                counter = 0;
            }
        }
        else
        {
            NGUITools.SetActive(m_exBullets, false);
        }

        // In STAGE mode the first quest line is always shown. The second appears only when the
        // stage has two quests.
        if (GameManager.Instance.currentGameMode == GameManager.gameMode.STAGE)
        {
            NGUITools.SetActive(m_quest1Label, true);
            m_quest1Label.GetComponent<UILabel>().text = getQuestStateText(0);
            if (GameManager.Instance.questCountOfStage(GameManager.Instance.currentStage) == 2)
            {
                NGUITools.SetActive(m_quest2Label, true);
                m_quest2Label.GetComponent<UILabel>().text = getQuestStateText(1);
            }
            else
            {
                NGUITools.SetActive(m_quest2Label, false);
            }
        }
        else
        {
            NGUITools.SetActive(m_quest1Label, false);
            NGUITools.SetActive(m_quest1Sprite, false);
            NGUITools.SetActive(m_quest2Label, false);
            NGUITools.SetActive(m_quest2Sprite, false);
        }

        // The cast to float keeps the division fractional. Integer division would give only 0 or
        // 1.
        m_baseStoneSlider.sliderValue = (float)GameManager.Instance.clipCounts / DataManager.Instance.clipSize;

        m_stoneCount.GetComponent<UILabel>().text = GameManager.Instance.bulletCounts[0].ToString();
        m_clipCount.GetComponent<UILabel>().text = GameManager.Instance.clipCounts.ToString();

        // Wave label priority: tutorial, then bonus wave, then special wave, then STAGE as
        // "current/max". For example, level 3 of 10 gives "波数 3/10". Any other mode shows the
        // level number alone.
        if (GameManager.Instance.currentGameMode == GameManager.gameMode.TUTORIAL)
        {
            m_waveLabel.GetComponent<UILabel>().text = "教学";
        }
        else if (GameManager.Instance.bInBonus)
        {
            m_waveLabel.GetComponent<UILabel>().text = "奖励";
        }
        else if (GameManager.Instance.bInSpecialWave)
        {
            m_waveLabel.GetComponent<UILabel>().text = "金狼";
        }
        else if (GameManager.Instance.currentGameMode == GameManager.gameMode.STAGE)
        {
            m_waveLabel.GetComponent<UILabel>().text = "波数 " + GameManager.Instance.currLevel.ToString() + "/" + GameManager.Instance.maxWaves();
        }
        else
        {
            m_waveLabel.GetComponent<UILabel>().text = "第" + GameManager.Instance.currLevel.ToString()+"波";
        }

        switch (GameManager.Instance.currBulletOption)
        {
            case GameManager.bulletOption.SHOT:
                m_bulletSpriteName = SpriteName.shot;
                break;
            case GameManager.bulletOption.PIERCE:
                m_bulletSpriteName = SpriteName.pierce;
                break;
            case GameManager.bulletOption.BOMB:
                m_bulletSpriteName = SpriteName.bomb;
                break;
            case GameManager.bulletOption.DOG:
                m_bulletSpriteName = SpriteName.dog;
                break;
            case GameManager.bulletOption.NULL:
                m_bulletSpriteName = m_stoneSpriteName;
                break;
        }

        // Slot labels 1 to 4 read itemSlot2 to itemSlot5, and bulletCounts is indexed by the
        // bulletOption value of the item in the slot.
        if (GameManager.Instance.itemSlot2 != GameManager.bulletOption.NULL)
            m_slot1BulletCount.GetComponent<UILabel>().text = GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot2].ToString();
        else
            m_slot1BulletCount.GetComponent<UILabel>().text = string.Empty;

        if (GameManager.Instance.itemSlot3 != GameManager.bulletOption.NULL)
            m_slot2BulletCount.GetComponent<UILabel>().text = GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot3].ToString();
        else
            m_slot2BulletCount.GetComponent<UILabel>().text = string.Empty;

        if (GameManager.Instance.itemSlot4 != GameManager.bulletOption.NULL)
            m_slot3BulletCount.GetComponent<UILabel>().text = GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot4].ToString();
        else
            m_slot3BulletCount.GetComponent<UILabel>().text = string.Empty;

        if (GameManager.Instance.itemSlot5 != GameManager.bulletOption.NULL)
            m_slot4BulletCount.GetComponent<UILabel>().text = GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot5].ToString();
        else
            m_slot4BulletCount.GetComponent<UILabel>().text = string.Empty;

        m_slotFoxCount.GetComponent<UILabel>().text = DataManager.Instance.foxCount.ToString();

        // Both run every frame, after the labels are updated.
        checkLayout();
        checkAchievements();


        // The next-wave banner appears only during active NORMAL play. At 7 or 6 seconds left it
        // shows a fixed text, and from 5 down to 1 it shows the number. At 0, or when more than 7
        // seconds remain, it is hidden.
        if (GameManager.Instance.currState == GameManager.gameState.GAME && GameManager.Instance.currentGameMode == GameManager.gameMode.NORMAL)
        {
            int nextWaveCountdown = TimerScript.Instance.secondsToNextWave();
            if (nextWaveCountdown <= 7 && nextWaveCountdown >= 1)
            {
                NGUITools.SetActive(m_nextWave, true);
                if (nextWaveCountdown > 5)
                {
                    m_nextWave.transform.FindChild("NextWaveLabel").GetComponent<UILabel>().text = "新的一波即将开始";
                }
                else if (nextWaveCountdown >= 1)
                {
                    m_nextWave.transform.FindChild("NextWaveLabel").GetComponent<UILabel>().text = "" + nextWaveCountdown;
                }
            }
            else
            {
                NGUITools.SetActive(m_nextWave, false);
            }
        }

        // The banner stays up for the 50 frames set by showAchievement. It is then hidden, which
        // lets checkAchievements unlock the next pending achievement.
        if (bShowAchievement == true)
        {
            achievementStayCount--;
            if (achievementStayCount <= 0)
            {
                bShowAchievement = false;
                NGUITools.SetActive(m_achievement, false);
            }
        }

    }

    /// <summary>
    /// Drives the final-wolf countdown on the fixed step. This needs timeScale above 0, which
    /// startFinalWolf sets through Resume.
    /// </summary>
    void FixedUpdate()
    {
        if (bRevanging == true)
        {
            // The count runs from 500 through 0. The label shows countdownNumber*0.02 truncated,
            // so with Unity's default 0.02-second fixed step the round lasts about ten seconds,
            // and the label goes 9, 9, ... down to 0.
            if (countdownNumber >= 0)
            {
                countdownNumber--;
                m_RevangePanel.transform.FindChild("countdownLabel").GetComponent<UILabel>().text = "" + ((int)(countdownNumber * 0.02));
            }
            else
            {
                // Once the count passes below 0, the round ends on the next step. HP at or below
                // 10 continues the game; otherwise GameManager.continueBuy is called. Starting
                // from 100 HP, 90 beats are needed.
                if (wolfHP <= 10)
                {
                    NGUITools.SetActive(m_RevangePanel, false);
                    GameManager.Instance.continueGame();
                    bRevanging = false;
                }
                else
                {
                    NGUITools.SetActive(m_RevangePanel, false);
                    GameManager.Instance.continueBuy();
                    bRevanging = false;
                }
            }
        }
    }

    /// <summary>
    /// Called every frame from Update. It shows or hides the stone and skill slots from
    /// GameManager's per-skill status and sets each slot's cooldown cover.
    /// </summary>
    public void checkLayout()
    {
        if (GameManager.Instance.normalWeaponStatus == GameManager.gameSkillStatus.FORBIDDEN)
        {
            NGUITools.SetActive(m_stone, false);
        }
        else
        {
            NGUITools.SetActive(m_stone, true);
        }

        if (GameManager.Instance.foxSkillStatus == GameManager.gameSkillStatus.FORBIDDEN)
        {
            NGUITools.SetActive(m_slotFox, false);
        }
        else
        {
            NGUITools.SetActive(m_slotFox, true);
        }

        NGUITools.SetActive(m_slotFox, false);

        // Each of the four skill slots follows the same rule. FORBIDDEN hides the slot and OPEN
        // shows it. Any other status shows it only when DataManager reports a skill level above 0
        // for that slot's index, 0 to 3.
        if (GameManager.Instance.multiSkillStatus == GameManager.gameSkillStatus.FORBIDDEN)
        {
            NGUITools.SetActive(m_slot1, false);
        }
        else if (GameManager.Instance.multiSkillStatus == GameManager.gameSkillStatus.OPEN)
        {
            NGUITools.SetActive(m_slot1, true);
            // The cover fill is the elapsed fraction of the cooldown. With a 20-second max and 5
            // seconds remaining, (20 - 5) / 20 gives 0.75.
            float curr = TimerScript.Instance.countDownSecondsMax[0] - TimerScript.Instance.countDownSeconds[0];
            float per = curr / TimerScript.Instance.countDownSecondsMax[0];
            m_slot1.transform.FindChild("Cover").GetComponent<UIFilledSprite>().fillAmount = per;
        }
        else
        {
            int skillLevel = DataManager.Instance.GetUnlockSkills(0);

            if (skillLevel == 0)
            {
                NGUITools.SetActive(m_slot1, false);
            }
            else
            {
                NGUITools.SetActive(m_slot1, true);
                float curr = TimerScript.Instance.countDownSecondsMax[0] - TimerScript.Instance.countDownSeconds[0];
                float per = curr / TimerScript.Instance.countDownSecondsMax[0];
                m_slot1.transform.FindChild("Cover").GetComponent<UIFilledSprite>().fillAmount = per;
            }
        }

        if (GameManager.Instance.pierceSkillStatus == GameManager.gameSkillStatus.FORBIDDEN)
        {
            NGUITools.SetActive(m_slot2, false);
        }
        else if (GameManager.Instance.pierceSkillStatus == GameManager.gameSkillStatus.OPEN)
        {
            NGUITools.SetActive(m_slot2, true);
            float curr = TimerScript.Instance.countDownSecondsMax[1] - TimerScript.Instance.countDownSeconds[1];
            float per = curr / TimerScript.Instance.countDownSecondsMax[1];
            m_slot2.transform.FindChild("Cover").GetComponent<UIFilledSprite>().fillAmount = per;
        }
        else
        {
            int skillLevel = DataManager.Instance.GetUnlockSkills(1);

            if (skillLevel == 0)
            {
                NGUITools.SetActive(m_slot2, false);
            }
            else
            {
                NGUITools.SetActive(m_slot2, true);
                float curr = TimerScript.Instance.countDownSecondsMax[1] - TimerScript.Instance.countDownSeconds[1];
                float per = curr / TimerScript.Instance.countDownSecondsMax[1];
                m_slot2.transform.FindChild("Cover").GetComponent<UIFilledSprite>().fillAmount = per;
            }
        }

        if (GameManager.Instance.dogSkillStatus == GameManager.gameSkillStatus.FORBIDDEN)
        {
            NGUITools.SetActive(m_slot3, false);
        }
        else if (GameManager.Instance.dogSkillStatus == GameManager.gameSkillStatus.OPEN)
        {
            NGUITools.SetActive(m_slot3, true);
            float curr = TimerScript.Instance.countDownSecondsMax[2] - TimerScript.Instance.countDownSeconds[2];
            float per = curr / TimerScript.Instance.countDownSecondsMax[2];
            m_slot3.transform.FindChild("Cover").GetComponent<UIFilledSprite>().fillAmount = per;
        }
        else
        {
            int skillLevel = DataManager.Instance.GetUnlockSkills(2);

            if (skillLevel == 0)
            {
                NGUITools.SetActive(m_slot3, false);
            }
            else
            {
                NGUITools.SetActive(m_slot3, true);
                float curr = TimerScript.Instance.countDownSecondsMax[2] - TimerScript.Instance.countDownSeconds[2];
                float per = curr / TimerScript.Instance.countDownSecondsMax[2];
                m_slot3.transform.FindChild("Cover").GetComponent<UIFilledSprite>().fillAmount = per;
            }
        }

        if (GameManager.Instance.bombSkillStatus == GameManager.gameSkillStatus.FORBIDDEN)
        {
            NGUITools.SetActive(m_slot4, false);
        }
        else if (GameManager.Instance.bombSkillStatus == GameManager.gameSkillStatus.OPEN)
        {
            NGUITools.SetActive(m_slot4, true);
            float curr = TimerScript.Instance.countDownSecondsMax[3] - TimerScript.Instance.countDownSeconds[3];
            float per = curr / TimerScript.Instance.countDownSecondsMax[3];
            m_slot4.transform.FindChild("Cover").GetComponent<UIFilledSprite>().fillAmount = per;
        }
        else
        {
            int skillLevel = DataManager.Instance.GetUnlockSkills(3);

            if (skillLevel == 0)
            {
                NGUITools.SetActive(m_slot4, false);
            }
            else
            {
                NGUITools.SetActive(m_slot4, true);
                float curr = TimerScript.Instance.countDownSecondsMax[3] - TimerScript.Instance.countDownSeconds[3];
                float per = curr / TimerScript.Instance.countDownSecondsMax[3];
                m_slot4.transform.FindChild("Cover").GetComponent<UIFilledSprite>().fillAmount = per;
            }
        }
    }

    /// <summary>
    /// Builds the text for quest 0 or 1 of the current stage. Any other index gives an empty
    /// string. arrayQuest row stage-1 holds the quest id at column 2*index and the target at
    /// 2*index+1.
    /// </summary>
    public string getQuestStateText(int index)
    {
        if (index < 0 || index > 1)
        {
            return string.Empty;
        }

        // For example, on stage 2 quest 1 this reads arrayQuest[1,2] as the quest id and
        // arrayQuest[1,3] as the target. currentStage must be 1 or more.
        int val = GameManager.Instance.getCountOfQuest(GameManager.Instance.arrayQuest[GameManager.Instance.currentStage - 1, 2 * index]);
        int max = GameManager.Instance.arrayQuest[GameManager.Instance.currentStage - 1, 2 * index + 1];
        string q = qStrings[2 * (GameManager.Instance.currentStage - 1) + index];
        string ret;
        // These two keys show only the running value while it is within max. Past max they switch
        // to a fixed "  >0" suffix instead of a fraction.
        if (q == "sheepCatchedCount" || q == "skillUsedCount")
        {
            if (val <= max)
            {
                ret = Localization.instance.Get(q) + " " + val;
            }
            else
            {
                ret = Localization.instance.Get(q) + "  >0";
            }
        }
        else
        {
            // Other quests show "value/max" and hold at the target once it is passed. A value of 7
            // with a target of 5 reads "5/5".
            if (val <= max)
            {
                ret = Localization.instance.Get(q) + " " + val + "/" + max;
            }
            else
            {
                ret = Localization.instance.Get(q) + " " + max + "/" + max;
            }
        }
        return ret;
    }

    /// <summary>
    /// Checks the achievements in a fixed order: lifetime totals first, then this run's counts,
    /// then foxes and dog attacks. It unlocks at most one per call and returns. Each unlock sets
    /// its DataManager flag to 1 so it never fires again. Because the banner blocks further calls,
    /// several achievements reached together appear one per banner cycle.
    /// </summary>
    public void checkAchievements()
    {
        if (bShowAchievement == true)
        {
            return;
        }

        // Each block grants in three steps: show the banner, pay the reward, then mark the flag.
        if (DataManager.Instance.AchievementRescue1000 == 0)
        {
            if (DataManager.Instance.rescueTotal >= 1000)
            {
                gameAchievements gAch = gameAchievements.achRescue1000;
                showAchievement(gAch);
                getAchGain(gAch);
                DataManager.Instance.AchievementRescue1000 = 1;
                return;
            }
        }
        if (DataManager.Instance.AchievementRescue5000 == 0)
        {
            if (DataManager.Instance.rescueTotal >= 5000)
            {
                gameAchievements gAch = gameAchievements.achRescue5000;
                showAchievement(gAch);
                getAchGain(gAch);
                DataManager.Instance.AchievementRescue5000 = 1;
                return;
            }
        }
        if (DataManager.Instance.AchievementKillWolf2000 == 0)
        {
            if (DataManager.Instance.killWolfTotal >= 2000)
            {
                gameAchievements gAch = gameAchievements.achKillWolf2000;
                showAchievement(gAch);
                getAchGain(gAch);
                DataManager.Instance.AchievementKillWolf2000 = 1;
                return;
            }
        }
        if (DataManager.Instance.AchievementKillWolf10000 == 0)
        {
            if (DataManager.Instance.killWolfTotal >= 10000)
            {
                gameAchievements gAch = gameAchievements.achKillWolf10000;
                showAchievement(gAch);
                getAchGain(gAch);
                DataManager.Instance.AchievementKillWolf10000 = 1;
                return;
            }
        }
        if (DataManager.Instance.AchievementKillWolfSingle200 == 0)
        {
            if (GameManager.Instance.p_hitWolfNum.Value >= 200)
            {
                gameAchievements gAch = gameAchievements.achKillWolfSingle200;
                showAchievement(gAch);
                getAchGain(gAch);
                DataManager.Instance.AchievementKillWolfSingle200 = 1;
                return;
            }
        }
        if (DataManager.Instance.AchievementKillWolfSingle500 == 0)
        {
            if (GameManager.Instance.p_hitWolfNum.Value >= 500)
            {
                gameAchievements gAch = gameAchievements.achKillWolfSingle500;
                showAchievement(gAch);
                getAchGain(gAch);
                DataManager.Instance.AchievementKillWolfSingle500 = 1;
                return;
            }
        }
        if (DataManager.Instance.AchievementKillWolfSingle800 == 0)
        {
            if (GameManager.Instance.p_hitWolfNum.Value >= 800)
            {
                gameAchievements gAch = gameAchievements.achKillWolfSingle800;
                showAchievement(gAch);
                getAchGain(gAch);
                DataManager.Instance.AchievementKillWolfSingle800 = 1;
                return;
            }
        }
        if (DataManager.Instance.AchievementRescueSingle50 == 0)
        {
            if (GameManager.Instance.p_saveSheep.Value >= 50)
            {
                gameAchievements gAch = gameAchievements.achRescueSingle50;
                showAchievement(gAch);
                getAchGain(gAch);
                DataManager.Instance.AchievementRescueSingle50 = 1;
                return;
            }
        }
        if (DataManager.Instance.AchievementRescueSingle100 == 0)
        {
            if (GameManager.Instance.p_saveSheep.Value >= 100)
            {
                gameAchievements gAch = gameAchievements.achRescueSingle100;
                showAchievement(gAch);
                getAchGain(gAch);
                DataManager.Instance.AchievementRescueSingle100 = 1;
                return;
            }
        }
        if (DataManager.Instance.AchievementRescueSingle200 == 0)
        {
            if (GameManager.Instance.p_saveSheep.Value >= 200)
            {
                gameAchievements gAch = gameAchievements.achRescueSingle200;
                showAchievement(gAch);
                getAchGain(gAch);
                DataManager.Instance.AchievementRescueSingle200 = 1;
                return;
            }
        }
        if (DataManager.Instance.AchievementKillFox100 == 0)
        {
            if (DataManager.Instance.killFoxTotal >= 100)
            {
                gameAchievements gAch = gameAchievements.achKillFox100;
                showAchievement(gAch);
                getAchGain(gAch);
                DataManager.Instance.AchievementKillFox100 = 1;
                return;
            }
        }
        if (DataManager.Instance.AchievementDogAttack100 == 0)
        {
            if (DataManager.Instance.dogSpecialTotal >= 100)
            {
                gameAchievements gAch = gameAchievements.achDogKill100;
                showAchievement(gAch);
                getAchGain(gAch);
                DataManager.Instance.AchievementDogAttack100 = 1;
                return;
            }
        }
    }

    /// <summary>
    /// Adds the money reward for an achievement: 500, 1000, 1500, 2000 or 2500. achDogKill100
    /// grants nothing. Members matching no branch change nothing.
    /// </summary>
    public void getAchGain(gameAchievements ach)
    {
        if (ach == gameAchievements.achRescueSingle50) { DataManager.Instance.myMoney.Value += 500; }
        else if (ach == gameAchievements.achRescueSingle100) { DataManager.Instance.myMoney.Value += 1000; }
        else if (ach == gameAchievements.achRescueSingle200) { DataManager.Instance.myMoney.Value += 2500; }

        else if (ach == gameAchievements.achKillWolfSingle200) { DataManager.Instance.myMoney.Value += 500; }
        else if (ach == gameAchievements.achKillWolfSingle500) { DataManager.Instance.myMoney.Value += 1000; }
        else if (ach == gameAchievements.achKillWolfSingle800) { DataManager.Instance.myMoney.Value += 2500; }

        else if (ach == gameAchievements.achRescue1000) { DataManager.Instance.myMoney.Value += 1000; }
        else if (ach == gameAchievements.achRescue5000) { DataManager.Instance.myMoney.Value += 2500; }

        else if (ach == gameAchievements.achKillWolf2000) { DataManager.Instance.myMoney.Value += 1000; }
        else if (ach == gameAchievements.achKillWolf10000) { DataManager.Instance.myMoney.Value += 2500; }

        else if (ach == gameAchievements.achKillFox100) { DataManager.Instance.myMoney.Value += 1000; }
        else if (ach == gameAchievements.achDogKill100) { }

        else if (ach == gameAchievements.achClearArea1) { DataManager.Instance.myMoney.Value += 1000; }
        else if (ach == gameAchievements.achClearArea2) { DataManager.Instance.myMoney.Value += 1500; }
        else if (ach == gameAchievements.achClearArea3) { DataManager.Instance.myMoney.Value += 2000; }

        else if (ach == gameAchievements.achBuyAnnie) { DataManager.Instance.myMoney.Value += 2000; }

        else if (ach == gameAchievements.achFence1) { DataManager.Instance.myMoney.Value += 500; }
        else if (ach == gameAchievements.achFence2) { DataManager.Instance.myMoney.Value += 1000; }
        else if (ach == gameAchievements.achFence3) { DataManager.Instance.myMoney.Value += 2500; }
    }

    /// <summary>
    /// Fills and shows the banner for one achievement unless one is already up. A second call
    /// during the 50 frames is dropped, not queued.
    /// </summary>
    public void showAchievement(gameAchievements ach)
    {
        if (bShowAchievement == true)
        {
            return;
        }

        bShowAchievement = true;
        // The banner lasts 50 Update frames, counted down in Update or cleared at once by
        // hideAchievement.
        achievementStayCount = 50;

        if (ach == gameAchievements.achRescueSingle50)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachRescueSingle50");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachRescueSingle50");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
        }
        else if (ach == gameAchievements.achRescueSingle100)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachRescueSingle100");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachRescueSingle100");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
        }
        else if (ach == gameAchievements.achRescueSingle200)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachRescueSingle200");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachRescueSingle200");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
        }
        else if (ach == gameAchievements.achKillWolfSingle200)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachKillWolfSingle200");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachKillWolfSingle200");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
        }
        else if (ach == gameAchievements.achKillWolfSingle500)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachKillWolfSingle500");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachKillWolfSingle500");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
        }
        else if (ach == gameAchievements.achKillWolfSingle800)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachKillWolfSingle800");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachKillWolfSingle800");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
        }
        else if (ach == gameAchievements.achRescue1000)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachRescue1000");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachRescue1000");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
        }
        else if (ach == gameAchievements.achRescue5000)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachRescue5000");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachRescue5000");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "resque";
        }
        else if (ach == gameAchievements.achKillWolf2000)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachKillWolf2000");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachKillWolf2000");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
        }
        else if (ach == gameAchievements.achKillWolf10000)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachKillWolf10000");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachKillWolf10000");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "kill";
        }
        else if (ach == gameAchievements.achKillFox100)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachKillFox100");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachKillFox100");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "inapp_won";
        }
        else if (ach == gameAchievements.achDogKill100)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachDogKill100");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachDogKill100");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "skill_dog";
        }
        else if (ach == gameAchievements.achClearArea1)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachClearArea1");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachClearArea1");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "skill_dog";
        }
        else if (ach == gameAchievements.achClearArea2)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachClearArea2");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachClearArea2");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "skill_dog";
        }
        else if (ach == gameAchievements.achClearArea3)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachClearArea3");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachClearArea3");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "skill_dog";
        }
        else if (ach == gameAchievements.achBuyAnnie)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachBuyAnnie");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachBuyAnnie");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "skill_dog";
        }
        else if (ach == gameAchievements.achFence1)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachFence1");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachFence1");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "skill_dog"; 
        }
        else if (ach == gameAchievements.achFence2)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachFence2");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachFence2");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "skill_dog";
        }
        else if (ach == gameAchievements.achFence3)
        {
            m_achievement.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.instance.Get("TitleOfachFence3");
            m_achievement.transform.FindChild("LabelDescription").GetComponent<UILabel>().text = Localization.instance.Get("TextOfachFence3");
            m_achievement.transform.FindChild("icon").GetComponent<UISlicedSprite>().spriteName = "skill_dog";
        }


        NGUITools.SetActive(m_achievement, true);
    }

    /// <summary>
    /// Unity's application pause callback. Going to the background pauses the game without the
    /// pause panel. Coming back calls Resume, which also hides the pause panel, clears buyPanelOn
    /// and sets timeScale to 1.
    /// </summary>
    public void OnApplicationPause(bool boolean)
    {
        if (boolean == true)
        {
            Pause();
        }
        else
        {
            Resume();
        }
    }

    /// <summary>
    /// Prepares the HUD at the start of a run when passed true; false does nothing. It maps the
    /// equipped items to icon sprites, selects the stone, turns off effect labels and the particle,
    /// and starts the music and the first-game help.
    /// </summary>
    public void SetActivity(bool _state)
    {
        if (_state)
        {
            NGUITools.SetActive(m_slot1.transform.FindChild("Choose").gameObject, true);
            NGUITools.SetActive(m_slot2.transform.FindChild("Choose").gameObject, true);

            m_stone.GetComponent<UICheckbox>().isChecked = true;

            OffEffectLabelActive();

            // itemSlot1 holds the bullet grade for the stone button. A grade with no case leaves
            // the previous sprite in place.
            switch (GameManager.Instance.itemSlot1)
            {
                case GameManager.bulletGrade.STONE: m_stoneSpriteName = SpriteName.bullet1; break;
                case GameManager.bulletGrade.MACE: m_stoneSpriteName = SpriteName.bullet2; break;
                case GameManager.bulletGrade.WEIGHT: m_stoneSpriteName = SpriteName.bullet3; break;
                case GameManager.bulletGrade.EGG: m_stoneSpriteName = SpriteName.egg; break;
                case GameManager.bulletGrade.FRUIT: m_stoneSpriteName = SpriteName.fruit; break;
                case GameManager.bulletGrade.TOOL: m_stoneSpriteName = SpriteName.spanner; break;
            }
            // itemSlot2 to itemSlot5 fill the sprite for slots 1 to 4. NULL hides the Choose icon
            // and leaves the slot's SpriteName field as it was.
            switch (GameManager.Instance.itemSlot2)
            {
                case GameManager.bulletOption.SHOT: m_slot1SpriteName = SpriteName.shot; break;
                case GameManager.bulletOption.PIERCE: m_slot1SpriteName = SpriteName.pierce; break;
                case GameManager.bulletOption.BOMB: m_slot1SpriteName = SpriteName.bomb; break;
                case GameManager.bulletOption.DOG: m_slot1SpriteName = SpriteName.dog; break;
                case GameManager.bulletOption.NULL: NGUITools.SetActive(m_slot1.transform.FindChild("Choose").gameObject, false); break;
            }
            switch (GameManager.Instance.itemSlot3)
            {
                case GameManager.bulletOption.SHOT: m_slot2SpriteName = SpriteName.shot; break;
                case GameManager.bulletOption.PIERCE: m_slot2SpriteName = SpriteName.pierce; break;
                case GameManager.bulletOption.BOMB: m_slot2SpriteName = SpriteName.bomb; break;
                case GameManager.bulletOption.DOG: m_slot2SpriteName = SpriteName.dog; break;
                case GameManager.bulletOption.NULL: NGUITools.SetActive(m_slot2.transform.FindChild("Choose").gameObject, false); break;
            }
            switch (GameManager.Instance.itemSlot4)
            {
                case GameManager.bulletOption.SHOT: m_slot3SpriteName = SpriteName.shot; break;
                case GameManager.bulletOption.PIERCE: m_slot3SpriteName = SpriteName.pierce; break;
                case GameManager.bulletOption.BOMB: m_slot3SpriteName = SpriteName.bomb; break;
                case GameManager.bulletOption.DOG: m_slot3SpriteName = SpriteName.dog; break;
                case GameManager.bulletOption.NULL: NGUITools.SetActive(m_slot3.transform.FindChild("Choose").gameObject, false); break;
            }
            switch (GameManager.Instance.itemSlot5)
            {
                case GameManager.bulletOption.SHOT: m_slot4SpriteName = SpriteName.shot; break;
                case GameManager.bulletOption.PIERCE: m_slot4SpriteName = SpriteName.pierce; break;
                case GameManager.bulletOption.BOMB: m_slot4SpriteName = SpriteName.bomb; break;
                case GameManager.bulletOption.DOG: m_slot4SpriteName = SpriteName.dog; break;
                case GameManager.bulletOption.NULL: NGUITools.SetActive(m_slot4.transform.FindChild("Choose").gameObject, false); break;
            }

            // Sprite and scale are both looked up by the SpriteName value. For example, pierce is
            // 2, giving "skill_pen" at 58 by 53.
            m_stone.transform.FindChild("Choose").GetComponent<UISlicedSprite>().spriteName = m_bulletSpriteNames[(int)m_stoneSpriteName];
            m_slot1.transform.FindChild("Choose").GetComponent<UISlicedSprite>().spriteName = m_bulletSpriteNames[(int)m_slot1SpriteName];
            m_slot2.transform.FindChild("Choose").GetComponent<UISlicedSprite>().spriteName = m_bulletSpriteNames[(int)m_slot2SpriteName];
            m_slot3.transform.FindChild("Choose").GetComponent<UISlicedSprite>().spriteName = m_bulletSpriteNames[(int)m_slot3SpriteName];
            m_slot4.transform.FindChild("Choose").GetComponent<UISlicedSprite>().spriteName = m_bulletSpriteNames[(int)m_slot4SpriteName];

            m_stone.transform.FindChild("Choose").transform.localScale = m_bulletSpriteScale[(int)m_stoneSpriteName];
            m_slot1.transform.FindChild("Choose").transform.localScale = m_bulletSpriteScale[(int)m_slot1SpriteName];
            m_slot2.transform.FindChild("Choose").transform.localScale = m_bulletSpriteScale[(int)m_slot2SpriteName];
            m_slot3.transform.FindChild("Choose").transform.localScale = m_bulletSpriteScale[(int)m_slot3SpriteName];
            m_slot4.transform.FindChild("Choose").transform.localScale = m_bulletSpriteScale[(int)m_slot4SpriteName];

            m_stone.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            m_slot1.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot2.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot3.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot4.transform.localScale = new Vector3(1f, 1f, 1f);

            // Starts every run with the stone as the confirmed selection, which the slot selectors
            // rely on.
            m_prevSelectSlot = m_stone;
            m_bulletPlusParticle.GetComponent<ParticleEmitter>().emit = false;


            // Plays the three tracks through SoundManager.PlayBGM with different flag
            // combinations. Their meaning is defined in SoundManager.
            StartCoroutine(ShowHelpPanel());

            SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.INTRO, false, false, 1.0f);
            SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.HOWLING, true, false, 1.0f);
            SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.INGAME, true, true, 1.0f);
        }
    }

    /// <summary>
    /// Waits half a second of scaled time, so it does not finish while timeScale is 0. It then
    /// shows the help panel only when DataManager.GameCount is 0, which BackMain raises at the end
    /// of each run.
    /// </summary>
    System.Collections.IEnumerator ShowHelpPanel()
    {
        yield return new WaitForSeconds(0.5f);
		if (DataManager.Instance.GameCount == 0)
		{
			UIController.Instance.CreateHelpPanel();
		}
    }

    /// <summary>
    /// Restarts the one-second simulated loading progress.
    /// </summary>
    public void SceneLoad()
    {
        m_time = m_loadingTime;

        StartCoroutine(StartLoading());
    }

    /// <summary>
    /// Reports the elapsed fraction each frame. After 0.25 s this gives (1 - 0.75) / 1 = 0.25.
    /// Time.deltaTime is scaled, so at timeScale 0 the bar stops moving.
    /// </summary>
    System.Collections.IEnumerator StartLoading()
    {
        while (m_time > 0.0f)
        {
            m_time -= Time.deltaTime;

            UIController.SetLoadingProgress((m_loadingTime - m_time) / m_loadingTime);

            yield return null;
        }

        // The last loop step can overshoot past 0 and report slightly more than 1, so the bar is
        // set to exactly 1 at the end.
        UIController.SetLoadingProgress(1.0f);
    }

    /// <summary>
    /// Closes the banner at once so that a buy panel can open over a clear screen. The countdown is
    /// cleared with it.
    /// </summary>
    void hideAchievement()
    {
        if (bShowAchievement == true)
        {
            achievementStayCount = 0;
            bShowAchievement = false;
            NGUITools.SetActive(m_achievement, false);
        }
    }

    /// <summary>
    /// Moves the check mark from the last confirmed button to slot 1.
    /// </summary>
    public void Slot1ReSelect()
    {
        m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = false;
        m_slot1.GetComponent<UICheckbox>().isChecked = true;
    }

    /// <summary>
    /// Handles a tap on slot 1, the item in itemSlot2. If the item is empty, or is already the
    /// current bullet, it restores the previous selection, pauses, and opens the buy panel for
    /// position 1. Otherwise it makes the item current and enlarges the slot.
    /// </summary>
    public void Slot1Select()
    {
        if (GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot2] == 0
            || GameManager.Instance.currBulletOption == GameManager.Instance.itemSlot2)
        {
            hideAchievement();

            // Re-checks the previous button and restores prevBulletOption, so the refused tap
            // leaves the selection as it was.
            m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;
            GameManager.Instance.currBulletOption = GameManager.Instance.prevBulletOption;


            bShowBuyPanel = true;
            Pause();
            m_buyOption = 1;
            m_buyPanel.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = m_buySpriteNames[m_buyOption];
            // The offered amount is ten times the base count for position index 0. A base count of
            // 3 shows "30".
            int val = DataManager.Instance.GetBulletBaseCounts(m_buyOption - 1) * 10;
            m_buyPanel.transform.FindChild("countLabel").GetComponent<UILabel>().text = val.ToString();
            NGUITools.SetActive(m_buyPanel, true);

            buyPanelOn = true;
            // moneySystem 0 prices with inGameBulletPrice and a diamond icon. Other systems use
            // inGameBulletPriceAlter and a wool icon, at index m_buyOption - 1.
            if (GameManager.moneySystem == 0)
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPrice[0];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            }
            else
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPriceAlter[0];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "wool";
            }
        }
        else
        {
            // The old option is saved in prevBulletOption so a later refused tap can restore it.
            GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
            GameManager.Instance.currBulletOption = GameManager.Instance.itemSlot2;
            print("Slot1");




            m_stone.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot1.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            m_slot2.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot3.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot4.transform.localScale = new Vector3(1f, 1f, 1f);

            // A dog item is a one-shot skill. It sets bDogSpecial and puts the check mark and 1.2
            // scale back on the previous button, which is enlarged here only if it was the stone
            // or slot 2. m_prevSelectSlot is left unchanged in this case.
            if (GameManager.Instance.itemSlot2 == GameManager.bulletOption.DOG || GameManager.Instance.itemSlot2 == GameManager.bulletOption.NULL || GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot2] == 0)
            {
                GameManager.Instance.bDogSpecial = true;
                m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;

                m_slot1.transform.localScale = new Vector3(1f, 1f, 1f);
                if (m_prevSelectSlot == m_stone)
                {
                    m_stone.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
                else if (m_prevSelectSlot == m_slot2)
                {
                    m_slot2.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
            }
            else
            {
                // Only a normal bullet becomes the new confirmed selection.
                m_prevSelectSlot = m_slot1;
            }
        }
    }

    /// <summary>
    /// Moves the check mark from the last confirmed button to slot 2.
    /// </summary>
    public void Slot2ReSelect()
    {
        m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = false;
        m_slot2.GetComponent<UICheckbox>().isChecked = true;
    }
    /// <summary>
    /// Same flow as Slot1Select for slot 2, which reads itemSlot3 and buy position 2.
    /// </summary>
    public void Slot2Select()
    {
        if (GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot3] == 0
                || GameManager.Instance.currBulletOption == GameManager.Instance.itemSlot3)
        {
            hideAchievement();

            m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;
            GameManager.Instance.currBulletOption = GameManager.Instance.prevBulletOption;


            bShowBuyPanel = true;
            Pause();
            m_buyOption = 2;
            m_buyPanel.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = m_buySpriteNames[m_buyOption];
            int val = DataManager.Instance.GetBulletBaseCounts(m_buyOption - 1) * 10;
            m_buyPanel.transform.FindChild("countLabel").GetComponent<UILabel>().text = val.ToString();
            NGUITools.SetActive(m_buyPanel, true);

            buyPanelOn = true;
            if (GameManager.moneySystem == 0)
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPrice[1];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            }
            else
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPriceAlter[1];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "wool";
            }
        }
        else
        {
            GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
            GameManager.Instance.currBulletOption = GameManager.Instance.itemSlot3;
            print("Slot2");




            m_stone.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot1.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot2.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            m_slot3.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot4.transform.localScale = new Vector3(1f, 1f, 1f);

            // Only DOG is treated as one-shot here. The previous button is enlarged again only if
            // it was the stone or slot 1.
            if (GameManager.Instance.itemSlot3 == GameManager.bulletOption.DOG)
            {
                GameManager.Instance.bDogSpecial = true;
                m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;

                m_slot2.transform.localScale = new Vector3(1f, 1f, 1f);
                if (m_prevSelectSlot == m_stone)
                {
                    m_stone.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
                else if (m_prevSelectSlot == m_slot1)
                {
                    m_slot1.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
            }
            else
            {
                m_prevSelectSlot = m_slot2;
            }

        }
    }
    /// <summary>
    /// Slot 3 reads itemSlot4. Its buy panel opens only when the item is empty; tapping it while it
    /// is already current uses it again.
    /// </summary>
    public void Slot3Select()
    {
        if (GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot4] == 0)
        {
            hideAchievement();

            m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;
            GameManager.Instance.currBulletOption = GameManager.Instance.prevBulletOption;


            bShowBuyPanel = true;
            Pause();
            m_buyOption = 3;
            m_buyPanel.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = m_buySpriteNames[m_buyOption];
            int val = DataManager.Instance.GetBulletBaseCounts(m_buyOption - 1) * 10;
            m_buyPanel.transform.FindChild("countLabel").GetComponent<UILabel>().text = val.ToString();
            NGUITools.SetActive(m_buyPanel, true);


            buyPanelOn = true;
            if (GameManager.moneySystem == 0)
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPrice[2];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            }
            else
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPriceAlter[2];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "wool";
            }
        }
        else
        {
            // Each use sets PetManager's bUseSazawhoo flag and counts toward skillUsedCount.
            // Unlike the other slots, no button is enlarged.
            PetManager.Instance.bUseSazawhoo = true;
            GameManager.Instance.skillUsedCount++;
            GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
            GameManager.Instance.currBulletOption = GameManager.Instance.itemSlot4;
            print("Slot3");




            m_stone.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot1.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot2.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot3.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot4.transform.localScale = new Vector3(1f, 1f, 1f);

            // A dog here also raises dogSpecialTotal, which checkAchievements compares with 100
            // for achDogKill100. The previous button gets its check mark and 1.2 scale back,
            // whichever button it was.
            if (GameManager.Instance.itemSlot4 == GameManager.bulletOption.DOG)
            {
                GameManager.Instance.bDogSpecial = true;
                DataManager.Instance.dogSpecialTotal++;
                m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;

                m_slot3.transform.localScale = new Vector3(1f, 1f, 1f);
                m_prevSelectSlot.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            }
            else
            {
                m_prevSelectSlot = m_slot3;
            }
        }
    }
    /// <summary>
    /// Moves the check mark from the last confirmed button to slot 4.
    /// </summary>
    public void Slot4ReSelect()
    {
        m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = false;
        m_slot4.GetComponent<UICheckbox>().isChecked = true;
    }

    /// <summary>
    /// Same flow as Slot1Select for slot 4, which reads itemSlot5 and buy position 4.
    /// </summary>
    public void Slot4Select()
    {
        if (GameManager.Instance.bulletCounts[(int)GameManager.Instance.itemSlot5] == 0
                || GameManager.Instance.currBulletOption == GameManager.Instance.itemSlot5)
        {
            hideAchievement();

            m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;
            GameManager.Instance.currBulletOption = GameManager.Instance.prevBulletOption;

            bShowBuyPanel = true;
            Pause();
            m_buyOption = 4;
            m_buyPanel.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = m_buySpriteNames[m_buyOption];
            int val = DataManager.Instance.GetBulletBaseCounts(m_buyOption - 1) * 10;
            m_buyPanel.transform.FindChild("countLabel").GetComponent<UILabel>().text = val.ToString();
            NGUITools.SetActive(m_buyPanel, true);

            buyPanelOn = true;
            if (GameManager.moneySystem == 0)
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPrice[3];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            }
            else
            {
                m_buyPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.inGameBulletPriceAlter[3];
                m_buyPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "wool";
            }
        }
        else
        {
            GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;
            GameManager.Instance.currBulletOption = GameManager.Instance.itemSlot5;
            print("Slot4");




            m_stone.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot1.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot2.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot3.transform.localScale = new Vector3(1f, 1f, 1f);
            m_slot4.transform.localScale = new Vector3(1.2f, 1.2f, 1f);

            if (GameManager.Instance.itemSlot5 == GameManager.bulletOption.DOG)
            {
                GameManager.Instance.bDogSpecial = true;
                m_prevSelectSlot.GetComponent<UICheckbox>().isChecked = true;

                m_slot4.transform.localScale = new Vector3(1f, 1f, 1f);
                if (m_prevSelectSlot == m_stone)
                {
                    m_stone.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
                else if (m_prevSelectSlot == m_slot1)
                {
                    m_slot1.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                }
            }
            else
            {
                m_prevSelectSlot = m_slot4;
            }
        }
    }

    /// <summary>
    /// Selects the base weapon by setting currBulletOption to NULL and confirming the stone. With
    /// no stones left it opens the refill purchase. Otherwise, at clip level 0, it starts a reload.
    /// </summary>
    public void StoneSelect()
    {
        print("Stone");
        GameManager.Instance.prevBulletOption = GameManager.Instance.currBulletOption;

        GameManager.Instance.currBulletOption = GameManager.bulletOption.NULL;
        m_stone.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        m_slot1.transform.localScale = new Vector3(1f, 1f, 1f);
        m_slot2.transform.localScale = new Vector3(1f, 1f, 1f);
        m_slot3.transform.localScale = new Vector3(1f, 1f, 1f);
        m_slot4.transform.localScale = new Vector3(1f, 1f, 1f);
        m_prevSelectSlot = m_stone;

        if (GameManager.Instance.bulletCounts[0] <= 0)
        {
            showBuyBullets();
        }
        else
        {
            if (DataManager.Instance.clipLevel == 0)
            {
                GameManager.Instance.startReload();
            }
        }
    }

    /// <summary>
    /// Forces the stone to be selected and checked, for use when the current item can no longer be
    /// fired.
    /// </summary>
    public void SlotItemZero()
    {
        m_stone.GetComponent<UICheckbox>().isChecked = true;
        m_prevSelectSlot = m_stone;
        StoneSelect();
    }

    /// <summary>
    /// Spends one fox to call GameManager.callFox. With none left it pauses and opens the fox buy
    /// panel, priced the same way as the bullet panels.
    /// </summary>
    void FoxSelect()
    {
        if (DataManager.Instance.foxCount > 0)
        {
            GameManager.Instance.callFox();
            DataManager.Instance.foxCount--;
        }
        else
        {
            hideAchievement();

            bShowBuyPanel = true;
            Pause();
            NGUITools.SetActive(m_buyFoxPanel, true);
            buyPanelOn = true;
            if (GameManager.moneySystem == 0)
            {
                m_buyFoxPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.foxPrice;
                m_buyFoxPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            }
            else
            {
                m_buyFoxPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = string.Empty + DataManager.Instance.foxPriceAlter;
                m_buyFoxPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "wool";
            }
        }
    }

    /// <summary>
    /// Opens the pause menu unless a buy panel is open.
    /// </summary>
    void PauseOn()
    {

        if (buyPanelOn == true) { return; }

        NGUITools.SetActive(m_pausePanel, true);

        pauseOn = true;

        Pause();
    }

    /// <summary>
    /// Freezes the game by setting timeScale to 0 and the state to PAUSE, and mutes music and
    /// effects. Showing a panel is left to the caller.
    /// </summary>
    void Pause()
    {
        Time.timeScale = 0f;
        GameManager.Instance.currState = GameManager.gameState.PAUSE;

        SoundManager.Instance.MuteBgmSwitch(true);
        SoundManager.Instance.MuteEffSwitch(true);
    }

    /// <summary>
    /// Closes the pause panel if it is open, clears buyPanelOn, returns to GAME state at timeScale
    /// 1, and unmutes each sound channel only if the player's setting has it on.
    /// </summary>
    public void Resume()
    {
        if (pauseOn == true)
        {
            pauseOn = false;
            NGUITools.SetActive(m_pausePanel, false);
        }

        if (buyPanelOn == true)
        {
            buyPanelOn = false;
        }

        GameManager.Instance.currState = GameManager.gameState.GAME;
        Time.timeScale = 1f;

        if (SoundManager.Instance.m_isBGMSoundPlay)
        {
            SoundManager.Instance.MuteBgmSwitch(false);
        }
        if (SoundManager.Instance.m_isEffectSoundPlay)
        {
            SoundManager.Instance.MuteEffSwitch(false);
        }
    }

    /// <summary>
    /// Leaves the run for the lobby from the pause menu.
    /// </summary>
    void BackMain()
    {
		Time.timeScale = 1f;
		// timeScale and the fence object are reset before the buy-panel check, so they change even
		// when the method then returns.
		Fences[DataManager.Instance.Fence].SetActive(false);
        if (buyPanelOn == true) { return; }
        // A boss round left from the pause ends with its run, so its countdown does not go on in the next.
        bRevanging = false;
        NGUITools.SetActive(m_RevangePanel, false);
        // Counts the finished run and banks the money gained. The rising GameCount is what stops
        // ShowHelpPanel from showing again.
        DataManager.Instance.GameCount++;
        DataManager.Instance.addGainedMoney();
        UIController.SwitchScene(UIController.EUIScene.Lobby);
        GameManager.Instance.currState = GameManager.gameState.MENU;

        // Unmutes only the channels the player has enabled, the same way Resume does.
        if (SoundManager.Instance.m_isBGMSoundPlay)
        {
            SoundManager.Instance.MuteBgmSwitch(false);
        }
        if (SoundManager.Instance.m_isEffectSoundPlay)
        {
            SoundManager.Instance.MuteEffSwitch(false);
        }

        // The coroutine waits half a second of scaled time, which is 1 again by this point, and
        // then switches the music.
        StartCoroutine(MainSoundPlay());

        // Hides the sibling pause panel by name under the same parent.
        transform.parent.FindChild("Panel Pause").gameObject.SetActive(false);
    }

    /// <summary>
    /// Calls SoundManager.PlayBGM for INGAME and INTRO with different flags and volume than
    /// SetActivity uses.
    /// </summary>
    System.Collections.IEnumerator MainSoundPlay()
    {
        yield return new WaitForSeconds(0.5f);
        SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.INGAME, false, false, 1f);
        SoundManager.Instance.PlayBGM(SoundManager.BGMLIST.INTRO, true, true, 0.6f);
    }

    /// <summary>
    /// Emits the bullet-plus particle for one second of scaled time. While paused, it keeps
    /// emitting until time runs again.
    /// </summary>
    public void ShowBulletPlusParticle()
    {
        StartCoroutine(BulletPlusParticle());
    }

    System.Collections.IEnumerator BulletPlusParticle()
    {
        m_bulletPlusParticle.GetComponent<ParticleEmitter>().emit = true;
        yield return new WaitForSeconds(1f);
        m_bulletPlusParticle.GetComponent<ParticleEmitter>().emit = false;
    }

    /// <summary>
    /// Rewinds and replays the wave label's position and rotation tweens from the start.
    /// </summary>
    public void ChangeWaveAnimation()
    {
        m_waveLabel.GetComponent<TweenPosition>().Reset();
        m_waveLabel.GetComponent<TweenPosition>().Play(true);
        m_waveLabel.GetComponent<TweenRotation>().Reset();
        m_waveLabel.GetComponent<TweenRotation>().Play(true);
    }

    /// <summary>
    /// Shows the combo label if hidden, replays its scale animation and fade, and prints the combo
    /// count followed by a suffix wrapped in an NGUI colour tag.
    /// </summary>
    public void ComboUpAnimation()
    {
        if (!m_comboLabel.activeSelf)
        {
            m_comboLabel.SetActive(true);
        }

        m_comboLabel.animation.Play("combo_scale");
        m_comboLabel.GetComponent<TweenAlpha>().Reset();
        m_comboLabel.GetComponent<TweenAlpha>().Play(true);
        m_comboLabel.GetComponent<UILabel>().text = ScoreManager.Instance.GetComboCount().ToString() + " [ffc800]连击[-]";
    }

    /// <summary>
    /// Shows and replays the bonus label, reading ScoreManager.GetComboBonus as "+ n".
    /// </summary>
    public void ComboBonusAnimation()
    {
        if (!m_bonusScoreLabel.activeSelf)
        {
            m_bonusScoreLabel.SetActive(true);
        }

        m_bonusScoreLabel.animation.Play("bonus_scale");
        m_bonusScoreLabel.GetComponent<TweenAlpha>().Reset();
        m_bonusScoreLabel.GetComponent<TweenAlpha>().Play(true);
        m_bonusScoreLabel.GetComponent<TweenPosition>().Reset();
        m_bonusScoreLabel.GetComponent<TweenPosition>().Play(true);

        m_bonusScoreLabel.GetComponent<UILabel>().text = "+ " + ScoreManager.Instance.GetComboBonus().ToString();
    }

    /// <summary>
    /// Hides both combo labels when a combo breaks.
    /// </summary>
    public void ComboFailed()
    {
        m_comboLabel.SetActive(false);
        m_bonusScoreLabel.SetActive(false);
    }


    /// <summary>
    /// Shows both coin pop-up parts if either is hidden, so they always appear together, then
    /// restarts their tweens with shiningCoins as "+ n".
    /// </summary>
    public void GetCoinAnimation()
    {
        if (!(m_GetCoinLabel.activeSelf) || !(m_GetCoinSprite.activeSelf))
        {
            m_GetCoinSprite.SetActive(true);
            m_GetCoinLabel.SetActive(true);
        }

        m_GetCoinSprite.GetComponent<TweenPosition>().Reset();
        m_GetCoinSprite.GetComponent<TweenPosition>().Play(true);
        m_GetCoinSprite.GetComponent<TweenAlpha>().Reset();
        m_GetCoinSprite.GetComponent<TweenAlpha>().Play(true);
        m_GetCoinLabel.GetComponent<TweenPosition>().Reset();
        m_GetCoinLabel.GetComponent<TweenPosition>().Play(true);
        m_GetCoinLabel.GetComponent<TweenAlpha>().Reset();
        m_GetCoinLabel.GetComponent<TweenAlpha>().Play(true);
        m_GetCoinLabel.GetComponent<UILabel>().text = "+ " + shiningCoins.ToString();
    }

    /// <summary>
    /// Hides all four pop-up effect labels. SetActivity calls it at the start of each run.
    /// </summary>
    public void OffEffectLabelActive()
    {
        m_comboLabel.SetActive(false);
        m_bonusScoreLabel.SetActive(false);
        m_GetCoinLabel.SetActive(false);
        m_GetCoinSprite.SetActive(false);
    }

    /// <summary>
    /// Confirms the slot buy panel. moneySystem 0 opens the store purchase matching m_buyOption; an
    /// option outside 1 to 4 buys nothing. The game stays paused here.
    /// </summary>
    void inGameBuy()
    {
        NGUITools.SetActive(m_buyPanel, false);
        bShowBuyPanel = false;

        if (GameManager.moneySystem == 0)
        {
            if (m_buyOption == 1)
            {
                NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyInGameBullet1);
            }
            else if (m_buyOption == 2)
            {
                NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyInGameBullet2);
            }
            else if (m_buyOption == 3)
            {
                NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyInGameBullet3);
            }
            else if (m_buyOption == 4)
            {
                NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppBuyInGameBullet4);
            }
        }
        else
        {
            // The wool path checks the balance first, then completes the item with id 11 + option,
            // giving 12 to 15 for slots 1 to 4. Wool is deducted only on success, and a short
            // balance opens the wool store.
            int price = DataManager.Instance.inGameBulletPriceAlter[m_buyOption - 1];
            if (DataManager.Instance.myWool.Value - price >= 0)
            {
                NativeExtention.Instance.CompleteInAppPurchase("" + (11 + m_buyOption));
                DataManager.Instance.myWool.Value -= price;
            }
            else
            {
                lackWool();
            }
        }
    }

    /// <summary>
    /// Confirms the fox purchase. buyPanelOn stays true until a later Resume.
    /// </summary>
    void inGameBuyFox()
    {
        buyPanelOn = true;
        bShowBuyPanel = false;
        if (GameManager.moneySystem == 0)
        {
            NGUITools.SetActive(m_buyFoxPanel, false);
            NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppCallFoxInGame);
        }
        else
        {
            NGUITools.SetActive(m_buyFoxPanel, false);
            int price = DataManager.Instance.foxPriceAlter;
            if (DataManager.Instance.myWool.Value - price >= 0)
            {
                // Id 17 completes the fox purchase on the wool path, paid the same way as bullets.
                NativeExtention.Instance.CompleteInAppPurchase("" + 17);
                DataManager.Instance.myWool.Value -= price;
            }
            else
            {
                Debug.Log("lack wool");
                lackWool();
            }
        }
    }

    /// <summary>
    /// Opens the stone refill purchase once, blocking repeats through bShowBuyPanel. It stops time
    /// directly, but changes the state to PAUSE only on the special-offer path.
    /// </summary>
    public void showBuyBullets()
    {
        if (bShowBuyPanel == true)
        {
            return;
        }

        bShowBuyPanel = true;
        buyPanelOn = true;

        Time.timeScale = 0;

        int price = DataManager.Instance.bulletPrice;
        // If the coin balance covers bulletPrice, it offers a coin refill. Otherwise it shows the
        // special offer panel instead.
        if (DataManager.Instance.myMoney.Value - price >= 0)
        {
            NGUITools.SetActive(m_buyBulletPanel, true);
            m_buyBulletPanel.transform.FindChild("item").GetComponent<UISlicedSprite>().spriteName = m_bulletSpriteNames[(int)m_stoneSpriteName];
        }
        else
        {
            NGUITools.SetActive(m_buySpecialPanel, true);
            GameManager.Instance.currState = GameManager.gameState.PAUSE;

            if (GameManager.moneySystem == 0)
            {
                // The price is GetCoinPrice(1, 2) divided by 10 as a float, so a returned 60 shows
                // as "6". For moneySystem other than 0 the label is left unchanged.
                m_buySpecialPanel.transform.FindChild("Price Label").GetComponent<UILabel>().text = "" + (DataManager.Instance.GetCoinPrice(1, 2) / 10f).ToString();
                m_buySpecialPanel.transform.FindChild("CoinSprite").GetComponent<UISprite>().spriteName = "diamond";
            }
        }
    }

    /// <summary>
    /// Buys the special offer through the store with purchaseWay set to 1. For moneySystem other
    /// than 0 nothing happens and the panel stays open.
    /// </summary>
    void inGameBuySpecial()
    {
        if (GameManager.moneySystem == 0)
        {
            NGUITools.SetActive(m_buySpecialPanel, false);
            bShowBuyPanel = false;

            DataManager.Instance.purchaseWay = (int)1;
            NativeExtention.Instance.InAppPurchase(NativeExtention.EInAppPurchseID.InAppPurchaseC03);
        }
    }

    /// <summary>
    /// Resumes first, then checks the coin balance again and pays bulletPrice for a full refill.
    /// Without enough coins it only logs and the panel is already closed.
    /// </summary>
    void inGameBuyBullets()
    {
        Resume();
        bShowBuyPanel = false;
        NGUITools.SetActive(m_buyBulletPanel, false);

        int price = DataManager.Instance.bulletPrice;

        if (DataManager.Instance.myMoney.Value - price >= 0)
        {
            DataManager.Instance.myMoney.Value -= price;
            refillBullets();
        }
        else
        {
            Debug.Log("lack money");
        }
    }

    /// <summary>
    /// Refills the stone stock from the clip tables at DataManager.clipLevel, then starts a reload.
    /// clipLevel must be a valid index into both tables, and the new clipSize becomes the slider's
    /// divisor in Update.
    /// </summary>
    public void refillBullets()
    {
        DataManager.Instance.clipMax = DataManager.Instance.clipMaxData[DataManager.Instance.clipLevel];
        DataManager.Instance.clipSize = DataManager.Instance.clipSizeData[DataManager.Instance.clipLevel];
        GameManager.Instance.bulletCounts[0] = DataManager.Instance.clipMax;
        GameManager.Instance.startReload();
    }

    /// <summary>
    /// Each leave handler closes its panel, clears bShowBuyPanel and resumes play.
    /// </summary>
    void leaveGameBuy()
    {
        bShowBuyPanel = false;
        NGUITools.SetActive(m_buyPanel, false);
        Resume();
    }

    void leaveGameBuyBullets()
    {
        Resume();
        NGUITools.SetActive(m_buyBulletPanel, false);
        bShowBuyPanel = false;
    }

    void leaveGameBuySpecial()
    {
        Resume();
        NGUITools.SetActive(m_buySpecialPanel, false);
        bShowBuyPanel = false;
    }

    void leaveGameBuyFox()
    {
        Resume();
        NGUITools.SetActive(m_buyFoxPanel, false);
        bShowBuyPanel = false;
    }

    /// <summary>
    /// Starts the final-wolf round. Resume runs first so timeScale is 1 and FixedUpdate ticks. Any
    /// buy panel is closed, and the countdown is set to 500 steps with full health.
    /// </summary>
    public void startFinalWolf()
    {
        Resume();
        NGUITools.SetActive(m_buyPanel, false);
        NGUITools.SetActive(m_buyFoxPanel, false);
        NGUITools.SetActive(m_RevangePanel, true);
        bRevanging = true;
        countdownNumber = 500;
        beatCount = 0;


        wolfHP = 100f;
        m_RevangePanel.transform.FindChild("Progress Bar").GetComponent<UISlider>().sliderValue = wolfHP / 100f;
    }

    /// <summary>
    /// Left-hand hit: shows the hit pose for five frames and removes exactly 1 HP, because
    /// Random.Range(int, int) excludes its upper bound. The bar then reads wolfHP/100, so 99 gives
    /// 0.99.
    /// </summary>
    void beatFinalWolfLeft()
    {
        Debug.Log("beat wolf");
        m_RevangePanel.transform.FindChild("wolf").GetComponent<UISlicedSprite>().spriteName = "BOOS2";
        m_RevangePanel.transform.FindChild("leftHand").GetComponent<UISlicedSprite>().spriteName = "finger4";
        revangingCount = 5;

        beatCount++;

        wolfHP -= UnityEngine.Random.Range(1, 2);
        m_RevangePanel.transform.FindChild("Progress Bar").GetComponent<UISlider>().sliderValue = wolfHP / 100f;
    }

    /// <summary>
    /// Right-hand hit, with the same 1 HP loss and five-frame pose as the left hand.
    /// </summary>
    void beatFinalWolfRight()
    {
        Debug.Log("beat wolf");
        m_RevangePanel.transform.FindChild("wolf").GetComponent<UISlicedSprite>().spriteName = "BOOS3";
        m_RevangePanel.transform.FindChild("rightHand").GetComponent<UISlicedSprite>().spriteName = "finger2";
        revangingCount = 5;

        beatCount++;
        wolfHP -= UnityEngine.Random.Range(1, 2);
        m_RevangePanel.transform.FindChild("Progress Bar").GetComponent<UISlider>().sliderValue = wolfHP / 100f;
    }

    /// <summary>
    /// Maps a quest number to an icon sprite name: 0 to 5 "kill", 9 "inapp_won", 100 "resque", 101
    /// to 104 a skill sprite. Any other number also gives "kill".
    /// </summary>
    string getQuestIcon(int questNumber)
    {
        if (questNumber == 0)
        {
            return "kill";
        }
        if (questNumber == 1)
        {
            return "kill";
        }
        if (questNumber == 2)
        {
            return "kill";
        }
        if (questNumber == 3)
        {
            return "kill";
        }
        if (questNumber == 4)
        {
            return "kill";
        }
        if (questNumber == 5)
        {
            return "kill";
        }
        if (questNumber == 9)
        {
            return "inapp_won";
        }
        if (questNumber == 100)
        {
            return "resque";
        }
        if (questNumber == 101)
        {
            return "skill_shot";
        }
        if (questNumber == 102)
        {
            return "skill_pen";
        }
        if (questNumber == 103)
        {
            return "skill_dog";
        }
        if (questNumber == 104)
        {
            return "skill_bomb";
        }
        return "kill";
    }

    /// <summary>
    /// Shows a random line from one of three speakers and replays the fade on avatar, frame and
    /// text.
    /// </summary>
    public void showTalk()
    {
        m_talk.SetActive(true);
        // The int overload of Random.Range excludes its maximum, so speaker is 0 to 2 and
        // lineNumber is 1 to 6. This forms keys such as "wolfTalk4".
        int speaker = UnityEngine.Random.Range(0, 3);
        int lineNumber = UnityEngine.Random.Range(0, 6) + 1;
        if (speaker == 0)
        {
            m_talk.transform.FindChild("Avatar").GetComponent<UISprite>().spriteName = "redtalk";
            m_talk.transform.FindChild("talkLabel").GetComponent<UILabel>().text = string.Empty + Localization.instance.Get("redTalk" + lineNumber);
        }
        else if (speaker == 1)
        {
            m_talk.transform.FindChild("Avatar").GetComponent<UISprite>().spriteName = "wolfkingtalk";
            m_talk.transform.FindChild("talkLabel").GetComponent<UILabel>().text = string.Empty + Localization.instance.Get("wolfTalk" + lineNumber);
        }
        else
        {
            m_talk.transform.FindChild("Avatar").GetComponent<UISprite>().spriteName = "grandmatalk";
            m_talk.transform.FindChild("talkLabel").GetComponent<UILabel>().text = string.Empty + Localization.instance.Get("grandmaTalk" + lineNumber);
        }
        m_talk.transform.FindChild("Avatar").GetComponent<TweenAlpha>().Reset();
        m_talk.transform.FindChild("frame").GetComponent<TweenAlpha>().Reset();
        m_talk.transform.FindChild("talkLabel").GetComponent<TweenAlpha>().Reset();
        m_talk.transform.FindChild("Avatar").GetComponent<TweenAlpha>().Play(true);
        m_talk.transform.FindChild("frame").GetComponent<TweenAlpha>().Play(true);
        m_talk.transform.FindChild("talkLabel").GetComponent<TweenAlpha>().Play(true);
    }

    public void hideTutor()
    {
        m_tutor.SetActive(false);
    }

    /// <summary>
    /// Shows the tutorial bubble with the text key "tutorTalk" plus the step number. Step 3 uses
    /// the wolf-king avatar and every other step the red one.
    /// </summary>
    public void showTutor(int step)
    {
        m_tutor.SetActive(true);
        int speaker = 0;
        if (step == 3)
        {
            speaker = 1;
        }
        if (speaker == 0)
        {
            m_tutor.transform.FindChild("Avatar").GetComponent<UISprite>().spriteName = "redtalk";
        }
        else if (speaker == 1)
        {
            m_tutor.transform.FindChild("Avatar").GetComponent<UISprite>().spriteName = "wolfkingtalk";
        }
        else
        {
            m_tutor.transform.FindChild("Avatar").GetComponent<UISprite>().spriteName = "grandmatalk";
        }
        m_tutor.transform.FindChild("talkLabel").GetComponent<UILabel>().text = string.Empty + Localization.instance.Get("tutorTalk" + step);
    }

    /// <summary>
    /// Pauses and opens the in-game store in its wool state with the lack notice shown. Both wool
    /// purchase paths call it when the balance is short.
    /// </summary>
    public void lackWool()
    {
        Pause();
        NGUITools.SetActive(m_inGameBuy, true);
        m_inGameBuy.GetComponent<InAppManager>().SetInAppState(InAppManager.EInAppState.Wool);
        NGUITools.SetActive(m_inGameBuy.transform.FindChild("LackLabel").gameObject, true);
    }

    /// <summary>
    /// Closes the wool store and resumes play.
    /// </summary>
    public void closeBuyWool()
    {
        Resume();
        NGUITools.SetActive(m_inGameBuy, false);
    }
}
