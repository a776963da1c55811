// The menus, the box, roads and uploads, and the rules they rest on, played through the example's scene.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class MenuTests : Game, IDisposable
{
	// Prices are US dollars: the labels are read as on an en-US device.
	readonly CultureInfo culture = CultureInfo.CurrentCulture;

	/// <summary>
	/// Runs after Game's constructor has built the scene and played its first second, so that
	/// second still runs under the culture saved in the field, which was read before any
	/// constructor body ran.
	/// </summary>
	public MenuTests () { CultureInfo.CurrentCulture = new CultureInfo ("en-US"); }

	/// <summary>
	/// Reimplementing IDisposable explicitly makes xUnit's disposal, which calls through the
	/// interface, restore the saved culture first and then run Game's Dispose, which deletes the
	/// prefs file.
	/// </summary>
	void IDisposable.Dispose () { CultureInfo.CurrentCulture = culture; Dispose (); }

	static int Gold { get { return PersistValues.getGold (); } }

	// Buys the treasure box with the draw steered by the seed, and lets it open and close.
	static void Draw (int seed)
	{
		// Seeding Unity's random generator before the box is shown makes the draw the same on
		// every run, which the seed comments in the tests rely on.
		UnityEngine.Random.seed = seed;
		Send ("dialogs", "ShowBuyBox");
		Send ("dialogs", "BuyBox");
		// Five seconds covers the whole box: the treasure-box test sees the panel open at 2 s and
		// the prize paid and the panel closed by 5 s.
		Wait (5);
	}

	[Fact]
	public void MissionsPanelShowsEachMission ()
	{
		PersistValues.mission10001.Complete = 1;
		PersistValues.mission10028.CurrentProgress = 2;
		Send ("buttoncontrol", "ShowMission");
		// Every public static field whose name starts with mission is cast to Mission, so a field
		// with that prefix of any other type would throw here; each must have its own text label
		// under missionPanel.
		foreach (var f in typeof (PersistValues).GetFields ().Where (f => f.Name.StartsWith ("mission")))
			Assert.Equal (((Mission) f.GetValue (null)).Description, Text ("missionPanel/" + f.Name + "/text"));
		Assert.Equal ("Ran 260 meters", Text ("missionPanel/mission10001/text"));
		// A done mission shows the "mission done" sprite and its done mark; an open one keeps the
		// plain "mission" sprite and, here, hides both the mark and its slider.
		Assert.Equal ("mission done", Scene.Find ("missionPanel/mission10001/icon").GetComponent<UISprite> ().spriteName);
		Assert.True (Active ("missionPanel/mission10001/done"));
		Assert.Equal ("mission", Scene.Find ("missionPanel/mission10002/icon").GetComponent<UISprite> ().spriteName);
		Assert.False (Active ("missionPanel/mission10002/done"));
		Assert.False (Active ("missionPanel/mission10002/progress"));
		// mission10028 has progress 2 on a 5-step slider, so sliderValue is 2 / 5 = 0.4.
		UISlider progress = Scene.Find ("missionPanel/mission10028/progress").GetComponent<UISlider> ();
		Assert.Equal (5, progress.numberOfSteps);
		Assert.Equal (0.4f, progress.sliderValue);
		// The 1000 diamonds are the ones a fresh start seeds.
		Assert.Equal ("1000", Text ("missionPanel/diamond"));
		Send ("missionPanel", "MainMenu");
		Assert.False (Active ("missionPanel"));
		Assert.True (Active ("mainPanel"));
	}

	[Fact]
	public void BankShowsThePacksAndPaysOnlyAPaidPurchase ()
	{
		Send ("buttoncontrol", "ShowBankPanel");
		Wait (0.1f);
		string[] prices = { "$0.99", "$4.99", "$19.99", "$29.99" }, coins = { "4,000", "24,000", "115,000", "225,000" }, gems = { "10", "60", "310", "600" };
		string[] sizes = { "Stack", "Pile", "Bag", "Chest" };
		// Ids 20019 to 20022 are the coin packs and 20023 to 20026 the gem packs; i % 4 picks the
		// same price and size word for both, e.g. i = 5 is pack 20024: $4.99, 60 gems, "Pile of
		// gems".
		for (int i = 0; i < 8; i++)
		{
			string pack = "bankPanel/" + (20019 + i) + "/", amount = i < 4 ? coins[i] : gems[i - 4];
			Assert.Equal (prices[i % 4], Text (pack + "price"));
			Assert.Equal (amount, Text (pack + "amount"));
			Assert.Equal (sizes[i % 4] + (i < 4 ? " of coins" : " of gems"), Text (pack + "description"));
			Assert.Equal ("You will get " + amount + (i < 4 ? " coins" : " diamonds"), Text (pack + "info"));
		}
		// The loading sign shows at once; the billing class never reports a payment by itself, so
		// after a few frames the sign is gone and no gold is paid.
		Send ("bankPanel", "Buy20019");
		Assert.True (Active ("bankPanel/loading"));
		Wait (0.1f);
		Assert.False (Active ("bankPanel/loading"));
		Assert.Equal (0, Gold);
		Send ("bankPanel", "Buy20020");
		// Setting buyState to 3 before any frame runs marks this purchase paid, and pack 20020
		// then adds its 24,000 coins, shown without a separator on the coin label.
		buy.buyState = 3;
		Wait (0.1f);
		Assert.Equal (24000, Gold);
		Assert.Equal ("24000", Text ("bankPanel/coin"));
		Send ("bankPanel", "Buy20024");
		buy.buyState = 3;
		Wait (0.1f);
		// The 1000 seeded diamonds plus the 60 of pack 20024 give 1060, and the sign is hidden
		// again after a paid purchase too.
		Assert.Equal ("1060", Text ("bankPanel/diamond"));
		Assert.False (Active ("bankPanel/loading"));
	}

	[Fact]
	public void TreasureBoxBoughtFor500OpensAndAwardsGold ()
	{
		// From 1000 gold, the 500 price comes off at BuyBox, before the box even opens.
		PersistValues.addGold (1000);
		UnityEngine.Random.seed = 1; // draws 248 of 1000: the 200 gold band
		Send ("dialogs", "ShowBuyBox");
		Assert.True (Active ("buyBoxDialog"));
		Send ("dialogs", "BuyBox");
		Assert.False (Active ("buyBoxDialog"));
		Assert.Equal (500, Gold);
		Wait (2);
		Assert.True (Active ("boxPanel"));
		// Gold stays put while the box is open; the 200 arrives only as it closes: 500 + 200 =
		// 700.
		Assert.Equal (500, Gold);
		Wait (3);
		Assert.Equal (700, Gold);
		Assert.Equal ("X200", Text ("boxPanel/amount"));
		Assert.False (Active ("boxPanel"));
	}

	[Fact]
	public void FreeCoinsPanelBannerVideoOffersAndRegister ()
	{
		// Log captures what the ad classes print, so the banner being shown is checked by its log
		// line.
		Assert.Contains ("AdMob: banner hidden False", Log (() => Send ("buttoncontrol", "ShowFreePanel")));
		// The 2000 gold of MoreGame is not paid during the Send itself; it is there after a tenth
		// of a second of frames.
		Send ("freePanel", "MoreGame");
		Assert.Equal (0, Gold);
		Wait (0.1f);
		Assert.Equal (2000, Gold);
		Assert.Contains ("Tapjoy: offer wall", Log (() => Send ("freePanel", "MoreCoin")));
		// UIInput.OnInput appends, so these messages type the name and email into the register
		// form; Register then stores both in PlayerPrefs and hides the form.
		Send ("freePanel/register/name", "OnInput", "Ann");
		Send ("freePanel/register/email", "OnInput", "ann@example.com");
		Send ("freePanel", "Register");
		Assert.Equal ("Ann", PlayerPrefs.GetString ("UserName"));
		Assert.Equal ("ann@example.com", PlayerPrefs.GetString ("Email"));
		Assert.False (Active ("freePanel/register"));
		Assert.Contains ("AdMob: banner hidden True", Log (() => Send ("freePanel", "Return")));
		Assert.False (Active ("freePanel"));
		// After web.self.Tapjoy is set to "0", and with the player already registered, reopening
		// the panel shows neither the more-coin button nor the register form.
		web.self.Tapjoy = "0";
		Send ("buttoncontrol", "ShowFreePanel");
		Assert.False (Active ("freePanel/moreCoin"));
		Assert.False (Active ("freePanel/register"));
	}

	[Fact]
	public void MainPanelStoreMoreGamesAndLoadingSign ()
	{
		// With the default preload, the loading sign is already off after the first second.
		Assert.False (Active ("mainPanel/loading"));
		Assert.Contains ("ChartBoost: interstitial", Log (() => Send ("mainPanel", "ClickMoreGame")));
		Send ("mainPanel", "ShowStore");
		Wait (1);
		Assert.True (Active ("storePanel"));
		Assert.False (Active ("mainPanel"));
		// Rebuilding on the same prefs file gives a fresh scene; preloadCount is raised before any
		// frame runs, so 0.3 s falls inside the preload and 0.8 s after it.
		Scene.Build (prefs, 9);
		Scene.Find ("roads").GetComponent<ObjectPool> ().preloadCount = 30; // a slow preload: half a second
		Wait (0.3f);
		Assert.False (ObjectPool.self.IsReady);
		Assert.True (Active ("mainPanel/loading"));
		Wait (0.5f);
		Assert.False (Active ("mainPanel/loading"));
	}

	[Fact]
	public void DailyPanelShowsCountsDownHidesAndANewDayResets ()
	{
		// dailyfinish 1 shows the finished mark; dailyletters 2 shows letter O but not letter M.
		PlayerPrefs.SetInt ("dailyfinish", 1);
		PlayerPrefs.SetInt ("dailyletters", 2);
		Send ("buttoncontrol", "ShowDailyPanel");
		Assert.True (Active ("dailyPanel/finished"));
		Assert.True (Active ("dailyPanel/letter O"));
		Assert.False (Active ("dailyPanel/letter M"));
		string shown = Text ("dailyPanel/time");
		// Over a real second must pass, since the countdown follows the wall clock, not game
		// frames; one frame then redraws it.
		Thread.Sleep (1100);
		Wait (0.05f);
		Assert.NotEqual (shown, Text ("dailyPanel/time"));
		Assert.Matches (@"^\d\d:\d\d:\d\d$", Text ("dailyPanel/time"));
		// The hh:mm:ss shown is the time left until local midnight: tomorrow minus now minus the
		// label must be within 1.5 s of zero.
		double off = (DateTime.Today.AddDays (1) - DateTime.Now - TimeSpan.Parse (Text ("dailyPanel/time"))).TotalSeconds;
		Assert.InRange (off, -1.5, 1.5);
		Send ("buttoncontrol", "HideDailyPanel");
		Assert.False (Active ("dailyPanel"));
		// A stored day in the past makes TapBegin start a new daily round: both counters go back
		// to 0, today is saved as yyyyMMdd and the run shows its daily panel.
		PlayerPrefs.SetString ("dailyday", "20000101");
		Send ("buttoncontrol", "TapBegin");
		Assert.Equal (0, PlayerPrefs.GetInt ("dailyfinish", -1));
		Assert.Equal (0, PlayerPrefs.GetInt ("dailyletters", -1));
		Assert.Equal (DateTime.Now.ToString ("yyyyMMdd"), PlayerPrefs.GetString ("dailyday"));
		Assert.True (Active ("runPanel/runPanelDaily"));
	}

	// The pieces laid: each starts at the street's first side or at another's exit, and two exits (one a side) stay open.
	static List<RoadUtil> Laid ()
	{
		// Only active objects named road_ count, so pieces that are not active drop out of the
		// layout.
		List<RoadUtil> laid = Host.Objects.Where (g => g.active && g.name.StartsWith ("road_")).Select (g => g.GetComponent<RoadUtil> ()).ToList ();
		// Each piece offers m_end, and a turn piece also m_end2; the street's first side is added
		// as the one exit no piece provides.
		List<Vector3> exits = laid.SelectMany (r => r.m_end2 ? new[] { r.m_end, r.m_end2 } : new[] { r.m_end }).Select (t => t.position).ToList ();
		exits.Add (Scene.Find ("startStreet/side1").transform.position);
		Func<Vector3, bool> taken = e => laid.Any (r => Vector3.Distance (r.m_start.position, e) < 0.01f);
		Assert.All (laid, r => Assert.Contains (exits, e => Vector3.Distance (r.m_start.position, e) < 0.01f));
		// Counting taken exits rather than pieces catches two pieces laid from one exit: they
		// would share a single exit and the count would fall short. Positions match within 0.01.
		Assert.Equal (laid.Count, exits.Count (taken));
		Assert.Equal (2, exits.Count (e => !taken (e)));
		return laid;
	}

	[Fact]
	public void RoadsAreLaidOnBothSidesAndTakenBackForTheNextRun ()
	{
		Send ("buttoncontrol", "TapBegin");
		Wait (2);
		List<RoadUtil> first = Laid ();
		Assert.Equal (65, first.Count); // 34 pieces, the 31 after the turn again on its second side
		Assert.True (RoadManager.self.isBoth);
		// Single demands exactly one turn piece, and some piece must start at its second exit, so
		// the second side was really laid.
		Assert.Contains (first, r => Vector3.Distance (r.m_start.position, first.Single (t => t.m_end2).m_end2.position) < 0.01f);
		int objects = Host.Objects.Count ();
		Send ("buttoncontrol", "runAgain");
		Wait (3);
		List<RoadUtil> second = Laid ();
		Assert.Equal (65, second.Count);
		// The second run's pieces are all objects of the first, and the scene's object count is
		// unchanged, so runAgain reuses the laid pieces rather than adding new ones.
		Assert.Empty (second.Except (first));
		Assert.Equal (objects, Host.Objects.Count ());
	}

	static int FreePort ()
	{
		// Binding port 0 lets the system pick a free loopback port; the listener is stopped at
		// once so DataServer can take that port.
		TcpListener l = new TcpListener (IPAddress.Loopback, 0);
		l.Start ();
		int port = ((IPEndPoint) l.LocalEndpoint).Port;
		l.Stop ();
		return port;
	}

	// Frames at real pace until the condition holds, 5 s at most.
	static void WaitFor (Func<bool> done, int ms = 5000)
	{
		// The condition is checked before every frame; each pass runs one 1/60 s frame and then
		// sleeps 15 ms, until the condition holds or ms milliseconds have passed.
		for (Stopwatch clock = Stopwatch.StartNew (); !done () && clock.ElapsedMilliseconds < ms; Thread.Sleep (15)) Wait (1 / 60f);
	}

	[Fact]
	public void RunDataIsPostedOnceADayAndUserDataOnceAfterRegistering ()
	{
		int port = FreePort ();
		DataServer server = DataServer.Start (port);
		try
		{
			// The stats are stored before the restart, so the start-up post carries them.
			UserStat.GameTime = 3;
			UserStat.MaxCoinPerRun = 120;
			UserStat.MaxDistance = 4500;
			Host.Quit ();
			// This start, unlike the one in Game's constructor, points the game at the listening
			// server.
			Start (port);
			WaitFor (() => PersistValues.isRunDataSubmitToday ());
			Send ("buttoncontrol", "ShowFreePanel");
			Send ("freePanel/register/name", "OnInput", "Ann");
			Send ("freePanel/register/email", "OnInput", "ann@example.com");
			Send ("freePanel", "Register");
			WaitFor (() => PersistValues.isUserDataSubmit ());
			Host.Quit ();
			Start (port);
			// Nothing should meet this condition, so the loop runs its full 500 ms, and any late
			// request would still show in the count below.
			WaitFor (() => server.Received.Count > 2, 500); // the second start posts nothing
			var got = server.Received;
			// Exactly two posts, in this order: the run data once for the day, then the user data
			// once after registering.
			Assert.Equal (new[] { "/zombiechasing_data.php", "/zombiechasing_email.php" }, got.Select (p => p.Key));
			// GameTime is sent as TotalSession, MaxCoinPerRun as MostCoinsOneGame and MaxDistance
			// as TotalDistance.
			Assert.Equal ("3", got[0].Value["TotalSession"]);
			Assert.Equal ("120", got[0].Value["MostCoinsOneGame"]);
			Assert.Equal ("4500", got[0].Value["TotalDistance"]);
			Assert.Equal ("Ann", got[1].Value["name"]);
			Assert.Equal ("ann@example.com", got[1].Value["email"]);
			// Both posts carry the same uuid field.
			Assert.Equal (got[0].Value["uuid"], got[1].Value["uuid"]);
		}
		finally { server.Stop (); }
	}

	[Fact]
	public void StoreShowsFragmentsAndTheBoxsNewOne ()
	{
		// item20031 is the label Taylor and item20032 the label Marie, each counted out of 30.
		PersistValues.item20031.Count = 7;
		Send ("buttoncontrol", "ShowStore");
		Assert.Equal ("7/30", Text ("storePanel/Taylor"));
		Assert.Equal ("0/30", Text ("storePanel/Marie"));
		PersistValues.addGold (500);
		Draw (0); // 726 of 1000: a fragment for Taylor
		// The open store's labels follow the box's fragment: Taylor goes from 7 to 8 while Marie
		// stays at 0.
		Assert.Equal ("8/30", Text ("storePanel/Taylor"));
		Assert.Equal ("0/30", Text ("storePanel/Marie"));
	}

	[Fact]
	public void BoxDrawsLeaveOutACharacterAlreadyWon ()
	{
		PersistValues.item20036.Unlocked = 1;
		PersistValues.item20031.Count = 30; // Taylor won: the draw is out of 799
		Draw (2); // 616, past Taylor's bands: Marie's fragment
		Draw (4); // 651, the same
		// Taylor stays at 30 and both draws fall to Marie, whose character, item20037, is still
		// locked at 2 of 30.
		Assert.Equal (30, PersistValues.item20031.Count);
		Assert.Equal (2, PersistValues.item20032.Count);
		Assert.Equal (0, PersistValues.item20037.Unlocked);
		PersistValues.item20037.Unlocked = 1;
		PersistValues.item20032.Count = 30; // both won: gold only, out of 598
		// Each won character takes 201 out of the draw range: 1000 becomes 799 with one and 598
		// with both.
		int gold = Gold;
		Draw (12); // 595: the 2000 band
		// The box costs 500 and this band pays 2000.
		Assert.Equal (gold - 500 + 2000, Gold);
		Assert.Equal (30, PersistValues.item20031.Count);
		Assert.Equal (30, PersistValues.item20032.Count);
		PersistValues.item20031.Count = 29; // Taylor back in, Marie still out: 616 of 799 is his fragment
		Draw (2);
		// One more fragment brings Taylor from 29 back to 30.
		Assert.Equal (30, PersistValues.item20031.Count);
	}

	[Fact]
	public void MissionsAreDoneFromTheirThresholdsAtARunsEnd ()
	{
		Send ("buttoncontrol", "TapBegin");
		Wait (2);
		// The figures are set directly once the run is under way, so its end judges missions on
		// 999 meters, 200 coins and 99,999 points.
		buttoncontrol.self.CurDistance = 999;
		buttoncontrol.self.CurCoin = 200;
		buttoncontrol.self.CurScore = 99999;
		Send ("buttoncontrol", "death");
		Wait (1);
		Send ("revivePanel", "ClickSkip");
		Wait (1);
		// Of each pair of missions the first is done and the second is not; the run's 200 coins
		// are paid out as gold.
		Assert.Equal (new[] { 1, 0, 1, 0, 1, 0 }, new[] { PersistValues.mission10001, PersistValues.mission10002, PersistValues.mission10013,
			PersistValues.mission10014, PersistValues.mission10022, PersistValues.mission10023 }.Select (m => m.Complete));
		Assert.Equal (200, Gold);
	}

	[Fact]
	public void BankPackWithoutInfoLabelsAndTheFormats ()
	{
		// Under the en-US culture set in the constructor, MountFormat groups thousands with commas
		// and PriceFormat adds a dollar sign and two decimals.
		Assert.Equal ("1,234,567", PersistValues.MountFormat (1234567));
		Assert.Equal ("$1,000.50", PersistValues.PriceFormat (1000.5f));
		BankValueSet set = Scene.Find ("bankPanel/20026").GetComponent<BankValueSet> ();
		// With both optional labels null, SetValue must still fill price and amount.
		set.infoLabel = set.descriptLabel = null;
		// The labels follow the item passed, not the pack the component sits on: pack 20026 now
		// shows item20021's price and amount.
		set.SetValue (PersistValues.item20021);
		Assert.Equal ("$19.99", Text ("bankPanel/20026/price"));
		Assert.Equal ("115,000", Text ("bankPanel/20026/amount"));
	}

	[Fact]
	public void ADoneMissionRaisesTheScoreMultiplier ()
	{
		// A fresh start multiplies scores by 1; one done mission, here mission10034, makes it 2.
		Assert.Equal (1, PersistValues.ScoreMultiplier);
		PersistValues.mission10034.Complete = 1;
		Assert.Equal (2, PersistValues.ScoreMultiplier);
		Send ("buttoncontrol", "TapBegin");
		Wait (2);
		// The division in the comment's formula truncates: 250 / 200 is 1, so 300 x 2 x 2 = 1200.
		Send ("buttoncontrol", "addScore", "250");
		Assert.Equal ("1200", Text ("runPanel/score")); // 300 x (250 / 200 + 1) x 2
	}
}
