/*
 * Animates the GameObject's local position with iTween, choosing MoveBy, MoveFrom, MoveTo or
 * MoveAdd from TransformType. It caches the starting position in Awake so that Stop can cancel the
 * move and snap back to it.
 */
using UnityEngine;

namespace Tweens
{
    public class TweenMove : Tween
    {
        public Vector3 Value;
        
        private Vector3 position = new Vector3();

        /// <summary>
        /// The position is captured before base.Awake, which may call Play when PlayOnAwake is set,
        /// so the cache holds the pre-tween position.
        /// </summary>
        protected override void Awake()
        {
            // Cache the the initial position.               
            position = this.transform.localPosition;

            base.Awake();
        }

        public override void Play()
        {
            switch(TransformType)
            {
                // By and Add pass Value as an "amount" offset, while From and To pass it as the
                // "position" to start from or end at.
                case TweenTransformType.By:
                    iTween.MoveBy(this.gameObject, iTween.Hash("amount", Value, 
                        "time", Duration, "easetype", EaseType, "looptype", LoopType));
                    break;
                case TweenTransformType.From:
                    iTween.MoveFrom(this.gameObject, iTween.Hash("position", Value,
                        "time", Duration, "easetype", EaseType, "looptype", LoopType));
                    break;
                case TweenTransformType.To:
                    iTween.MoveTo(this.gameObject, iTween.Hash("position", Value, 
                        "time", Duration, "easetype", EaseType, "looptype", LoopType));
                    break;
                case TweenTransformType.Add:
                    iTween.MoveAdd(this.gameObject, iTween.Hash("amount", Value, 
                        "time", Duration, "easetype", EaseType, "looptype", LoopType));
                    break;
            }
        }

        public override void Stop()
        {
            // Stopping by the "Move" type leaves any rotate or scale tweens on the same object
            // running; the cached local position is restored afterwards.
            iTween.Stop(this.gameObject, "Move");
            this.transform.localPosition = position;            
        }
    }
}
