/*
 * Lays out a run's road. After the start street has recycled its old pieces, it builds roadCount
 * piece descriptions and hands the whole list to the start street to create. A skill box goes on
 * every skillEvery-th piece, and the treasure box and the letter each go on the one piece whose
 * 1-based number equals a count stored in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapManager : MonoBehaviour {
	
	public static MapManager self;
	
	public StreetUtil startStreet;
	// the opening pieces in order; the last name repeats up to roadCount
	public string[] roadNames;
	public int roadCount = 34;
	public int skillEvery = 6;
	public GameObject letterObj;
	
	[HideInInspector]
	public GameObject curRoadLeft;
	[HideInInspector]
	public GameObject curRoadRight;
	
	void Awake(){
		self = this;
	}
	
	public void StartInitRoads(){
		StartCoroutine(InitRoads());
	}
	
	IEnumerator InitRoads(){
		// Waits for recycling to finish before describing new pieces.
		yield return StartCoroutine(startStreet.recycleRoads());
		RoadManager.self.isBoth = false;
		int boxNum = PlayerPrefs.GetInt("ShowBoxModelCount");
		int letterNum = PlayerPrefs.GetInt("ShowLetterModelCount");
		List<NewRoadInfo> infos = new List<NewRoadInfo>();
		for(int i = 0; i != roadCount; i++){
			NewRoadInfo info = new NewRoadInfo();
			// Names past the end of roadNames repeat its last entry.
			info.Tag = roadNames[Mathf.Clamp(i, 0, roadNames.Length-1)];
			info.ShowCoin = true;
			// With skillEvery 6, i = 5, 11, 17… puts a skill box on pieces 6, 12, 18 and so on.
			info.ShowSkill = i % skillEvery == skillEvery-1;
			// An unset count reads as 0, which no piece matches since i+1 starts at 1, so no box
			// is shown.
			info.ShowTreasureBox = i+1 == boxNum;
			info.ShowLetter = i+1 == letterNum;
			info.LetterObj = letterObj;
			infos.Add(info);
		}
		StartCoroutine(startStreet.createNextRoad(infos));
	}
}
