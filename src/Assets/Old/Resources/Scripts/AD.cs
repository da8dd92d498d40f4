/*
 * Checks whether the "video" ad placement is ready, then shows it only once per successful check.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AD : MonoBehaviour
{
	private bool interstitialLoaded;

	public void RequestInterstitial()
	{
		interstitialLoaded = Advertisement.IsReady("video");
	}

	public void ShowInterstitial()
	{
		if (interstitialLoaded)
		{
			interstitialLoaded = false;
			Advertisement.Show("video");
		}
	}
}
