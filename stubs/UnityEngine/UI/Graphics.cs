// A stand-in for the Unity engine's UI: graphics hold their data, and each change a player would
// see (a new sprite, a new text) is a line on the screen.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		private static readonly Material _defaultMaterial = new Material { name = "Default UI Material" };

		[SerializeField]
		private Material _material;

		/// <summary>A shared default until one is set.</summary>
		public Material material { get { return _material ?? _defaultMaterial; } set { _material = value; } }
	}

	public class Image : Graphic
	{
		[SerializeField]
		private Sprite _sprite;

		public Sprite sprite
		{
			get { return _sprite; }
			set
			{
				if (_sprite != value) Scene.Show(this, "sprite " + value);
				_sprite = value;
			}
		}
	}

	public class Text : Graphic
	{
		[SerializeField]
		private string _text = string.Empty;

		public string text
		{
			get { return _text; }
			set
			{
				if (_text != value) Scene.Show(this, "\"" + value + "\"");
				_text = value;
			}
		}
	}
}
