using UnityEngine;

namespace Dungeons {
    /// <summary>
    /// Moves this transform along a BezierSpline at speed world units per second, facing along the
    /// path. Play starts from the beginning; Complete turns true at the end, where it stays.
    /// </summary>
    public class BezierSplineFollower : MonoBehaviour {

        public BezierSpline Spline;
        public float speed = 1f;

        public bool Complete { get; private set; }

        private float _progress;
        private bool _playing;
        private bool _paused;

        public void Play() {
            _progress = 0f;
            _playing = true;
            _paused = false;
            Complete = false;
            Apply();
        }

        public void Stop() {
            _playing = false;
        }

        public void Pause() {
            _paused = true;
        }

        public void Resume() {
            _paused = false;
        }

        /// <summary>
        /// Continues from the point of the path nearest to position: samples every step of t, then
        /// searches a tenth of a step around the best sample.
        /// </summary>
        public void JumpToNearest(Vector3 position, float step) {
            if (Spline == null) {
                return;
            }
            step = Mathf.Clamp(step, 0.0001f, 1f);
            float best = Nearest(position, 0f, 1f, step);
            best = Nearest(position, best - step, best + step, step * 0.1f);
            _progress = best;
            Complete = _progress >= 1f;
            Apply();
        }

        private float Nearest(Vector3 position, float from, float to, float step) {
            from = Mathf.Clamp01(from);
            to = Mathf.Clamp01(to);
            float best = from;
            float bestDistance = float.MaxValue;
            for (float t = from; t <= to + step * 0.5f; t += step) {
                float c = Mathf.Min(t, to);
                float distance = (Spline.GetPoint(c) - position).sqrMagnitude;
                if (distance < bestDistance) {
                    bestDistance = distance;
                    best = c;
                }
            }
            return best;
        }

        private void Update() {
            if (!_playing || _paused || Complete || Spline == null) {
                return;
            }
            // The parameter advances by distance over the path's rate of change, so the speed
            // along the path stays even where the curve is stretched or bunched.
            float rate = Spline.GetVelocity(_progress).magnitude;
            if (rate <= 0f) {
                _progress = 1f;
            } else {
                _progress = Mathf.Min(1f, _progress + speed * Time.deltaTime / rate);
            }
            Complete = _progress >= 1f;
            Apply();
        }

        private void Apply() {
            if (Spline == null) {
                return;
            }
            Vector3 position = Spline.GetPoint(_progress);
            transform.position = position;
            Vector3 direction = Spline.GetDirection(_progress);
            if (direction.sqrMagnitude > 0f) {
                transform.LookAt(position + direction);
            }
        }
    }
}
