// Stand-in for Unity's value types, components, UI (UnityEngine.UI), Unity Ads (UnityEngine.Advertisements)
// and the Standard Assets car scripts, not Unity: only the members that the game's scripts and the host call.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;

		public float y;

		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float distance = Distance(current, target);
			return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
		}

		public override string ToString() => $"({x:0.#}, {y:0.#}, {z:0.#})";
	}

	// Held as Euler angles.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
	}

	public enum HorizontalWrapMode
	{
		Wrap,
		Overflow
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Canvas : Behaviour
	{
	}

	public class ParticleSystem : Component
	{
	}

	public class Renderer : Behaviour
	{
	}

	public class Collider : Component
	{
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;

		public float drag;

		public Vector3 velocity;
	}

	// No sound device here: playing does nothing.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public bool loop;

		public float volume = 1f;

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	public class Collision
	{
		public Collision(GameObject gameObject)
		{
			this.gameObject = gameObject;
		}

		public GameObject gameObject { get; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";

		public bool resizeTextForBestFit;

		public HorizontalWrapMode horizontalOverflow;
	}

	public class Image : Behaviour
	{
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	// No ad network here: every placement is ready while `ready` is on, and a shown ad always finishes.
	public static class Advertisement
	{
		public static bool ready = true;

		public static bool IsReady(string placementId) => ready;

		public static void Show(string placementId, ShowOptions options = null)
		{
			Console.WriteLine("Ad shown: " + placementId);
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}

// The Standard Assets car scripts: empty here, GamePlay only enables them.
namespace UnityStandardAssets.Vehicles.Car
{
	public class CarController : UnityEngine.MonoBehaviour
	{
	}

	public class CarAudio : UnityEngine.MonoBehaviour
	{
	}

	public class CarUserControl : UnityEngine.MonoBehaviour
	{
	}
}
