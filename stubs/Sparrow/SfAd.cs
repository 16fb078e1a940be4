// Stand-in for the Sparrow store/ads SDK: SfAd, an ad slot; no ad ever shows here.
using UnityEngine;

public class SfAd : MonoBehaviour
{
	/// <summary>Only logs that an ad was asked for.</summary>
	public void ShowAd()
	{
		Debug.Log("SfAd: ad requested (" + name + ")");
	}

	public static bool IsAdActive()
	{
		return false;
	}
}
