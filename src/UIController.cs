using UnityEngine;

/// <summary>
/// Switches between the lobby and game UI roots, drives the loading bar, the help panel and the
/// stage panel, and holds the level rule: the level follows the best score.
/// </summary>
public class UIController : MonoBehaviour
{
	public enum EUIScene { Lobby = 0, Game }

	/// <summary>
	/// Points of best score per character level: level = 1 + bestScore / SCORE_PER_LEVEL.
	/// </summary>
	public const int SCORE_PER_LEVEL = 5000;

	private static UIController _instance;
	public static UIController Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType(typeof(UIController)) as UIController;

				if( _instance == null )
				{
					_instance = new GameObject("UI").AddComponent<UIController>();
				}
			}

			return _instance;
		}
	}

	public GameObject m_lobbyRoot;
	public GameObject m_gameRoot;
	public UILobbyController m_lobbyController;
	public UIGameController m_gameController;

	public GameObject m_loadingPanel;
	public UISlider m_loadingBar;
	public GameObject m_helpPanel;
	public UIEventListener m_helpListener;
	public GameObject m_stagePanel;

	public int m_prevBestScore;
	public int m_prevLevel;
	public bool m_isGuest = false;		// there is no sign-in, so the player is never a guest

	/// <summary>
	/// The part of the next level reached, in percent: a best score of 7500 gives 50.
	/// </summary>
	public int CharacterLevelPercent
	{
		get
		{
			return (DataManager.Instance.bestScore.Value % SCORE_PER_LEVEL) * 100 / SCORE_PER_LEVEL;
		}
	}

	void Start()
	{
		m_helpListener.onClick = OnHelpClick;
		SwitchScene(EUIScene.Lobby);
	}

	void OnHelpClick(GameObject go)
	{
		NGUITools.SetActive(m_helpPanel, false);
	}

	public static void SwitchScene(EUIScene _scene)
	{
		UIController ui = Instance;
		bool toGame = (_scene == EUIScene.Game);

		NGUITools.SetActive(ui.m_gameRoot, toGame);
		NGUITools.SetActive(ui.m_lobbyRoot, !toGame);

		if( toGame )
		{
			ui.m_lobbyController.SetActivity(false);
			ui.m_gameController.SetActivity(true);
			ui.CreateLoadingPanel(true);
			ui.m_gameController.SceneLoad();
		}
		else
		{
			// A story run hides the lobby panel and the mode buttons under the root; the lobby shows
			// them again, and a game-over panel left up goes.
			NGUITools.SetActive(ui.m_lobbyController.gameObject, true);
			NGUITools.SetActive(ui.m_lobbyRoot.transform.FindChild("Buttons").gameObject, true);
			NGUITools.SetActive(UIGameOverController.Instance.m_panel, false);
			ui.m_gameController.SetActivity(false);
			ui.m_lobbyController.SetActivity(true);
			ui.m_lobbyController.SceneLoad();
		}
	}

	public static void SetLoadingProgress(float _progress)
	{
		Instance.m_loadingBar.sliderValue = _progress;

		if( _progress >= 1.0f )
		{
			NGUITools.SetActive(Instance.m_loadingPanel, false);
		}
	}

	public void CreateLoadingPanel(bool _show)
	{
		NGUITools.SetActive(m_loadingPanel, _show);

		if( _show )
		{
			m_loadingBar.sliderValue = 0;
		}
	}

	public void CreateHelpPanel()
	{
		NGUITools.SetActive(m_helpPanel, true);
	}

	/// <summary>
	/// Shows the stage number and each quest of the stage with its target; the second quest label
	/// is hidden on a one-quest stage.
	/// </summary>
	public void setupStagePanel(int _stage)
	{
		m_stagePanel.transform.FindChild("StageLabel").GetComponent<UILabel>().text = _stage.ToString();
		m_stagePanel.transform.FindChild("Quest1Label").GetComponent<UILabel>().text = GetQuestText(_stage, 0);

		GameObject quest2 = m_stagePanel.transform.FindChild("Quest2Label").gameObject;
		if( GameManager.Instance.questCountOfStage(_stage) == 2 )
		{
			NGUITools.SetActive(quest2, true);
			quest2.GetComponent<UILabel>().text = GetQuestText(_stage, 1);
		}
		else
		{
			NGUITools.SetActive(quest2, false);
		}
	}

	string GetQuestText(int _stage, int _index)
	{
		int id = GameManager.Instance.arrayQuest[_stage - 1, 2 * _index];
		int target = GameManager.Instance.arrayQuest[_stage - 1, 2 * _index + 1];

		return Localization.instance.Get(GameManager.QUEST_NAMES[id]) + " " + target;
	}
}
