// A stand-in for the Unity engine: objects, game objects, components and behaviours, with Unity's
// "== null" for destroyed objects. The scene that holds them is in Scene.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string _name = string.Empty;
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return Scene.Instantiate(original, null, null); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Scene.Instantiate(original, position, rotation);
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { Scene.Destroy(obj); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _asset;
		internal bool _activeSelf = true;

		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			var t = new Transform();
			t._gameObject = this;
			_components.Add(t);
			Scene.Register(this);
		}

		public Transform transform { get { return (Transform)_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Here turning an object on only awakes behaviours that have not yet woken, and turning it
		/// off calls nothing, whereas Unity also calls OnEnable and OnDisable.
		/// </summary>
		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			_activeSelf = value;
			if (value) Scene.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = Scene.Attach(this, type);
			if (c is MonoBehaviour b && Scene.CanAwake(this)) Scene.Awake(b);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in _components)
			{
				if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			var all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		/// <summary>Self, then children depth first; inactive objects are skipped.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go, List<T> found)
		{
			if (!go._activeSelf) return;
			foreach (var c in go._components)
			{
				if (!c._destroyed && c is T t) found.Add(t);
			}
			foreach (Transform child in go.transform) Collect(child.gameObject, found);
		}

		/// <summary>
		/// The options argument is ignored. With RequireReceiver, Unity logs an error when no
		/// behaviour has the method, but this stub stays silent.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (var c in _components.ToArray())
			{
				if (c is MonoBehaviour b && !b._destroyed) Scene.Send(b, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }

		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			_gameObject.SendMessage(methodName, value, options);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool _awoken;
		internal bool _started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Scene.StartCoroutine(this, routine); }
		public void StopCoroutine(IEnumerator routine) { Scene.StopCoroutines(this, routine); }
		public void StopAllCoroutines() { Scene.StopCoroutines(this, null); }
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
