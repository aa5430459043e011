using UnityEngine;

/// <summary>
/// Hands requests and scores to the Java side of the Android build.
/// </summary>
public class NativeAndroid : NativeBase
{
	private const string JAVA_CLASS = "com.game.NativeBridge";

	public override void Request(NativeParamBase param)
	{
		new AndroidJavaClass(JAVA_CLASS).CallStatic("request", param.getParamString());
	}

	public override void ReportScore(string boardID, int score)
	{
		new AndroidJavaClass(JAVA_CLASS).CallStatic("reportScore", boardID, score);
	}
}
