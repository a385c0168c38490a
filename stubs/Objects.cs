// Stand-in for UnityEngine's object model: Object with Unity's null, GameObject, Component,
// Transform, RectTransform, Behaviour and MonoBehaviour. Written from the game's calls; the engine
// loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj) => Host.Destroy(obj);
		public static void DontDestroyOnLoad(Object target) => Host.KeepOnLoad(target);
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public Transform transform => (Transform)components[0];

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			components.Add(new RectTransform { gameObject = this });
			Host.roots.Add(this);
		}

		public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) Host.Wake(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		// The object itself first, then its children depth-first; active objects only.
		public T[] GetComponentsInChildren<T>() =>
			transform.Walk().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			Host.Added(component);
			return component;
		}

		// A path from a root object ("Canvas/Hint Button"), or a plain name anywhere; active objects only.
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject root in Host.roots.ToList())
			{
				if (!root.activeInHierarchy) continue;
				if (path.Length > 1)
				{
					Transform found = root.name == path[0] ? root.transform.Find(string.Join("/", path.Skip(1))) : null;
					if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
				}
				else
				{
					GameObject found = root.transform.Walk().Select(t => t.gameObject).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
					if (found != null) return found;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	}

	public class Transform : Component
	{
		public Transform parent { get; private set; }
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 position;

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			if (parent != null) parent.children.Remove(this);
			else Host.roots.Remove(gameObject);
			parent = newParent;
			if (parent != null) parent.children.Add(this);
			else Host.roots.Add(gameObject);
		}

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				current = current.children.FirstOrDefault(c => c.gameObject.name == part);
				if (current == null) return null;
			}
			return current;
		}

		public void SetAsLastSibling()
		{
			List<Transform> siblings = parent != null ? parent.children : null;
			if (siblings == null) return;
			siblings.Remove(this);
			siblings.Add(this);
		}

		public int GetSiblingIndex() => parent != null ? parent.children.IndexOf(this) : 0;

		internal IEnumerable<Transform> Walk() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Walk()));
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin, anchorMax, pivot, sizeDelta;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

		public Coroutine StartCoroutine(string methodName) =>
			StartCoroutine((IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null));

		public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waiting;
		internal int frame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}
