/*
 * Shows the game-over panel, with the run's score from ScoreManager and the best score from
 * DataManager. Instance returns the cached controller, or else the one in the scene, or else a new
 * object whose fields are never set.
 */
using UnityEngine;

/// <summary>
/// The game-over panel: the run's score, the best score and the recommended purchase.
/// </summary>
public class UIGameOverController : MonoBehaviour
{
	private static UIGameOverController _instance;
	public static UIGameOverController Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType(typeof(UIGameOverController)) as UIGameOverController;

				if( _instance == null )
				{
					_instance = new GameObject("UI Game Over").AddComponent<UIGameOverController>();
				}
			}

			return _instance;
		}
	}

	public GameObject m_panel;
	public UILabel m_scoreLabel;
	public UILabel m_bestLabel;
	public GameObject m_recommendPanel;

	public void Show()
	{
		NGUITools.SetActive(m_panel, true);
		NGUITools.SetActive(m_recommendPanel, true);
		m_scoreLabel.text = ScoreManager.Instance.GetGameScore().ToString();
		m_bestLabel.text = DataManager.Instance.bestScore.Value.ToString();
	}

	public void buyRecComplete()
	{
		// Hides only the recommendation; the score panel stays up.
		NGUITools.SetActive(m_recommendPanel, false);
	}
}
