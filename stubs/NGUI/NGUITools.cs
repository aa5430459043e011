// Stand-in for the NGUI plug-in (not rebuilt): the helper calls the scripts make.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}
}
