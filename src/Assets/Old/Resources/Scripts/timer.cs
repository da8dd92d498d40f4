/*
 * During play, counts static timeLeft up in timeIncrease mode and otherwise down, clamping at zero
 * and opening GamePlay's more-time panel just once.
 */
using UnityEngine;

public class timer : MonoBehaviour
{
	public static int currentLevel;

	public static float timeLeft;

	private void Update()
	{
		if (!GamePlay.GameStart)
		{
			return;
		}
		GamePlay gamePlay = base.GetComponent<GamePlay>();
		if (gamePlay.timeType == GamePlay.TimeType.timeIncrease)
		{
			timeLeft += Time.deltaTime;
		}
		else if (timeLeft > 0f)
		{
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0f)
			{
				timeLeft = 0f;
				gamePlay.getMoreTimePanel();
			}
		}
	}
}
