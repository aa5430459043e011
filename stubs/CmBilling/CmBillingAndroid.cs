// Stand-in for the carrier billing SDK (a billing service, not rebuilt): it answers at once,
// unpaid unless a test set answerPaid.
using UnityEngine;

public class CmBillingAndroid
{
	public static CmBillingAndroid Instance = new CmBillingAndroid();

	// Only a test's own call sets it; the game and the host never do.
	public bool answerPaid;

	public void DoBilling(bool a, bool b, string code, string param, string objectName, string method)
	{
		Debug.Log("CmBillingAndroid: billing asked for " + code);
		GameObject.Find(objectName).SendMessage(method, code + "|" + (answerPaid ? "1" : "0"));
	}

	public void ShowMoreGames()
	{
		Debug.Log("CmBillingAndroid: more games page asked for");
	}
}
