using UnityEngine;

/// <summary>
/// Holds the day and night backgrounds and the firefly effect of the scene in play.
/// </summary>
public class ChangeDayScript : MonoBehaviour
{
	static ChangeDayScript _instance;

	public Texture2D[] bgTextures = new Texture2D[2];
	public GameObject fireFly;

	public static ChangeDayScript Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType(typeof(ChangeDayScript)) as ChangeDayScript;

				if( _instance == null )
				{
					GameObject changeDay = new GameObject("changeDayScript");
					_instance = changeDay.AddComponent<ChangeDayScript>();
				}
			}

			return _instance;
		}
	}
}
