/*
 * When this object hits anything carrying FollowAI, lowers the enemy health by its decrease rate
 * and refreshes the bar.
 */
using UnityEngine;

public class CarGameplay : MonoBehaviour
{
	public EnemyHealthSystem enemyHealthSystem;

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.GetComponent<FollowAI>() != null)
		{
			enemyHealthSystem.currentHealth -= enemyHealthSystem.healthDicreaseRate;
			enemyHealthSystem.updateHealthBar2();
		}
	}
}
