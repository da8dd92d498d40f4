using UnityEngine;

// The level data, in field initializers: Unity can't serialize jagged or 2-D arrays.
public class TrollyManagement : MonoBehaviour
{
	// Path (1..5) of each level.
	public int[] levelToLoad = new int[20]
	{
		1, 2, 3, 4, 5, 1, 2, 3, 4, 5,
		1, 2, 3, 4, 5, 1, 2, 3, 4, 5
	};

	// Spawn points of each path: first the car's start, then the enemies.
	public int[][] levelPath = new int[5][]
	{
		new int[4] { 0, 3, 7, 12 },
		new int[5] { 21, 5, 9, 14, 18 },
		new int[3] { 4, 10, 16 },
		new int[4] { 8, 2, 13, 19 },
		new int[5] { 15, 1, 6, 11, 20 }
	};

	// Enemy prefab of each entry of the level's path.
	public int[][] levelEnemyType = new int[20][]
	{
		new int[4] { 0, 0, 1, 0 },
		new int[5] { 0, 1, 0, 1, 0 },
		new int[3] { 0, 1, 1 },
		new int[4] { 0, 0, 0, 1 },
		new int[5] { 0, 1, 1, 0, 1 },
		new int[4] { 0, 1, 0, 1 },
		new int[5] { 0, 0, 1, 1, 0 },
		new int[3] { 0, 0, 1 },
		new int[4] { 0, 1, 1, 0 },
		new int[5] { 0, 1, 0, 0, 1 },
		new int[4] { 0, 1, 1, 1 },
		new int[5] { 0, 1, 1, 0, 0 },
		new int[3] { 0, 1, 0 },
		new int[4] { 0, 0, 1, 1 },
		new int[5] { 0, 0, 1, 0, 1 },
		new int[4] { 0, 1, 0, 0 },
		new int[5] { 0, 1, 1, 1, 0 },
		new int[3] { 0, 0, 0 },
		new int[4] { 0, 1, 0, 1 },
		new int[5] { 0, 1, 1, 1, 1 }
	};

	// Enemies shown at GO, per level.
	public int[][] levelEnemyList = new int[1][] { new int[20]
	{
		1, 1, 1, 1, 1, 1, 1, 1, 1, 1,
		1, 1, 1, 1, 1, 1, 1, 1, 1, 1
	} };

	// Props of each path.
	public int[][] propsPosition = new int[5][]
	{
		new int[1] { 0 },
		new int[1] { 1 },
		new int[1] { 0 },
		new int[1] { 1 },
		new int[1] { 0 }
	};

	// Health lost per hit, times the car's rate, by the HealthDecreaseRate pref.
	public float[][] HealthDecreaseRate = new float[1][] { new float[3] { 1f, 1.5f, 2f } };

	// Arrow offset over each car.
	public Vector3[][] arrowDistance = new Vector3[2][]
	{
		new Vector3[1] { new Vector3(0f, 3f, 0f) },
		new Vector3[1] { new Vector3(0f, 4f, -1f) }
	};

	// Seconds per car and path.
	public int[,] levelTimer = new int[2, 5]
	{
		{ 60, 75, 45, 60, 75 },
		{ 55, 70, 40, 55, 70 }
	};

	public int[,] extraTime = new int[2, 5]
	{
		{ 10, 10, 5, 10, 15 },
		{ 5, 5, 5, 5, 10 }
	};
}
