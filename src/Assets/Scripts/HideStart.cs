/*
 * Hides the start spot and its children five seconds after a run begins. StopHide cancels a
 * pending hide and clears the flag, so the next start schedules it again.
 */
using UnityEngine;
using System.Collections;

public class HideStart : MonoBehaviour
{
	public static HideStart self;

	bool hiding;

	void Awake ()
	{
		self = this;
	}

	void Update ()
	{
		if (player.isStart && !hiding)
		{
			hiding = true;
			StartCoroutine (Hide ());
		}
	}

	IEnumerator Hide ()
	{
		yield return new WaitForSeconds (5f);
		gameObject.SetActiveRecursively (false);
	}

	public void StopHide ()
	{
		StopAllCoroutines ();
		hiding = false;
	}
}
