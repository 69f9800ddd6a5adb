using UnityEngine;

namespace Tweens
{
    /// <summary>
    /// Base class for iTween animations configured in the inspector. Subclasses cache the starting
    /// transform in Awake so that Stop can put it back.
    /// </summary>
    public abstract class Tween : MonoBehaviour
    {
        public enum TweenTransformType  
        {  
            By = 0,  
            From = 1,  
            To = 2,  
            Add = 3,  
        }

        /// <summary>
        /// The transformation type applied.
        /// </summary>
        public TweenTransformType TransformType;        
        
        /// <summary>
        /// How the tween will execute after it completes.
        /// </summary>
        public iTween.LoopType LoopType;
        
        /// <summary>
        /// The length of time, in seconds, the transformation will take.
        /// </summary>
        public float Duration;
        
        /// <summary>
        /// If true the tween will be played when the game starts.
        /// </summary>
        public bool PlayOnAwake;
        
        /// <summary>
        /// The type of easing to apply.
        /// </summary>
        public iTween.EaseType EaseType = iTween.EaseType.easeInOutQuad;

        /// <summary>
        /// Play the tween from the current state.
        /// </summary>
        public abstract void Play();
        
        /// <summary>
        /// Stop the tween, restoring the GameObject to the prior state.
        /// </summary>
        public abstract void Stop();
        
        /// <summary>
        /// Subclasses cache their start value before calling this, because PlayOnAwake may start
        /// the tween right here.
        /// </summary>
        protected virtual void Awake()
        {
            // Initialize the iTween cache.
            iTween.Init(this.gameObject);

            if (this.PlayOnAwake)
            {
                this.Play();
            }
        }
    }
}
