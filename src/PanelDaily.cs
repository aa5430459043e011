using UnityEngine;

/// <summary>
/// The daily login panel: seven day cells, the days before the current streak day marked done and
/// the current day highlighted.
/// </summary>
public class PanelDaily : MonoBehaviour
{
	public GameObject[] m_days = new GameObject[7];		// children "Done" and "Today"

	public void checkDailyPanel()
	{
		int today = DataManager.Instance.launchedDays;

		for( int i = 0; i < m_days.Length; i++ )
		{
			NGUITools.SetActive(m_days[i].transform.FindChild("Done").gameObject, i + 1 < today);
			NGUITools.SetActive(m_days[i].transform.FindChild("Today").gameObject, i + 1 == today);
		}
	}
}
