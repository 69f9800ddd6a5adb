using UnityEngine;

#if !TEST
public class CameraShake : MonoBehaviour
{
    public float BigShakeIntensity = 0.3f;
    public float BigShakeDecay = 0.6f;

    public float SmallShakeIntensity = 0.2f;
    public float SmallShakeDecay = 1.2f;

    public float MaxShakeIntensity = 0.3f;

    float shakeIntensity = 0;
    float shakeDecay = 0;

    float lastTime;

    void Awake()
    {
    
    }

    void Start()
    {

    }

    void LateUpdate()
    {
        UpdateShake();
    }

    public void Shake(float intensity, float decay)
    {
        shakeIntensity = Mathf.Min(intensity, MaxShakeIntensity);
        shakeDecay = decay;
    }

    public void BigShake()
    {
        Shake(BigShakeIntensity, BigShakeDecay);
    }

    public void SmallShake()
    {
        Shake(SmallShakeIntensity, SmallShakeDecay);
    }

    void UpdateShake()
    {
        float time = Time.realtimeSinceStartup;
        float dt = time - lastTime;
        lastTime = time;

        if (shakeIntensity > 0)
        {
            transform.position += Random.insideUnitSphere * shakeIntensity;
            transform.rotation = new Quaternion(
                transform.rotation.x + Random.Range(-shakeIntensity, shakeIntensity) * .2f,
                transform.rotation.y + Random.Range(-shakeIntensity, shakeIntensity) * .2f,
                transform.rotation.z + Random.Range(-shakeIntensity, shakeIntensity) * .2f,
                transform.rotation.w + Random.Range(-shakeIntensity, shakeIntensity) * .2f);

            shakeIntensity -= shakeDecay * dt;
        }
    }    
}
#endif
