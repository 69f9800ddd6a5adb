using UnityEngine;

public class Spinner : MonoBehaviour
{
	public float RotationSpeed;
	public Vector3 Axis = Vector3.up;
	
	private float angle;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The angle accumulates, so the rotation about Axis is absolute and not applied per frame
		// on top of the last.
		angle += Time.deltaTime * RotationSpeed;
		transform.localRotation = Quaternion.AngleAxis(angle, Axis);
	}
}
