using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays named clips of sprite frames on the Image beside it. Every clip spans one beat of the
/// RhythmManager, whatever its number of frames.
/// </summary>
public class RhythmSpriteAnimator : MonoBehaviour
{
	[System.Serializable]
	public class Clip
	{
		public string Name;
		public bool Loop;
		public Sprite[] Frames;
	}

	public Clip[] Clips;

	private Image _image;

	private Clip _clip;
	private bool _loop;
	private float _elapsed;
	private int _frame;

	private void Awake()
	{
		_image = GetComponent<Image>();
	}

	private void Start()
	{
		// The first clip is the default one, unless something played a clip before Start.
		if (_clip == null)
		{
			Play(Clips[0].Name);
		}
	}

	public void Play(string name)
	{
		Play(name, FindClip(name).Loop);
	}

	public void Play(string name, bool loop)
	{
		_clip = FindClip(name);
		_loop = loop;
		_elapsed = 0.0f;
		_frame = -1;
		ShowFrame();
	}

	private void Update()
	{
		_elapsed += Time.deltaTime;
		ShowFrame();
	}

	private Clip FindClip(string name)
	{
		return System.Array.Find(Clips, clip => clip.Name == name);
	}

	private void ShowFrame()
	{
		int length = _clip.Frames.Length;
		int frame = (int)(_elapsed / (60.0f / RhythmManager.Instance.BeatsPerMinute) * length);
		frame = _loop ? frame % length : Mathf.Min(frame, length - 1);
		if (frame != _frame)
		{
			_frame = frame;
			_image.sprite = _clip.Frames[frame];
		}
	}
}
