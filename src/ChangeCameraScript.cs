using UnityEngine;

/// <summary>
/// Showroom camera. It hangs from a pivot at the stage where the bus on show stands: the arrows
/// turn the pivot one step to that side, and each bus has its own camera angle, bus 1 first.
/// </summary>
public class ChangeCameraScript : MonoBehaviour
{
	public float step;
	public Vector3[] angles;

	public void MovetoLeft()
	{
		transform.parent.localEulerAngles = transform.parent.localEulerAngles + Vector3.up * -step;
	}

	public void MovetoRight()
	{
		transform.parent.localEulerAngles = transform.parent.localEulerAngles + Vector3.up * step;
	}

	public void ChangeCameraAngel(int bus)
	{
		transform.localEulerAngles = angles[bus - 1];
	}
}
