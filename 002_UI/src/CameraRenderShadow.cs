using UnityEngine;

#if !TEST
public class CameraRenderShadow : MonoBehaviour
{
    public Shader Shader;
    public Material ShadowMaterial;
    public Renderer ShadowRenderer;

    public int TextureSize = 128;

    void Awake()
    {
        camera.SetReplacementShader(Shader, string.Empty);
        camera.orthographicSize = 1;
        camera.aspect = 1;
        ShadowRenderer.material = Instantiate(ShadowMaterial) as Material;
    }

    void Start()
    {
        Initialize();
    }

    void OnEnable()
    {
        Initialize();
    }

    void OnDisable()
    {
        if (!Singleton<RenderTexturePool>.HasExistingInstance)
            return;

        Singleton<RenderTexturePool>.Instance.Return(camera.targetTexture);
        camera.targetTexture = null;
    }

    public void Initialize()
    {

        if (!gameObject.activeInHierarchy)
            return;
        if (camera.targetTexture != null)
            return;

        RenderTexture tex = Singleton<RenderTexturePool>.Instance.Get(TextureSize, TextureSize);
        tex.name = "Shadow";
        
        
        camera.targetTexture = tex;
        ShadowRenderer.material.mainTexture = tex;
    }

}
#endif
