/*
 * Runs one endless-runner session from menu to run to death and back again. Menu handlers slide
 * the panel tweens in and out. TapBegin, NewGame and runAgain start the StartRun coroutine, which
 * resets the player, camera, roads and score. During a run, other scripts call back through the
 * static self to add coins, distance and score and to start timed skills, and Update switches
 * those skills off when their end times pass. When the player dies with no lives left, the game
 * offers one revive panel per run, which closes itself after five seconds; otherwise StatResult
 * runs and the fail panel appears. InitGame must run before StartRun, because it places the player
 * and recomputes the pickup probabilities that the run uses.
 */
using UnityEngine;
using System.Collections;


public class buttoncontrol : MonoBehaviour {
    public GameObject loadinggameobject;
	public UIButtonTween title_anchorTween;
	public UIButtonTween shopTween;
	public UIButtonTween playTween;
	public UIButtonTween staicTween;
	public UIButtonTween moregameTween;
	public UIButtonTween missionTween;	
	public UIButtonTween gamecenterTween;
	public UIButtonTween dailyTween;
	
	
	public UIButtonTween beginbackgroundTween;
	public UIButtonTween PasueBack1Tween;	
	public UIButtonTween PasueBack2Tween;
	public UIButtonTween PasueMainween;	
	public UIButtonTween PasueNewTween;	
	public UIButtonTween PasueResumeTween;
	bool ifPauseTimeDone = false;
	public UIButtonTween wenziTween;	
	
	public UIButtonTween FailBack1Tween;	
	public UIButtonTween FailBack2Tween;
	public UIButtonTween FailMainween;	
	public UIButtonTween FailstoreTween;	
	public UIButtonTween FailgamecenterTween;	
	public UIButtonTween FailRunagainTween;
	public UIButtonTween FailwenziTween;
	
	public UIButtonTween tittleTween;
	public UIButtonTween revivePanelTween;	
	bool revivePanelif = false;
	bool revivePanelif2 = false;
	public UIButtonTween homeTween;	
	public UIButtonTween reviveBackGroundTween;
	public UIButtonTween playdailyTween;
	
	public GameObject mainPanel;
	/// <summary>
	/// 1 after MainPanelFalse has slid the main menu out and 0 after ShowMainMenu; MainPanelDisable
	/// deactivates the panel only at 1.
	/// </summary>
	int mainPanelid=0;
	public GameObject failPanel;
	/// <summary>
	/// 1 while the fail panel is tweened in; FailPanelDisable deactivates the panel only at 0, so a
	/// shown fail panel is never switched off.
	/// </summary>
	int failPanelid = 0;
	public GameObject pausePanel;
	/// <summary>
	/// 1 after PausePanelTrue and 0 after PausePanelFalse; PausePanelDisable deactivates the pause
	/// panel only at 1.
	/// </summary>
	int pausePanelid = 0;
	public GameObject runPanel;
	public GameObject runPanelDaily;
	public GameObject storePanel;
	public GameObject missionPanel;
	public GameObject statPanel;
	public GameObject revivePanel;
	public GameObject teachPanel;
	public GameObject boxPanel;
	public GameObject bankPanel;
	public GameObject freePanel;
	public GameObject dailyPanel;
	public GameObject dailyfinishPanel;
	
	/// <summary>
	/// Assigned in Awake. Other scripts reach this instance through it, so only one instance should
	/// exist in the scene.
	/// </summary>
	public static buttoncontrol self;
	
	public GameObject normalRunRoad;
	public Transform cameraInitTrans;		    //相机初始化xyz
	private GameObject mycamera;
	private player characterScript;
	public GameObject myplayer;
	private smoothfollow smoothfollowScript;
	private SplineController SplineControllerScript;
	private Vector3 playerBeginPosition;
	public Transform playerBeginTranform;
	/// <summary>
	/// Number of revive offers used this run. resetScore clears it, and ExecuteDeath offers the
	/// revive panel only while it is below 1.
	/// </summary>
	private int reviveCount = 0;
	/// <summary>
	/// Either 1 or 2. resetScore sets it to 2 only by spending one item20002, and ExecuteAddCoin
	/// applies it.
	/// </summary>
	private int coinMultiplier;
	private int scoreMultiplier;
	private float coinProbability;
	private float magnetProbability;
	private float invincibleProbability;
	private float accelerationProbability;
	
	private int meterNum;
	private int curDistance;
	public int showLetterMinNum = 11;
	public int showBoxMinNum = 17;
	private int curScore = 0;
	private int curCoin = 0;
	
	/// <summary>
	/// These are static, so the skill states are shared by every instance of this class and survive
	/// a scene reload.
	/// </summary>
	private static bool ifskill1=false;
	private static bool ifskill2=false;
	private static bool ifskill3=false;
	private static bool ifskill4=false;
	/// <summary>
	/// Absolute Time.time values in seconds. Update compares them against Time.time each frame to
	/// end skills 2 to 4.
	/// </summary>
	private float skill1EndTime=0f;
	private float skill2EndTime=0f;
	private float skill3EndTime=0f;
	private float skill4EndTime=0f;
	private float revivePanelTime = 1f; 
	
	private bool bGetTreasureBox = false;
	
	public string url="http://scores.example/primidrun.php";
	
	public GameObject startSpot;
	GameObject deadModel;
	
	public GameObject npc;
	private npc npcScript;
	public bool showBridge = false;
	
	public GameObject  allteach;
	public GameObject  wu1;
	public GameObject  wu2;
	public GameObject  wu3;
	private bool firstPlay = true;
	private bool canPause=false;
	public date mydate;
	private int shareId;
	private string uuid;
	private string device_type;
	private string operatingSystemID;
	private bool ifad = true;
	private int admobnum = 0;
	private int chartboostnum = 0;
	public web myweb;
	public RunStat runStart;	
	
	/// <summary>
	/// Base durations in seconds. The *LastTime properties add the upgrade delay before the skill
	/// setters use them.
	/// </summary>
	private float  magnetLastTime = 11.0f;
	private float  invincibleLastTime = 10.0f;
	private float  accelerationLastTime = 11.0f;
	
	public AudioSource roarSource;
	public AudioSource skill2Source;
	public AudioSource skill3Source;
	public AudioSource skill4Source;
	public AudioSource lifesSource;
	public Transform leftTop;
	public AudioSource shuffleCardSource;
	public mytime mytimemethod;
	
	#region scoreLogic
	private float scoreUpdateTime = 0f;	
	/// <summary>
	/// resetScore sets this to 1.2 each run, and each SetSceneMultiplier call multiplies it by 1.2,
	/// giving 1.2, then 1.44, then 1.728.
	/// </summary>
	private float sceneMultiplier;	
	private float tmpScore = 0f;
	public int speed = 6;
	/// <summary>
	/// Countdown in seconds. Update decrements it while ifadmob is set and clears ifadmob once it
	/// reaches 0. ShowFreePanel sets it to 20 and TapBegin sets it to 10.
	/// </summary>
	float admobTime = 20f;	
	bool ifadmob = true;
	bool iftoday = true;
	#endregion
	
	/// <summary>
	/// Pool object names, indexed by PersistValues.CurrentCharacter. ExecuteDeath uses this to pick
	/// the corpse model.
	/// </summary>
	string[] deathModelNames = { "dead_tanxianjia2",  
								 "dead_nvTanxianjia",
								 "dead_RenZhe",
								 "dead_Monster",
								 "dead_kexuejia",
								 "dead_nanShibing",
								 "dead_nvshibing"
	};
	
	/// <summary>
	/// Names passed to Statistics.CharacterUsed, indexed by PersistValues.CurrentCharacter.
	/// </summary>
	string[] characterNames = { 
								"Prince of Persia",
								"Persian Princess",
								"Doll Zombie",
								"Naughty Zombie",
								"Football man",
								"Cute Zombie",
								"Brutal Zombie",
								"Persian Zombie",
								"Persia Zombie"
	};
	
	public int CurDistance
	{
		get{
			return curDistance;
		}
		set{
			curDistance = value;
		}
	}
	
	public int CurCoin
	{
		get
		{
			return curCoin;
		}
		set
		{
			curCoin = value;
		}
	}
	
	public int CurScore
	{
		get
		{
			return curScore;
		}
		set
		{
			curScore = value;
		}
	}
	
	//大力士处理绊倒
	public void Bandao() {
		npcScript.OnStumble();
	}
	
	public void AddCoin(int num)
	{
		// The coin is added one frame later by the coroutine, so a pickup counted in the same
		// frame as resetScore is not wiped out by it.
		StartCoroutine(ExecuteAddCoin(num));
	}
	
	IEnumerator ExecuteAddCoin(int num)
	{	
		yield return 1;
		// The multiplier is read when the coroutine resumes. For example, num 3 with
		// coinMultiplier 2 adds 6.
		CurCoin += num * coinMultiplier;
		runPanel.SendMessage("UpdateValue");
	}
	
	public void AddDistance(int throughCount)
	{
	    // The increment uses integer division. throughCount 0 adds 28, throughCount 5 adds
	    // 18+3+10=31, and throughCount 8 adds 34.
	    curDistance += 18 + throughCount/4 * 3 + 10;
		runPanel.SendMessage("UpdateValue");
		runStart.CompareDistance();
	}	
	
	public void SetSceneMultiplier()
	{
		sceneMultiplier *= 1.2f;
	}
	
	public void addScore(float num)
	{	
		// The score grows in steps of 200 in num. For example, num 450 gives (int)2.25=2, plus 1
		// makes 3, and 300×3 with scoreMultiplier 2 gives 1800. The value is truncated before it
		// is added to CurScore, but runStart receives the float.
		tmpScore = 300.0f * ((int)(num / 200) + 1) * scoreMultiplier;
		CurScore += (int)tmpScore;
		runStart.UpdateScore(tmpScore);		
		runPanel.SendMessage("UpdateValue");
	}
	
	public bool getskill1(){
		return ifskill1;
	}
	public bool Getskill2(){
		return ifskill2;
	}
	public bool getskill3(){
		return ifskill3;
	}
	public bool getskill4(){
		return ifskill4;
	}
	/// <summary>
	/// Unlike skills 2 to 4, this skill has no end time and nothing in this class clears the flag.
	/// The 200 coins go straight to curCoin, skipping coinMultiplier and the UpdateValue refresh.
	/// </summary>
	public void setSkill1()
	{
		ifskill1=true;
		curCoin=curCoin+200;
	}
	public void setSkill2()
	{
		ifskill2=true;
		// The end time is measured from now, so calling this again while the skill is active
		// extends it rather than stacking it. For example, a delay of 4 gives 15 seconds.
		skill2EndTime=Time.time+this.MagnetLastTime;
		player.magnet=true;
		skill2Source.Play();
	}	
	public void setSkill3()
	{
		// Invincibility shows the bridges and blocks pausing. When it expires, Update hides the
		// bridges only if skill 4 has also ended.
		ifskill3=true;
		skill3EndTime=Time.time+this.InvincibleLastTime;
		ObjectPool.self.bridgeDelegate(true);
		showBridge= true;
		canPause = false;
		skill3Source.Play();
	}	
	public void setSkill4(){
		ifskill4=true;
		skill4EndTime=Time.time+this.AccelerationLastTime;
		ObjectPool.self.bridgeDelegate(true);
		showBridge = true;
		canPause = false;
		skill4Source.Play();
	}
	public void setBridge()
	{
		ObjectPool.self.bridgeDelegate(true);
		showBridge = true;
	}
	public void setnotBridge()
	{
		ObjectPool.self.bridgeDelegate(false);
		showBridge = false;
	}
	
	void resetNewPlayer()
	{
		// Control stays off until BeginControl re-enables it. The character is rebuilt from
		// PersistValues.CurrentCharacter and its use is recorded in the statistics.
		myplayer.transform.position = playerBeginPosition;		
		characterScript = myplayer.GetComponent<player>();
		characterScript.SetControl(false);
		characterScript.ResetPlayer((CharacterEnum)PersistValues.CurrentCharacter);
		Statistics.CharacterUsed(characterNames[PersistValues.CurrentCharacter]);
	}
	
	void resetProbability()
	{			
		// Each factor table is indexed by the current upgrade level of its item, so the level must
		// be within that table's range.
		float coinFactor = LevelItem.coinFactor[PersistValues.item20010.Level];
		float magnetFactor = LevelItem.magnetFactor[PersistValues.item20011.Level];
		float invincibleFactor = LevelItem.invincibleFactor[PersistValues.item20012.Level];
		float accelerationFactor = LevelItem.accelerationFactor[PersistValues.item20013.Level];
		
		// Each probability is the base 15 plus the level factor. For example, a factor of 5 gives
		// 20.
		coinProbability = calculateProbability(15.0f, coinFactor);
		magnetProbability = calculateProbability(15.0f, magnetFactor);
		accelerationProbability = calculateProbability(15.0f, accelerationFactor);
		invincibleProbability = calculateProbability(15.0f, invincibleFactor);
	}
	
	//根据是否补偿算概率
	private float calculateProbability(float factor, float _curFactor)
	{
		return factor + _curFactor;
	}
	
	
	#region getProbabilityMethod
	public float CoinProbability
	{
		get
		{
			return coinProbability;
		}
	}
	
	public float MagnetProbability
	{
		get
		{
			return magnetProbability;
		}
	}
	
	public float InvincibleProbability
	{
		get
		{
			return invincibleProbability;
		}
	}
	public float AccelerationProbability
	{
		get
		{
			return accelerationProbability;
		}
	}
	
	#endregion
	
	private void DisableBridge()
	{
		ObjectPool.self.bridgeDelegate(false);
		showBridge = false;		
	}
	
	public void setVisableSky()
	{
		// The state of wu2 alone decides whether to toggle, and wu3 follows it, so the two must
		// start in the same state. wu1 is never touched.
		if(wu2.active==false)
		{	
			wu2.SetActiveRecursively(true);
			wu3.SetActiveRecursively(true);
		}
	}
	
	public void setNotVisableSky()
	{
		if(wu2.active==true)
		{
			wu2.SetActiveRecursively(false);
			wu3.SetActiveRecursively(false);			
		}
	}
	
	public void DisablePause()
	{
		canPause = false;
	}
	
	public void EnablePause()
	{
		canPause = true;
	}	
	
	public void BeginControl()
	{
		// Called after the intro: it hands input to the player, hides the skill UI and allows
		// pausing again.
		characterScript.SetControl(true);
		runPanel.SendMessage("HideSkill");
		canPause = true;
	}
	
	public void ShowBankPanel()
	{
		bankPanel.SetActiveRecursively(true);		
	}
	#region UIMethod
  /// <summary>
  /// Runs before any Start, so self and the cached camera components are ready when other scripts'
  /// Start methods run. The start position is copied here once, while ExecuteDeath reads
  /// playerBeginTranform again when it runs.
  /// </summary>
  void Awake() {
	
	PersistValues.addDiamond(1000);
	self = this;
	mycamera = GameObject.FindGameObjectWithTag ("MainCamera");
	smoothfollowScript = mycamera.GetComponent<smoothfollow> ();
	npcScript = npc.GetComponent<npc>();
	playerBeginPosition = playerBeginTranform.position;
	SplineControllerScript = mycamera.GetComponent<SplineController> ();
	Application.targetFrameRate = 60;
  }
	
  /// <summary>
  /// The SDKs are initialised before InitGame, which depends on player.self already being assigned.
  /// </summary>
  void Start () {
	TapjoyAndroid.init("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY", true);
    ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
	InitGame();
  }
	
  public void ShowStore() {
	  
	// A local x below 100 is treated as meaning the group is on screen, so the hide tweens play
	// only for a panel that is currently shown.
	if(playTween.gameObject.transform.localPosition.x < 100) {
		MainPanelFalse();
	}
	if(FailMainween.gameObject.transform.localPosition.x < 100) {
		FailPanelFalse();
	}		
	storePanel.SetActiveRecursively(true);
	InitGame();
  }
	
  void FailToMainMenu() {
	FailPanelFalse();
	mainPanel.SetActiveRecursively(true);
	runPanel.SetActiveRecursively(false);
	InitGame();
  }
  void ShowMission() {
	MainPanelFalse();
	missionPanel.SetActiveRecursively(true);
	
  }
  /// <summary>
  /// PlayerPrefs returns 0 for a missing key, so the daily run UI shows until something stores a
  /// non-zero "dailyfinish".
  /// </summary>
  public int ifFinishDaily()
  {
    return PlayerPrefs.GetInt("dailyfinish");
  }
  void ShowStat() {
	MainPanelFalse();
	statPanel.SetActiveRecursively(true);
	
  }
	
  public void ShowMainMenu() {
	mainPanel.SetActiveRecursively(true);
	// Playing the tweens in reverse brings the menu buttons back, undoing MainPanelFalse.
	title_anchorTween.Play(false);
	shopTween.Play(false);
	playTween.Play(false);
	staicTween.Play(false);
	moregameTween.Play(false);
	missionTween.Play(false);		
	gamecenterTween.Play(false);
	beginbackgroundTween.Play(false);		
	dailyTween.Play(false);
	mainPanelid = 0;
	InitGame();
	
	
	if(FailMainween.gameObject.transform.localPosition.x < 100) {
		FailPanelFalse();
	}	
	
	// PausePanelTrue is the variant that slides the pause controls out, so a visible pause menu is
	// dismissed when returning to the main menu.
	if(PasueMainween.gameObject.transform.localPosition.x < 100) {
		PausePanelTrue();
	}			
	
  }	
  public void ShowFreePanel() {	
    freePanel.SetActiveRecursively(true);
    admobTime = 20f;
    ifadmob = true;	
  }
	
  public void PasueTimeDone(){
    ifPauseTimeDone = true;
  }
	#endregion
	
	#region init
	public void InitGame()
	{
		// Switches from run music to menu music, stops the run and lets the camera wander until
		// StartRun takes over.
		if(player.self.backgroundAudio.isPlaying){
			player.self.backgroundAudio.Stop();
		}
		
		if(!player.self.menuAudio.isPlaying){
			player.self.menuAudio.Play();
		}
		player.isStart = false;
		smoothfollow.self.SetWander(true);
		meterNum = 250;	
		startSpot.SetActiveRecursively(true);
		
		// A first-time player gets the tutorial: the normal road is disabled and the teach panel
		// is enabled. Otherwise the tutorial objects are switched off.
		if(PersistValues.TeachComplete == 0)
		{
			normalRunRoad.SetActiveRecursively(false);
			teachPanel.active = true;
		}
		else
		{
			allteach.SetActiveRecursively(false);
		}
		
		player.magnet = false;
		HideStart.self.StopHide();
		resetNewPlayer();
		resetProbability();
		// resetNewPlayer has already set the position; this repeat also clears any rotation left
		// over from the last run.
		myplayer.transform.position = playerBeginPosition;
		myplayer.transform.rotation = Quaternion.identity;
		
	}
	#endregion
	
	IEnumerator Clock() {
	 // While the revive panel is up (revivePanelif2), this re-raises revivePanelif after one
	 // second. Update then replays the shuffle sound and restarts Clock, forming a one-second
	 // loop.
	 if(revivePanelif2)
	 {		
	  yield return new WaitForSeconds (1f);
	  revivePanelif = true;	 
	 }
  }	
	void Update() { 
  if (revivePanelif) {
	shuffleCardSource.Play();
	StartCoroutine("Clock");
	revivePanelif = false;
  } 
  if(ifPauseTimeDone) {
	ifPauseTimeDone = false;
  }	
  // Counts down the ad timer. Once it reaches 0, ifadmob is cleared and the countdown stops until
  // something sets it again.
  if(ifadmob && admobTime>0) {
	admobTime = admobTime-Time.deltaTime;
  } else if(ifadmob && admobTime<=0) {
	ifadmob = false;
  }
	#region updateSkillState
  if(ifskill2 == true) {
	if(skill2EndTime<=Time.time) {
		ifskill2=false;
		player.magnet=false;
		skill2Source.Stop();
	}
  }	
  
  if(ifskill3 == true) {
	if(skill3EndTime<=Time.time) {
		ifskill3=false;
		// When skills 3 and 4 overlap, the bridge stays on until both have ended. Each branch
		// passes the other skill's flag.
		ObjectPool.self.bridgeDelegate(ifskill4);
		showBridge= ifskill4;
		skill3Source.Stop();
	}
  }	
  if(ifskill4 == true) {
	if(skill4EndTime<=Time.time) {
		ifskill4=false;
		ObjectPool.self.bridgeDelegate(ifskill3);
		showBridge= ifskill3;
		skill4Source.Stop();
	}
  }		
	#endregion			
	}

	

	#region controllTween
  /// <summary>
  /// Forward tweens slide the fail controls in. failPanelid 1 then keeps FailPanelDisable from
  /// turning the panel off.
  /// </summary>
  void FailPanelTrue()
  {
	FailBack1Tween.Play(true);
	FailBack2Tween.Play(true);
	FailMainween.Play(true);
	FailgamecenterTween.Play(true);
	FailstoreTween.Play(true);
	FailRunagainTween.Play(true);
	FailwenziTween.Play(true);
	failPanelid = 1;
  }

    

    void FailPanelFalse()
  {
	 FailBack1Tween.Play(false);
	 FailBack2Tween.Play(false);
	 FailMainween.Play(false);
	 FailgamecenterTween.Play(false);
	 FailstoreTween.Play(false);
	 FailRunagainTween.Play(false);
	 FailwenziTween.Play(false);
	 failPanelid = 0;
  }

    

    /// <summary>
    /// TapPause calls this right after activating the pause panel, so this is the variant that
    /// brings the pause controls in. Note that Back1 plays in the opposite direction to the rest.
    /// </summary>
    void PausePanelFalse()
    {
	PasueBack1Tween.Play(false);
	PasueBack2Tween.Play(true);
	PasueMainween.Play(true);
	PasueNewTween.Play(true);
	PasueResumeTween.Play(true);
	wenziTween.Play(true);
	pausePanelid = 0;	    
    }

    void PausePanelTrue()
	{
	PasueBack1Tween.Play(true);
	PasueBack2Tween.Play(false);
	PasueMainween.Play(false);
	PasueNewTween.Play(false);
	PasueResumeTween.Play(false);
	wenziTween.Play(false);
	pausePanelid = 1;
	}
	
	void ShowDailyPanel()
	{
	 dailyPanel.SetActiveRecursively(true);
	 // The daily timer object is updated before its clock is started and its captions are shown.
	 mytimemethod.ifwanchengdaily();
	 mytimemethod.SetTime(true);
     mytimemethod.dailyzimushow();
	}
	
	void HideDailyPanel()
	{
	 dailyPanel.SetActiveRecursively(false);
	 mytimemethod.SetTime(false);
	}

  void MainPanelFalse()
  {
	 title_anchorTween.Play(true);
	 shopTween.Play(true);
	 playTween.Play(true);
	 staicTween.Play(true);
	 moregameTween.Play(true);
	 missionTween.Play(true);
	 gamecenterTween.Play(true);
	 beginbackgroundTween.Play(true);
	 dailyTween.Play(true);
	 // Hiding the main menu also hides the loading object, and mainPanelid 1 lets MainPanelDisable
	 // switch the panel off.
	 loadinggameobject.active = false;
	 mainPanelid = 1;
	 
  }
	
	public void CardPanel() {
	  revivePanelTween.Play(false);
	  tittleTween.Play(false);
	  reviveBackGroundTween.Play(false);
	  // The panel is deactivated 0.6 seconds later, so the reverse tweens can play before the
	  // objects vanish.
	  StartCoroutine("HideRevivePanel");
	}
	IEnumerator HideRevivePanel() { 
	  yield return new WaitForSeconds (0.6f);
	  revivePanel.SetActiveRecursively(false);
	}
	
	IEnumerator DownRevivePanel() { 
     // If the player neither revives nor closes the panel within five seconds, the offer is
     // withdrawn and deadReset shows the fail panel.
     yield return new WaitForSeconds (5f);// waits 5 seconds
	  revivePanelTween.Play(false);
	  tittleTween.Play(false);
      revivePanelif = false;
	 revivePanelif2 = false;
	 CardPanel();
	 deadReset ();
		if(player.self.backgroundAudio.isPlaying){
			player.self.backgroundAudio.Stop();
		}
		
		if(!player.self.menuAudio.isPlaying){
			player.self.menuAudio.Play();
		}
	}	
	
	public void StopDownRevivePanel()
	{
		// Stops every coroutine on this behaviour, not just the five-second revive timer: Clock
		// and any running StartRun or ShowFailPanel stop too.
		StopAllCoroutines();
	}
	#endregion
	
	public void MainPanelDisable()
	{
		if(mainPanelid == 1)
		{
			mainPanel.SetActiveRecursively(false);
		}
		else
		{
			
		}
	}
	
	public void FailPanelDisable()
	{
		if(failPanelid == 0)
		{
			failPanel.SetActiveRecursively(false);
		}
		else
		{
			
		}
	}
	public void PausePanelDisable()
	{
		if(pausePanelid == 1)
		{
			pausePanel.SetActiveRecursively(false);
		}
		else
		{
			
		}
	}
	
	#region TapMethod
	public void TapBegin(){	
		  // Steps for the first run: close the main menu, show the banner, restart the ad timer,
		  // show the run HUD, then start the run.
		  mytimemethod.playwanchengdaily();
		  MainPanelFalse();
		  TapjoyAndroid.showDisplayAd(TapjoyAdPlacement.BottomCenter);
		  admobTime = 10f;
          ifadmob = true;
		  runPanel.active = true;
		  if(ifFinishDaily()==0) {
		    runPanelDaily.SetActiveRecursively(true);
		  }
		  StartCoroutine(StartRun());
	}
	
    IEnumerator StartRun()
	{
			
		yield return new WaitForSeconds (0.1f);
		if(player.self.menuAudio.isPlaying){
			player.self.menuAudio.Stop();
		}
		
		if(!player.self.backgroundAudio.isPlaying){
			player.self.backgroundAudio.Play();
		}
		smoothfollow.self.SetWander(false);
		player.isStart = true;
		player.self.ResetStay();
		RunStat.self.Reset();
		
		// CurDistance here still holds the last run's distance, because resetScore runs later in
		// this coroutine. For example, RunTimes 30 and distance 6000 give min(7,12)+min(2,9)=9, so
		// the count is 11+9=20.
		int tempTimes = PlayerPrefs.GetInt("RunTimes",0) / 4 >= 12?12:PlayerPrefs.GetInt("RunTimes",0) / 4;
		int tempMeter = CurDistance / 2500 >= 9?9:CurDistance / 2500;
		PlayerPrefs.SetInt("ShowLetterModelCount", showLetterMinNum + tempTimes + tempMeter);
		
		// The box count uses a smaller cap: at most 10 from RunTimes/3 and at most 3 from
		// distance, so with the defaults it tops out at 17+13=30.
		tempTimes = PlayerPrefs.GetInt("RunTimes",0) / 3 >= 10?10:PlayerPrefs.GetInt("RunTimes",0) / 3;
		tempMeter = CurDistance / 2500 >= 3?3:CurDistance / 2500;
		PlayerPrefs.SetInt("ShowBoxModelCount", showBoxMinNum + tempTimes + tempMeter);
		
		// RunTimes is increased only after both counts are computed, so they reflect previous runs
		// only.
		PlayerPrefs.SetInt("RunTimes", PlayerPrefs.GetInt("RunTimes", 0) + 1);
		
		MapManager.self.StartInitRoads();
		bGetTreasureBox = false;			
		// Yielding a plain value waits one frame, giving the road setup a frame before the camera
		// and player are reset.
		yield return 2;
		smoothfollowScript.setifdead();
		smoothfollowScript.setTarget (player.self.lookPoint);
		characterScript.setAlive ();
		smoothfollowScript.notsetlook ();
		npcScript.ResetValue ();
		
		SplineControllerScript.Play();
		myplayer.transform.position = playerBeginPosition;
		myplayer.transform.rotation = Quaternion.identity;
		
		mycamera.transform.position = cameraInitTrans.position;
		// This is where the coins, score, distance and revive count are cleared and the coin
		// doubler is applied.
		resetScore ();
		DisableBridge();
		yield return new WaitForSeconds (0.5f);
		roarSource.Play();
		if(PlayerPrefs.GetInt("dailyfinish")!=1) {
		    playdailyTween.Play(true);
		}
	}

	
	public void TapPause() {
		// Does nothing while a skill or revive has disabled pausing. Time.timeScale 0 freezes
		// Time.time, and nothing in this class sets it back.
		if(canPause) {
			
			if(player.self.backgroundAudio.isPlaying){
				player.self.backgroundAudio.Stop();
			}
			
			if(!player.self.menuAudio.isPlaying){
				player.self.menuAudio.Play();
			}
			runPanel.SetActiveRecursively(false);
			pausePanel.SetActiveRecursively(true);
			PausePanelFalse();
			characterScript.setNotAlive();
			characterScript.animationPlayer.Stop();
			Time.timeScale = 0.0f;
      }
	}
	
	public void ResumeGame()
	{
		PausePanelTrue();
		runPanel.active = true;
		if(ifFinishDaily()==0) {
		  runPanelDaily.SetActiveRecursively(true);
		}
		RunStat.self.ResumeFromUserPause();		
	}
	
	public void NewGame()
	{
		PausePanelTrue();
		// Parks the daily-run tween object at a fixed local position; the run-ending paths do the
		// same.
		playdailyTween.gameObject.transform.localPosition=new Vector3(65, 80, 400);
		runPanel.active = true;
		if(ifFinishDaily()==0) {
		  runPanelDaily.SetActiveRecursively(true);
		}
	    InitGame();
        StartCoroutine(StartRun());		
	}
	#endregion
	
	public void death()
	{
		// ExecuteDeath runs synchronously up to its first yield, so the death branching starts
		// before runStart is reset and the character stops.
		StartCoroutine(ExecuteDeath());
		runStart.Reset();
	    characterScript.StopRun();
	}
	
	IEnumerator ExecuteDeath()
	{
		playdailyTween.gameObject.transform.localPosition=new Vector3(65, 80, 400);
		npcScript.Disappear();
		// At 0 lives the death is final. Otherwise one stored life is spent and the run continues
		// after giveLife.
		if(PersistValues.LifeNum == 0)
		{
			// A pooled corpse takes the player's pose, the real player is moved back to the start,
			// and the camera follows the corpse.
			deadModel = ObjectPool.self.getObject(deathModelNames[PersistValues.CurrentCharacter]);
			deadModel.transform.position = myplayer.transform.position;
			deadModel.transform.rotation = myplayer.transform.rotation; 
			deadModel.SetActiveRecursively(true);
			myplayer.transform.position = playerBeginTranform.position;
			smoothfollowScript.setTarget(deadModel.transform);
			smoothfollowScript.ShakeCamera(1);			
			yield return new WaitForSeconds(0.1f);
			smoothfollowScript.SetWander(true);
			
			// The revive offer is made only once per run: reviveCount 0 shows the panel and starts
			// the five-second timer, and a second death goes straight to stats and the fail panel.
			if(reviveCount < 1)
			{
				playdailyTween.gameObject.transform.localPosition=new Vector3(65, 80, 400);
				runPanel.SetActiveRecursively(false);
				revivePanel.SetActiveRecursively(true);
				revivePanelTween.Play(true);
				Loading.self.Play(true);
				tittleTween.Play(true);
				revivePanelif = true;
				revivePanelif2 = true;
			    reviveBackGroundTween.Play(true);
				reviveCount ++;
				StartCoroutine("DownRevivePanel");
			}
			else
			{
				StatResult();
				StartCoroutine(ShowFailPanel());				
			}
		}
		else
		{
			PersistValues.LifeNum --;
			runPanel.SendMessage("UpdateRevive");
			characterScript.giveLife();
			canPause = false;
			
			if(PersistValues.mission10033.Complete == 0)
			{
				PersistValues.mission10033.Complete = 1;
			}
			lifesSource.Play();
			runStart.ReviveTips2();
		}
		// Both branches count the death and record the speed at the moment of death.
		PersistValues.DeadCount ++;
		Statistics.DeadSpeed(player.self.GetSpeed());
	}
	
	public void Revive()
	{
		if(player.self.menuAudio.isPlaying){
			player.self.menuAudio.Stop();
		}
		
		if(!player.self.backgroundAudio.isPlaying){
			player.self.backgroundAudio.Play();
		}
		runPanel.active = true;
		if(ifFinishDaily()==0) {
		  runPanelDaily.SetActiveRecursively(true);
		}
		smoothfollowScript.setTarget (player.self.lookPoint);
		npcScript.Disappear();
		// This needs the deadModel taken in ExecuteDeath. The player resumes exactly where the
		// corpse lies, and the corpse returns to the pool.
		myplayer.transform.position = deadModel.transform.position;
		myplayer.transform.rotation = deadModel.transform.rotation;
		ObjectPool.self.addObject(deadModel);
		characterScript.giveLife();
		canPause = false;
	}
	
	
	public void deadReset()
	{		
	  // Stats are recorded before the corpse is returned and the fail panel sequence starts.
	  StatResult();
	   smoothfollowScript.setTarget(null); 
	   ObjectPool.self.addObject(deadModel);
	   StartCoroutine(ShowFailPanel());
	}
	
	public void directRevive()
	{
		characterScript.reviveWithoutInvincible();
	}
	
	public void directDead()
	{
		// Unlike deadReset, this path records no stats and offers no revive.
		StartCoroutine(ShowFailPanel());
		npcScript.Disappear();
		smoothfollowScript.ShakeCamera(1);
		PersistValues.DeadCount ++;
		Statistics.DeadSpeed(player.self.GetSpeed());
	}
	
	public void Chahao()
	{
	    // Cancelling every coroutine stops DownRevivePanel, so its timer cannot call deadReset a
	    // second time.
	    StopAllCoroutines();
		revivePanelTween.Play(false);
	    tittleTween.Play(false);
        revivePanelif = false;
	    revivePanelif2 = false;
	    CardPanel();
		deadReset();	
		if(player.self.backgroundAudio.isPlaying){
			player.self.backgroundAudio.Stop();
		}
		
		if(!player.self.menuAudio.isPlaying){
			player.self.menuAudio.Play();
		}
	}
	
	IEnumerator ShowFailPanel()
	{
		if(player.self.backgroundAudio.isPlaying){
			player.self.backgroundAudio.Stop();
		}
		
		if(!player.self.menuAudio.isPlaying){
			player.self.menuAudio.Play();
		}
		  if(skill2Source.isPlaying){
				skill2Source.Stop();
			}
			
			if(skill3Source.isPlaying){
				skill3Source.Stop();
			}
			
			if(skill4Source.isPlaying){
				skill4Source.Stop();
			}
		// If a treasure box was collected, this waits frame by frame until the box panel has
		// switched itself off before continuing.
		if(bGetTreasureBox)
		{
			boxPanel.SetActiveRecursively(true);
			while(boxPanel.active)
			{
				yield return 1;
			}
		}
		
		yield return 1;
		if(ifskill3 || ifskill4)
		{
			ObjectPool.self.bridgeDelegate(false);
			showBridge = false;
			ifskill3=false;
			ifskill4=false;
		}
		player.magnet = false;
		canPause = false;
		// The ad type alternates with the death count: an even DeadCount, such as 4, calls
		// web.self.Chart, and an odd one requests the "dead" content.
		if(PersistValues.DeadCount % 2 == 0)
		{
			web.self.Chart();
		}
		else
		{
			PlayHavenManager.instance.ContentRequest("dead");
		}
		
        
		playdailyTween.gameObject.transform.localPosition=new Vector3(65, 80, 400);
		runPanel.SetActiveRecursively(false);
		failPanel.SetActiveRecursively(true);
		FailPanelTrue();
		// The corpse is returned to the pool only if one was created.
		if(deadModel)
		{
			ObjectPool.self.addObject(deadModel);
		}
	}
	
	public void runAgain()
	{
		FailPanelFalse();
		playdailyTween.gameObject.transform.localPosition=new Vector3(65, 80, 400);
		runPanel.active = true;
		if(ifFinishDaily()==0) {
		  runPanelDaily.SetActiveRecursively(true);
		}
		// Clears the player's skill 3 and 4 state before InitGame and StartRun, as NewGame's path
		// does not.
		player.self.Reset_isSkill3_or_4();
	    InitGame();
        StartCoroutine(StartRun());
	}
	
	void StatResult ()
	{
		// The totals accumulate, while the PerRun fields are assigned this run's values as
		// written. Gold gets the coin count once, and missions are then checked.
		UserStat.MaxCoin += curCoin;
		UserStat.MaxCoinPerRun = curCoin;
		UserStat.MaxScore += CurScore;
		UserStat.MaxScorePerRun = CurScore;
		UserStat.MaxDistance += curDistance;
		UserStat.MaxDistancePerRun = curDistance;
		UserStat.GameTime ++;
		PersistValues.addGold(curCoin);
		checkMission();
	}
	
	private void resetScore ()
	{
		curCoin = 0;
		curScore = 0;
		curDistance = 0;
		reviveCount = 0;
		coinMultiplier = 1;
		
		// The coin doubler is spent once per run. For example, a count of 3 becomes 2 and coins
		// are doubled this run.
		if(PersistValues.item20002.Count > 0)
		{
			coinMultiplier = 2;
			PersistValues.item20002.Count --;
		}
		
		scoreMultiplier = PersistValues.ScoreMultiplier;
		
		sceneMultiplier = 1.2f;
		runPanel.SendMessage("UpdateValue");
		runStart.ResetLabel();
		runPanel.SendMessage("UpdateRevive");
	}
	
	void checkMission()
	{
		// Each mission flips from 0 to 1 only once. Distance, coin and score each have three
		// thresholds, with each step ten times the previous one from 1000 upward.
		if(curDistance >= 260 && PersistValues.mission10001.Complete == 0)
		{
			PersistValues.mission10001.Complete = 1;
		}
		
		if(curDistance >= 1000 && PersistValues.mission10002.Complete == 0)
		{
			PersistValues.mission10002.Complete = 1;
		}
		
		if(curDistance >= 10000 && PersistValues.mission10003.Complete == 0)
		{
			PersistValues.mission10003.Complete = 1;
		}
		
		if(curCoin >= 200 && PersistValues.mission10013.Complete == 0)
		{
			PersistValues.mission10013.Complete = 1;
		}
		
		if(curCoin >= 1000 && PersistValues.mission10014.Complete == 0)
		{
			PersistValues.mission10014.Complete = 1;
		}
		
		if(curCoin >= 10000 && PersistValues.mission10015.Complete == 0)
		{
			PersistValues.mission10015.Complete = 1;
		}
		
		if(curScore >= 10000 && PersistValues.mission10022.Complete == 0)
		{
			PersistValues.mission10022.Complete = 1;
		}
		
		if(curScore >= 100000 && PersistValues.mission10023.Complete == 0)
		{
			PersistValues.mission10023.Complete = 1;
		}
		
		if(curScore >= 1000000 && PersistValues.mission10025.Complete == 0)
		{
			PersistValues.mission10025.Complete = 1;
		}
	}
	
  public void label() {
    loadinggameobject.active = false;
  }
	
	/// <summary>
	/// StartRun clears this, other scripts set it during the run, and ShowFailPanel reads it to
	/// decide whether to show the box panel first.
	/// </summary>
	public bool GetTreasureBox
	{
		get{
			return bGetTreasureBox;
		}
		set{
			bGetTreasureBox = value;
		}
	}
	
	public float MagnetLastTime
	{
		get
		{
			// The base 11 seconds plus the upgrade delay from item20033.
			return magnetLastTime + PersistValues.item20033.DelayValue;
		}
	}
	
	public float AccelerationLastTime
	{
		get
		{
			return accelerationLastTime + PersistValues.item20035.DelayValue;
		}
	}
	
	public float InvincibleLastTime
	{
		get
		{
			return invincibleLastTime + PersistValues.item20034.DelayValue;
		}
	}
	
	private void WatchVideoFinish()
	{
		// Grants a fixed 2000 gold.
		PersistValues.addGold(2000);
	}
}
