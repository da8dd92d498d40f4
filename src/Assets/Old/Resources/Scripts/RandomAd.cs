/*
 * Picks AdNumber from 0 to 9 once each time AdLoaded is cleared.
 */
using UnityEngine;

public class RandomAd : MonoBehaviour
{
	public static bool AdLoaded;

	public static int AdNumber;

	private void Update()
	{
		if (!AdLoaded)
		{
			AdNumber = Random.Range(0, 10);
			AdLoaded = true;
		}
	}
}
