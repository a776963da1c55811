/*
 * Bridges the game to the Android ad, video and offer plugins. The banner is created hidden at
 * Start and shown or hidden on request; a video the plugin reports as "watched" is passed on to
 * buttoncontrol as WatchVideoFinish.
 */
using UnityEngine;

public class web : MonoBehaviour {
	
	public static web self;
	
	public string Tapjoy = "1";
	
	void Awake(){
		self = this;
	}
	
	void Start(){
		AdMobAndroid.createBanner();
		AdMobAndroid.hideBanner(true);
	}
	
	public void ShowAdmob(){
		AdMobAndroid.hideBanner(false);
	}
	
	public void HideAdmob(){
		AdMobAndroid.hideBanner(true);
	}
	
	public void WatchVideo(){
		// The plugin is given this object's name and the method to call back on it.
		VideoAdAndroid.playVideo(gameObject.name, "VideoFinish");
	}
	
	void VideoFinish(string result){
		if(result == "watched")
			buttoncontrol.self.gameObject.SendMessage("WatchVideoFinish");
	}
	
	public void tapjoy(){
		TapjoyAndroid.showOffers();
	}
	
	public void Chart(){
		ChartBoostAndroid.showInterstitial("Default");
	}
}
