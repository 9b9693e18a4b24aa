/*
 * Does flat geometry on the XZ plane for axis-aligned squares, given by centre and side length,
 * and for circles and rings, given by centre and radius. The distance method relies on
 * GetNearestSquareLine, which returns the corner closest to the point and its closer neighbour. An
 * extension turns a transform to face the same way as the game camera.
 */
using Scenes.BaseGameScene;
using UnityEngine;

namespace Utils
{
    public static class GeometryUtils
    {
        public static bool CheckCircleSquareOverlapping(Vector3 squareCenter, float squareSize, Vector3 circleCenter, float circleRadius)
        {
            Vector3 centerDiff = squareCenter - circleCenter;

            // Quick reject: if the centres are farther apart on x or z than the radius plus half
            // the side, no overlap is possible.
            if (Mathf.Max(Mathf.Abs(centerDiff.x), Mathf.Abs(centerDiff.z)) > circleRadius + squareSize * 0.5f)
                return false;
            
            Vector3[] squarePoints = new Vector3[4];
            squarePoints[0] = squareCenter + new Vector3(-0.5f, 0, 0.5f) * squareSize;
            squarePoints[1] = squareCenter + new Vector3(0.5f, 0, 0.5f) * squareSize;
            squarePoints[2] = squareCenter + new Vector3(0.5f, 0, -0.5f) * squareSize;
            squarePoints[3] = squareCenter + new Vector3(-0.5f, 0, -0.5f) * squareSize;

            // Checks whether the circle centre lies inside the square, using corner 0 (min x, max
            // z), corner 1 (max x) and corner 2 (min z).
            if (circleCenter.x >= squarePoints[0].x && circleCenter.x <= squarePoints[1].x && circleCenter.z >= squarePoints[2].z && circleCenter.z <= squarePoints[0].z)
                return true;

            // Otherwise the shapes count as overlapping when any corner lies strictly inside the
            // circle, ignoring y. For example, a size 2 square at the origin and a radius 1 circle
            // at (1.5, 0, 1.5) overlap through corner (1, 0, 1), at squared distance 0.5.
            for (int i = 0; i < 4; i++)
            {
                Vector3 diff = circleCenter - squarePoints[i];
                diff.y = 0;
                if (diff.sqrMagnitude < circleRadius * circleRadius)
                    return true;
            }

            return false;
        }
        
        public static bool CheckCirclePointOverlapping(Vector3 point, Vector3 circleCenter, float maxRadius, float minRadius = 0)
        {
            // Ring test that ignores y: the point must be strictly inside maxRadius and, unless
            // minRadius is 0, strictly outside minRadius.
            Vector3 centerDiff = circleCenter - point;
            centerDiff.y = 0;

            float checkSqrMagnitude = centerDiff.sqrMagnitude;
            if (checkSqrMagnitude < maxRadius*maxRadius)
            {
                if(minRadius == 0 || checkSqrMagnitude > minRadius * minRadius)
                    return true;
            }
            
            return false;
        }

        public static float GetRealDistanceToSquare(Vector3 fromPoint, Vector3 squareCenter, float squareSize)
        {
            Vector3 centerDiff = fromPoint - squareCenter;
            
            // Points strictly inside the square are at distance 0.
            if (Mathf.Max(Mathf.Abs(centerDiff.x), Mathf.Abs(centerDiff.z)) < squareSize * 0.5f)
                return 0;
       
            Vector3[] nearestSquareRib = GetNearestSquareLine(fromPoint, squareCenter, squareSize);

            // The edge runs along x when its x extent is the larger one. If the point lies within
            // the edge's span, the distance is perpendicular; otherwise it is the distance to the
            // nearest corner, element 0. Example: for a size 2 square at the origin and point
            // (0.5, 0, 3), the edge is (1,0,1)-(-1,0,1) and the distance is 3 - 1 = 2.
            if (Mathf.Abs(nearestSquareRib[0].x - nearestSquareRib[1].x) > Mathf.Abs(nearestSquareRib[0].z - nearestSquareRib[1].z))
            {
                float minX = Mathf.Min(nearestSquareRib[0].x, nearestSquareRib[1].x);
                float maxX = Mathf.Max(nearestSquareRib[0].x, nearestSquareRib[1].x);
                
                if (fromPoint.x > minX && fromPoint.x < maxX)
                {
                   return Mathf.Abs(fromPoint.z - nearestSquareRib[0].z);
                } 
                
                return (fromPoint - nearestSquareRib[0]).magnitude;
            }

            else
            {
                float minZ = Mathf.Min(nearestSquareRib[0].z, nearestSquareRib[1].z);
                float maxZ = Mathf.Max(nearestSquareRib[0].z, nearestSquareRib[1].z);
                
                if (fromPoint.z > minZ && fromPoint.z < maxZ)
                {
                    return Mathf.Abs(fromPoint.x - nearestSquareRib[0].x);
                }
                
                return (fromPoint - nearestSquareRib[0]).magnitude;
            }
        }

        public static Vector3[] GetNearestSquareLine(Vector3 fromPoint, Vector3 squareCenter, float squareSize)
        {
            Vector3[] squarePoints = new Vector3[4];
            squarePoints[0] = squareCenter + new Vector3(-0.5f, 0, 0.5f) * squareSize;
            squarePoints[1] = squareCenter + new Vector3(0.5f, 0, 0.5f) * squareSize;
            squarePoints[2] = squareCenter + new Vector3(0.5f, 0, -0.5f) * squareSize;
            squarePoints[3] = squareCenter + new Vector3(-0.5f, 0, -0.5f) * squareSize;

            // Corners are stored in order around the square, so indices ±1 (wrapping between 0 and
            // 3) are the two adjacent corners. On ties, the lower index wins for the closest
            // corner and the left neighbour wins for the second.
            int closestPointIdx = 0;
            for (int i = 1; i < squarePoints.Length; i++)
            {
                if ((squarePoints[closestPointIdx] - fromPoint).sqrMagnitude > (squarePoints[i] - fromPoint).sqrMagnitude)
                {
                    closestPointIdx = i;
                }
            }

            int neighbourIdx = -1;
            
            int leftPointIdx = closestPointIdx > 0 ? closestPointIdx - 1 : 3;
            int rightPointIdx = closestPointIdx < 3 ? closestPointIdx + 1 : 0;

            Vector3 leftRibVector = squarePoints[leftPointIdx] - fromPoint;
            Vector3 rightRibVector = squarePoints[rightPointIdx] - fromPoint;
            
            if (leftRibVector.sqrMagnitude > rightRibVector.sqrMagnitude)
            {
                neighbourIdx = rightPointIdx;
            }
            else
            {
                neighbourIdx = leftPointIdx;
            }
            
            return new[] {squarePoints[closestPointIdx], squarePoints[neighbourIdx]};
        }

        public static void FaceCamera(this Transform transform, BaseGameCameraControllerState camera)
        {
            // Copies the camera's forward direction, so the transform ends up parallel to the view
            // rather than turned toward the camera position.
            Vector3 direct = camera.CachedTransformIn.forward;
            transform.rotation = Quaternion.LookRotation(direct);
        }
    }
}
