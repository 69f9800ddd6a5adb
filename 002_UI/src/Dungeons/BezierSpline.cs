using UnityEngine;

namespace Dungeons {
    /// <summary>
    /// A path of cubic Bezier curves joined end to end, in this transform's local space: Points
    /// holds 3n + 1 points, each curve using four of them and sharing its end with the next one's
    /// start. The parameter t runs 0..1 over the whole path, an equal share per curve.
    /// </summary>
    public class BezierSpline : MonoBehaviour {

        public Vector3[] Points = new Vector3[0];

        public int CurveCount {
            get { return Points == null || Points.Length < 4 ? 0 : (Points.Length - 1) / 3; }
        }

        /// <summary>The point at t, in world space.</summary>
        public Vector3 GetPoint(float t) {
            if (CurveCount == 0) {
                return transform.TransformPoint(Points != null && Points.Length > 0 ? Points[0] : Vector3.zero);
            }
            int i;
            float u = Local(t, out i);
            return transform.TransformPoint(Point(Points[i], Points[i + 1], Points[i + 2], Points[i + 3], u));
        }

        /// <summary>The derivative at t with respect to t, in world space.</summary>
        public Vector3 GetVelocity(float t) {
            if (CurveCount == 0) {
                return Vector3.zero;
            }
            int i;
            float u = Local(t, out i);
            Vector3 d = Derivative(Points[i], Points[i + 1], Points[i + 2], Points[i + 3], u) * CurveCount;
            return transform.TransformPoint(d) - transform.position;
        }

        public Vector3 GetDirection(float t) {
            return GetVelocity(t).normalized;
        }

        /// <summary>The curve index (as the index of its first point) and the parameter within it.</summary>
        private float Local(float t, out int firstPoint) {
            t = Mathf.Clamp01(t) * CurveCount;
            int curve = Mathf.Min(Mathf.FloorToInt(t), CurveCount - 1);
            firstPoint = curve * 3;
            return t - curve;
        }

        public static Vector3 Point(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
            float s = 1f - t;
            return s * s * s * p0 + 3f * s * s * t * p1 + 3f * s * t * t * p2 + t * t * t * p3;
        }

        public static Vector3 Derivative(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
            float s = 1f - t;
            return 3f * s * s * (p1 - p0) + 6f * s * t * (p2 - p1) + 3f * t * t * (p3 - p2);
        }
    }
}
