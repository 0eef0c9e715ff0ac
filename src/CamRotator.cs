using UnityEngine;

public class CamRotator : MonoBehaviour
{
	public float smooth = 0.002f, tiltAngle = 30f;

	/// <summary>
	/// Time.deltaTime is far below 3, so PingPong returns it unchanged and the yaw target stays
	/// near zero.
	/// </summary>
	void Update()
	{
		float tiltAround = Mathf.PingPong(Time.deltaTime, 3) * tiltAngle;
		Quaternion target = Quaternion.Euler(0, tiltAround,0);
		transform.rotation = Quaternion.Lerp(transform.rotation,target,Time.deltaTime * smooth);
	}
}
