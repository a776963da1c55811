/*
 * Each time the store is enabled, shows the count of item20031 over the price of item20036, and of
 * item20032 over item20037, for example "3/10".
 */
using UnityEngine;

public class RoleStore : MonoBehaviour {
	
	public static RoleStore self;
	
	public UILabel taylorExchangeLabel;
	public UILabel marieExchangeLabel;
	
	void Awake(){
		self = this;
	}
	
	void OnEnable(){
		FlushExchangeLabel();
	}
	
	public void FlushExchangeLabel(){
		taylorExchangeLabel.text = PersistValues.item20031.Count + "/" + PersistValues.item20036.Price;
		marieExchangeLabel.text = PersistValues.item20032.Count + "/" + PersistValues.item20037.Price;
	}
}
