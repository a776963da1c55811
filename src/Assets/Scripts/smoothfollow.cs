/*
 * Follows the target from behind and above, easing toward that spot after all Update calls; while
 * wander is on, CameraWander moves the camera instead. ShakeCamera adds random jitter for a number
 * of seconds, setifdead ends it, and look turns the camera to face the target.
 */
using UnityEngine;

public class smoothfollow : MonoBehaviour
{
	public static smoothfollow self;

	public float distance = 4f;
	public float height = 2f;
	public float damping = 10f;

	Transform target;
	bool wander;
	bool look;
	float deadShakeEnd;

	void Awake ()
	{
		self = this;
	}

	public void setTarget (Transform t)
	{
		target = t;
		// Revive follows the player again without SetWander (false)
		if (t)
		{
			SetWander (false);
		}
	}

	public void SetWander (bool on)
	{
		wander = on;
		CameraWander.self.enabled = on;
	}

	public void setifdead ()
	{
		deadShakeEnd = 0f;
	}

	public void setlook ()
	{
		look = true;
	}

	public void notsetlook ()
	{
		look = false;
	}

	public void ShakeCamera (int seconds)
	{
		deadShakeEnd = Time.time + seconds;
	}

	void LateUpdate ()
	{
		if (wander || !target)
		{
			return;
		}
		// For a target at the origin facing +z, the spot is (0, 2, -4).
		Vector3 to = target.position - target.forward * distance + Vector3.up * height;
		// At 60 frames a second, deltaTime times 10 closes about a sixth of the gap each frame.
		transform.position = Vector3.Lerp (transform.position, to, Time.deltaTime * damping);
		if (Time.time < deadShakeEnd)
		{
			transform.position += new Vector3 (Random.Range (-0.2f, 0.2f), Random.Range (-0.2f, 0.2f), 0f);
		}
		if (look)
		{
			Vector3 d = target.position - transform.position;
			float yaw = (float) System.Math.Atan2 (d.x, d.z);
			// A target above gives a negative pitch, since a positive Euler x tilts the camera
			// down; 57.29578 converts radians to degrees.
			float pitch = (float) -System.Math.Atan2 (d.y, System.Math.Sqrt (d.x * d.x + d.z * d.z));
			transform.rotation = Quaternion.Euler (pitch * 57.29578f, yaw * 57.29578f, 0f);
		}
	}
}
