using UnityEngine;

/// <summary>
/// Turns this object toward a target in 2D, as JoystickLookAt does, with a target that can be changed.
/// </summary>
public class LookAtTarget : JoystickLookAt {

	public void ChangeTarget(Transform target)
	{
		followRect = target;
	}
}
