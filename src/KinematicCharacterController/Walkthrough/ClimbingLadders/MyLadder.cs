/*
 * Represents a ladder as a straight world-space segment that starts at a local offset from the
 * object and runs along its up axis for a set length. For any position it returns the closest
 * point on that segment, plus how far the position lies beyond either end.
 */
using UnityEngine;

namespace KinematicCharacterController.Walkthrough.ClimbingLadders
{
    public class MyLadder : MonoBehaviour
    {
        public Vector3 LadderSegmentBottom;
        public float LadderSegmentLength;
        public Transform BottomReleasePoint;
        public Transform TopReleasePoint;

        public Vector3 BottomSegmentStart { get { return transform.position + transform.TransformVector(LadderSegmentBottom); } }

        public Vector3 TopSegmentPoint { get { return transform.position + transform.TransformVector(LadderSegmentBottom) + transform.up * LadderSegmentLength; } }

        public Vector3 ClosestPointOnLadderSegment(Vector3 fromPoint, out float onSegmentState)
        {
            Vector3 segment = TopSegmentPoint - BottomSegmentStart;
            Vector3 segmentPointToPoint = fromPoint - BottomSegmentStart;
            // Signed distance of the position along the ladder direction; this value selects which
            // of three cases applies.
            float pointProjectionLength = Vector3.Dot(segmentPointToPoint, segment.normalized);
            if (pointProjectionLength > 0f)
            {
                if (pointProjectionLength <= segment.magnitude)
                {
                    onSegmentState = 0f;
                    return BottomSegmentStart + segment.normalized * pointProjectionLength;
                }
                else
                {
                    // Past the top, for example with length 3 and projection 4, the state is 1 and
                    // the top point is returned.
                    onSegmentState = pointProjectionLength - segment.magnitude;
                    return TopSegmentPoint;
                }
            }
            // At or below the bottom, the state is the projection itself, so it is zero or
            // negative, for example -0.5.
            onSegmentState = pointProjectionLength;
            return BottomSegmentStart;
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawLine(BottomSegmentStart, TopSegmentPoint);
        }
    }
}
