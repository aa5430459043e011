using UnityEngine;

/// <summary>
/// Plays the background tracks, one AudioSource each (the clips are blank placeholders), and
/// keeps the player's sound switches.
/// </summary>
public class SoundManager : MonoBehaviour
{
	static SoundManager _instance;

	public enum BGMLIST { INTRO, HOWLING, INGAME }

	public bool m_isBGMSoundPlay;
	public bool m_isEffectSoundPlay;
	// There are no effect sources yet; this records whether effects are muted.
	public bool m_isEffectMuted;

	AudioSource[] m_bgmSources = new AudioSource[3];

	public static SoundManager Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;

				if( _instance == null )
				{
					GameObject soundManager = new GameObject("soundManager");
					_instance = soundManager.AddComponent<SoundManager>();
				}
			}

			return _instance;
		}
	}

	void Awake()
	{
		for( int i = 0; i < m_bgmSources.Length; i++ )
		{
			m_bgmSources[i] = gameObject.AddComponent<AudioSource>();
			m_bgmSources[i].clip = new AudioClip();
		}

		m_isBGMSoundPlay = DataManager.Instance.swBGM == 1;
		m_isEffectSoundPlay = DataManager.Instance.swEffSound == 1;
		MuteBgmSwitch( !m_isBGMSoundPlay );
		MuteEffSwitch( !m_isEffectSoundPlay );
	}

	/// <summary>
	/// play false stops the track; true plays it with the given loop and volume.
	/// </summary>
	public void PlayBGM( BGMLIST track, bool play, bool loop, float volume )
	{
		AudioSource source = m_bgmSources[(int)track];
		if( play )
		{
			source.loop = loop;
			source.volume = volume;
			source.Play();
		}
		else
		{
			source.Stop();
		}
	}

	public void MuteBgmSwitch( bool mute )
	{
		foreach( AudioSource source in m_bgmSources )
		{
			source.mute = mute;
		}
	}

	public void MuteEffSwitch( bool mute )
	{
		m_isEffectMuted = mute;
	}
}
