/*
 * Unity extension helpers for 2D physics setup and transforms: layer-mask bit tests, building
 * EdgeCollider2D points from a BoxCollider2D's edges, growing one box collider by another's size,
 * and creating trigger child objects. Corner computes each box corner in the collider's local
 * space from its offset plus half its size scaled by the transform's localScale, and GetBoxEdge
 * joins two such corners. Both AddTriggerHelper overloads and the circle variant build a new
 * GameObject, attach the requested component and then a trigger collider through the private
 * Create helpers, and make that collider ignore the owner's own collider. The rest are small
 * transform helpers for flipping, directions and removing children.
 */
using Staple;
using UnityEngine;

public static class GameObjectExtensions
{
	/// <summary>
	/// Tests bit number layer of the mask; e.g. layer 3 checks bit value 8, so a mask of 8 or 12
	/// returns true and a mask of 4 returns false.
	/// </summary>
	public static bool Contains(this LayerMask mask, int layer)
	{
		return ((mask.value & (1 << layer)) != 0);
	}

	/// <summary>
	/// Setups the points given box collider2d for our platform edge to detect against player doing jumping through stuff.
	/// </summary>
	/// <param name="platformEdge">Platform edge.</param>
	/// <param name="boxCollider2D">Box collider2 d.</param>
	/// <param name="transform">Transform.</param>
	/// <param name="edgeOffset">Edge offset.</param>
	public static void SetupPointsGivenBox(this EdgeCollider2D  platformEdge, BoxCollider2D boxCollider2D, Transform transform, float edgeOffset)
	{
		// Both points lie on the box's top edge, raised by edgeOffset: x spans offset.x plus or
		// minus half the width times localScale.x, and y is offset.y plus half the height times
		// localScale.y, with the offset itself left unscaled. Example: offset (0,0), size (2,1),
		// scale (1,1) and edgeOffset 0.1 give (-1,0.6) and (1,0.6).
		platformEdge.points = new Vector2[]
		{
			new Vector2 (boxCollider2D.offset.x - boxCollider2D.size.x / 2 * transform.localScale.x, boxCollider2D.offset.y + boxCollider2D.size.y / 2 * transform.localScale.y + edgeOffset),
			new Vector2 (boxCollider2D.offset.x + boxCollider2D.size.x / 2 * transform.localScale.x, boxCollider2D.offset.y + boxCollider2D.size.y / 2 * transform.localScale.y + edgeOffset)
		};
	}

	/// <summary>
	/// Replaces the edge collider's points with the two corners of the chosen side, in the order
	/// listed for each case.
	/// </summary>
	public static void GetBoxEdge(this EdgeCollider2D edgeCollider, BoxCollider2D boxCollider2D, Transform transform, BoxSide side)
	{
		// If side matches no case, this array of two zero vectors is what gets assigned.
		Vector2[] points = new Vector2[2];
		switch (side)
		{
		case BoxSide.Right:
			points = new [] { boxCollider2D.Corner(transform, BoxCorner.TopRight), boxCollider2D.Corner(transform, BoxCorner.BottomRight) };
			break;
		case BoxSide.Left:
			points = new [] { boxCollider2D.Corner(transform, BoxCorner.TopLeft), boxCollider2D.Corner(transform, BoxCorner.BottomLeft) };
			break;
		case BoxSide.Top:
			points = new [] { boxCollider2D.Corner(transform, BoxCorner.TopLeft), boxCollider2D.Corner(transform, BoxCorner.TopRight) };
			break;
		case BoxSide.Bottom:
			points = new [] { boxCollider2D.Corner(transform, BoxCorner.BottomLeft), boxCollider2D.Corner(transform, BoxCorner.BottomRight) };
			break;
		}
		edgeCollider.points = points;
	}

	/// <summary>
	/// Half extents are size scaled by localScale, added to or subtracted from the unscaled offset;
	/// e.g. size (2,4), scale (2,1) and offset (1,0) give TopRight (3,2) and BottomLeft (-1,-2). An
	/// unmatched corner returns Vector2.zero.
	/// </summary>
	public static Vector2 Corner(this BoxCollider2D boxCollider2D, Transform transform, BoxCorner corner)
	{
		float x = boxCollider2D.size.x / 2f * transform.localScale.x;
		float y = boxCollider2D.size.y / 2f * transform.localScale.y;
		Vector2 point = Vector2.zero;
		switch (corner)
		{
		case BoxCorner.TopRight:
			point = new Vector2 (boxCollider2D.offset.x + x, boxCollider2D.offset.y + y);
			break;
		case BoxCorner.BottomRight:
			point = new Vector2 (boxCollider2D.offset.x + x, boxCollider2D.offset.y - y);
			break;
		case BoxCorner.TopLeft:
			point = new Vector2 (boxCollider2D.offset.x - x, boxCollider2D.offset.y + y);
			break;
		case BoxCorner.BottomLeft:
			point = new Vector2 (boxCollider2D.offset.x - x, boxCollider2D.offset.y - y);
			break;
		}
		return point;
	}

	/// <summary>
	/// Stacks the other box's height onto this one: height grows by the other's height and the
	/// center moves up by half of it, so the bottom edge stays where it was. Example: size (1,2),
	/// offset (0,0) and other height 1 give size (1,3), offset (0,0.5), bottom still at -1.
	/// </summary>
	public static void AddBoxColliderTop(this BoxCollider2D boxCollider, BoxCollider2D otherBoxCollider)
	{
		boxCollider.size = new Vector2(boxCollider.size.x, boxCollider.size.y + otherBoxCollider.size.y);
		boxCollider.offset = new Vector2(boxCollider.offset.x, boxCollider.offset.y + otherBoxCollider.size.y / 2);
	}

	/// <summary>
	/// Only axes whose direction component is exactly 1 or -1 are changed; any other value, such as
	/// 0.5, leaves that axis as it is. On a chosen axis the size changes by the other's size times
	/// the sign and the offset by half that, e.g. size (2,1), offset (0,0), other (1,1) and
	/// direction (1,0) give size (3,1), offset (0.5,0).
	/// </summary>
	public static void AddBoxCollider(this BoxCollider2D boxCollider, BoxCollider2D otherBoxCollider, Vector2 direction)
	{
		// Mathf.Sign returns 1 for zero, but each sign is only used on an axis whose component
		// passed the magnitude check below.
		float sign = Mathf.Sign(direction.x);
		float signY = Mathf.Sign(direction.y);
		if (Mathf.Abs(direction.x) == 1 && Mathf.Abs(direction.y) == 1)
		{
			boxCollider.size = new Vector2(boxCollider.size.x + otherBoxCollider.size.x * sign, boxCollider.size.y + otherBoxCollider.size.y * signY);
			boxCollider.offset = new Vector2(boxCollider.offset.x + otherBoxCollider.size.x / 2 * sign, boxCollider.offset.y + otherBoxCollider.size.y / 2 * signY);
		}
		else if (Mathf.Abs(direction.x) == 1)
		{
			boxCollider.size = new Vector2(boxCollider.size.x + otherBoxCollider.size.x * sign, boxCollider.size.y);
			boxCollider.offset = new Vector2(boxCollider.offset.x + otherBoxCollider.size.x / 2 * sign, boxCollider.offset.y);
		}
		else if (Mathf.Abs(direction.y) == 1)
		{
			boxCollider.size = new Vector2(boxCollider.size.x, boxCollider.size.y + otherBoxCollider.size.y * signY);
			boxCollider.offset = new Vector2(boxCollider.offset.x, boxCollider.offset.y + otherBoxCollider.size.y / 2 * signY);
		}
	}

	/// <summary>
	/// Adds a trigger child GameObject with a BoxCollider2D to the given GameObject.
	/// </summary>
	/// <typeparam name="T">The 2nd type parameter.</typeparam>
	/// <param name="gameObject">Game object.</param>
	/// <param name="triggerLayer">Trigger layer.</param>
	/// <param name="center">Center.</param>
	/// <param name="size">Size.</param>
	/// <param name="setAsChild">If set to <c>true</c> set as child.</param>
	/// <param name="movingTrigger">If set to <c>true</c> moving trigger.</param>
	public static T AddTriggerHelper<T>(this GameObject gameObject, int triggerLayer, Vector2 center, Vector2 size, bool setAsChild = true, bool movingTrigger = false) where T : Component
	{
		var triggerObject = new GameObject("_" + gameObject.name + "_TriggerHelper");
		// When not parented, the new object stays at the scene root with its default position, so
		// center is then relative to that position rather than to the owner.
		if (setAsChild)
		{
			triggerObject.transform.parent = gameObject.transform;
			triggerObject.transform.localPosition = Vector3.zero;
		}
		triggerObject.layer = triggerLayer;
		
		// A kinematic Rigidbody2D is added before the collider, so the collider belongs to this
		// body rather than to any body further up the hierarchy.
		if (movingTrigger)
		{
			var rb = triggerObject.AddComponent<Rigidbody2D>();
			rb.isKinematic = true;
		}
		// The requested component is added before the trigger collider, and it is returned on the
		// same object that owns that collider.
		var triggerHelper = triggerObject.AddComponent<T>(); 
		var collider = CreateBox2DTrigger(triggerObject, center, size);
		
		// Only the first Collider2D that GetComponent finds on the owner is excluded from contact
		// with the new trigger; other colliders on the owner are not.
		var ownerCollider = gameObject.GetComponent<Collider2D>();
		if (ownerCollider != null)
		{
			Physics2D.IgnoreCollision(collider, ownerCollider, true);
		}
		
		return triggerHelper;
	}

	/// <summary>
	/// Adds a trigger child GameObject with a BoxCollider2D to the given GameObject.
	/// </summary>
	/// <typeparam name="T">The 2nd type parameter.</typeparam>
	/// <param name="gameObject">Your game object.</param>
	/// <param name="triggerLayer">Trigger layer.</param>
	/// <param name="boxCollider"></param>
	/// <param name="percentSize">Percent size; value between 0 and 1</param>
	/// <param name="setAsChild">If set to <c>true</c> set as child.</param>
	/// <param name="movingTrigger">If set to <c>true</c> moving trigger.</param>
	public static T AddTriggerHelper<T>(this GameObject gameObject, int triggerLayer, BoxCollider2D boxCollider, float percentSize = 1, bool setAsChild = true, bool movingTrigger = false) where T : Component
	{
		// Reuses the box's offset as the trigger center and scales its size uniformly; e.g. size
		// (2,4) with percentSize 0.5 gives a (1,2) trigger.
		return gameObject.AddTriggerHelper<T>(triggerLayer, boxCollider.offset, boxCollider.size * percentSize, setAsChild, movingTrigger);
	}

	/// <summary>
	/// Same steps as the box version but with a CircleCollider2D; SetParent keeps the world
	/// position, which localPosition then resets to the parent's origin anyway.
	/// </summary>
	public static T AddTriggerHelperCircle<T>(this GameObject gameObject, int triggerLayer
		, Vector2 center, float radius, bool setAsChild = true, bool movingTrigger = false) where T : Component
	{
		var triggerObject = new GameObject("_" + gameObject.name + "_TriggerHelper");
		if (setAsChild)
		{
			triggerObject.transform.SetParent(gameObject.transform);
			triggerObject.transform.localPosition = Vector3.zero;
		}
		triggerObject.layer = triggerLayer;
		
		if (movingTrigger)
		{
			var rb2d = triggerObject.AddComponent<Rigidbody2D>();
			rb2d.isKinematic = true;
		}
		var triggerHelper = triggerObject.AddComponent<T>();
		var collider = CreateCircle2DTrigger(triggerObject, center, radius);
		
		var ownerCollider = gameObject.GetComponent<Collider2D>();
		if (ownerCollider != null)
		{
			Physics2D.IgnoreCollision(collider, ownerCollider, true);
		}
		
		return triggerHelper;
	}

	private static BoxCollider2D CreateBox2DTrigger(GameObject go, Vector2 center, Vector2 size)
	{
		var collider = go.AddComponent<BoxCollider2D>();
		collider.isTrigger = true;
		collider.offset = new Vector2(center.x, center.y);
		collider.size = new Vector2(size.x, size.y);
		return collider;
	}

	private static CircleCollider2D CreateCircle2DTrigger(GameObject go, Vector2 center, float radius)
	{
		var collider = go.AddComponent < CircleCollider2D > ();
		collider.isTrigger = true;
		collider.offset = center;
		collider.radius = radius;
		return collider;
	}

	/// <summary>
	/// Same bit test as Contains, with the bit taken from the object's own layer.
	/// </summary>
	public static bool IsInLayerMask(this GameObject obj, LayerMask layerMask)
	{
		int objectLayerMask = (1 << obj.layer);
		if ((layerMask.value & objectLayerMask) != 0)  // Extra round brackets required!
		{
			return true;
		}
		return false;
	}

	public static void Flip2D(this Transform transform)
	{
		// Negating only x mirrors the object horizontally; calling it twice restores the original
		// scale.
		transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
	}

	public static Vector3 GetDirection(this Transform transform, Vector3 directionPoint)
	{
		// Unit vector from this transform's world position toward the point; if both coincide,
		// Unity's normalized returns the zero vector.
		return (directionPoint - transform.position).normalized;
	}

	public static Vector3 GetDirection(this Transform transform, Transform otherTransform)
	{
		return transform.GetDirection(otherTransform.position);
	}

	public static Vector2 GetDirection2D(this Transform transform, Vector3 directionPoint)
	{
		// Normalization happens on the 3D difference before ToVector2 is applied.
		return (directionPoint - transform.position).normalized.ToVector2();
	}

	public static Vector2 GetDirection2D(this Transform transform, Transform otherTransform)
	{
		return transform.GetDirection2D(otherTransform.position);
	}

	public static void DestroyChildren(this Transform transform)
	{
		// Destroy is deferred until after the current update, so the children stay in the
		// hierarchy while they are being enumerated.
		foreach (Transform child in transform)
		{
			GameObject.Destroy(child.gameObject);
		}
	}
}
