using UnityEngine;

public class TrainCartRider : MonoBehaviour
{
	/// <summary>
	/// A rider is always a child of the cart it rides.
	/// </summary>
	public Transform Cart { get { return transform.parent; } }

	public void RideCart(Transform cart, bool flip)
	{
		transform.SetParent(cart, false);
		transform.localPosition = Vector3.zero;
		if (flip)
		{
			transform.Flip2D();
		}
	}

	public void JumpToCart(Transform cart)
	{
		transform.SetParent(cart, true);
		// The same ease and duration as Train.FocusOnCart, so the rider keeps still on screen while
		// the train slides under it.
		StartCoroutine(Auto.MoveTo(transform, Vector3.zero, Train.Instance.CartTransitionDuration, EaseType.QuadInOut));
	}
}
