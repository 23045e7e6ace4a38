// A stand-in for the Unity engine: components that only hold data (no rendering, no audio device,
// no physics). Each sound played is a line on the screen.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so adding a component never adds the ones it requires here, unlike
		/// Unity, which adds a required component when it is missing.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;

		public void Play() { Scene.Show(this, "plays " + clip); }
		public void Stop() { Scene.Show(this, "stops " + clip); }
		public void PlayOneShot(AudioClip clip) { Scene.Show(this, "sound " + clip); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Scene.Show(null, "sound " + clip); }
	}

	public class Renderer : Component
	{
		[SerializeField]
		private Material _material = new Material();

		public string sortingLayerName = "Default";
		public int sortingOrder;

		public Material material { get { return _material; } set { _material = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		public Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class CanvasRenderer : Component
	{
		private Color _color = Color.white;

		public Color GetColor() { return _color; }
		public void SetColor(Color color) { _color = color; }
	}

	public class ParticleSystem : Component
	{
		/// <summary>How many particles have been emitted.</summary>
		[NonSerialized]
		public int particleCount;

		/// <summary>
		/// Emit only adds to the count and nothing removes particles, unlike Unity, whose
		/// particleCount falls as particles die.
		/// </summary>
		public void Emit(int count) { particleCount += count; }
	}

	/// <summary>Reaching alpha 1 shows its object on the screen, reaching 0 hides it.</summary>
	public class CanvasGroup : Component
	{
		[SerializeField]
		private float _alpha = 1f;

		public float alpha
		{
			get { return _alpha; }
			set
			{
				float old = _alpha;
				_alpha = value;
				if (old != value && (value == 1f || value == 0f)) Scene.Show(this, value == 1f ? "shown" : "hidden");
			}
		}
	}

	public class Collider2D : Component
	{
		public bool isTrigger;
		public Vector2 offset;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
	}

	public static class Physics2D
	{
		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore) { }
	}
}
