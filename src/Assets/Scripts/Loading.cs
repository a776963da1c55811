/*
 * While Play(true) is running, counts the revive panel's label down 5, 4, 3, 2, 1, one step a
 * second, then shows 0. Play first stops any earlier count, so two counts never overlap.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
	public static Loading self;

	public UILabel countLabel;

	void Awake ()
	{
		self = this;
	}

	public void Play (bool on)
	{
		StopAllCoroutines ();
		if (on)
		{
			StartCoroutine (Count ());
		}
	}

	// the 5 seconds buttoncontrol's DownRevivePanel waits
	IEnumerator Count ()
	{
		for (int i = 5; i > 0; i--)
		{
			countLabel.text = "" + i;
			yield return new WaitForSeconds (1f);
		}
		countLabel.text = "0";
	}
}
