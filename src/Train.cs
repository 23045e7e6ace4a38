using UnityEngine;

/// <summary>
/// The carts are the train's children, in order. The train slides so that the hero's cart stands
/// where cart 0 stood at the start.
/// </summary>
public class Train : MonoBehaviour
{
	public static Train Instance { get { return _instance; } }

	public float CartTransitionDuration = 1.0f;

	private static Train _instance;

	private Vector3 _restPosition;
	private Vector3 _focusPosition;

	private void Awake()
	{
		_instance = this;
		_restPosition = transform.localPosition;
		_focusPosition = GetCart(0).position;
	}

	public Transform GetCart(int index)
	{
		return transform.GetChild(index);
	}

	public Coroutine FocusOnCart()
	{
		Transform cart = Hero.Instance.GetComponent<TrainCartRider>().Cart;
		Vector3 target = transform.localPosition + _focusPosition - cart.position;
		return StartCoroutine(Auto.MoveTo(transform, target, CartTransitionDuration, EaseType.QuadInOut));
	}

	public void ResetView()
	{
		StopAllCoroutines();
		transform.localPosition = _restPosition;
	}
}
