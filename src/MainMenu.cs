/*
 * A fading menu kept as a singleton: Awake hides it, and Show fades alpha from its current value
 * to 1 over 0.5 s and starts listening for Submit. Hide stops the fade and hides the menu at once.
 * While the menu is shown, each Submit press calls Game.Instance.StartCampaign.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	private const float FadeDuration = 0.5f;

	public static MainMenu Instance { get { return _instance; } }

	private static MainMenu _instance;

	private CanvasGroup _canvasGroup;

	private bool _isShown;

	private void Awake()
	{
		_instance = this;
		_canvasGroup = GetComponent<CanvasGroup>();
		_canvasGroup.alpha = 0.0f;
	}

	public Coroutine Show()
	{
		_isShown = true;
		return StartCoroutine(Auto.Float(_canvasGroup.alpha, 1.0f, FadeDuration, val => _canvasGroup.alpha = val));
	}

	public void Hide()
	{
		StopAllCoroutines();
		_canvasGroup.alpha = 0.0f;
		_isShown = false;
	}

	private void Update()
	{
		if (_isShown && Input.GetButtonDown("Submit"))
		{
			Game.Instance.StartCampaign();
		}
	}
}
