/*
 * Checks the saved profile: the defaults on first launch, what survives Relaunch, how protected
 * values are stored under a 16-character per-profile key, how the list setters combine, and the
 * weapon level cap. It also checks loading a texture from a local file URI.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveDataTests : SceneTest
{
	[Fact]
	public void FirstLaunchMakesANewProfileThatTheNextLaunchKeeps()
	{
		// There are 30 stage entries, and only index 0 starts at 0; every other entry is -1.
		Assert.Equal(Enumerable.Range(0, 30).Select(i => i == 0 ? 0 : -1), Data.GetUnlockStagesState());
		Assert.Equal(new[] { true, false, false, false, false, false }, Data.GetUnlockWeaponState());
		Assert.Equal(new[] { 0, 1, 1, 0 }, Data.GetUnlockSkills());
		Assert.Equal(new int[6], Data.GetWeaponLevel());
		Assert.Equal(SlingshotManager.Instance.MAX_NUM_SLINGSHOT, Data.m_numSlingshot.Value);
		Assert.Equal(new[] { 10, 10, 1, 3 }, Enumerable.Range(0, 4).Select(Data.GetBulletCounts));
		Assert.Equal(new[] { 15, 80 }, new[] { Data.clipSize, Data.clipMax });
		// The key must stay the same across a relaunch. Otherwise the protected values written
		// before it could not be read back.
		string key = Data.ProtectTypeSaveKey;
		Assert.Equal(16, key.Length);
		Data.SetUnlockStagesState(1, 0);
		Data.m_numSlingshot.Value--;

		Relaunch();

		Assert.Equal(key, Data.ProtectTypeSaveKey);
		Assert.Equal(0, Data.GetUnlockStagesState(1));
		Assert.Equal(SlingshotManager.Instance.MAX_NUM_SLINGSHOT - 1, Data.m_numSlingshot.Value);
	}

	[Fact]
	public void ProtectedValuesSurviveARelaunchWithoutBeingStoredPlain()
	{
		Data.myMoney.Value = 1234;
		Data.bestScore.Value = 5678;
		// The stored strings must differ from the plain decimal text of the values.
		Assert.NotEqual("1234", PlayerPrefs.GetString("money"));
		Assert.NotEqual("5678", PlayerPrefs.GetString("bestScore"));

		Relaunch();

		Assert.Equal(1234, Data.myMoney.Value);
		Assert.Equal(5678, Data.bestScore.Value);
		Assert.Equal(1234, new ProtectTypeSave("money").Value);
	}

	[Fact]
	public void ProtectedValuesAreEncodedWithTheProfileKey()
	{
		Data.myMoney.Value = 1234;
		string key = Data.ProtectTypeSaveKey;
		string stored = PlayerPrefs.GetString("money");

		// A reset plus a fresh load makes a new profile with a new key, and money reads 0. The
		// same 1234 now stores differently, and it stores differently under "wool" than under
		// "money". The old string no longer decodes to 1234.
		Engine.Reset();
		GameScene.Load();

		Assert.NotEqual(key, Data.ProtectTypeSaveKey);
		Assert.Equal(0, Data.myMoney.Value);
		Data.myMoney.Value = 1234;
		Data.myWool.Value = 1234;
		Assert.NotEqual(stored, PlayerPrefs.GetString("money"));
		Assert.NotEqual(PlayerPrefs.GetString("wool"), PlayerPrefs.GetString("money"));
		PlayerPrefs.SetString("money", stored);
		Assert.NotEqual(1234, new ProtectTypeSave("money").Value);
	}

	[Fact]
	public void SavedListsRoundTripAndWeaponLevelsStopAtFive()
	{
		Data.SetUnlockWeaponState(new[] { true, true, false, false, false, false });
		Data.SetUnlockWeaponState(4);
		// The array setter replaces the list, and the index setter then changes one entry:
		// {3,2,0,-1} with index 3 set to 0 becomes {3,2,0,0}.
		Data.SetUnlockStagesState(new[] { 3, 2, 0, -1 });
		Data.SetUnlockStagesState(3, 0);
		// The index setter overwrites the value: {2,3,4,5} with index 0 set to 1 reads back
		// {1,3,4,5}.
		Data.SetUnlockSkills(new[] { 2, 3, 4, 5 });
		Data.SetUnlockSkills(0, 1);
		// Seven level-ups on weapon 1 stop at 5, while one on weapon 2 gives 1.
		for (int i = 0; i < 7; i++)
		{
			Data.LevelUpWeapon(1);
		}
		Data.LevelUpWeapon(2);

		Relaunch();

		Assert.Equal(new[] { true, true, false, false, true, false }, Data.GetUnlockWeaponState());
		Assert.True(Data.GetUnlockWeaponState(4));
		Assert.Equal(new[] { 3, 2, 0, 0 }, Data.GetUnlockStagesState());
		Assert.Equal(new[] { 1, 3, 4, 5 }, Data.GetUnlockSkills());
		Assert.Equal(new[] { 0, 5, 1, 0, 0, 0 }, Data.GetWeaponLevel());
		Assert.Equal(5, Data.GetWeaponLevel(1));
	}

	[Fact]
	public void LoadImageGivesATextureFromALocalFile()
	{
		string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
		// Only the four PNG signature bytes are written, yet loadImage still returns a texture
		// named after the file. Once the file is deleted, it returns null.
		File.WriteAllBytes(file, new byte[] { 0x89, 0x50, 0x4E, 0x47 });
		try
		{
			Texture texture = Utils.loadImage(new Uri(file).AbsoluteUri);
			Assert.True(texture != null);
			Assert.Equal(Path.GetFileName(file), texture.name);
		}
		finally
		{
			File.Delete(file);
		}
		Assert.True(Utils.loadImage(new Uri(file).AbsoluteUri) == null);
	}
}
