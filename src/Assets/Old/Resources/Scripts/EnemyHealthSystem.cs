/*
 * Holds health and per-hit loss, and passes the truncated health to the first GamePlay's
 * collisioneffect coroutine.
 */
using UnityEngine;

public class EnemyHealthSystem : MonoBehaviour
{
	public float healthDicreaseRate = 10f;

	public float currentHealth = 100f;

	public void updateHealthBar2()
	{
		GamePlay gamePlay = base.GetComponentInChildren<GamePlay>();
		gamePlay.StartCoroutine(gamePlay.collisioneffect((int)currentHealth));
	}
}
