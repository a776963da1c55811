/*
 * Keeps the follower behind the player along its facing, after all Update calls. A stumble brings
 * it to nearDistance for three seconds; after that the distance eases back toward farDistance.
 */
using UnityEngine;

public class npc : MonoBehaviour
{
	public float farDistance = 6f;
	public float nearDistance = 1.5f;

	float distance;
	float closeEnd;

	public void ResetValue ()
	{
		gameObject.SetActiveRecursively (true);
		distance = farDistance;
		closeEnd = 0f;
		// Places it at once, without waiting for the next frame.
		LateUpdate ();
	}

	public void OnStumble ()
	{
		distance = nearDistance;
		closeEnd = Time.time + 3f;
	}

	public void Disappear ()
	{
		gameObject.SetActiveRecursively (false);
	}

	// stays behind the player; after a stumble it drops back again
	void LateUpdate ()
	{
		if (Time.time >= closeEnd)
		{
			// This eases by deltaTime of the gap each frame: at 60 frames a second, going from 1.5
			// toward 6, the first step is 4.5/60 = 0.075.
			distance = Mathf.Lerp (distance, farDistance, Time.deltaTime);
		}
		Transform p = player.self.transform;
		transform.position = p.position - p.forward * distance;
		transform.rotation = p.rotation;
	}
}
