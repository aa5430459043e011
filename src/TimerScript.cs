using UnityEngine;

/// <summary>
/// Counts the four skill cooldowns down to 0, and while a run is playing counts down the wave:
/// at 0 the next wave starts. GameManager restarts the wave when a run starts.
/// </summary>
public class TimerScript : MonoBehaviour
{
	static TimerScript _instance;

	public const float WAVE_SECONDS = 30f;

	public float[] countDownSeconds = new float[4];
	public float[] countDownSecondsMax = { 10f, 10f, 20f, 20f };
	public float waveSeconds = WAVE_SECONDS;

	public static TimerScript Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType(typeof(TimerScript)) as TimerScript;

				if( _instance == null )
				{
					GameObject timer = new GameObject("timer");
					_instance = timer.AddComponent<TimerScript>();
				}
			}

			return _instance;
		}
	}

	void Update()
	{
		for( int i = 0; i < countDownSeconds.Length; i++ )
		{
			countDownSeconds[i] = System.Math.Max( 0f, countDownSeconds[i] - Time.deltaTime );
		}

		if( GameManager.Instance.currState == GameManager.gameState.GAME )
		{
			waveSeconds -= Time.deltaTime;
			if( waveSeconds <= 0f )
			{
				GameManager.Instance.currLevel++;
				UIGameController.Instance.ChangeWaveAnimation();
				waveSeconds = WAVE_SECONDS;
			}
		}
	}

	public int secondsToNextWave()
	{
		return (int)System.Math.Ceiling( waveSeconds );
	}
}
