// A stand-in for the Unity engine: the one scene, its frame loop (Start, Update, coroutines,
// LateUpdate, then the frame's destroyed objects), Instantiate, the prefabs and the screen's lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		private sealed class Routine
		{
			public MonoBehaviour Owner;
			public IEnumerator Enumerator;
			public Coroutine Handle;
			public object Wait;
			public double ResumeAt;
			public int SteppedFrame;
		}

		private static readonly List<GameObject> _objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		private static readonly List<Routine> _routines = new List<Routine>();
		private static readonly List<Object> _toDestroy = new List<Object>();
		private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
		private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		private static bool _started;
		private static int _frame;

		internal static void Reset()
		{
			foreach (var go in _objects)
			{
				if (!go._asset) MarkDestroyed(go);
			}
			_objects.Clear();
			_behaviours.Clear();
			_routines.Clear();
			_toDestroy.Clear();
			_prefabs.Clear();
			_started = false;
			_frame = 0;
			Time.Reset();
			Input.Reset();
		}

		internal static void Register(GameObject go) { _objects.Add(go); }

		internal static void RegisterPrefab(string path, GameObject root)
		{
			MarkAsset(root);
			_prefabs[path] = root;
		}

		private static void MarkAsset(GameObject go)
		{
			go._asset = true;
			foreach (Transform child in go.transform) MarkAsset(child.gameObject);
		}

		internal static GameObject Prefab(string path)
		{
			GameObject prefab;
			return _prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}

		internal static Component Attach(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = go;
			go._components.Add(c);
			if (c is MonoBehaviour b) _behaviours.Add(b);
			return c;
		}

		internal static bool CanAwake(GameObject go)
		{
			return _started && !go._asset && !go._destroyed && go.activeInHierarchy;
		}

		internal static void Awake(MonoBehaviour b)
		{
			b._awoken = true;
			Call(b, "Awake");
		}

		/// <summary>Awake, in hierarchy and component order, of what has not woken in an active subtree.</summary>
		internal static void AwakeTree(GameObject go)
		{
			if (!CanAwake(go)) return;
			foreach (var c in go._components.ToArray())
			{
				if (c is MonoBehaviour b && !b._awoken && !b._destroyed) Awake(b);
			}
			foreach (Transform child in go.transform) AwakeTree(child.gameObject);
		}

		internal static void StartScene()
		{
			_started = true;
			foreach (var go in _objects.ToArray())
			{
				if (go.transform.parent == null) AwakeTree(go);
			}
		}

		private static bool Live(MonoBehaviour b)
		{
			return b._awoken && !b._destroyed && !b.gameObject._asset && b.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// A frame here never calls FixedUpdate, which Unity runs in steps of fixed time alongside
		/// the frame loop.
		/// </summary>
		internal static void Step(float deltaTime)
		{
			_frame++;
			Time.Advance(deltaTime);
			Input.BeginFrame();
			foreach (var b in _behaviours.ToArray())
			{
				if (!Live(b) || b._started) continue;
				b._started = true;
				if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
			}
			foreach (var b in _behaviours.ToArray())
			{
				if (Live(b) && b._started) Call(b, "Update");
			}
			RunCoroutines();
			foreach (var b in _behaviours.ToArray())
			{
				if (Live(b) && b._started) Call(b, "LateUpdate");
			}
			FlushDestroyed();
		}

		private static MethodInfo Find(Type type, string name)
		{
			MethodInfo method;
			if (_methods.TryGetValue((type, name), out method)) return method;
			for (var t = type; t != null && method == null; t = t.BaseType)
			{
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1) method = m;
				}
			}
			_methods[(type, name)] = method;
			return method;
		}

		private static object Call(MonoBehaviour b, string name)
		{
			var method = Find(b.GetType(), name);
			return method == null || method.GetParameters().Length != 0 ? null : Invoke(method, b, null);
		}

		internal static void Send(MonoBehaviour b, string name, object value)
		{
			var method = Find(b.GetType(), name);
			if (method != null) Invoke(method, b, method.GetParameters().Length == 0 ? null : new[] { value });
		}

		private static object Invoke(MethodInfo method, object target, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator enumerator)
		{
			var routine = new Routine { Owner = owner, Enumerator = enumerator, Handle = new Coroutine() };
			_routines.Add(routine);
			Advance(routine);
			return routine.Handle;
		}

		private static void Advance(Routine routine)
		{
			routine.SteppedFrame = _frame;
			if (!routine.Enumerator.MoveNext())
			{
				End(routine);
				return;
			}
			object wait = routine.Enumerator.Current;
			if (wait is WaitForSeconds seconds) routine.ResumeAt = Time.Now + seconds.Seconds;
			else if (wait is IEnumerator nested) wait = StartCoroutine(routine.Owner, nested);
			routine.Wait = wait;
		}

		private static void End(Routine routine)
		{
			_routines.Remove(routine);
			routine.Handle.Done = true;
		}

		private static void RunCoroutines()
		{
			foreach (var routine in _routines.ToArray())
			{
				if (routine.Handle.Done || routine.SteppedFrame == _frame) continue;
				if (routine.Owner._destroyed || !routine.Owner.gameObject.activeInHierarchy)
				{
					End(routine);
				}
				else if (routine.Wait is WaitForSeconds ? Time.Now >= routine.ResumeAt
				         : !(routine.Wait is Coroutine co) || co.Done)
				{
					Advance(routine);
				}
			}
		}

		/// <summary>Stops the owner's coroutines running that enumerator, or all of them when it is null.</summary>
		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator enumerator)
		{
			foreach (var routine in _routines.ToArray())
			{
				if (routine.Owner == owner && (enumerator == null || routine.Enumerator == enumerator)) End(routine);
			}
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null && !_toDestroy.Contains(obj)) _toDestroy.Add(obj);
		}

		private static void FlushDestroyed()
		{
			while (_toDestroy.Count > 0)
			{
				var batch = _toDestroy.ToArray();
				_toDestroy.Clear();
				foreach (var obj in batch)
				{
					if (obj._destroyed) continue;
					var go = obj as GameObject;
					if (go != null)
					{
						DestroyTree(go);
						if (go.transform.parent != null) go.transform.parent._children.Remove(go.transform);
					}
					else
					{
						var c = (Component)obj;
						DestroyComponent(c);
						c.gameObject._components.Remove(c);
					}
				}
			}
		}

		private static void DestroyTree(GameObject go)
		{
			foreach (var c in go._components.ToArray()) DestroyComponent(c);
			go._destroyed = true;
			_objects.Remove(go);
			foreach (Transform child in go.transform) DestroyTree(child.gameObject);
		}

		private static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour b)
			{
				if (b._awoken) Call(b, "OnDestroy");
				_behaviours.Remove(b);
			}
			c._destroyed = true;
		}

		private static void MarkDestroyed(GameObject go)
		{
			go._destroyed = true;
			foreach (var c in go._components) c._destroyed = true;
		}

		/// <summary>
		/// Clones the whole hierarchy with its serialized fields; references into the hierarchy point
		/// into the clone. Then Awake, in hierarchy and component order.
		/// </summary>
		internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			var source = original as GameObject ?? ((Component)(object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var root = CloneTree(source, null, map);
			foreach (var pair in map)
			{
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			root.name = source.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			AwakeTree(root);
			return (T)map[original];
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name) { layer = source.layer, _activeSelf = source._activeSelf };
			map[source] = clone;
			var from = source.transform;
			var to = clone.transform;
			map[from] = to;
			to._localPosition = from._localPosition;
			to._localRotation = from._localRotation;
			to._localScale = from._localScale;
			if (parent != null) to.SetParent(parent, false);
			foreach (var c in source._components)
			{
				if (!(c is Transform) && !c._destroyed) map[c] = Attach(clone, c.GetType());
			}
			foreach (Transform child in from) CloneTree(child.gameObject, to, map);
			return clone;
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
					if (!serialized || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
					// Arrays are copied element by element, but a List or any other class instance
					// in a field ends up shared by the original and the clone, whereas Unity gives
					// the clone its own copies of serialized lists and serializable classes.
					field.SetValue(to, Remap(field.GetValue(from), map));
				}
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object target;
			if (value is Object obj) return map.TryGetValue(obj, out target) ? target : obj;
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					if (copy.GetValue(i) is Object item) copy.SetValue(Remap(item, map), i);
				}
				return copy;
			}
			return value;
		}

		/// <summary>One line on the screen for a change that a player would see or hear.</summary>
		internal static void Show(Component source, string what)
		{
			if (source != null && (!_started || source.gameObject._asset || source._destroyed)) return;
			EngineHost.Screen.WriteLine(source == null ? what : source.gameObject.name + ": " + what);
		}
	}
}
