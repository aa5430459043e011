// Stand-in for the NGUI plug-in (not rebuilt): a tap arrives as the OnClick message and goes to onClick.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}
}
