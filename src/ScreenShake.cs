using UnityEngine;

public class ScreenShake : MonoBehaviour
{
	public static ScreenShake Instance { get { return _instance; } }

	private static ScreenShake _instance;

	private Vector3 _restPosition;

	private void Awake()
	{
		_instance = this;
		_restPosition = transform.localPosition;
	}

	/// <summary>
	/// A new shake replaces the one running. The offset shrinks to 0 over duration, which leaves
	/// the transform at rest.
	/// </summary>
	public void Shake(float amount, float duration)
	{
		StopAllCoroutines();
		StartCoroutine(Auto.Float(amount, 0.0f, duration, Offset));
	}

	private void Offset(float amount)
	{
		transform.localPosition = _restPosition + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0.0f);
	}
}
