// A stand-in for the Unity engine: the transform, with parents, local and world position and
// rotation, and local scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }
		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

		/// <summary>The descendant at a path of child names such as "a/b", or null.</summary>
		public Transform Find(string path)
		{
			Transform found = this;
			foreach (var name in path.Split('/'))
			{
				found = found._children.Find(child => child.name == name);
				if (found == null) return null;
			}
			return found;
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (_parent != null) _parent._children.Remove(this);
			_parent = parent;
			if (parent != null) parent._children.Add(this);
			// Only world position and rotation are kept. With worldPositionStays, Unity also
			// changes the local scale so that the world scale stays the same.
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
		}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }

		/// <summary>
		/// An object with a Text that is scaled from zero, or to zero, is shown or hidden on the screen.
		/// </summary>
		public Vector3 localScale
		{
			get { return _localScale; }
			set
			{
				bool wasHidden = IsFlat(_localScale);
				_localScale = value;
				var text = GetComponent<UI.Text>();
				if (text != null && wasHidden != IsFlat(value))
				{
					Scene.Show(this, wasHidden ? "shown \"" + text.text + "\"" : "hidden");
				}
			}
		}

		private static bool IsFlat(Vector3 scale) { return scale.x == 0 || scale.y == 0; }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		internal Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, point);
			return _parent == null ? local : _parent.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = _parent == null ? point : _parent.InverseTransformPoint(point);
			Vector3 p = Quaternion.Inverse(_localRotation) * (local - _localPosition);
			return new Vector3(Divide(p.x, _localScale.x), Divide(p.y, _localScale.y), Divide(p.z, _localScale.z));
		}

		private static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }
	}
}
