/*
 * Stateless extension methods for Unity vectors, quaternions, rects and colors, used for 2D work
 * on the XY plane. Conversions drop or add the z component, and direction helpers normalize the
 * difference of two points. Angle helpers measure and rotate around the z axis, and the rect
 * helpers read corners with y growing downward. ClampZAngle depends on Staple.MathUtils.WrapAngle;
 * every other method works only on its arguments and returns a new value.
 */
using UnityEngine;

public static class MathExtensions
{	
	/// <summary>
	/// Each component is rounded with Mathf.RoundToInt, so (1.7, -1.7, 2.5) becomes (2, -2, 2).
	/// </summary>
	public static Vector3 RoundToInt(this Vector3 vector3)
	{
		return new Vector3(Mathf.RoundToInt(vector3.x), Mathf.RoundToInt(vector3.y), Mathf.RoundToInt(vector3.z));
	}
	
	public static Vector3 ToVector3(this Vector2 vector2)
	{
		return new Vector3(vector2.x, vector2.y, 0);
	}
    
	public static Vector3 ToVector3(this Vector2 vector2, float zIndex)
	{
		return new Vector3(vector2.x, vector2.y, zIndex);
	}
	
    /// <summary>
    /// Unit vector from this point toward directionPoint; Vector3.normalized gives zero when the
    /// two points coincide.
    /// </summary>
    public static Vector3 GetDirection(this Vector3 vector3, Vector3 directionPoint)
    {
        return (directionPoint - vector3).normalized;
    }
    
    public static Vector2 GetDirection2D(this Vector3 vector3, Vector3 directionPoint)
    {
        return (directionPoint - vector3).normalized.ToVector2();
    }
    
    public static Vector2 ToVector2(this Vector3 vector3)
    {
        return new Vector2(vector3.x, vector3.y);
    }

    //Note: It was necessary to write these functions, becuase Unity sometimes rounds small numbers
    //to zero making the Sign function return zero after snapping the vector to its NormalizedDirection*()
    public static Vector2 NormalizedDirection(this Vector2 vector2)
    {
        Vector2 normalizedVec2 = vector2;

        Vector2 unitDirection = vector2.normalized;
        // Each axis of the unit direction snaps to -1, 0 or 1, with 0 when its share is under 0.4:
        // (1, 0.3) normalizes to about (0.96, 0.29) and becomes (1, 0).
        if(Mathf.Abs(unitDirection.x) < 0.4f)
        {
            normalizedVec2.x = 0;
        }
        else
        {
            normalizedVec2.x = Mathf.Sign(unitDirection.x);
        }

        if(Mathf.Abs(unitDirection.y) < 0.4f)
        {
            normalizedVec2.y = 0;
        }
        else
        {
            normalizedVec2.y = Mathf.Sign(unitDirection.y);
        }

        // Diagonal results such as (1, 1) have squared length 2 and are scaled to about (0.71,
        // 0.71); axis results keep length 1, and zero stays zero.
        if (normalizedVec2.sqrMagnitude > 1)
        {
            normalizedVec2.Normalize();
        }
       
        return normalizedVec2;
    }
    
    public static Vector2 NormalizedDirection4(this Vector2 vector2)
    {
        Vector2 normalized4 = vector2;
        // Keeps only the dominant axis and gives ties to y, so (1, 1) gives (0, 1); because
        // Mathf.Sign(0) is 1, the zero vector also gives (0, 1).
        if (Mathf.Abs(vector2.x) > Mathf.Abs(vector2.y))
        {
            normalized4.x = Mathf.Sign(vector2.x);
            normalized4.y = 0;
        }
        else
        {
            normalized4.y = Mathf.Sign(vector2.y);
            normalized4.x = 0;
        }

        return normalized4;
    }
	
	public static Vector2 GetDirection2D(this Vector2 vector2, Vector2 target)
    {
		return (target - vector2).normalized;  
    }
	
	public static Vector2 GetDirection2D(this Vector2 vector2, Vector3 target)
	{
		return (target.ToVector2() - vector2).normalized;  
    }
	
    public static Quaternion ToZQuaternion(this Vector2 vector2)
    {
        // Rotation about the z axis by the vector's angle, so (0, 1) gives a 90 degree rotation.
        return Quaternion.AngleAxis(vector2.ToAngleRad() * Mathf.Rad2Deg, Vector3.forward);
    }
    
    public static float ToAngleRad(this Vector2 vector2)
    {
        return Mathf.Atan2(vector2.y, vector2.x);
    }
    
    public static float ToAngle(this Vector2 vector2)
    {
        return Mathf.Atan2(vector2.y, vector2.x) * Mathf.Rad2Deg;
    }
    
    //Get the angle to v2 from v1 around the z axis
    public static float AngleTo(this Vector2 v1, Vector2 v2)
    {
        //Modified Vector2.Angle function from http://answers.unity3d.com/questions/575229/vector-value-to-angle-value.html
        return Vector2.Angle(v1, v2) * Mathf.Sign(v1.x * v2.y - v1.y * v2.x); 
    }

    /// <summary>
    /// Sign of the 2D cross product: 1 when v2 lies counterclockwise of v1 or parallel to it, since
    /// Mathf.Sign(0) is 1, and -1 when it lies clockwise.
    /// </summary>
    public static float AngleSign(this Vector2 v1, Vector2 v2)
    {
        return Mathf.Sign(v1.x * v2.y - v1.y * v2.x);
    }

    public static Vector2 InvertY(this Vector2 vector2)
    {
        return new Vector2(vector2.x, -vector2.y);
    }


    /// <summary>
    /// Counterclockwise rotation by the standard 2D rotation matrix, so (1, 0) rotated by 90 gives
    /// about (0, 1); the parameter is a copy, so the caller's vector is unchanged.
    /// </summary>
    public static Vector2 Rotate(this Vector2 vector2, float degrees)
    {
        float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
        float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);
        float tx = vector2.x; 
        float ty = vector2.y; 
        vector2.x = (cos * tx) - (sin * ty);
        vector2.y = (sin * tx) + (cos * ty);

        return vector2;
    }
    
    public static Vector2 ZToVector2(this Quaternion quaternion)
    {
        // Only the z Euler angle is read, and the result is the right unit vector rotated by that
        // angle.
        return Vector2.right.Rotate(quaternion.eulerAngles.z);
    }
    
    public static Vector3 ZToVector3(this Quaternion quaternion)
    {
        return quaternion.ZToVector2().ToVector3();
    }

    /// <summary>
    /// Expresses the z angle as a signed offset in -180..180 from clampAroundAngle, clamps it, then
    /// rebuilds the rotation. With the defaults and limits -45..45, z 300 becomes -60, is clamped
    /// to -45 and gives 315; z 350 becomes -10 and stays 350.
    /// </summary>
    public static Quaternion ClampZAngle(this Quaternion rotation, float minAngle, float maxAngle, float clampAroundAngle = 0)
    {
        //Flip clamping region by 180
        clampAroundAngle += 180;

        //Shift current angle for clamping plane
        float angle = rotation.eulerAngles.z - clampAroundAngle;
        //Bound to 0-360
        angle = Staple.MathUtils.WrapAngle(angle);

        //Flip current angle by 180
        angle -= 180;
        //Clamp the angle with our custom min-max angles
        angle = Mathf.Clamp(angle, minAngle, maxAngle);
        //Flip back by 180
        angle += 180;

        return Quaternion.Euler(rotation.eulerAngles.x, rotation.eulerAngles.y, angle + clampAroundAngle);
    }
    
    public static Vector2 LocalCenter(this Rect rect)
    {
        // Center measured from the rect's own origin, that is, half its width and half its height.
        return new Vector2(rect.center.x - rect.x, rect.center.y - rect.y);
    }
    
    public static Vector2[] LocalSide(this Rect rect, BoxSide side)
    {
        Rect localRect = new Rect(0,0,rect.width, rect.height);
        return localRect.Side(side);
    }
    
    public static Vector2[] Side(this Rect rect, BoxSide side)
    {
        // A side that matches no case returns this array of two zero vectors.
        Vector2[] sidePair = new Vector2[2];
        switch(side)
        {
            case BoxSide.Right:
                sidePair = new Vector2[] { rect.Corner(BoxCorner.TopRight), rect.Corner(BoxCorner.BottomRight) };
                break;
            case BoxSide.Left:
                sidePair = new Vector2[] { rect.Corner(BoxCorner.TopLeft), rect.Corner(BoxCorner.BottomLeft) };
                break;
            case BoxSide.Top:
                sidePair = new Vector2[] { rect.Corner(BoxCorner.TopLeft), rect.Corner(BoxCorner.TopRight) };
                break;
            case BoxSide.Bottom:
                sidePair = new Vector2[] { rect.Corner(BoxCorner.BottomLeft), rect.Corner(BoxCorner.BottomRight) };
                break;
        }
        return sidePair;
    }
    
    public static Vector2 Corner(this Rect rect, BoxCorner corner)
    {
        Vector2 cornerPos = Vector2.zero;
        switch(corner)
        {
            // Top means yMin here, so y grows downward; a corner that matches no case returns
            // zero.
            case BoxCorner.TopRight:
                cornerPos = new Vector2(rect.xMax, rect.yMin);
                break;
            case BoxCorner.BottomRight:
                cornerPos = new Vector2(rect.xMax, rect.yMax);
                break;
            case BoxCorner.TopLeft:
                cornerPos = new Vector2(rect.xMin, rect.yMin);
                break;
            case BoxCorner.BottomLeft:
                cornerPos = new Vector2(rect.xMin, rect.yMax);
                break;
        }

        return cornerPos;
    }
	
	public static Vector3 ToVector3Center(this Rect rect, float z = 0.0f)
	{  
		// Negates y to turn the downward rect into upward space, so rect (10, 20, 4, 6) gives (12,
		// -23, z).
		return new Vector3(rect.x + (rect.width / 2.0f), -rect.y - (rect.height / 2.0f), z);
	}
	
	public static Vector3 ToVector3TopLeft(this Rect rect, float z = 0.0f)
	{  
		return new Vector3(rect.x, -rect.y, z);
	}

    public static Color Clear(this Color color)
    {
        // Color is a struct, so only the returned copy gets alpha 0, and its rgb stays the same.
        color.a = 0.0f;
        return color;
    }

    public static Color Alpha(this Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }
}
