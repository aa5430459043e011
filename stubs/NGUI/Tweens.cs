// Stand-in for the NGUI plug-in (not rebuilt): tweens do not animate, they only record that they ran.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public int playCount;
	public int resetCount;

	public void Play(bool forward)
	{
		playCount++;
	}

	public void Reset()
	{
		resetCount++;
	}
}

public class TweenPosition : UITweener
{
}

public class TweenAlpha : UITweener
{
}

public class TweenRotation : UITweener
{
}
