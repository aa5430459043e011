using UnityEngine;

/// <summary>
/// Holds the flag that sends the pet into its special attack.
/// </summary>
public class PetManager : MonoBehaviour
{
	static PetManager _instance;

	public bool bUseSazawhoo;

	public static PetManager Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType(typeof(PetManager)) as PetManager;

				if( _instance == null )
				{
					GameObject petManager = new GameObject("petManager");
					_instance = petManager.AddComponent<PetManager>();
				}
			}

			return _instance;
		}
	}
}
