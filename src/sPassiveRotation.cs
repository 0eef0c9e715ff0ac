/*
 * Each frame, turns the object by rotationSpeed degrees around the chosen axis. Speed is not
 * scaled by deltaTime, so it depends on frame rate.
 */
using UnityEngine;

public class sPassiveRotation : MonoBehaviour {

	public enum RotationAxis { xAxis, yAxis, zAxis }

	public RotationAxis axis;
	public float rotationSpeed;

	void Update () {

		if (axis == RotationAxis.xAxis)
			transform.Rotate(rotationSpeed, 0, 0);

		if (axis == RotationAxis.yAxis)
			transform.eulerAngles += new Vector3(0, rotationSpeed, 0);

		if (axis == RotationAxis.zAxis)
			transform.eulerAngles += new Vector3(0, 0, rotationSpeed);
	}
}
