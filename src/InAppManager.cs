using UnityEngine;

/// <summary>
/// A store panel with three lists; one is shown at a time.
/// </summary>
public class InAppManager : MonoBehaviour
{
	public enum EInAppState { Slinghshot = 0, Coin, Wool }

	public GameObject m_slingshotList;
	public GameObject m_coinList;
	public GameObject m_woolList;

	public void SetInAppState(EInAppState _state)
	{
		NGUITools.SetActive(m_slingshotList, _state == EInAppState.Slinghshot);
		NGUITools.SetActive(m_coinList, _state == EInAppState.Coin);
		NGUITools.SetActive(m_woolList, _state == EInAppState.Wool);
	}
}
