using UnityEngine;

#if !TEST
public class CameraFollowPlayer : MonoBehaviour 
{
    public Vector3 Offset;
    public Vector3 Lookat;

    Vector3 velocity = Vector3.zero;
    Vector3 lookatVelocity = Vector3.zero;
    Vector3 lookatPosition = Vector3.zero;
    float smoothTime = 0.25f;

    void LateUpdate()
    {
		if(Dungeons.DungeonManager.Instance.LeftPlayer == null){
            return;
		}
		var character = Dungeons.DungeonManager.Instance.LeftPlayer.ActiveCharacter;
		if(!character)
            return;

		var pos = character.transform.TransformPoint(Offset);
		var lookat = character.transform.TransformPoint(Lookat);
        
        lookatPosition = Vector3.SmoothDamp(lookatPosition, lookat, ref lookatVelocity, smoothTime);
        transform.position = Vector3.SmoothDamp(transform.position, pos, ref velocity, smoothTime);
        transform.LookAt(lookatPosition);
    }
}
#endif
