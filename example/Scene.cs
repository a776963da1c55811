// The game's scene, which Unity would load from a scene file the project does not have: built in code, with the fields the Inspector would fill.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the game's objects in code and fills the component fields that link them, then serves the
/// console. It finds an object by path or name, sends it a message with a typed argument, and
/// prints the active panels, visible labels, road ends and money.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Names that Find resolves; Build hides every one except mainPanel, and Show lists the ones
	/// still active.
	/// </summary>
	public static readonly string[] Panels = { "mainPanel", "failPanel", "pausePanel", "runPanel", "runPanelDaily", "storePanel", "missionPanel",
		"statPanel", "revivePanel", "teachPanel", "boxPanel", "bankPanel", "freePanel", "dailyPanel", "noMoneyDialog", "comfirmDialog", "buyBoxDialog" };

	/// <summary>
	/// The local position is set after parenting, because Unity keeps the world position when the
	/// parent changes, so the offset ends up relative to the parent.
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject (name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	/// <summary>
	/// Creates a new child object that carries a single component of type T, so each label, input
	/// or sound gets its own named object.
	/// </summary>
	static T Add<T> (string name, GameObject parent) where T : Component, new()
	{
		return Obj (name, parent).AddComponent<T> ();
	}

	static UILabel Label (string name, GameObject parent) { return Add<UILabel> (name, parent); }

	static AudioSource Audio (string name, GameObject parent) { return Add<AudioSource> (name, parent); }

	// A button that slides on (x 0) or off (x 1000) screen: forward shows it or hides it; it starts shown or not.
	static UIButtonTween Tween (string name, GameObject parent, bool forwardShows, bool shown, GameObject receiver = null, string call = null)
	{
		GameObject g = Obj (name, parent);
		TweenPosition tp = g.AddComponent<TweenPosition> ();
		// On screen is x 0 and off screen is x 1000, both measured from the parent.
		Vector3 on = Vector3.zero, off = new Vector3 (1000, 0, 0);
		tp.from = forwardShows ? off : on;
		tp.to = forwardShows ? on : off;
		tp.duration = 0.3f;
		// The tween is left disabled, so the button stays where the Sample call below puts it
		// until the tween is played.
		tp.enabled = false;
		// Sample(1) places the button at `to` and Sample(0) at `from`. For example, with
		// forwardShows true and shown false, Sample(0) gives from, which is off screen; with
		// forwardShows false and shown true, it also gives from, which is on screen.
		tp.Sample (shown == forwardShows ? 1 : 0);
		UIButtonTween b = g.AddComponent<UIButtonTween> ();
		// receiver and callWhenFinished name the object and method to call when the tween
		// finishes, such as the play button's MainPanelDisable on buttoncontrol.
		b.eventReceiver = receiver;
		b.callWhenFinished = call;
		return b;
	}

	// A road piece: it starts where its entry is and ends at its exit (a "turn ... both" piece has one exit each side).
	static GameObject Piece (string name, GameObject parent, bool both)
	{
		GameObject g = Obj (name, parent);
		RoadUtil ru = g.AddComponent<RoadUtil> ();
		ObjectUtil ou = g.AddComponent<ObjectUtil> ();
		ru.m_start = Obj ("start", g).transform;
		// A straight piece ends 30 units ahead at (0, 0, 30). A both-ways piece puts end at (-15,
		// 0, 15) turned -90 degrees, and end2 below at (15, 0, 15) turned +90 degrees.
		ru.m_end = Obj ("end", g, both ? -15 : 0, 0, both ? 15 : 30).transform;
		if (both)
		{
			ru.m_end.localRotation = Quaternion.Euler (0, -90, 0);
			ru.m_end2 = Obj ("end2", g, 15, 0, 15).transform;
			ru.m_end2.localRotation = Quaternion.Euler (0, 90, 0);
		}
		// There are four coin slots; ObjectUtil.ShowCoins may hide a random run of the first ones.
		ou.coins = new[] { Obj ("coin1", g), Obj ("coin2", g), Obj ("coin3", g), Obj ("coin4", g) };
		ou.skillBox = Obj ("skillBox", g);
		ou.treasureBox = Obj ("treasureBox", g);
		// The pivot where ObjectUtil.ShowLetter parks the shared letter object, 1 up and 10 ahead.
		ou.letterPivot = Obj ("letterPivot", g, 0, 1, 10).transform;
		ou.bridge = Obj ("bridge", g);
		return g;
	}

	public static void Build (string prefsFile, int dataServerPort)
	{
		// Host is reset with the prefs file before any object exists, so the objects and prefs
		// below start from a fresh state.
		Host.Reset (prefsFile);
		Obj ("persistValues").AddComponent<PersistValues> ();
		GameObject control = Obj ("buttoncontrol");
		buttoncontrol bc = control.AddComponent<buttoncontrol> ();

		// main menu
		GameObject main = bc.mainPanel = Obj ("mainPanel");
		MainPanel mp = main.AddComponent<MainPanel> ();
		// The same loading object is held by both MainPanel and buttoncontrol.
		mp.loadingObj = bc.loadinggameobject = Obj ("loading", main);
		// The main menu buttons start on screen, at from = on, and playing them forward slides
		// them off.
		bc.title_anchorTween = Tween ("title", main, false, true);
		bc.shopTween = Tween ("shop", main, false, true);
		// Only the play button reports back, calling MainPanelDisable on the control object when
		// its slide ends.
		bc.playTween = Tween ("play", main, false, true, control, "MainPanelDisable");
		bc.staicTween = Tween ("stats", main, false, true);
		bc.moregameTween = Tween ("moregame", main, false, true);
		bc.missionTween = Tween ("mission", main, false, true);
		bc.gamecenterTween = Tween ("gamecenter", main, false, true);
		bc.beginbackgroundTween = Tween ("background", main, false, true);
		bc.dailyTween = Tween ("daily", main, false, true);
		// MainPanel gets the transforms of the same objects that buttoncontrol holds as tweens.
		mp.playButton = bc.playTween.transform;
		mp.shopButton = bc.shopTween.transform;
		mp.moreButton = bc.moregameTween.transform;
		mp.missionButton = bc.missionTween.transform;
		mp.statsButton = bc.staicTween.transform;

		// pause
		GameObject pause = bc.pausePanel = Obj ("pausePanel");
		PausePanel pp = pause.AddComponent<PausePanel> ();
		pp.distanceLabel = Label ("distance", pause);
		pp.scoreLabel = Label ("score", pause);
		// back1 slides off when played forward, while the other pause buttons slide on; all of
		// them start off screen.
		bc.PasueBack1Tween = Tween ("back1", pause, false, false);
		bc.PasueBack2Tween = Tween ("back2", pause, true, false);
		bc.PasueMainween = Tween ("main", pause, true, false, control, "PausePanelDisable");
		bc.PasueNewTween = Tween ("new", pause, true, false);
		bc.PasueResumeTween = Tween ("resume", pause, true, false);
		bc.wenziTween = Tween ("text", pause, true, false);

		// fail
		GameObject fail = bc.failPanel = Obj ("failPanel");
		FailPanel fp = fail.AddComponent<FailPanel> ();
		fp.coinLabel = Label ("coin", fail);
		fp.distanceLabel = Label ("distance", fail);
		fp.scoreLabel = Label ("score", fail);
		// Every fail button slides on when played forward and starts off screen.
		bc.FailBack1Tween = Tween ("back1", fail, true, false);
		bc.FailBack2Tween = Tween ("back2", fail, true, false);
		bc.FailMainween = Tween ("main", fail, true, false, control, "FailPanelDisable");
		bc.FailstoreTween = Tween ("store", fail, true, false);
		bc.FailgamecenterTween = Tween ("gamecenter", fail, true, false);
		bc.FailRunagainTween = Tween ("runagain", fail, true, false);
		bc.FailwenziTween = Tween ("text", fail, true, false);

		// revive
		GameObject revive = bc.revivePanel = Obj ("revivePanel");
		revive.AddComponent<RevivePanel> ();
		bc.revivePanelTween = Tween ("panel", revive, true, false);
		bc.tittleTween = Tween ("title", revive, true, false);
		bc.reviveBackGroundTween = Tween ("background", revive, true, false);

		// missions
		GameObject missions = bc.missionPanel = Obj ("missionPanel");
		MissionStat ms = missions.AddComponent<MissionStat> ();
		ms.coinLabel = Label ("coin", missions);
		ms.diamondLabel = Label ("diamond", missions);
		// Each public field of MissionStat whose name starts with "mission" gets a child object of
		// the same name carrying a MissionSet. Every such field must accept a GameObject, or
		// SetValue throws.
		foreach (System.Reflection.FieldInfo f in typeof (MissionStat).GetFields ().Where (f => f.Name.StartsWith ("mission")))
		{
			GameObject m = Obj (f.Name, missions);
			f.SetValue (ms, m);
			MissionSet set = m.AddComponent<MissionSet> ();
			set.missionLabel = Label ("text", m);
			set.missionProgress = Add<UISlider> ("progress", m);
			set.completeSprite = Obj ("done", m);
			set.iconSprite = Add<UISlicedSprite> ("icon", m);
			set.iconNoFinishName = "mission";
			set.iconYesFinishName = "mission done";
		}

		// bank
		GameObject bank = bc.bankPanel = Obj ("bankPanel");
		BankPage bp = bank.AddComponent<BankPage> ();
		bp.bankPanel = bank;
		bp.loadingPanel = Obj ("loading", bank);
		bp.coinLabel = Label ("coin", bank);
		bp.diamondLabel = Label ("diamond", bank);
		foreach (System.Reflection.FieldInfo f in typeof (BankPage).GetFields ().Where (f => f.Name.StartsWith ("set")))
		{
			// Each public BankPage field starting with "set" gets a BankValueSet on a child named
			// without the prefix, so a field setX yields an object X.
			BankValueSet set = Add<BankValueSet> (f.Name.Substring (3), bank);
			f.SetValue (bp, set);
			set.priceLabel = Label ("price", set.gameObject);
			set.mountLabel = Label ("amount", set.gameObject);
			set.descriptLabel = Label ("description", set.gameObject);
			set.infoLabel = Label ("info", set.gameObject);
		}

		// treasure box
		GameObject box = bc.boxPanel = Obj ("boxPanel");
		BoxPanel bx = box.AddComponent<BoxPanel> ();
		bx.others = Obj ("others", box);
		bx.box = Obj ("box", box);
		// The lid is a child of the box, and the box's own tween lifts it to (0, 10, 0) in 0.2
		// seconds once enabled.
		bx.boxOpen = Obj ("lid", bx.box).transform;
		bx.tween = bx.box.AddComponent<TweenPosition> ();
		bx.tween.to = new Vector3 (0, 10, 0);
		bx.tween.duration = 0.2f;
		bx.tween.enabled = false;
		bx.goldMountLabel = Label ("amount", box);
		bx.resultSprite = Add<UISprite> ("result", box);
		// Five result objects are created in this order, all children of boxPanel.
		bx.resultObjs = new[] { "Taylor", "fragment20031", "Marie", "fragment20032", "gold" }.Select (n => Obj (n, box)).ToArray ();
		bx.treasureChestSource = Audio ("chest", box);

		// dialogs
		GameObject dialogs = Obj ("dialogs");
		NoMoneyDialog nd = dialogs.AddComponent<NoMoneyDialog> ();
		nd.noMoneyDialog = Obj ("noMoneyDialog", dialogs);
		nd.label = Label ("shortfall", nd.noMoneyDialog);
		// Enum.GetNames returns the names in order of their values, so typeItems and getItems hold
		// one object per money type in that order.
		string[] money = Enum.GetNames (typeof (MoneyTypeEnum));
		nd.typeItems = money.Select (n => Obj ("type " + n, nd.noMoneyDialog)).ToArray ();
		nd.getItems = money.Select (n => Obj ("get " + n, nd.noMoneyDialog)).ToArray ();
		// These dialogs hang under "dialogs", so their paths are "dialogs/…", and Find reaches
		// them from the Panels list by name.
		nd.comfirmDialog = Obj ("comfirmDialog", dialogs);
		nd.buyBoxDialog = Obj ("buyBoxDialog", dialogs);
		nd.boxPanel = box;
		nd.bankPanel = bank;

		// free coins
		GameObject free = bc.freePanel = Obj ("freePanel");
		FreePanel fr = free.AddComponent<FreePanel> ();
		fr.registerArea = Obj ("register", free);
		fr.moreCoinObj = Obj ("moreCoin", free);
		fr.coinLabel = Label ("coin", free);
		fr.diamondLabel = Label ("diamond", free);

		GameObject data = Obj ("submitData");
		SubmitData sd = data.AddComponent<SubmitData> ();
		// Both addresses point at the example's local data server on the port given to Build.
		sd.runDataURL = "http://127.0.0.1:" + dataServerPort + "/zombiechasing_data.php";
		sd.userDataURL = "http://127.0.0.1:" + dataServerPort + "/zombiechasing_email.php";

		bc.statPanel = Obj ("statPanel");
		bc.statPanel.AddComponent<ResultStat> ();
		bc.teachPanel = Obj ("teachPanel");
		bc.normalRunRoad = Obj ("normalRunRoad");
		bc.allteach = Obj ("allteach");
		bc.wu1 = Obj ("wu1");
		bc.wu2 = Obj ("wu2");
		bc.wu3 = Obj ("wu3");
		bc.leftTop = Obj ("leftTop").transform;
		bc.playerBeginTranform = Obj ("playerBegin").transform;
		// cameraInit sits at (0, 3, -6), the same place as the spline's last node path2.
		bc.cameraInitTrans = Obj ("cameraInit", null, 0, 3, -6).transform;
		bc.roarSource = Audio ("roar", control);
		bc.skill2Source = Audio ("magnet", control);
		bc.skill3Source = Audio ("invincible", control);
		bc.skill4Source = Audio ("acceleration", control);
		bc.lifesSource = Audio ("life", control);
		bc.shuffleCardSource = Audio ("shuffle", control);

		// run
		GameObject camera = Obj ("camera", null, 0, 5, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<smoothfollow> ();
		camera.AddComponent<CameraWander> ();
		SplineController spline = camera.AddComponent<SplineController> ();
		// The spline runs from path1 at (0, 8, -14) to path2 at (0, 3, -6) over duration 1.
		spline.nodes = new[] { Obj ("path1", null, 0, 8, -14).transform, Obj ("path2", null, 0, 3, -6).transform };
		spline.duration = 1;
		GameObject me = bc.myplayer = Obj ("myplayer");
		player pl = me.AddComponent<player> ();
		pl.backgroundAudio = Audio ("runMusic", me);
		pl.menuAudio = Audio ("menuMusic", me);
		pl.lookPoint = Obj ("lookPoint", me, 0, 1, 0).transform;
		pl.animationPlayer = me.AddComponent<Animation> ();
		// There is one model child per CharacterEnum name in value order, because
		// player.ResetPlayer activates the child at index (int)character.
		pl.models = Enum.GetNames (typeof (CharacterEnum)).Select (n => Obj (n, me)).ToArray ();
		bc.npc = Obj ("npc");
		bc.npc.AddComponent<npc> ();
		bc.startSpot = Obj ("startSpot");
		bc.startSpot.AddComponent<HideStart> ();
		// The revive countdown is driven by a Loading component on the revive panel itself.
		revive.AddComponent<Loading> ().countLabel = Label ("count", revive);
		GameObject run = bc.runPanel = Obj ("runPanel");
		RunStat rs = bc.runStart = run.AddComponent<RunStat> ();
		rs.coinLabel = Label ("coin", run);
		rs.distanceLabel = Label ("distance", run);
		rs.scoreLabel = Label ("score", run);
		rs.lifeLabel = Label ("lives", run);
		rs.addScoreLabel = Label ("addScore", run);
		rs.countdownLabel = Label ("countdown", run);
		// The tip texts are fixed here; RunStat only shows and hides these objects.
		rs.distanceTip = Label ("distanceTip", run).gameObject;
		rs.distanceTip.GetComponent<UILabel> ().text = "Beyond your last run!";
		rs.reviveTip = Label ("reviveTip", run).gameObject;
		rs.reviveTip.GetComponent<UILabel> ().text = "A life was used";
		rs.skillButtons = new[] { Obj ("skill1", run), Obj ("skill2", run) };
		rs.pausePanel = pause;
		// runPanelDaily is a child of runPanel, so hiding runPanel hides it too, and Find still
		// reaches it by name.
		bc.runPanelDaily = Obj ("runPanelDaily", run);
		bc.playdailyTween = Tween ("dailyTip", bc.runPanelDaily, true, false);

		// menus and shop
		GameObject store = bc.storePanel = Obj ("storePanel");
		RoleStore st = store.AddComponent<RoleStore> ();
		st.taylorExchangeLabel = Label ("Taylor", store);
		st.marieExchangeLabel = Label ("Marie", store);
		bx.storePanel = store;
		fr.nameInput = Add<UIInput> ("name", fr.registerArea);
		fr.emailInput = Add<UIInput> ("email", fr.registerArea);
		bc.myweb = Obj ("web").AddComponent<web> ();
		bc.mydate = Obj ("date").AddComponent<date> ();
		GameObject daily = bc.dailyPanel = Obj ("dailyPanel");
		mytime mt = bc.mytimemethod = daily.AddComponent<mytime> ();
		mt.timeLabel = Label ("time", daily);
		mt.finishObj = bc.dailyfinishPanel = Obj ("finished", daily);
		// There is one object per letter, five in all; mytime.dailyzimushow shows the first
		// "dailyletters" of them.
		mt.letters = "ZOMBI".Select (c => Obj ("letter " + c, daily)).ToArray ();

		// road
		GameObject roads = Obj ("roads");
		ObjectPool pool = roads.AddComponent<ObjectPool> ();
		MapManager map = roads.AddComponent<MapManager> ();
		roads.AddComponent<RoadManager> ();
		// The start street is a root object, not under "roads". side1 sits at (0, 0, 20) facing
		// ahead, and side2 at (10, 0, 10) turned 90 degrees.
		GameObject street = Obj ("startStreet");
		street.AddComponent<RoadUtil> ();
		Add<TriggerFollow> ("lookTrigger", street);
		StreetUtil su = map.startStreet = street.AddComponent<StreetUtil> ();
		su.side1 = Obj ("side1", street, 0, 0, 20).transform;
		su.side2 = Obj ("side2", street, 10, 0, 10).transform;
		su.side2.localRotation = Quaternion.Euler (0, 90, 0);
		// MapManager clamps the index into this array. With roadCount 34, piece i=2 is
		// road_turn_both, and i=10 clamps to 3, so road_straight fills every piece after the
		// third.
		map.roadNames = new[] { "road_straight", "road_straight", "road_turn_both", "road_straight" };
		map.letterObj = Obj ("letter");
		// The letter starts hidden; ObjectUtil.ShowLetter reparents it and shows it.
		map.letterObj.active = false;
		GameObject prefabs = Obj ("prefabs");
		// Two road pieces plus seven dead_ objects. ObjectPool files them by object name, so these
		// names are the keys later passed to getObject.
		pool.prefabs = new[] { Piece ("road_straight", prefabs, false), Piece ("road_turn_both", prefabs, true) }
			.Concat (new[] { "dead_tanxianjia2", "dead_nvTanxianjia", "dead_RenZhe", "dead_Monster", "dead_kexuejia", "dead_nanShibing", "dead_nvshibing" }
			.Select (n => Obj (n, prefabs))).ToArray ();
		// The originals stay in the scene hidden; their copies come out of the pool inactive and
		// are shown by whoever takes them.
		prefabs.SetActiveRecursively (false);

		// Every panel and dialog except the main menu is hidden with its children. Find returning
		// null for any of these names would throw here.
		foreach (string p in Panels.Where (p => p != "mainPanel")) Find (p).SetActiveRecursively (false);
	}

	/// <summary>
	/// A full path match wins over a plain name; otherwise the first hit in Host.Objects order is
	/// used, and the result is null when nothing matches. For example, "score" alone finds
	/// whichever pause, fail or run panel label comes first, while "failPanel/score" finds only the
	/// fail one.
	/// </summary>
	public static GameObject Find (string nameOrPath)
	{
		return Host.Objects.FirstOrDefault (g => Path (g) == nameOrPath) ?? Host.Objects.FirstOrDefault (g => g.name == nameOrPath);
	}

	/// <summary>
	/// Builds the path recursively from the root down, so a label under the fail panel gives
	/// "failPanel/score".
	/// </summary>
	public static string Path (GameObject g)
	{
		return g.transform.parent == null ? g.name : Path (g.transform.parent.gameObject) + "/" + g.name;
	}

	// A click or a trigger: the message to the object, with its argument as an int, a float or text.
	public static void Send (string nameOrPath, string message, string arg = null)
	{
		int i;
		float f;
		// The argument is tried as an int first, then as an invariant-culture float, then kept as
		// text: "3" gives int 3, "0.5" gives 0.5f, and "abc" stays a string. A missing argument
		// stays null.
		object value = arg == null ? null : int.TryParse (arg, out i) ? i
			: float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? (object) f : arg;
		GameObject g = Find (nameOrPath);
		if (g == null) throw new ArgumentException ("no object " + nameOrPath);
		// SendMessage reaches only the components on this one object, not on its children.
		g.SendMessage (message, value);
	}

	/// <summary>
	/// Throws if the object is missing or has no UILabel.
	/// </summary>
	public static string Text (string path) { return Find (path).GetComponent<UILabel> ().text; }

	public static bool Active (string path) { return Find (path).active; }

	public static void Show ()
	{
		Console.WriteLine ("panels: " + string.Join (" ", Panels.Where (Active)));
		foreach (GameObject g in Host.Objects.Where (g => g.active && g.GetComponent<UILabel> () != null))
			Console.WriteLine ("  " + Path (g) + ": " + g.GetComponent<UILabel> ().text);
		// A UnityEngine.Object converts to false when it is null, so a missing road end prints
		// "-".
		GameObject left = MapManager.self.curRoadLeft, right = MapManager.self.curRoadRight;
		Console.WriteLine ("road: " + Host.Objects.Count (g => g.active && g.name.StartsWith ("road_")) + " pieces laid, the last on the left side at "
			+ (left ? left.transform.position.ToString () : "-") + ", on the right side at " + (right ? right.transform.position.ToString () : "-"));
		Console.WriteLine ("gold " + PersistValues.getGold () + ", diamonds " + PersistValues.getDiamond ());
	}
}
