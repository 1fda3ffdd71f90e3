/*
 * Static 3D geometry helpers: the angle between vectors, a point's distance to a line, and a
 * point's signed distance to a plane.
 */
using System;
using Microsoft.Xna.Framework;


namespace Seltano.HelperClasses
{
    class Vector3Helper
    {
        private Vector3Helper()
        {
        }

        public static float GetAngleBetweenVectors(Vector3 vec1, Vector3 vec2)
        {
            // The result is in radians only for unit vectors; a dot product outside -1 to 1 makes
            // Acos return NaN.
            return (float)Math.Acos(Vector3.Dot(vec1, vec2));
        }

        public static float DistanceToLine(Vector3 point, Vector3 linePos1, Vector3 linePos2)
        {
            Vector3 diffV = linePos2 - linePos1;
            Vector3 diffV2 = linePos1 - point;

            // The cross product's length over the line's length gives the perpendicular distance
            // to the infinite line; equal endpoints divide by zero.
            return Vector3.Cross(diffV, diffV2).Length() / diffV.Length();
        }

        public static float SignedDistanceToPlane(Vector3 point, Vector3 planePosition, Vector3 planeNormal)
        {
            Vector3 diffVector = planePosition - point;

            return Vector3.Dot(planeNormal, diffVector);
        }
    }
}
