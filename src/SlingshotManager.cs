using UnityEngine;

/// <summary>
/// Holds the number of slingshots a new profile starts with.
/// </summary>
public class SlingshotManager : MonoBehaviour
{
	static SlingshotManager _instance;

	public int MAX_NUM_SLINGSHOT = 5;

	public static SlingshotManager Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType(typeof(SlingshotManager)) as SlingshotManager;

				if( _instance == null )
				{
					GameObject slingshotManager = new GameObject("slingshotManager");
					_instance = slingshotManager.AddComponent<SlingshotManager>();
				}
			}

			return _instance;
		}
	}
}
