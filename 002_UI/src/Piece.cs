/*
 * Drives the on-screen look of one board piece. It listens to a PieceState for loop and special
 * changes and to a PieceVisualState for highlight, match and fade changes. Each of these events
 * feeds the same Apply methods, which pick the active child renderer, run iTween punch and shake
 * effects, toggle match overlays and start alpha fades. Movement is hand-rolled: assigning Slot
 * starts a MoveTween that Update advances on real time, showing the blur sprite until the piece
 * lands. AnimateDestruction and Destory both flag the piece destroyed, and OnEnable clears that
 * flag when the object is shown again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Piece : MonoBehaviour {

    public Proto.Element Type;
    public bool Wildcard;
    public Proto.BoardPieceState.SpecialType SpecialType;

    private PieceState _state;
    /// <summary>
    /// Swapping the state moves the loop and special subscriptions. On null, the handlers are
    /// removed from the old state before the field is cleared, so the old state stops calling into
    /// this piece. Assigning the current value, including null twice, returns early.
    /// </summary>
    public PieceState State {
        get {
            return _state;
        }
        set {
            if (_state == value) {
                return;
            }
            if (value == null) {
                State.LoopChangeEvent -= OnLoopChange;
                State.SpecialChangeEvent -= OnSpecialChange;
                _state = value;
            } else {
                _state = value;
                State.LoopChangeEvent += OnLoopChange;
                State.SpecialChangeEvent += OnSpecialChange;
            }
        }
    }

    private List<AudioClip> _matchSounds;
    /// <summary>
    /// Looked up lazily from a PieceMatchSounds component on the same object and cached once found.
    /// It returns null while no such component exists, and the lookup is retried on each access
    /// until one does.
    /// </summary>
    public List<AudioClip> MatchSounds {
        get {
            if (_matchSounds != null) {
                return _matchSounds;
            }
            var matchSounds = GetComponent<PieceMatchSounds>();
            if (matchSounds == null) {
                return null;
            }
            _matchSounds = matchSounds.MatchSounds;
            return _matchSounds;
        }
    }

    public List<GameObject> ConvertorArmRenderers;

    public float MatchSoundVolume = 0.6f;
    public AudioClip DestroySound;
    public float DestroySoundVolume = 0.2f;

    public bool CapDestroySound;

    /// <summary>
    /// Added to the slot position in TargetPosition, so a resting piece sits slightly below its
    /// slot's centre.
    /// </summary>
    public Vector3 PostionOffset = new Vector3(0f, -0.06f, 0f);

    public GameObject StandardRenderer;
    public GameObject BlurRenderer;
    public GameObject HighlightRenderer;
    public GameObject LoopRenderer;
    public GameObject SpecialRenderer;
    public GameObject MatchRenderer;

    public ParticleSystem Explosion;
    public ParticleSystem LoopExplosion;

    /// <summary>
    /// Only instances assigned through the setter, for example via Init, have this piece subscribed
    /// to their change and match events; the default instance created here has no handlers
    /// attached.
    /// </summary>
    private PieceVisualState _visualState = new PieceVisualState();
    public PieceVisualState VisualState {
        get {
            return _visualState;
        }
        set {
            // Unhooks the previous visual state before hooking the new one, then runs a full
            // refresh so the renderers reflect the new state at once.
            if (_visualState == value) {
                return;
            }
            if (_visualState != null) {
                _visualState.ChangeEvent -= OnVisualStateChange;
                _visualState.MatchEvent -= OnMatchChange;
            }
            _visualState = value;
            if (_visualState != null) {
                _visualState.ChangeEvent += OnVisualStateChange;
                _visualState.MatchEvent += OnMatchChange;
            }
            OnVisualStateChange();
        }
    }

    /// <summary>
    /// A Match value of -1 means no match, so any index from 0 upward, a special match or a match
    /// highlight all count.
    /// </summary>
    public bool IsMatch { get {
            return VisualState.Match > -1 || VisualState.SpecialMatch || VisualState.MatchHighlight;
        } }
    public bool Loop { get { return State != null && State.Loop; } }
    public Proto.BoardPieceState.SpecialType Special { get { return State != null ? State.Special : Proto.BoardPieceState.SpecialType.None; } }

    private Vector3 originalScale = new Vector3(1f, 1f, 1f);

    private Slot _slot;
    public Slot Slot {
        get {
            return _slot;
        }
        set {
            if (_slot == value) {
                return;
            }
            _slot = value;
            ApplyTargetPosition();
        }
    }

    /// <summary>
    /// Null while the piece has no slot; Update checks HasValue, while SnapPosition reads Value
    /// directly.
    /// </summary>
    public Vector3? TargetPosition {
        get {
            if (Slot == null) {
                return null;
            }
            return Slot.transform.position + PostionOffset;
        }
    }
    
    /// <summary>
    /// Starts at None, which SpriteState never returns, so the first ApplySpriteState call always
    /// switches renderers.
    /// </summary>
    private PieceSpriteState appliedSpriteState = PieceSpriteState.None;
    /// <summary>
    /// Checked in priority order: destroyed wins over everything, a loop piece ignores matches, a
    /// matched special piece keeps its special look even while moving, and any other moving piece
    /// shows the blur sprite until its MoveTween completes.
    /// </summary>
    public PieceSpriteState SpriteState {
        get {
            if (destroyed) {
                return PieceSpriteState.Destroyed;
            } else if (Loop) {
                return PieceSpriteState.Loop;
            } else if (Special != Proto.BoardPieceState.SpecialType.None && IsMatch) {
				return PieceSpriteState.SpecialMatch;
            } else if (moveTween != null && !moveTween.Complete) {
                return PieceSpriteState.Blur;
            } else if (Special != Proto.BoardPieceState.SpecialType.None) {
                return PieceSpriteState.Special;
            } else if (VisualState.Highlight || IsMatch) {
                return PieceSpriteState.Highlight;
            } else {
                return PieceSpriteState.Standard;
            }
        }
    }


    /// <summary>
    /// Read through the dungeon manager singleton on every access, so it follows the left player's
    /// swipe matcher whenever that changes.
    /// </summary>
    private bool AutoMode {
        get {
            var SwipeMatcher = Singleton<Dungeons.DungeonManager>.Instance.LeftPlayer.BoardManager.SwipeMatcher;
            return SwipeMatcher.AutoMode;
        }
    }
    
    void Start () {
        iTween.Init(gameObject);
        
        ApplySpriteState();
        ApplyFade();
        ApplyMatchEffects();
    }

    /// <summary>
    /// Clears destroyed and reapplies every visual when the object is enabled again.
    /// </summary>
    void OnEnable () {
        destroyed = false;
        ApplySpriteState();
        ApplyMatchEffects();
        ApplyFade();
        OnVisualStateChange();
    }

    void Update () {
        // In auto mode ApplyFade discards both fade tweens, so the forced 0.5 alpha below applies
        // every frame.
        if (AutoMode) {
            ApplyFade();
        }
        
        // With no fade tween present, the alpha of both the standard and blur sprites is forced
        // each frame: 0.5 in auto mode, 1 otherwise. A finished fade tween is not cleared, so it
        // keeps this override off and leaves the faded alpha in place.
        if (fadeInTween == null && fadeOutTween == null) {
            float alpha = (AutoMode) ? 0.5f : 1f;
            
            // These renderers are cached on first use here, while Destory and ApplyFade look the
            // standard one up again.
            if (standardSpriteRenderer == null) {
               standardSpriteRenderer = StandardRenderer.GetComponent<SpriteRenderer>();
            }
            if (blurSpriteRenderer == null) {
                blurSpriteRenderer = BlurRenderer.GetComponent<SpriteRenderer>();
            }
            
            var standardColor = standardSpriteRenderer.color;
			standardSpriteRenderer.color = new Color(standardColor.r, standardColor.g, standardColor.b, alpha);
            
            var blurColor = blurSpriteRenderer.color;
			blurSpriteRenderer.color = new Color(blurColor.r, blurColor.g, blurColor.b, alpha);
        }
        
        if (fadeOutTween != null) {
            fadeOutTween.Update(Time.realtimeSinceStartup);
        }
		if (fadeInTween != null) {
            fadeInTween.Update(Time.realtimeSinceStartup);
        }
        
        // Match effects are refreshed only while a move tween exists, which includes pieces that
        // have landed because a finished tween is kept.
        if (moveTween == null || !TargetPosition.HasValue) {
            return;
        }
        moveTween.Update(Time.realtimeSinceStartup);

        if (IsMatch) {
            ApplyMatchEffects();
        }
    }

    /// <summary>
    /// With destroyed set, the match and loop tweens stop and the match overlay and every sprite
    /// renderer turn off. Then the sound and the matching particle burst play.
    /// </summary>
    public void AnimateDestruction() {
        destroyed = true;
        ApplyMatchTween();
        ApplyLoopTween();
        ApplyMatchEffects();
        ApplySpriteState();
        ApplyFade();
        if (DestroySound != null) {
            // With CapDestroySound set, the sound plays only for Match values 1 to 5; for example,
            // Match -1, 0 or 6 stays silent.
            if (!CapDestroySound || (VisualState.Match > 0 && VisualState.Match < 6)) {
                NGUITools.PlaySound(DestroySound, DestroySoundVolume);
            }
        }
        if (Loop) {
			if (LoopExplosion != null) {
				// Stopping first restarts the burst even while a previous one is still playing.
				LoopExplosion.Stop();
				LoopExplosion.Play();
			}
        } else {
			if (Explosion != null) {
				Explosion.Stop();
				Explosion.Play();
			}
        }
    }

    private void ResetScale() {
        this.transform.localScale = originalScale;
    }

    /// <summary>
    /// Plays no sound or particles. It clears the highlight, special match and fade flags, hides
    /// the sprites, and finally detaches from its PieceState so later loop or special events no
    /// longer reach it.
    /// </summary>
    public void Destory() {
        destroyed = true;
        VisualState.Highlight = false;
        VisualState.SpecialMatch = false;
        VisualState.Fade = false;
        ApplyMatchTween();
        ApplyLoopTween();
        ApplyMatchEffects();
        ApplySpriteState();
        ApplyFade();
        
        SpriteRenderer spriteRenderer = StandardRenderer.GetComponent<SpriteRenderer>();
        var color = spriteRenderer.color;
        // The standard sprite is set fully opaque directly, outside any fade tween.
        spriteRenderer.color = new Color(color.r, color.g, color.b, 1f);

        VisualState.Match = -1;
        State = null;
    }

	public void Init (PieceVisualState visualState) {
        // Assigning through the property subscribes this piece to the new visual state's events
        // before the refresh calls run.
        VisualState = visualState;
        ApplySpriteState();
        ApplyMatchEffects();
        ApplyFade();
        OnVisualStateChange();
	}

	public void SnapPosition () {
		// Jumps straight to the slot position; TargetPosition.Value throws when the piece has no
		// slot.
		transform.position = TargetPosition.Value;
	}
    
    private void OnLoopChange (PieceState state) {
        ApplySpriteState();
        ApplyLoopTween();
        ApplyFade();
    }

    private void OnVisualStateChange () {
        ApplyMatchTween();
        ApplySpriteState();
        ApplyMatchEffects();
        ApplyFade();
    }

    private void OnMatchChange () {
        // Picks a clip by combo size, one step per three matched pieces, clamped to the last clip.
        // With three clips, Match 4 gives index 1 and plays clip 1, while Match 7 gives index 2
        // and plays the last clip.
        if (IsMatch && VisualState.Match > -1 && MatchSounds != null && MatchSounds.Count > 0) {
            int index = VisualState.Match / 3;
            var matchSound = MatchSounds.Count - 1 > index ? MatchSounds[index] : MatchSounds[MatchSounds.Count - 1];
            NGUITools.PlaySound(matchSound, MatchSoundVolume);
        }
    }

    private void OnSpecialChange (PieceState state) {
        ApplySpriteState();
        ApplyFade();
    }

    /// <summary>
    /// Alpha fades between 1 and 0.5 over 0.25 seconds of real time. A running tween in the
    /// requested direction is left alone and the opposite one is dropped. A fade in is skipped when
    /// the sprite is already opaque.
    /// </summary>
    private void ApplyFade () {
        if (AutoMode) {
            fadeOutTween = null;
            fadeInTween = null;
            return;
        }
        var renderer = StandardRenderer.GetComponent<SpriteRenderer>();
        if (!VisualState.Fade) {
            fadeOutTween = null;
            if (fadeInTween != null) {
                return;
            }
            var color = renderer.color;
            if (System.Math.Abs(color.a - 1f) < 0.0001f) {
                return;
            }
            fadeInTween = new FadeTween {
                Duration = 0.25f,
                Renderer = renderer,
                StartAlpha = 0.5f,
                TargetAlpha = 1f,
                StartTime = Time.realtimeSinceStartup
            };
        } else {
            fadeInTween = null;
            if (fadeOutTween != null) {
                return;
            }
            fadeOutTween = new FadeTween {
                Duration = 0.25f,
                Renderer = renderer,
                StartAlpha = 1f,
                TargetAlpha = 0.5f,
                StartTime = Time.realtimeSinceStartup
            };
        }
    }

    private void ApplyMatchTween () {
        // The name includes the instance id so StopByName stops only this piece's punch.
        string tweenName = "Match" + gameObject.GetInstanceID();
        if (IsMatch && !destroyed) {
            // A match highlight without a match index does not punch, and MatchTweenStarted stops
            // the same match from punching twice. Any case that does not punch stops the tween and
            // restores the original scale.
            if (!VisualState.MatchHighlight || VisualState.Match > -1) {
                if (!VisualState.MatchTweenStarted) {
                    Hashtable table = new Hashtable();
                    table.Add("name", tweenName);
                    table.Add("amount", new Vector3(0.5f, 0.5f, 1f));
                    table.Add("time", 1f);
                    table.Add("oncompletetarget", gameObject);
                    table.Add("oncompleteparams", tweenName);
                    table.Add("ignoretimescale", true);
                    iTween.PunchScale(gameObject, table);
                    // The started flag is set by the coroutine one frame later, not at once.
                    StartCoroutine("FlagMatchTweenStarted");
                    return;
                }
            }
        }
        iTween.StopByName(tweenName);
        ResetScale();
    }

    private IEnumerator FlagMatchTweenStarted () {
        yield return null;
        VisualState.MatchTweenStarted = true;
    }

    private void ApplyMatchEffects () {
        // Loop and destroyed pieces never show the match overlay, nor do matches whose visual
        // state reports them invalid.
        bool showMatch = (IsMatch && VisualState.IsMatchValid && !destroyed && !Loop);
        MatchRenderer.SetActive(showMatch);
        // Arm i is shown only when the slot has an active neighbour entry at key i; indexes 0 to 5
        // of ConvertorArmRenderers are read.
        if (ConvertorArmRenderers != null && ConvertorArmRenderers.Count > 0 && Slot != null) {
            for (int i = 0; i < 6; i++) {
                GameObject renderer = ConvertorArmRenderers[i];
                renderer.SetActive(Slot.State.NeighbourIndexes.ContainsKey(i) && Slot.State.NeighbourIndexes[i].Active);
            }
        }
    }
    
    private void ApplyLoopTween () {
        string tweenName = "Shake" + gameObject.GetInstanceID();
        // Loop pieces shake in place with a 0.03 offset on a repeating 30 second cycle. Leaving
        // the loop state or being destroyed stops the shake by its per-instance name.
        if (Loop && !destroyed) {
            Hashtable table = new Hashtable();
            table.Add("name", tweenName);
            table.Add("amount", new Vector3(0.03f, 0.03f, 0));
            table.Add("time", 30f);
            table.Add("looptype", iTween.LoopType.loop);
            table.Add("ignoretimescale", true);
            iTween.ShakePosition(gameObject, table);
        } else {
           iTween.StopByName(tweenName);
        }
    }

    private bool ApplySpriteState () {
        // Returns false when the wanted state is already shown. Each branch sets all five sprite
        // renderers, so the result never depends on the previous state; MatchRenderer and the arm
        // renderers are left to ApplyMatchEffects.
        if (appliedSpriteState == SpriteState) {
            return false;
        }

        if (SpriteState == PieceSpriteState.Destroyed) {
            HighlightRenderer.SetActive(false);
            StandardRenderer.SetActive(false);
            SpecialRenderer.SetActive(false);
            LoopRenderer.SetActive(false);
            BlurRenderer.SetActive(false);
            appliedSpriteState = SpriteState;
        } else if (SpriteState == PieceSpriteState.Highlight) {
            SpecialRenderer.SetActive(false);
            HighlightRenderer.SetActive(true);
            StandardRenderer.SetActive(false);
            LoopRenderer.SetActive(false);
            BlurRenderer.SetActive(false);
            appliedSpriteState = SpriteState;
        } else if (SpriteState == PieceSpriteState.Special) {
            // A special piece shows its special overlay together with the standard sprite.
            SpecialRenderer.SetActive(true);
            HighlightRenderer.SetActive(false);
            StandardRenderer.SetActive(true);
            LoopRenderer.SetActive(false);
            BlurRenderer.SetActive(false);
            appliedSpriteState = SpriteState;
        } else if (SpriteState == PieceSpriteState.SpecialMatch) {
            SpecialRenderer.SetActive(true);
            HighlightRenderer.SetActive(true);
            StandardRenderer.SetActive(false);
            LoopRenderer.SetActive(false);
            BlurRenderer.SetActive(false);
            appliedSpriteState = SpriteState;
        } else if (SpriteState == PieceSpriteState.Blur) {
            SpecialRenderer.SetActive(false);
            HighlightRenderer.SetActive(false);
            StandardRenderer.SetActive(false);
            LoopRenderer.SetActive(false);
            BlurRenderer.SetActive(true);
            appliedSpriteState = SpriteState;
        } else if (SpriteState == PieceSpriteState.Standard) {
            SpecialRenderer.SetActive(false);
            HighlightRenderer.SetActive(false);
            StandardRenderer.SetActive(true);
            LoopRenderer.SetActive(false);
            BlurRenderer.SetActive(false);
            appliedSpriteState = SpriteState;
        } else if (SpriteState == PieceSpriteState.Loop) {
            SpecialRenderer.SetActive(false);
            HighlightRenderer.SetActive(false);
            StandardRenderer.SetActive(false);
            LoopRenderer.SetActive(true);
            BlurRenderer.SetActive(false);
            appliedSpriteState = SpriteState;
        }

        return true;
    }
    
    /// <summary>
    /// Each slot change starts a fresh tween from wherever the piece is now, so a piece reassigned
    /// mid-move heads for its new slot from its current spot. With no slot, the tween is dropped.
    /// </summary>
    private void ApplyTargetPosition () {
        if (!TargetPosition.HasValue) {
            moveTween = null;
            return;
        }
        moveTween = new MoveTween();
        moveTween.StartTime = Time.realtimeSinceStartup;
        moveTween.StartPosition = transform.position;
        moveTween.TargetPosition = TargetPosition.Value;
        moveTween.Obj = gameObject;
        moveTween.Piece = this;
        // Refreshed here so a moving piece can switch to the blur sprite at once.
        ApplySpriteState();
    }
    

    /// <summary>
    /// Set by AnimateDestruction and Destory and cleared by OnEnable. While true, SpriteState
    /// reports Destroyed and the match and loop tweens stay stopped.
    /// </summary>
    private bool destroyed;

    private MoveTween moveTween;
    private FadeTween fadeOutTween;
    private FadeTween fadeInTween;
    private SpriteRenderer standardSpriteRenderer;
    private SpriteRenderer blurSpriteRenderer;

    /// <summary>
    /// Moves the piece with a quadratic ease-in over Duration while scaling it up to MovingScale
    /// and back. At 0.1 of 0.2 seconds the ease gives 0.25, a quarter of the way. The scale grows
    /// from 1 to 1.1 over the first 0.05 seconds, holds, and shrinks over the last 0.05, so it is
    /// 1.05 at both 0.025 and 0.175 seconds.
    /// </summary>
    protected class MoveTween {
        public bool Complete { get; private set; }

        public float StartTime;
        public Vector3 StartPosition;
        public Vector3 TargetPosition;
        public float Duration = 0.2f;
        public GameObject Obj;
        public Piece Piece;

        public float ScaleDuration = 0.05f;
        public Vector3 NormalScale = new Vector3(1f, 1f, 1f);
        public Vector3 MovingScale = new Vector3(1.1f, 1.1f, 1.1f);

        public void Update (float time) {
            if (Complete) {
                return;
            }
            // A piece already on target finishes at once, so a tween created for a piece in place
            // ends on its first update.
            if (Obj.transform.position == TargetPosition) {
                Complete = true;
                Piece.ApplySpriteState();
                return;
            }
            float elapsed = time - StartTime;
            if (elapsed >= Duration) {
                // Past the duration, the piece snaps to the exact target, the scale resets, and
                // the owner refreshes its sprite so the blur ends.
                Obj.transform.position = TargetPosition;
                Obj.transform.localScale = new Vector3(1f, 1f, 1f);
                Complete = true;
                Piece.ApplySpriteState();
                return;
            }
            Vector3 positionDifference = TargetPosition - StartPosition;
            float setWidth = QuadEaseIn(elapsed, 0f, 1f, Duration);
            positionDifference.Scale(new Vector3(setWidth, setWidth, setWidth));
            Obj.transform.position = StartPosition + positionDifference;
            if (elapsed > ScaleDuration) {
                float endScaleStart = Duration - ScaleDuration;
                if (elapsed >= endScaleStart) {
                    // positionDifference is reused here as the scale delta.
                    positionDifference = MovingScale - NormalScale;
                    float elapsedEnd = elapsed - endScaleStart;
                    setWidth = Linear(elapsedEnd, 0f, 1f, ScaleDuration);
                    positionDifference.Scale(new Vector3(setWidth, setWidth, setWidth));
                    Obj.transform.localScale = MovingScale - positionDifference;
                } else {
                    Obj.transform.localScale = MovingScale;
                }
            } else {
                positionDifference = MovingScale - NormalScale;
                setWidth = Linear(elapsed, 0f, 1f, ScaleDuration);
                positionDifference.Scale(new Vector3(setWidth, setWidth, setWidth));
                Obj.transform.localScale = NormalScale + positionDifference;
            }
        }

        /// <summary>
        /// Returns startValue plus finalValue times the squared fraction of the duration elapsed.
        /// </summary>
        public static float QuadEaseIn (float time, float startValue, float finalValue, float duration) {
            float width = finalValue;
            time /= duration;
            return width * time * time + startValue;
        }

        public static float Linear (float time, float startValue, float finalValue, float duration) {
            return finalValue * time / duration + startValue;
        }
    }
        
    /// <summary>
    /// Linear alpha tween on one SpriteRenderer. Once Duration has passed, the alpha is pinned to
    /// TargetAlpha and later Update calls do nothing. Falling from 1 to 0.5 over 0.25 seconds gives
    /// 0.75 at 0.125 seconds.
    /// </summary>
    protected class FadeTween {
        public float StartTime;
        public float StartAlpha;
        public float TargetAlpha;
        public float Duration = 0.2f;
        public SpriteRenderer Renderer;
        
        bool complete;

        public void Update (float time) {
            if (complete) {
                return;
            }
            float elapsed = time - StartTime;
            Color color = Renderer.color;
            if (elapsed >= Duration) {
                Renderer.color = new Color(color.r, color.g, color.b, TargetAlpha);
                complete = true;
                return;
            }
            
            float alpha;
            if (TargetAlpha > StartAlpha) {
                alpha = Linear(elapsed, StartAlpha, TargetAlpha, Duration);
            } else {
                alpha = StartAlpha - Linear(elapsed, 0f, 1f, Duration) * (StartAlpha - TargetAlpha);
            }
            
            Renderer.color = new Color(color.r, color.g, color.b, alpha);
        }
        
        public static float Linear (float time, float startValue, float finalValue, float duration) {
            return finalValue * time / duration + startValue;
        }
    }
}
