/*
 * Moves the runner forward each frame only while a run has started and it is alive and under
 * control. Speed climbs by acceleration per second up to maxSpeed and is multiplied by 1.5 during
 * the acceleration skill. It also watches buttoncontrol's invincible and acceleration skills and
 * its own three-second invincibility after a life, and calls back to buttoncontrol to drop the
 * bridge and restore pausing when they end.
 */
using UnityEngine;
using System.Collections;

public class player : MonoBehaviour
{
	public static player self;
	public static bool isStart;
	public static bool magnet;

	public AudioSource backgroundAudio;
	public AudioSource menuAudio;
	public Transform lookPoint;
	public Animation animationPlayer;
	public GameObject [] models;
	public float startSpeed = 10f;
	public float maxSpeed = 20f;
	public float acceleration = 0.2f;

	float speed;
	bool alive;
	bool control;
	bool isSkill4;
	bool hadSkill;
	float invincibleEnd;

	void Awake ()
	{
		self = this;
	}

	public void ResetPlayer (CharacterEnum character)
	{
		for (int i = 0; i < models.Length; i++)
		{
			// Exactly the model at the character's index is shown.
			models[i].SetActiveRecursively (i == (int) character);
		}
		speed = startSpeed;
	}

	// the player runs and answers input only under control
	public void SetControl (bool on)
	{
		control = on;
	}

	public void ResetStay ()
	{
		StopAllCoroutines ();
		StartCoroutine (Stay ());
	}

	/// <summary>
	/// Takes control away for one second, then hands the start back to buttoncontrol.BeginControl.
	/// </summary>
	IEnumerator Stay ()
	{
		control = false;
		yield return new WaitForSeconds (1f);
		buttoncontrol.self.BeginControl ();
	}

	public void setAlive ()
	{
		alive = true;
	}

	public void setNotAlive ()
	{
		alive = false;
	}

	public void StopRun ()
	{
		alive = false;
		control = false;
	}

	public float GetSpeed ()
	{
		// At speed 12 the acceleration skill gives 18.
		return isSkill4 ? speed * 1.5f : speed;
	}

	public void giveLife ()
	{
		buttoncontrol.self.setBridge ();
		// Starts a three-second invincibility that Update ends.
		invincibleEnd = Time.time + 3f;
		StartCoroutine (Revive ());
	}

	public void reviveWithoutInvincible ()
	{
		StartCoroutine (Revive ());
	}

	// a frame later: death() calls StopRun after ExecuteDeath has given the life
	IEnumerator Revive ()
	{
		yield return null;
		alive = true;
		control = true;
	}

	public void Reset_isSkill3_or_4 ()
	{
		isSkill4 = false;
		hadSkill = false;
		invincibleEnd = 0f;
	}

	void Update ()
	{
		// buttoncontrol ends an invincible or acceleration power-up; pausing comes back with it
		bool skill = buttoncontrol.self.getskill3 () || buttoncontrol.self.getskill4 ();
		// Fires once, on the frame a skill goes from on to off.
		if (hadSkill && !skill && control)
		{
			buttoncontrol.self.EnablePause ();
		}
		hadSkill = skill;
		// An invincibleEnd of 0 means no invincibility is pending.
		if (invincibleEnd > 0f && Time.time >= invincibleEnd)
		{
			invincibleEnd = 0f;
			if (!buttoncontrol.self.getskill3 () && !buttoncontrol.self.getskill4 ())
			{
				buttoncontrol.self.setnotBridge ();
				if (control)
				{
					buttoncontrol.self.EnablePause ();
				}
			}
		}
		if (!isStart || !alive || !control)
		{
			return;
		}
		// isSkill4 is refreshed only on moving frames, so GetSpeed uses the last value seen while
		// moving.
		isSkill4 = buttoncontrol.self.getskill4 ();
		// With the defaults, 10 plus 0.2 per second reaches 20 after 50 seconds.
		speed = Mathf.Min (speed + acceleration * Time.deltaTime, maxSpeed);
		transform.position += transform.forward * GetSpeed () * Time.deltaTime;
	}
}
