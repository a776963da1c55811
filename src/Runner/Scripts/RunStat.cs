/*
 * Runs the in-run display. It fills the coin, distance, score and life labels from buttoncontrol
 * and PersistValues, and shows three timed tips: the added score, passing the best distance, and a
 * used life. Update hides each tip once its end time has passed. ResumeFromUserPause counts 3, 2,
 * 1 on real time, which runs whatever Time.timeScale is, then closes the pause panel and restores
 * time, running and music.
 */
using UnityEngine;
using System.Collections;

public class RunStat : MonoBehaviour
{
	public static RunStat self;

	public UILabel coinLabel;
	public UILabel distanceLabel;
	public UILabel scoreLabel;
	public UILabel lifeLabel;
	public UILabel addScoreLabel;
	public UILabel countdownLabel;
	public GameObject distanceTip;
	public GameObject reviveTip;
	public GameObject [] skillButtons;
	public GameObject pausePanel;

	float scoreTipEnd;
	float distanceTipEnd;
	float reviveTipEnd;
	bool passed;
	bool skillShown;

	void Awake ()
	{
		self = this;
	}

	void Update ()
	{
		HideTip (addScoreLabel.gameObject, scoreTipEnd);
		HideTip (distanceTip, distanceTipEnd);
		HideTip (reviveTip, reviveTipEnd);
	}

	void HideTip (GameObject tip, float end)
	{
		// A tip hides on the first frame at or after its end time; an end of 0 hides an active tip
		// at once.
		if (tip.active && Time.time >= end)
		{
			tip.SetActiveRecursively (false);
		}
	}

	float ShowTip (GameObject tip, float seconds)
	{
		tip.SetActiveRecursively (true);
		// Returns the time at which Update should hide the tip.
		return Time.time + seconds;
	}

	void ShowPanel ()
	{
		foreach (UILabel label in new UILabel [] { coinLabel, distanceLabel, scoreLabel, lifeLabel })
		{
			label.gameObject.SetActiveRecursively (true);
		}
		foreach (GameObject b in skillButtons)
		{
			// Skill buttons follow skillShown, which HideSkill clears and ResetLabel sets again.
			b.SetActiveRecursively (skillShown);
		}
	}

	// buttoncontrol shows the panel's root alone
	void OnEnable ()
	{
		ShowPanel ();
	}

	public void Reset ()
	{
		ShowPanel ();
	}

	public void ResetLabel ()
	{
		passed = false;
		skillShown = true;
		// Zeroed ends make any tip still showing disappear on the next Update.
		scoreTipEnd = distanceTipEnd = reviveTipEnd = 0f;
		addScoreLabel.text = "";
		ShowPanel ();
	}

	void UpdateValue ()
	{
		coinLabel.text = "" + buttoncontrol.self.CurCoin;
		distanceLabel.text = "" + buttoncontrol.self.CurDistance;
		scoreLabel.text = "" + buttoncontrol.self.CurScore;
	}

	void UpdateRevive ()
	{
		lifeLabel.text = "" + PersistValues.LifeNum;
	}

	void HideSkill ()
	{
		skillShown = false;
		foreach (GameObject b in skillButtons)
		{
			b.SetActiveRecursively (false);
		}
	}

	public void UpdateScore (float num)
	{
		addScoreLabel.text = "+" + (int) num;
		scoreTipEnd = ShowTip (addScoreLabel.gameObject, 1f);
	}

	public void CompareDistance ()
	{
		int last = UserStat.MaxDistancePerRun;
		// Shows at most once per run: with a best of 500, distance 501 shows it; with no best (0),
		// it never shows.
		if (!passed && last > 0 && buttoncontrol.self.CurDistance > last)
		{
			passed = true;
			distanceTipEnd = ShowTip (distanceTip, 2f);
		}
	}

	public void ReviveTips2 ()
	{
		reviveTipEnd = ShowTip (reviveTip, 2f);
	}

	public void ResumeFromUserPause ()
	{
		StartCoroutine (CountDown ());
	}

	IEnumerator CountDown ()
	{
		// Pausing is blocked for the whole countdown and allowed again at its end.
		buttoncontrol.self.DisablePause ();
		countdownLabel.gameObject.SetActiveRecursively (true);
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < 3f)
		{
			// At 0.4 seconds in, this shows 3; at 1.2, it shows 2; at 2.9, it shows 1.
			countdownLabel.text = "" + (3 - (int) (Time.realtimeSinceStartup - start));
			yield return null;
		}
		countdownLabel.gameObject.SetActiveRecursively (false);
		pausePanel.SetActiveRecursively (false);
		Time.timeScale = 1f;
		player.self.setAlive ();
		player.self.menuAudio.Stop ();
		player.self.backgroundAudio.Play ();
		buttoncontrol.self.EnablePause ();
	}
}
