// A stand-in for the Unity engine: assets. Art and sound are placeholders: a Sprite or an
// AudioClip is only its name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Named colours and floats; color is "_Color".</summary>
	public class Material : Object
	{
		private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

		internal Material() { }

		public Material(Material source)
		{
			name = source.name;
			_colors = new Dictionary<string, Color>(source._colors);
			_floats = new Dictionary<string, float>(source._floats);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Color GetColor(string name)
		{
			Color color;
			return _colors.TryGetValue(name, out color) ? color : Color.white;
		}

		public void SetColor(string name, Color value) { _colors[name] = value; }
		public void SetFloat(string name, float value) { _floats[name] = value; }
	}
}
