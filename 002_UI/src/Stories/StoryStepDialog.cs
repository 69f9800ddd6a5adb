/*
 * Holds a step's dialog data and copies the image texture, position and scale from the preloaded
 * story images; without an image the texture is null, position zero and scale one.
 */
namespace Stories
{
  using UnityEngine;
  
  public class StoryStepDialog {
    public Proto.StoryStepDialog Data { get; private set; }
    public Texture2D ImageTexture { get; private set; }
    public Vector3 ImagePosition { get; private set; }
    public Vector3 ImageScale { get; private set; }
    
    public StoryStepDialog(Proto.StoryStepDialog data)
    {
      Data = data;
      
      StoryImage image = StoryManager.Instance.Images.GetImage(data.imageAssetId);
      
      ImageTexture = image != null ? image.Texture : null;
      ImagePosition = image != null ? image.Position : Vector3.zero;
      ImageScale = image != null ? image.Scale : Vector3.one;
    }
  }
}
