// Stand-in for the Unity engine's objects (Object, GameObject, components, Transform), not Unity:
// only the members that the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		private static bool Alive(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;

		public static bool operator ==(Object a, Object b) => (!Alive(a) && !Alive(b)) || ReferenceEquals(a, b);

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object obj) => Alive(obj);

		public override bool Equals(object obj) => ReferenceEquals(this, obj);

		public override int GetHashCode() => base.GetHashCode();

		// A new root object "Name(Clone)" with copies of the original's components; a field that points
		// at the original or one of its components points at the clone's.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Unlike Unity, only a GameObject can be passed, and the original's child objects are
			// not cloned with it.
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.SetActive(source.activeSelf);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Dictionary<object, object> copies = new Dictionary<object, object> { { source, clone }, { source.transform, clone.transform } };
			foreach (Component component in source.components)
			{
				copies[component] = clone.AddComponent(component.GetType());
			}
			foreach (Component component in source.components)
			{
				for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(component);
						field.SetValue(copies[component], value != null && copies.ContainsKey(value) ? copies[value] : value);
					}
				}
			}
			return clone;
		}

		public static void Destroy(Object obj)
		{
			// Destroys the object at once, detaching it and all of its children, where Unity waits
			// until the end of the frame. A component passed here throws.
			GameObject gameObject = (GameObject)obj;
			gameObject.transform.parent = null;
			Kill(gameObject);
		}

		private static void Kill(GameObject gameObject)
		{
			GameObject.all.Remove(gameObject);
			gameObject.destroyed = gameObject.transform.destroyed = true;
			foreach (Component component in gameObject.components)
			{
				component.destroyed = true;
			}
			foreach (Transform child in gameObject.transform.children)
			{
				Kill(child.gameObject);
			}
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();

		internal List<Component> components = new List<Component>();

		public string name;

		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			all.Add(this);
		}

		public Transform transform { get; }

		public GameObject gameObject => this;

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => active = value;

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public T GetComponentInChildren<T>() where T : Component
		{
			// Inactive children are searched too, unlike Unity's default, which skips them.
			return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		public Component AddComponent(Type type)
		{
			// Unlike Unity, adding a component runs no Awake or OnEnable.
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public static GameObject Find(string name) => all.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		// How the host delivers physics callbacks (OnCollisionEnter, OnTriggerEnter).
		public void SendMessage(string methodName, object value)
		{
			foreach (Component component in components.ToArray())
			{
				// A component without the method is skipped silently, where Unity's default logs
				// an error for a message with no receiver.
				component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, new object[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public string name => gameObject.name;

		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) => EngineLoop.Step(this, routine);
	}

	// World position is the parent's plus the local offset; no rotation or scale is inherited.
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();

		private Transform parentTransform;

		public Vector3 localPosition;

		public Quaternion rotation;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation.eulerAngles = value;
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		// Turns the heading (yaw) toward the target: the game's ground is flat.
		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			rotation.eulerAngles = new Vector3(0f, (float)((Math.Atan2(d.x, d.z) * 180.0 / Math.PI + 360.0) % 360.0), 0f);
		}
	}
}
