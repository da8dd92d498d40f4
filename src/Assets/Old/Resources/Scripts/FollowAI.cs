/*
 * While the game runs and a target is set, faces the target each frame and moves toward it at
 * speed units per second.
 */
using UnityEngine;

public class FollowAI : MonoBehaviour
{
	public Transform target;

	public float speed = 4f;

	private void Update()
	{
		if (GamePlay.GameStart && target != null)
		{
			base.transform.LookAt(target);
			base.transform.position = Vector3.MoveTowards(base.transform.position, target.position, speed * Time.deltaTime);
		}
	}
}
