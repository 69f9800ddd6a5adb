/*
 * Holds a story image texture with its position and scale values.
 */
namespace Stories
{
  using UnityEngine;
  
  public class StoryImage : MonoBehaviour {
    public Texture2D Texture;
    public Vector3 Position = Vector3.zero;
    public Vector3 Scale = Vector3.one;
  }
}
