/*
 * Eases the object's yaw toward a target that swings between 0 and three times tiltAngle degrees
 * and back.
 */
using UnityEngine;

public class CamRotator : MonoBehaviour
{
	public float smooth = 0.002f, tiltAngle = 30f;

	void Update()
	{
		float tiltAround = Mathf.PingPong(Time.time, 3) * tiltAngle;
		Quaternion target = Quaternion.Euler(0, tiltAround,0);
		transform.rotation = Quaternion.Lerp(transform.rotation,target,Time.deltaTime * smooth);
	}
}
