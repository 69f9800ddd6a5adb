/*
 * Each frame sets the attached light's colour to the current fog colour, with its HSB brightness
 * and saturation clamped into the configured ranges.
 */
using UnityEngine;

public class LightMatchFog : MonoBehaviour {

    public float BrightnessMax = 1;
    public float BrightnessMin = 0.5f;

    public float SaturationMax = 0.5f;
    public float SaturationMin;

    private Light _light;

    void Start()
    {
        _light = GetComponent<Light>();
        _light.color = GetCurrentColor();
    }

    void Update()
    {
        _light.color = GetCurrentColor();
    }

    private Color GetCurrentColor()
    {
        var fogColor = RenderSettings.fogColor;
        var fogColorHSB = HSBColor.FromColor(fogColor);
        // Example: a fog brightness of 0.2 becomes 0.5, the default minimum.
        fogColorHSB.b = Mathf.Clamp(fogColorHSB.b, BrightnessMin, BrightnessMax);
        fogColorHSB.s = Mathf.Clamp(fogColorHSB.s, SaturationMin, SaturationMax);

        return fogColorHSB.ToColor();
    }
}
