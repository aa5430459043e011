using UnityEngine;

public enum UIPopupState { enOk = 0, enCancel }

/// <summary>
/// A message popup with OK and cancel buttons; either tap tells the caller's delegate and closes
/// the popup.
/// </summary>
public class UIPopup : MonoBehaviour
{
	public delegate void ClickDelegate(UIPopupState state);

	public UILabel explanationLabel;
	public UILabel submitLabel;

	private ClickDelegate m_clickDelegate;

	public void SetClickDelegate(ClickDelegate _clickDelegate)
	{
		m_clickDelegate = _clickDelegate;
	}

	public void OnOkClick()
	{
		Close(UIPopupState.enOk);
	}

	public void OnCancelClick()
	{
		Close(UIPopupState.enCancel);
	}

	void Close(UIPopupState _state)
	{
		if( m_clickDelegate != null )
		{
			m_clickDelegate(_state);
		}

		Destroy(gameObject);
	}
}
