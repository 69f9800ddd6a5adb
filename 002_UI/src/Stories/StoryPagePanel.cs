namespace Stories
{
  using UnityEngine;
  
  /// <summary>
  /// A panel of a story page: it shows one of the page's images and texts and is scaled in x and y
  /// by StoryPageTweenScale (a zero scale hides it).
  /// </summary>
  public class StoryPagePanel : MonoBehaviour {
    public UIWidget Image;
    public UILabel Label;
    
    private Vector3 initialScale;
    
    public Vector2 Scale
    {
      get { return new Vector2(transform.localScale.x, transform.localScale.y); }
    }
    
    private void Awake()
    {
      initialScale = transform.localScale;
    }
    
    public void SetScale(Vector2 scale)
    {
      transform.localScale = new Vector3(scale.x, scale.y, transform.localScale.z);
    }
    
    /// <summary>
    /// Puts the panel back to the prefab's scale, since pooled pages are shown again. A null image
    /// or text keeps what the prefab shows.
    /// </summary>
    public void Initialize(StoryImage image, string text)
    {
      transform.localScale = initialScale;
      
      if (image != null && Image != null) {
        Image.mainTexture = image.Texture;
        Image.transform.localPosition = image.Position;
        Image.transform.localScale = image.Scale;
      }
      
      if (text != null && Label != null) {
        Label.text = Localization.Get(text);
      }
    }
  }
}
