/*
 * Shows the avatar only in the Equip UI state. On each state change it moves the avatar to the
 * scene object named after the state plus "AvatarTarget", if that object exists.
 */
using UI;
using UnityEngine;

public class TownAvatarController : MonoBehaviour
{
	private void Start()
	{
		UIController.Instance.StateChangedEvent += OnGUIStateChanged;
	}

	private void OnGUIStateChanged(UIController controller)
	{
		gameObject.SetActive(IsActiveInState(controller.CurrentState));

		var state = UIController.GetStateName(controller.CurrentState);

		var target = GameObject.Find(state + "AvatarTarget");

		if (target == null)
		{
			return;
		}

		transform.position = target.transform.position;
		transform.rotation = target.transform.rotation;
	}

	private bool IsActiveInState(UIState state)
	{
		switch (state)
		{
			case UIState.Equip:
				return true;
			default:
				return false;
		}
	}
}
