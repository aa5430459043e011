using UnityEngine;

/// <summary>
/// The lobby's choose menu: each weapon's lock and level, each skill's level, and the boosters a
/// run starts with.
/// </summary>
public class UIShopController : MonoBehaviour
{
	private static UIShopController _instance;
	public static UIShopController Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType(typeof(UIShopController)) as UIShopController;

				if( _instance == null )
				{
					_instance = new GameObject("UI Shop").AddComponent<UIShopController>();
				}
			}

			return _instance;
		}
	}

	public GameObject[] m_weaponItems = new GameObject[6];		// children "Lock" and "Level Label"
	public GameObject[] m_skillItems = new GameObject[4];		// child "Level Label"

	public void InitChooseMenu()
	{
		for( int i = 0; i < m_weaponItems.Length; i++ )
		{
			NGUITools.SetActive(m_weaponItems[i].transform.FindChild("Lock").gameObject, !DataManager.Instance.GetUnlockWeaponState(i));
			m_weaponItems[i].transform.FindChild("Level Label").GetComponent<UILabel>().text = "Lv. " + DataManager.Instance.GetWeaponLevel(i);
		}

		refreshUpgradePanel();
	}

	public void unlockBullet2() { UnlockWeaponItem(1); }
	public void unlockBullet3() { UnlockWeaponItem(2); }
	public void unlockBullet4() { UnlockWeaponItem(3); }
	public void unlockBullet5() { UnlockWeaponItem(4); }
	public void unlockBullet6() { UnlockWeaponItem(5); }

	void UnlockWeaponItem(int _idx)
	{
		NGUITools.SetActive(m_weaponItems[_idx].transform.FindChild("Lock").gameObject, false);
	}

	public void refreshUpgradePanel()
	{
		for( int i = 0; i < m_skillItems.Length; i++ )
		{
			m_skillItems[i].transform.FindChild("Level Label").GetComponent<UILabel>().text = "Lv. " + DataManager.Instance.GetUnlockSkills(i);
		}
	}

	public void buyAnnieDone()
	{
		DataManager.Instance.m_isAnnieGained.Value = 1;
		DataManager.Instance.AchievementBuyAnnie = 1;
		InitChooseMenu();
	}

	/// <summary>
	/// Annie comes with gift 4, so the player is sent to the gift panel.
	/// </summary>
	public void remindBuyAnnie()
	{
		UILobbyController.Instance.showGiftPanel();
	}

	/// <summary>
	/// Loads the saved skill counts (multi, pierce, dog, bomb) into the run's bullet counts 1 to 4.
	/// </summary>
	public void CalculateFreeBooster()
	{
		for( int i = 0; i < 4; i++ )
		{
			GameManager.Instance.bulletCounts[i + 1] = DataManager.Instance.GetBulletCounts(i);
		}
	}
}
