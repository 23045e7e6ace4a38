/*
 * Shows the sprite for the played hand, chosen by its value and by the way the hand faces.
 */
using UnityEngine;
using UnityEngine.UI;


public class Hand : MonoBehaviour
{
	public RPS RPS
	{
		get { return _rps; }
		set
		{
			_rps = value;

			// Pointing down adds 3 and pointing left adds 6. Value 1 facing down picks sprite 4 of
			// 9, or 4 % 3 = 1 with three sprites.
			int index = (int)_rps;
			if (_transform.up == Vector3.down)
			{
				index += 3;
			}
			else if (_transform.up == Vector3.left)
			{
				index += 6;
			}
			_image.sprite = Sprites[index % Sprites.Length];
		}
	}

	public Sprite[] Sprites = new Sprite[3];

	public bool IsEngaged;

	private RPS _rps;

	private Image _image;
	private Transform _transform;

	void Awake()
	{
		_image = GetComponent<Image>();
		_transform = transform;
	}
}
