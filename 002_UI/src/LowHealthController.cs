/*
 * Drives the low-health warning for the left player's active character. Each frame it reads
 * normalized health and toggles the animator between On and Off. The warning is on while in combat
 * with health above zero and at or below HealthThreashold. It also tints the background, tiles and
 * blood sprites toward their max colours in proportion to how far health is below the threshold.
 */
using UnityEngine;

public class LowHealthController : MonoBehaviour
{
    public AudioClip Sound;
    public float SoundVolume = 0.5f;

    public GameObject Tiles;
    public GameObject Blood;

    public SpriteRenderer Background;

    public Color BackgroundNormalColor;
    public Color BackgroundMaxColor;
    public Color TileNormalColor;
    public Color TileMaxColor;
    public Color BloodNormalColor;
    public Color BloodMaxColor;
    /// <summary>
    /// Multiplies the amplitude before lerping; at 1, the full max colour is reached only at zero
    /// health.
    /// </summary>
    public float ColorInterpolation;

    public float HealthThreashold = 0.1f;
    private float NormalizedHealth = 1.0f;

    public Animator Animator;

    SpriteRenderer[] tileSprites;
    SpriteRenderer[] bloodSprites;

    Color _backgroundColor;
    /// <summary>
    /// The colour properties touch renderers only when the value changes, which avoids rewriting
    /// them every frame.
    /// </summary>
    Color backgroundColor
    {
        get
        {
            return _backgroundColor;
        }
        set
        {
            if (_backgroundColor == value)
            {
                return;
            }
            _backgroundColor = value;
            Background.color = _backgroundColor;
        }
    }
    Color _tileColor;
    Color tileColor
    {
        get
        {
            return _tileColor;
        }
        set
        {
            if (_tileColor == value)
            {
                return;
            }
            _tileColor = value;

            foreach (SpriteRenderer sprite in tileSprites)
            {
                sprite.color = _tileColor;
            }

        }
    }
    Color _bloodColor;
    Color bloodColor
    {
        get
        {
            return _bloodColor;
        }
        set
        {
            // Blood is optional; without it bloodSprites is null and the value is not stored.
            if (_bloodColor == value || bloodSprites == null)
            {
                return;
            }
            _bloodColor = value;
            foreach (SpriteRenderer sprite in bloodSprites)
            {
                sprite.color = _bloodColor;
            }

        }

    }
    bool _playing;
    bool playing
    {
        get
        {
            return _playing;
        }
        set
        {
            // Triggers fire only on a transition, so the animator gets one On when the warning
            // starts and one Off when it ends.
            if (_playing == value)
            {
                return;
            }
            _playing = value;
            if (_playing)
            {
                Animator.SetTrigger("On");                
            }
            else
            {
                Animator.SetTrigger("Off");                
            }


        }
    }
    float Amplitude
    {
        get
        {
            // With threshold 0.1, health 0.05 gives 0.5, health 0 gives 1 and health 0.2 gives -1.
            // Color.Lerp clamps its factor to 0..1, so above the threshold the colours stay at
            // their normal values.
            return 1 - (NormalizedHealth / HealthThreashold);
        }
    }

    void Awake()
    {
        tileSprites = Tiles.GetComponentsInChildren<SpriteRenderer>();
        bloodSprites = Blood != null ? Blood.GetComponentsInChildren<SpriteRenderer>() : null;

        if (Animator == null)
        {
            Animator = GetComponent<Animator>();
        }
    }

    void Update()
    {
        NormalizedHealth = Singleton<Dungeons.DungeonManager>.Instance.LeftPlayer.ActiveCharacter.Simulator.NormalizedHealth.FloatValue;

        playing = Singleton<Dungeons.DungeonManager>.Instance.InCombat && NormalizedHealth <= HealthThreashold && NormalizedHealth > 0;
        backgroundColor = Color.Lerp(BackgroundNormalColor, BackgroundMaxColor, ColorInterpolation * Amplitude);
        tileColor = Color.Lerp(TileNormalColor, TileMaxColor, ColorInterpolation * Amplitude);
        bloodColor = Color.Lerp(BloodNormalColor, BloodMaxColor, ColorInterpolation * Amplitude);
    }

    void PlaySound()
    {
        // The volume grows with amplitude, so the sound is louder the further health is below the
        // threshold.
        NGUITools.PlaySound(Sound, SoundVolume * Amplitude);
    }

}
