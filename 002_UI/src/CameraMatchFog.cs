using UnityEngine;

#if !TEST
/// <summary>
/// Script to keep the camera background color the same as the fog
/// during the match to create the illusion of fog.
/// </summary>
public class CameraMatchFog : MonoBehaviour
{
    UnityEngine.Camera _camera;

    void Start()
    {
        _camera = GetComponent<UnityEngine.Camera>();
        _camera.backgroundColor = RenderSettings.fogColor;
    }

    void Update()
    {
        _camera.backgroundColor = RenderSettings.fogColor;
    }
}
#endif
