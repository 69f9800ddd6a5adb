/*
 * Animates the GameObject's local scale with iTween, choosing ScaleBy, ScaleFrom, ScaleTo or
 * ScaleAdd from TransformType. It caches the starting scale in Awake so that Stop can cancel
 * scaling and restore it.
 */
using UnityEngine;

namespace Tweens
{
    public class TweenSize : Tween
    {
        /// <summary>
        /// With the default of one, By (a multiply) leaves the scale unchanged, To targets unit
        /// scale, and Add grows each axis by 1.
        /// </summary>
        public Vector3 Value = Vector3.one;

        private Vector3 scale;        

        /// <summary>
        /// Cached before base.Awake so that a PlayOnAwake tween cannot alter the scale before it is
        /// stored.
        /// </summary>
        protected override void Awake()
        {
            // Cache the initial scale.
            this.scale = this.transform.localScale;

            base.Awake();
        }
        
        public override void Play ()
        {
            switch(this.TransformType)
            {
                case TweenTransformType.By:
                    // By and Add pass Value as an "amount", while From and To pass it as the
                    // "scale" endpoint.
                    iTween.ScaleBy(this.gameObject, iTween.Hash("amount", this.Value, 
                        "time", this.Duration, "easetype", EaseType, "looptype", LoopType));
                    break;
                case TweenTransformType.From:
                    iTween.ScaleFrom(this.gameObject, iTween.Hash("scale", this.Value,
                        "time", this.Duration, "easetype", EaseType, "looptype", LoopType));
                    break;
                case TweenTransformType.To:
                    iTween.ScaleTo(this.gameObject, iTween.Hash("scale", this.Value, 
                        "time", this.Duration, "easetype", EaseType, "looptype", LoopType));
                    break;
                case TweenTransformType.Add:
                    iTween.ScaleAdd(this.gameObject, iTween.Hash("amount", this.Value, 
                        "time", this.Duration, "easetype", EaseType, "looptype", LoopType));
                    break;
            }				
        }

        public override void Stop()
        {
            // Stop the tween and restore the scale.
            iTween.Stop(this.gameObject, "Scale");
            // Stop affects only "Scale" tweens on this object, then restores the cached scale.
            this.transform.localScale = this.scale;
        }
    }
}
