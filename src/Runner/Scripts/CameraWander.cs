/*
 * Records the camera's starting pose in Start. While enabled, it resets the camera to that pose
 * after each frame's updates, then shifts it sideways by a sine of half a unit, one full sway
 * every 4π ≈ 12.6 seconds.
 */
using UnityEngine;

public class CameraWander : MonoBehaviour
{
	public static CameraWander self;

	Vector3 homePosition;
	Quaternion homeRotation;

	void Awake ()
	{
		self = this;
	}

	void Start ()
	{
		homePosition = transform.position;
		homeRotation = transform.rotation;
	}

	public void InitCamera ()
	{
		transform.position = homePosition;
		transform.rotation = homeRotation;
	}

	// enabled by smoothfollow.SetWander: sways slowly about the menu view
	void LateUpdate ()
	{
		InitCamera ();
		transform.position += new Vector3 (Mathf.Sin (Time.time * 0.5f) * 0.5f, 0f, 0f);
	}
}
