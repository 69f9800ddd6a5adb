/*
 * Animates the GameObject's local rotation with iTween, choosing RotateBy, RotateFrom, RotateTo or
 * RotateAdd from TransformType. It caches the starting rotation in Awake so that Stop can cancel
 * the rotation and return to it.
 */
using UnityEngine;

namespace Tweens
{
    public class TweenRotate : Tween
    {
        public Vector3 Value;
        
        /// <summary>
        /// Its initial value is overwritten in Awake, so it only matters if Stop ran before Awake.
        /// </summary>
        private Quaternion rotation = new Quaternion();        

        /// <summary>
        /// Cached before base.Awake so that a PlayOnAwake tween started there cannot change the
        /// stored rotation first.
        /// </summary>
        protected override void Awake()
        {
            // Cache the initial rotation.
            rotation = this.transform.localRotation;

            base.Awake();
        }

        public override void Play ()
        {
            switch(this.TransformType)
            {
                // By and Add pass Value as an "amount", while From and To pass it as the
                // "rotation" endpoint.
                case TweenTransformType.By:
                    iTween.RotateBy(this.gameObject, iTween.Hash("amount", Value, 
                        "time", Duration, "easetype", EaseType, "looptype", LoopType));
                    break;
                case TweenTransformType.From:
                    iTween.RotateFrom(this.gameObject, iTween.Hash("rotation", Value,
                        "time", Duration, "easetype", EaseType, "looptype", LoopType));
                    break;
                case TweenTransformType.To:
                    iTween.RotateTo(this.gameObject, iTween.Hash("rotation", Value, 
                        "time", Duration, "easetype", EaseType, "looptype", LoopType));
                    break;
                case TweenTransformType.Add:
                    iTween.RotateAdd(this.gameObject, iTween.Hash("amount", Value, 
                        "time", Duration, "easetype", EaseType, "looptype", LoopType));
                    break;
            }				
        }

        public override void Stop()
        {
            // Stop the tween and restore the rotation.
            iTween.Stop(this.gameObject, "Rotate");
            // Restoring happens after the stop so that iTween cannot write one more frame over the
            // restored value.
            this.transform.localRotation = rotation;            
        }
    }
}
