using UnityEngine;

#if !TEST
/**
 * Script that can be applied to any child transform of the main camera that will make the object move with the camera.
 * */
public class CameraFollow : MonoBehaviour
{
	Vector3 positionOffset;
	Vector3 rotationOffset;
	
	Vector3 localPosition;
	Quaternion localRotation;
	public bool AffectPosition = true;
	public bool AffectRotation = true;
	
	void Awake()
	{
		localPosition = transform.localPosition;
		localRotation = transform.localRotation;
	}
	
	void Start()
	{
		Attach();
	}
	
	void LateUpdate()
	{
        Camera camera = Camera.main;
	    if(camera == null)
            return;
		if(AffectPosition)
		{
			transform.position = camera.transform.position + positionOffset;
		}
		if(AffectRotation)
		{
			transform.eulerAngles = camera.transform.eulerAngles + rotationOffset;
		}
	}
	
	void OnEnable()
	{
		Attach();
	}
	
	void OnDisable()
	{
		Detach();
	}
	
	public void RefreshOffset()
	{
		Attach();
	}
	
	void Attach()
	{
		Camera camera = Camera.main;
		if(camera == null)
			return;
		positionOffset = transform.position - camera.transform.position;
		rotationOffset = transform.eulerAngles - camera.transform.eulerAngles;		
	}
	
	void Detach()
	{
		transform.localPosition = localPosition;
		transform.localRotation = localRotation;
	}
}
#endif
