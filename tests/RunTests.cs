// A start, a run, its power-ups, pause, death and the fail panel, played through the scene.
using UnityEngine;
using Xunit;

public class RunTests : Game
{
	static buttoncontrol B { get { return buttoncontrol.self; } }

	/// <summary>
	/// The player's forward position; tests compare it over time to see that the run moves.
	/// </summary>
	static float Z { get { return player.self.transform.position.z; } }

	// TapBegin, then past StartRun and the player's 1-second stand: the player has control.
	static void Run () { Send ("buttoncontrol", "TapBegin"); Wait (2); }

	/// <summary>
	/// Half a second lets the death's panels come up.
	/// </summary>
	static void Die () { Send ("buttoncontrol", "death"); Wait (0.5f); }

	[Fact]
	public void FirstStartSeedsOnceAndASecondStartKeepsChanges ()
	{
		// The first start marks the data as seeded and fills item and mission texts.
		Assert.Equal (1, PlayerPrefs.GetInt ("is_data_init"));
		Assert.Equal ("More Lifes", PersistValues.item20001.Description);
		Assert.Equal ("Angle", PersistValues.mission10033.Name);
		Assert.Equal (1000, PersistValues.getDiamond ());
		PersistValues.item20033.Level = 2;
		PersistValues.item20031.Count = 5;
		PersistValues.mission10001.Complete = 1;
		PersistValues.addGold (300);
		// Quit and Start reuse the same prefs file, so the changed level, count, mission and gold
		// must survive.
		Host.Quit ();
		Start ();
		Assert.Equal (2, PersistValues.item20033.Level);
		Assert.Equal (5, PersistValues.item20031.Count);
		Assert.Equal (1, PersistValues.mission10001.Complete);
		// One done mission is enough for a multiplier of 2.
		Assert.Equal (2, PersistValues.ScoreMultiplier);
		Assert.Equal (300, PersistValues.getGold ());
		// The diamonds alone do not stay put: the second start adds another 1000 to the first.
		Assert.Equal (2000, PersistValues.getDiamond ());
	}

	// How straight the camera looks at the player: 1 when it faces the player's look point.
	static float CameraFacing ()
	{
		Transform cam = smoothfollow.self.transform;
		Vector3 f = cam.forward, d = player.self.lookPoint.position - cam.position;
		// Dividing the dot product by the distance gives the cosine of the angle between
		// cam.forward, a unit vector, and the line to the look point: 0.99 is about 8 degrees off,
		// 0.9999 under one degree.
		return (f.x * d.x + f.y * d.y + f.z * d.z) / d.magnitude;
	}

	[Fact]
	public void TheStartStreetTriggerTurnsTheCameraToThePlayer ()
	{
		Run ();
		Assert.True (CameraFacing () < 0.99f);
		// OnTriggerEnter is sent without a collider argument; one frame later the camera must be
		// aimed at the player.
		Send ("startStreet/lookTrigger", "OnTriggerEnter");
		Wait (1 / 60f);
		Assert.True (CameraFacing () > 0.9999f);
	}

	[Fact]
	public void TapBeginStartsARunWithDoubleCoins ()
	{
		// RunTimes goes from 12 to 13 on TapBegin.
		PlayerPrefs.SetInt ("RunTimes", 12);
		PersistValues.item20002.Count = 1;
		// Nonzero counters show that a new run resets them: score and distance read 0 afterwards.
		B.CurCoin = B.CurScore = B.CurDistance = 7;
		Run ();
		Assert.False (Active ("mainPanel"));
		Assert.True (Active ("runPanel/coin"));
		Assert.Equal (13, PlayerPrefs.GetInt ("RunTimes"));
		Assert.Equal (14, PlayerPrefs.GetInt ("ShowLetterModelCount"));
		Assert.Equal (21, PlayerPrefs.GetInt ("ShowBoxModelCount"));
		Assert.True (MapManager.self.curRoadLeft.active);
		Assert.Equal ("0", Text ("runPanel/score"));
		Assert.Equal (0, B.CurDistance);
		// The single double-coins item is used up by the run.
		Assert.Equal (0, PersistValues.item20002.Count);
		Send ("buttoncontrol", "AddCoin", "3");
		Wait (0.1f);
		// With the item in use, AddCoin 3 shows 6 from the reset count.
		Assert.Equal ("6", Text ("runPanel/coin"));
	}

	[Fact]
	public void ScoringShowsOnTheRunPanel ()
	{
		// A stored best of 30: the run's 34 passes it, so distanceTip shows.
		UserStat.MaxDistancePerRun = 30;
		Run ();
		Send ("buttoncontrol", "AddCoin", "5");
		Send ("buttoncontrol", "AddDistance", "8");
		Send ("buttoncontrol", "addScore", "450");
		Wait (0.1f);
		Assert.Equal ("5", Text ("runPanel/coin"));
		Assert.Equal ("34", Text ("runPanel/distance"));
		Assert.True (Active ("runPanel/distanceTip"));
		// With multiplier 1, 450 points give 300 x (450 / 200 + 1) = 300 x 3 = 900, shown both as
		// the score and as the last gain.
		Assert.Equal ("900", Text ("runPanel/score"));
		Assert.Equal ("+900", Text ("runPanel/addScore"));
		Send ("buttoncontrol", "setSkill1");
		// Skill 1 adds 200 coins to the 5 already collected.
		Assert.Equal (205, B.CurCoin);
	}

	// Magnet at level 0, invincible at level 2, acceleration at level 4: 11, 10 + 2 and 11 + 3 seconds; then pause works again.
	[Theory]
	[InlineData (2, 0, 11)]
	[InlineData (3, 2, 12)]
	[InlineData (4, 4, 14)]
	public void PowerUpsLastLongerWithTheirLevel (int skill, int level, float seconds)
	{
		// Skills 2, 3 and 4 map to item20033, item20034 and item20035, whose level sets the
		// power-up's length.
		new[] { PersistValues.item20033, PersistValues.item20034, PersistValues.item20035 }[skill - 2].Level = level;
		Run ();
		Send ("buttoncontrol", "setSkill" + skill);
		// The check comes half a second before the expected end and again half a second after,
		// e.g. skill 4 at level 4 is still on at 13.5 s and off at 14.5 s.
		Wait (seconds - 0.5f);
		// The magnet shows through player.magnet and Getskill2; the other two also raise
		// showBridge.
		Assert.True (skill == 2 ? player.magnet && B.Getskill2 () : B.showBridge && (skill == 3 ? B.getskill3 () : B.getskill4 ()));
		Wait (1);
		Assert.False (player.magnet || B.showBridge || B.Getskill2 () || B.getskill3 () || B.getskill4 ());
		Send ("buttoncontrol", "TapPause");
		Assert.True (Active ("pausePanel"));
	}

	// Invincible lasts 10 s, acceleration 11 s; the second starts 5 s after the first: the bridge stays until both have ended.
	[Theory]
	[InlineData (3, 4)]
	[InlineData (4, 3)]
	public void TheBridgeStaysWhileEitherPowerUpLasts (int first, int second)
	{
		Run ();
		// The bridge object of the left road that is current when the run starts.
		GameObject bridge = MapManager.self.curRoadLeft.GetComponent<ObjectUtil> ().bridge;
		Send ("buttoncontrol", "setSkill" + first);
		Wait (5);
		Send ("buttoncontrol", "setSkill" + second);
		// At 12 s the first power-up has ended, at 10 or 11 s, while the second runs to 5 + 11 =
		// 16 or 5 + 10 = 15 s, so the bridge is still up; by 17 s both are over.
		Wait (7);
		Assert.False (first == 3 ? B.getskill3 () : B.getskill4 ());
		Assert.True (B.showBridge && bridge.active);
		Wait (5);
		Assert.False (B.showBridge || bridge.active);
	}

	[Fact]
	public void PauseOnceInControlThenResumeAfterTheCountdown ()
	{
		Send ("buttoncontrol", "TapBegin");
		// At half a second the player has no control yet, so TapPause is ignored; at 2 s it
		// pauses.
		Wait (0.5f);
		Send ("buttoncontrol", "TapPause");
		Assert.False (Active ("pausePanel"));
		Wait (1.5f);
		Send ("buttoncontrol", "TapPause");
		Assert.True (Active ("pausePanel"));
		Assert.False (Active ("runPanel"));
		// Paused means a time scale of 0.
		Assert.Equal (0, Time.timeScale);
		Send ("pausePanel", "ResumeGame");
		Wait (1.5f);
		// The resume countdown keeps time scale 0 while counting: 1.5 s in it shows 2, and by 3.5
		// s play is back at scale 1.
		Assert.Equal ("2", Text ("runPanel/countdown"));
		Assert.Equal (0, Time.timeScale);
		Wait (2);
		Assert.Equal (1, Time.timeScale);
		Assert.False (Active ("pausePanel"));
		float z = Z;
		Wait (0.5f);
		// The player moves forward again.
		Assert.True (Z > z);
	}

	[Theory]
	[InlineData ("ConfirmNewGame", "runPanel")]
	[InlineData ("ConfirmMainMenu", "mainPanel")]
	public void PauseMenuGoesOnAfterTheConfirmDialog (string message, string panel)
	{
		Run ();
		Send ("buttoncontrol", "TapPause");
		Wait (1);
		Send ("pausePanel", message);
		// Both choices go through the confirm dialog first; ConfirmYes then closes it along with
		// the pause panel.
		Assert.True (Active ("dialogs/comfirmDialog"));
		Send ("dialogs", "ConfirmYes");
		Wait (2);
		Assert.False (Active ("dialogs/comfirmDialog"));
		Assert.False (Active ("pausePanel"));
		Assert.True (Active (panel));
		// Time scale is back to 1 either way, and only a new game leaves the player started.
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (panel == "runPanel", player.isStart);
	}

	[Fact]
	public void DeathWithMoreLifesUsesALifeAndRunsOn ()
	{
		// One extra life, item20001.
		PersistValues.item20001.Count = 1;
		Run ();
		Die ();
		Assert.Equal (0, PersistValues.item20001.Count);
		Assert.Equal ("0", Text ("runPanel/lives"));
		// Using a life completes mission10033.
		Assert.Equal (1, PersistValues.mission10033.Complete);
		Assert.True (Active ("runPanel/reviveTip"));
		// A life avoids the revive panel: only a tip shows and the player keeps moving.
		Assert.False (Active ("revivePanel"));
		float z = Z;
		Wait (0.5f);
		Assert.True (Z > z);
	}

	// Continued once, the run goes on; the next death ends it and counts it.
	[Fact]
	public void ContinueFor5DiamondsRunsOnUntilTheNextDeath ()
	{
		Run ();
		Die ();
		Assert.True (Active ("revivePanel"));
		Assert.False (Active ("runPanel"));
		Send ("revivePanel", "ClickContinue");
		Wait (1);
		// Continuing costs 5 of the 1000 seeded diamonds.
		Assert.Equal (995, PersistValues.getDiamond ());
		// The revive panel has slid out to an x of 100 or more.
		Assert.True (Scene.Find ("revivePanel/panel").transform.localPosition.x >= 100);
		Assert.True (Active ("runPanel/coin"));
		float z = Z;
		// Six seconds pass the revive panel's 5-second time-out without a fail panel, and no game
		// is counted yet.
		Wait (6);
		Assert.True (Z > z);
		Assert.False (Active ("failPanel"));
		Assert.Equal (0, UserStat.GameTime);
		Send ("buttoncontrol", "AddCoin", "3");
		// The second death goes straight to the fail panel.
		Die ();
		Assert.True (Active ("failPanel"));
		// Only now is the game counted, its 3 coins paid as gold and both deaths counted.
		Assert.Equal (1, UserStat.GameTime);
		Assert.Equal (3, PersistValues.getGold ());
		Assert.Equal (2, PersistValues.DeadCount);
	}

	[Fact]
	public void ContinueWithTooFewDiamondsShowsTheShortfall ()
	{
		// Adds 3 minus the current balance, which leaves exactly 3 diamonds from any start, e.g.
		// 1000 plus -997.
		PersistValues.addDiamond (3 - PersistValues.getDiamond ());
		Run ();
		Die ();
		Send ("revivePanel", "ClickContinue");
		Assert.True (Active ("dialogs/noMoneyDialog"));
		// Continuing needs 5, so the dialog shows 5 - 3 = 2 and the diamond type; nothing is
		// charged.
		Assert.Equal ("2", Text ("dialogs/noMoneyDialog/shortfall"));
		Assert.True (Active ("dialogs/noMoneyDialog/type diamond"));
		Assert.False (Active ("dialogs/noMoneyDialog/type gold"));
		Assert.Equal (3, PersistValues.getDiamond ());
		foreach (string money in System.Enum.GetNames (typeof (MoneyTypeEnum)))
		{
			// For each money kind, show switches on that kind's type and get objects and leaves
			// just one type object active.
			NoMoneyDialog.self.show (1, (MoneyTypeEnum) System.Enum.Parse (typeof (MoneyTypeEnum), money));
			Assert.True (Active ("dialogs/noMoneyDialog/type " + money) && Active ("dialogs/noMoneyDialog/get " + money));
			Assert.Single (System.Enum.GetNames (typeof (MoneyTypeEnum)), n => Active ("dialogs/noMoneyDialog/type " + n));
		}
	}

	// Skipped, or left for the 5-second time-out: the run is counted once, even well after.
	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void SkipOrTimeOutCountsTheRunOnce (bool skip)
	{
		Run ();
		Send ("buttoncontrol", "AddCoin", "200");
		Die ();
		// Without ClickSkip the revive panel times out within the 6 s waited.
		if (skip) Send ("revivePanel", "ClickSkip");
		Wait (skip ? 1 : 6);
		Assert.True (Active ("failPanel"));
		Assert.False (Active ("revivePanel"));
		// Eight more seconds show that the run's end is not counted a second time.
		Wait (8);
		Assert.Equal (1, UserStat.GameTime);
		Assert.Equal (200, PersistValues.getGold ());
		// 200 coins complete mission10013 and raise the multiplier to 2.
		Assert.Equal (1, PersistValues.mission10013.Complete);
		Assert.Equal (2, PersistValues.ScoreMultiplier);
		Assert.Equal (1, PersistValues.DeadCount);
	}

	[Fact]
	public void ADirectDeathShowsTheFailPanelOnceAndCountsOnce ()
	{
		Run ();
		// Log captures the ad output of the death and of the second after it.
		string log = Log (() => { Send ("buttoncontrol", "directDead"); Wait (1); });
		Assert.True (Active ("failPanel"));
		Assert.Equal (1, PersistValues.DeadCount);
		// Splitting on the log line gives one more piece than occurrences, so 1 means the
		// PlayHaven "dead" content was requested exactly once.
		Assert.Equal (1, log.Split ("PlayHaven: content for dead").Length - 1);
	}

	[Fact]
	public void ATreasureBoxPickedUpOpensBeforeTheFailPanel ()
	{
		Run ();
		// A box picked up during the run.
		B.GetTreasureBox = true;
		Die ();
		Send ("revivePanel", "ClickSkip");
		Wait (0.5f);
		Assert.True (Active ("boxPanel"));
		Assert.False (Active ("failPanel"));
		// Within six more seconds the box closes and the fail panel follows.
		Wait (6);
		Assert.False (Active ("boxPanel"));
		Assert.True (Active ("failPanel"));
	}

	[Theory]
	[InlineData ("RunAgain", "runPanel")]
	[InlineData ("MainMenu", "mainPanel")]
	[InlineData ("ShowStore", "storePanel")]
	public void FailPanelShowsTheRunAndLeadsOn (string message, string panel)
	{
		Run ();
		Send ("buttoncontrol", "AddCoin", "4");
		// AddDistance 0 adds nothing, so the 28 meters on the fail panel come from the run itself.
		Send ("buttoncontrol", "AddDistance", "0");
		Send ("buttoncontrol", "addScore", "10");
		Die ();
		Send ("revivePanel", "ClickSkip");
		Wait (1);
		Assert.Equal ("4", Text ("failPanel/coin"));
		Assert.Equal ("28", Text ("failPanel/distance"));
		// 10 points give 300 x (10 / 200 + 1) = 300 x (0 + 1) = 300 at multiplier 1.
		Assert.Equal ("300", Text ("failPanel/score"));
		Send ("failPanel", message);
		Wait (2);
		Assert.False (Active ("failPanel"));
		Assert.True (Active (panel));
		// Only RunAgain leaves the player started.
		Assert.Equal (panel == "runPanel", player.isStart);
	}
}
