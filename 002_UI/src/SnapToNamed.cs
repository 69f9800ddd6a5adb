using UnityEngine;
using System.Collections;

/// <summary>
/// Allows a GameObject to take on the transform of a named target gameobject.
/// Serves as an example of one way to get reference the target.
/// </summary>
public class SnapToNamed : MonoBehaviour
{
	public string TargetName;
	public bool AffectPosition;
	public bool AffectRotation;
	public bool AffectScale;
	
	private GameObject _target;
	private const float UpdateTargetPeriod = 0.5f;
	
	/// <summary>
	/// Looks the target up once on enable; a polling coroutine starts only if it is not found yet.
	/// </summary>
	private void OnEnable()
	{
		_target = GameObject.Find(TargetName);
		if (_target == null)
		{
			StartCoroutine(UpdateTargetRoutine());
		}
	}
	
	/// <summary>
	/// Retries the name lookup every UpdateTargetPeriod seconds (0.5) and ends once a match is
	/// found.
	/// </summary>
	private IEnumerator UpdateTargetRoutine()
	{
		WaitForSeconds wait = new WaitForSeconds(UpdateTargetPeriod);
		while (_target == null)
		{
			_target = GameObject.Find(TargetName);
			yield return wait;	
		}
	}
	
	private void Update()
	{
		// Does nothing until the target has been found.
		if(_target == null)
		{
			return;
		}
		
		Transform t = _target.transform;

		if (AffectPosition)
		{
			transform.position = t.position;
		}
		
		if (AffectRotation)
		{
			transform.rotation = t.rotation;	
		}
		
		if (AffectScale)
		{
			transform.localScale = t.localScale;	
		}	
	}
}
