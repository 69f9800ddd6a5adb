/*
 * Places a dungeon room in the world behind the previous one and moves the left player's active
 * character through it along a Bezier spline. Awake caches the markers, spreads Left and Right
 * symmetrically by the manager's character distance, and ties the spline follower on Left to the
 * room's spline. Enter and Exit are coroutines. Enter raises OnRoomEnter and, in rooms with an
 * enemy, walks the character in until Left reaches its resting spot. Exit raises OnRoomExit and
 * follows the spline until the follower completes.
 */
using UnityEngine;
using System.Collections;

namespace Dungeons {
    public class DungeonRoom : MonoBehaviour {
        public delegate void DungeonRoomEventHandler(DungeonRoom room);

        public event DungeonRoomEventHandler OnRoomEnter;
        public event DungeonRoomEventHandler OnRoomExit;

        public DungeonRoomModel Model { get; private set; }
        public bool HasExits { get { return Model.Exits.Count > 0; } }
        public bool HasEnemy { get { return Model.HasEnemy; } }

        public DungeonRoom Previous { get; private set; }

        public Transform Start { get; private set; }
        public Transform Left { get; private set; }
        public Transform Right { get; private set; }
        public Transform End { get; private set; }

        private Vector3 _leftOriginPosition;
        private Quaternion _leftOriginRotation;
        private BezierSpline _path;
        private BezierSplineFollower _follower;

        void Awake() {
            Transform markers = transform.FindChild("Markers");
            Left = markers.FindChild("Left");
            Right = markers.FindChild("Right");
            Start = markers.FindChild("Start");
            End = markers.FindChild("End");

            // Stays 0 when no DungeonManager exists, putting Left and Right on the centre line; a
            // CharacterDistance of 2000 gives ±1 unit.
            float distance = 0;

            if (Singleton<DungeonManager>.HasExistingInstance) {
                distance = Singleton<DungeonManager>.Instance.CharacterDistance * 0.0005f;
            }

            Vector3 leftPosition = Left.localPosition;
            Left.localPosition = new Vector3(-distance, leftPosition.y, leftPosition.z);

            Vector3 rightPosition = Right.localPosition;
            Right.localPosition = new Vector3(distance, rightPosition.y, rightPosition.z);

            // The resting pose is captured after the spread, so Enter can restore Left exactly
            // once the follower has moved it.
            _leftOriginPosition = Left.localPosition;
            _leftOriginRotation = Left.localRotation;

            _path = GetComponentInChildren<BezierSpline>();
            _follower = Left.GetComponent<BezierSplineFollower>();
            _follower.Spline = _path;
            _follower.speed = (float)Service.ContentManager.GetNumericConstant("MOVE_BETWEEN_ROOMS_SPEED", 10);
        }

        public void Initialize(DungeonRoomModel model, DungeonRoom previous) {
            Model = model;
            Previous = previous;
        }

        public void Place() {
            if (Previous) {
                Vector3 localStartPosition = transform.InverseTransformPoint(Start.position);
                // Same alignment as on the minimap: with Start's offset negated in End's space and
                // the rotation matched, Start lands on the previous room's End.
                transform.position = Previous.End.TransformPoint(-localStartPosition);
                transform.rotation = Previous.End.rotation;
            }
            else {
                // The first room raises OnRoomEnter here, so handlers must be subscribed before
                // Place is called.
                transform.position = Vector3.zero;

                if (OnRoomEnter != null) {
                    OnRoomEnter(this);
                }
            }
        }

        public System.Collections.IEnumerator Enter() {
            if (OnRoomEnter != null) {
                OnRoomEnter(this);
            }

            // Rooms without an enemy skip the walk-in.
            if (!HasEnemy) {
                yield break;
            }

            DungeonCharacter character = Singleton<DungeonManager>.Instance.LeftPlayer.ActiveCharacter;
            character.Follow(Left);
            _follower.Play();

            // Polls each frame until Left's local x is no longer below its resting x; the spline
            // must carry Left at least that far for the coroutine to finish.
            while (Left.localPosition.x < _leftOriginPosition.x) {
                yield return null;
            }

            _follower.Stop();
            // Snaps Left back to its resting pose after stopping, which removes any overshoot past
            // the resting x.
            Left.localPosition = _leftOriginPosition;
            Left.localRotation = _leftOriginRotation;
        }

        public DungeonPlayerModel GetEnemyPlayerModel() {
            if (!HasEnemy) {
                return null;
            }

            return Model.EnemyPlayerModel;
        }

        /// <summary>
        /// Hands the room object back to the pool instead of destroying it.
        /// </summary>
        public void Recycle() {
            Singleton<ObjectPool>.Instance.ReturnObject(this.gameObject, false);
        }

        public void PauseFollow() {
            _follower.Pause();
        }

        public void ResumeFollow() {
            _follower.Resume();
        }

        public System.Collections.IEnumerator Exit() {
            if (OnRoomExit != null) {
                OnRoomExit(this);
            }

            DungeonCharacter character = Singleton<DungeonManager>.Instance.LeftPlayer.ActiveCharacter;
            character.Follow(Left);
            _follower.Play();
            // Moves the follower to the spline point nearest the character, so the walk out starts
            // where the character stands.
            _follower.JumpToNearest(character.transform.position, 0.1f);

            // Finishes only once the follower reports completion.
            while (!_follower.Complete) {
                yield return null;
            }
        }
    }
}
