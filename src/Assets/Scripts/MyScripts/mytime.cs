/*
 * Drives the daily panel. It shows a countdown to midnight, refreshed every frame while counting,
 * along with the finished mark and the collected letters read from PlayerPrefs. It also resets
 * those values once per calendar day.
 */
using UnityEngine;

public class mytime : MonoBehaviour {
	
	public UILabel timeLabel;
	public GameObject finishObj;
	public GameObject[] letters;
	
	bool counting;
	
	public void ifwanchengdaily(){
		finishObj.SetActiveRecursively(PlayerPrefs.GetInt("dailyfinish") == 1);
	}
	
	public void SetTime(bool flag){
		counting = flag;
		if(flag)
			ShowTime();
	}
	
	void Update(){
		if(counting)
			ShowTime();
	}
	
	void ShowTime(){
		// At 21:15:30 the time left is 2:44:30, shown as "02:44:30".
		System.TimeSpan left = System.DateTime.Today.AddDays(1) - System.DateTime.Now;
		timeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", left.Hours, left.Minutes, left.Seconds);
	}
	
	public void dailyzimushow(){
		int count = PlayerPrefs.GetInt("dailyletters");
		for(int i = 0; i != letters.Length; i++){
			letters[i].SetActiveRecursively(i < count);
		}
	}
	
	public void playwanchengdaily(){
		// A repeat call on the same day returns early and keeps that day's progress.
		string today = System.DateTime.Now.ToString("yyyyMMdd");
		if(PlayerPrefs.GetString("dailyday") == today)
			return;
		PlayerPrefs.SetString("dailyday", today);
		PlayerPrefs.SetInt("dailyfinish", 0);
		PlayerPrefs.SetInt("dailyletters", 0);
	}
}
