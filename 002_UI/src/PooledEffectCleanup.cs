/*
 * Returns its GameObject to the object pool once attached audio has stopped, attached particles
 * are dead, and Duration seconds have passed since it was last enabled.
 */
using UnityEngine;

public class PooledEffectCleanup : MonoBehaviour {

    public float Duration;

    public bool Unparent = true;
    private ParticleSystem _particles;
    private AudioSource _audioSource;

    private float _cleanupTime;

    public void Start() {
        _particles = GetComponent<ParticleSystem>();
        _audioSource = GetComponent<AudioSource>();
    }

    public void OnEnable() {
        // Restarts the timer each time the pool re-enables the object.
        _cleanupTime = Time.time + Duration;
    }

    void Update() {
        if (_audioSource && _audioSource.isPlaying) return;
        if (_particles && _particles.IsAlive()) return;
        if (Time.time < _cleanupTime) return;

        ObjectPool.Instance.ReturnObject(gameObject, Unparent);
    }
}
