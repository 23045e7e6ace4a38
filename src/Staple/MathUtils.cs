/*
 * Helpers for projectile aiming, polygon centroids, angle-to-vector conversion, odd rounding and
 * angle wrapping. ProjectileDirection takes the low and high launch angles from
 * ProjectileAnglesToHitTarget, which evaluates AngleToHitTarget once for each root.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Staple
{
    public static class MathUtils
    {
        public static Vector2? ProjectileDirection(float velocity, float gravity, Vector3 origin, Vector3 target)
        {
            //This must be derived by solving for the angle these formulas:
            //Equation 1: Horizontal velocity, x = velocity*cos(angle)*time
            //Equation 2: Vertical velocity, y = velocity*sin(angle)*time+0.5*gravity*time*time
            float[] angles = ProjectileAnglesToHitTarget(velocity, gravity, origin, target);

            Vector2? direction = null;
            for(int i = 0; i < angles.Length; i++)
            {
                // NaN never equals itself, so unsolvable angles are skipped; the low angle wins
                // when it is valid, and null means both are NaN, as when the target is out of
                // reach.
                if(angles[i] == angles[i])
                {
                    //direction
                    direction = new Vector2(Mathf.Cos(angles[i]), Mathf.Sin(angles[i]));
                    break;
                }
            }

            return direction;
        }

        public static float[] ProjectileAnglesToHitTarget(float v, float g, Vector3 origin, Vector3 target)
        {
            //Return the angles bc you can either go up and over
            //the object or straight at it
            Vector3 diff = target - origin;

            float x = diff.x;
            float y = diff.y;

            float angleLow = AngleToHitTarget(v, g, x, y, -1);
            float angleHigh = AngleToHitTarget(v, g, x, y, 1);


            // Atan returns angles in -pi/2..pi/2 that face right; adding pi turns both angles
            // toward a target on the left.
            if(diff.x < 0)
            {
                angleLow = Mathf.PI + angleLow;
                angleHigh = Mathf.PI + angleHigh;
            }

            return new float[2] { angleLow, angleHigh };
        }

        static float AngleToHitTarget(float v, float g, float x, float y, int formulaSign)
        {
            // formulaSign -1 gives the flatter root and +1 the steeper one of atan((v^2 ± sqrt(v^4
            // - g(g x^2 + 2 y v^2))) / (g x)).
            return Mathf.Atan((v * v + formulaSign * Mathf.Sqrt(Mathf.Pow(v, 4) - g * (g * x * x + 2 * y * v * v))) / (g * x));
        }
        
        //Rounded to an odd number e.g. 4/2=2, 2*2-1=3, 6/2=3, 3*2-1=5
        public static int IntToOdd(int num)
        {
            // Halves round to even: 5 gives 2.5, rounded to 2, so 3; 7 gives 3.5, rounded to 4, so
            // 7.
            return (Mathf.RoundToInt(num / 2f) * 2) - 1;
        }

        public static Vector3 FindPolygonCentroid(List<Vector3> verts)
        {
           
            //Adapted from: http://stackoverflow.com/questions/1165647/how-to-determine-if-a-list-of-polygon-points-are-in-clockwise-order
            Vector3 center = Vector3.zero;

            float polygonArea = 0;

            float x0 = 0;
            float y0 = 0;
            float x1 = 0;
            float y1 = 0;
            float a = 0;

            int i = 0;
            // Shoelace sum over the edges from i to i+1: each cross term a adds to twice the
            // signed area and weights that edge's coordinate sums.
            for (i = 0; i < verts.Count - 1; i++)
            {
                x0 = verts[i].x;
                y0 = verts[i].y;

                x1 = verts[i + 1].x;
                y1 = verts[i + 1].y;

                a = x0 * y1 - x1 * y0;
                polygonArea += a;

                center.x += (x0 + x1) * a;
                center.y += (y0 + y1) * a;
            }

            // After the loop i equals the last index, so this adds the closing edge back to vertex
            // 0; the list must hold at least one vertex.
            x0 = verts[i].x;
            y0 = verts[i].y;
            x1 = verts[0].x;
            y1 = verts[0].y;
            a = x0 * y1 - x1 * y0;
            polygonArea += a;

            center.x += (x0 + x1) * a;
            center.y += (y0 + y1) * a;

            polygonArea *= 0.5f;
            center.x /= (6 * polygonArea);
            center.y /= (6 * polygonArea);

            
            return center;
        }

        public static Vector2 RadToVector2(float radians)
        {
            return new Vector2(Mathf.Cos(radians), Mathf.Sin(radians));
        }

        public static Vector2 DegToVector2(float degrees)
        {
            return RadToVector2(degrees * Mathf.Deg2Rad);
        }
        
        public static float WrapAngle(float angle)
        {
            // For example, -30 becomes 330 and 370 becomes 10.
            while(angle < 0)
            {
                angle += 360;
            }
            return Mathf.Repeat(angle, 360);
        }

    }
    
}
