/*
 * Publishes the last instance to wake through self, with a one-way isBoth flag.
 */
using UnityEngine;

public class RoadManager : MonoBehaviour {
	
	public static RoadManager self;
	
	[HideInInspector]
	public bool isBoth;
	
	void Awake(){
		self = this;
	}
	
	public void SetIsBothTrue(){
		isBoth = true;
	}
}
