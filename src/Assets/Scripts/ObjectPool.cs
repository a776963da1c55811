/*
 * Keeps reusable copies of each prefab, filed by name. Start preloads preloadCount copies of every
 * prefab, one round per frame, then marks itself ready and asks buttoncontrol to refresh its
 * label. getObject takes the most recently returned copy or makes a new one, and addObject hides a
 * copy and files it again; a name that is not a prefab throws KeyNotFoundException. bridgeDelegate
 * is the broadcast that enabled ObjectUtil instances join.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {
	
	public static ObjectPool self;
	
	public GameObject[] prefabs;
	public int preloadCount = 3;
	
	public delegate void BridgeDelegate(bool show);
	/// <summary>
	/// Starting from an empty delegate means invoking it with no listeners does not hit null.
	/// </summary>
	public BridgeDelegate bridgeDelegate = delegate(bool show){};
	
	Dictionary<string, GameObject> prefabMap = new Dictionary<string, GameObject>();
	Dictionary<string, List<GameObject>> freeObjects = new Dictionary<string, List<GameObject>>();
	bool isReady;
	
	public bool IsReady{
		get{return isReady;}
	}
	
	void Awake(){
		self = this;
		foreach(GameObject prefab in prefabs){
			prefabMap[prefab.name] = prefab;
			freeObjects[prefab.name] = new List<GameObject>();
		}
	}
	
	void Start(){
		StartCoroutine(Preload());
	}
	
	IEnumerator Preload(){
		for(int i = 0; i != preloadCount; i++){
			foreach(GameObject prefab in prefabs){
				addObject(NewObject(prefab));
			}
			// With the scene's nine prefabs and a preloadCount of 3, this makes 27 copies over
			// three frames.
			yield return 1;
		}
		isReady = true;
		buttoncontrol.self.label();
	}
	
	GameObject NewObject(GameObject prefab){
		GameObject go = (GameObject)Object.Instantiate(prefab);
		// The copy takes the prefab's exact name, since addObject looks up its list by go.name.
		go.name = prefab.name;
		return go;
	}
	
	// the root stays inactive for the caller to show; its parts are ready to be seen
	public GameObject getObject(string name){
		List<GameObject> list = freeObjects[name];
		GameObject go;
		if(list.Count == 0)
			go = NewObject(prefabMap[name]);
		else{
			go = list[list.Count-1];
			list.RemoveAt(list.Count-1);
		}
		for(int i = 0; i != go.transform.childCount; i++){
			go.transform.GetChild(i).gameObject.SetActiveRecursively(true);
		}
		return go;
	}
	
	public void addObject(GameObject go){
		go.SetActiveRecursively(false);
		List<GameObject> list = freeObjects[go.name];
		// The Contains check keeps a copy returned twice from being handed out twice.
		if(!list.Contains(go))
			list.Add(go);
	}
}
