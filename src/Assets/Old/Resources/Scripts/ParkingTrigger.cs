/*
 * When the static PlayerCar enters during play, calls its GamePlay's enemyDown and destroys this
 * trigger.
 */
using UnityEngine;

public class ParkingTrigger : MonoBehaviour
{
	public static GameObject PlayerCar;

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == PlayerCar && GamePlay.GameStart)
		{
			PlayerCar.GetComponentInChildren<GamePlay>().enemyDown();
			Object.Destroy(base.gameObject);
		}
	}
}
