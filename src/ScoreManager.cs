/*
 * Keeps one round's score, combo, combo bonus and coin reward in ProtectType holders behind a
 * lazily created singleton. CheckCombo increments the combo and stamps the hit time; while a combo
 * is active, Update calls CheckComboDelay, which after 3 seconds without a hit stores the best
 * combo and resets. Score gains multiply a base value by the combo count plus the current level.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreManager : MonoBehaviour {

	static ScoreManager _instance;
	
	ProtectType foxScore;
	
	public ProtectType p_gameScore;			// 유저의 현재 게임 스코어
	public ProtectType p_combo;
	public ProtectType p_comboBonus;			// 최근 콤보 보너스
	public ProtectType p_bestCombo;			// 콤보 체크
	public ProtectType p_getCoin;
	
	private float m_startTime;				// 타임 체크
	private int m_oldCombo;					// 받아질 콤보
	
	private bool bComboPlay;
	
	
	/// <summary>
	/// Indexed by enemy kind 0 to 5; any other kind throws when indexed.
	/// </summary>
	readonly int[] wolfScore = { 10,30,20,50,40,50 };			// 늑대별 기준 점수
	readonly int sheepScore = 50; 
	
	static Dictionary<string, int> cd;
	/// <summary>
	/// Same lazy pattern as other singletons here, creating a "gameManager" object when none
	/// exists.
	/// </summary>
	public static ScoreManager Instance
	{
		get 
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType(typeof(ScoreManager)) as ScoreManager;
				
				if( _instance == null )
				{
					GameObject gameManager = new GameObject("gameManager");					
					_instance = gameManager.AddComponent<ScoreManager>();
				}
			}
				
			return _instance;
		}
	}	
	
	public void OnApplicationQuit()
	{
		_instance = null;
	}
	
	void Start () {
	
		p_gameScore = new ProtectType();
		p_combo = new ProtectType();
		p_comboBonus = new ProtectType();
		p_bestCombo = new ProtectType();
		p_getCoin = new ProtectType();
		
		// The fox's flat 500 serves both as the fox combo bonus and in AddFoxScore.
		foxScore = new ProtectType(500);	
		
		p_gameScore.Value = 0;
		p_combo.Value = 0;
		p_comboBonus.Value = 0;
		p_bestCombo.Value = 0;
		
		m_startTime = 0;
		bComboPlay = false;
	}
	
	
	
	/// <summary>
	/// A miss changes nothing; only hits raise the combo. For kind 2 with the combo now 3 and
	/// currLevel 4, the bonus is 20 * (3 + 4) = 140.
	/// </summary>
	public void CheckCombo( bool _bHit, int _enemyKind = 0, int _curHp = 0 )
	{ 
		
		if( _bHit )
		{			
			p_combo.Value ++;
			
			m_startTime = Time.time;
			m_oldCombo = p_combo.Value;
			bComboPlay = true;
			
			if( _enemyKind == 5 )
			{				
				p_comboBonus.Value = foxScore.Value;
			}
			else
			{				
				p_comboBonus.Value = wolfScore[ _enemyKind ] * ( p_combo.Value + GameManager.Instance.currLevel );
			}
						
			UIGameController.Instance.ComboUpAnimation();
			// 늑대 HP 0 일 때만.....ㅋ
			if( _curHp <= 0 )
				UIGameController.Instance.ComboBonusAnimation();
		}
	}

	void CheckComboDelay()
	{
		float curTime = Time.time;
		// m_oldCombo and p_combo move together on each hit, so this resets 3 seconds after the
		// last hit.
		if( curTime - m_startTime > 3.0f && m_oldCombo >= p_combo.Value )
		{
			if( p_bestCombo.Value < p_combo.Value )
				p_bestCombo.Value = p_combo.Value;
			
			p_combo.Value = 0;
			p_comboBonus.Value = 0;
			
			bComboPlay = false;
		}
	}
	
	public void AddScore( int _enemyKind )
	{
		int _combo = p_combo.Value;
		
		// Kind 0 with combo 2 and level 1 scores 10 * (2 + 1) = 30.
		int _score = wolfScore[ _enemyKind ] * ( _combo + GameManager.Instance.currLevel );
		
		p_gameScore.Value += _score;
	}
	
	public void AddSaveScore()
	{
		int saveScore = sheepScore * ( p_combo.Value + GameManager.Instance.currLevel );
		
		p_comboBonus.Value = saveScore;
		p_gameScore.Value += saveScore;
	}
	
	/// <summary>
	/// Overwrites the reward rather than adding to it; an unknown name leaves the previous value in
	/// place.
	/// </summary>
	public void GetCoin( string _name, int _enemyKind = 0 )
	{
		switch( _name )
		{
			case "fox":
				p_getCoin.Value = 10 + DataManager.Instance.gameLevel.Value;
				break;
			case "wolf":
				if( _enemyKind == 3 )
				{
					p_getCoin.Value = 3;
				}
				else if( _enemyKind == 1 || _enemyKind == 4 )
				{ 
					p_getCoin.Value = 2;
				}
				else
				{
					p_getCoin.Value = 1;
				}
				break;
			case "sheep":
				p_getCoin.Value = GameManager.Instance.currLevel;
				break;
		}
	}

	public int GetBonusScore()
	{
		int level = DataManager.Instance.gameLevel.Value;
						
		// Adds 1% of the score per game level, truncated: score 1234 at level 3 gives 37.
		return (int)(p_gameScore.Value * level * 0.01f);
	}
	
	public void AddFoxScore()
	{
		p_gameScore.Value += foxScore.Value;
	}
	
	/// <summary>
	/// Leaves the combo bonus and coin reward at their last values.
	/// </summary>
	public void InitScore()
	{
		p_gameScore.Value = 0;
		p_combo.Value = 0;
		p_bestCombo.Value = 0;
		
		bComboPlay = false;
	}
	
	public int GetComboCount()
	{ 
		return p_combo.Value;
	}
	
	public int GetComboBonus()
	{
		return p_comboBonus.Value;
	}
	
	public int GetGameScore()
	{
		return p_gameScore.Value;
	}
	
	void Update () {
		
		
		
		if( bComboPlay )
		{	
			CheckComboDelay();
		}
		
	}
}
