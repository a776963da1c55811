/*
 * Controls the optional parts of one road piece: coins, skill box, treasure box, bridge and the
 * shared letter. While enabled, it follows ObjectPool's bridge broadcast, and on each enable it
 * takes buttoncontrol's current showBridge.
 */
using UnityEngine;

public class ObjectUtil : MonoBehaviour {
	
	public GameObject[] coins;
	public GameObject skillBox;
	public GameObject treasureBox;
	public Transform letterPivot;
	public GameObject bridge;
	
	void OnEnable(){
		ObjectPool.self.bridgeDelegate += ShowBridge;
		ShowBridge(buttoncontrol.self.showBridge);
	}
	
	void OnDisable(){
		ObjectPool.self.bridgeDelegate -= ShowBridge;
	}
	
	void ShowBridge(bool show){
		bridge.SetActiveRecursively(show);
	}
	
	public void ShowCoins(bool flag, bool isNotRandom){
		int first = 0;
		if(flag && !isNotRandom)
			first = Random.Range(0, coins.Length/2 + 1);
		for(int i = 0; i != coins.Length; i++){
			coins[i].SetActiveRecursively(flag && i >= first);
		}
	}
	
	public void ShowSkill(bool flag){
		skillBox.SetActiveRecursively(flag);
	}
	
	public void ShowTreasureBox(bool flag){
		treasureBox.SetActiveRecursively(flag);
	}
	
	public void ShowLetter(GameObject letterObj, bool flag){
		if(flag){
			// One letter object moves between pieces by reparenting onto this piece's pivot.
			letterObj.transform.parent = letterPivot;
			letterObj.transform.position = letterPivot.position;
			letterObj.SetActiveRecursively(true);
		}
		else if(letterObj.transform.parent == letterPivot){
			letterObj.SetActiveRecursively(false);
		}
	}
}
