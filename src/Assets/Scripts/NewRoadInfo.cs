/*
 * Describes one road piece to lay: its prefab name and which optional parts to show.
 */
using UnityEngine;

public class NewRoadInfo {
	
	public string Tag;
	public bool ShowCoin;
	public bool ShowSkill;
	public bool ShowTreasureBox;
	public bool ShowLetter;
	public GameObject LetterObj;
}
