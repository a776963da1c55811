/*
 * Lays out and tracks road segments that branch from a street piece on two sides. createNextRoad
 * chains pooled segments from side1 into roads1, and after a fork it also lays the remaining chain
 * into roads2. SetAnotherSideRoad extends roads2 from the point saved by
 * SetAnotherSideTransformInfo. TriggerRoad picks the current list, the Get methods read that
 * chain's end, and recycleRoads returns every segment to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StreetUtil : MonoBehaviour {
	
	[HideInInspector]
	public RoadUtil myRoadUtil;
	
	public Transform side1;
	public Transform side2;
	public GameObject level2Pivot;
	RoadUtil curRoadUtil;
	List<GameObject> roads1;
	List<GameObject> roads2;
	List<GameObject> curRoads;
	
	[HideInInspector]
	public bool isStreet;
	
	ObjectPool pool;
	bool isHaveBothSide;
	/// <summary>
	/// tempIndex, _loc2 and _rot2 carry the fork point between the two loops of createNextRoad and
	/// into SetAnotherSideRoad.
	/// </summary>
	int tempIndex;
	Vector3 _loc2;
	Quaternion _rot2;
	
	void Awake(){
		myRoadUtil = GetComponent<RoadUtil>();
	}
	
	void Start(){
		pool = ObjectPool.self;
		roads1 = new List<GameObject>();
		roads2 = new List<GameObject>();
	}
	
	/// <summary>
	/// Any selection other than roads1, including none, yields side2.
	/// </summary>
	public Vector3 GetNextPosition(){
		if(curRoads == roads1)
			return side1.position;
		return side2.position;
	}
	
	public Quaternion GetNextRotation(){
		if(curRoads == roads1)
			return side1.rotation;
		return side2.rotation;
	}

	/// <summary>
	/// curRoads is read directly, so TriggerRoad must have been called first. An empty chain falls
	/// back to the side transform.
	/// </summary>
	public Vector3 GetEndLocation(){

		int lastIndex = curRoads.Count-1;
		if(lastIndex == -1)
			return GetNextPosition();
		var curU = curRoads[lastIndex].GetComponent<RoadUtil>();
		return curU.getNextPosition();
	}
	
	public Quaternion GetEndRotation(){
		
		int lastIndex = curRoads.Count-1;
		if(lastIndex == -1)
			return GetNextRotation();
		var curU = curRoads[lastIndex].GetComponent<RoadUtil>();
		return curU.getNextRotation();
	}
	
	public IEnumerator createNextRoad(List<NewRoadInfo> _infos){
		yield return 1;
		Vector3 _loc = side1.position;
		Quaternion _rot = side1.rotation;
        tempIndex = 0;

                for(int i = 0; i != _infos.Count; i++)
		{
            GameObject go = pool.getObject(_infos[i].Tag);
            curRoadUtil = go.GetComponent<RoadUtil>();
			// Rotation is set before position because translateToParentPosition reads
			// m_start.position, which depends on the segment's rotation.
			go.transform.rotation = _rot;
			go.transform.position = curRoadUtil.translateToParentPosition(_loc);
            // Each segment's end becomes the next segment's start, so the pieces join end to end.
            _loc = curRoadUtil.getNextPosition();
            _rot = curRoadUtil.getNextRotation();
			go.active = true;
			MapManager.self.curRoadLeft = go;

            curRoadUtil.ShowCoin(_infos[i].ShowCoin);
            curRoadUtil.ShowSkill(_infos[i].ShowSkill);
            curRoadUtil.ShowTreasureBox(_infos[i].ShowTreasureBox);
            curRoadUtil.ShowLetter(_infos[i].LetterObj, _infos[i].ShowLetter);
			roads1.Add(go);
            // A fork records its second exit and the index after it; if several segments fork, the
            // last one wins. The loop still continues through every info.
            if(_infos[i].Tag.Contains("turn") && _infos[i].Tag.Contains("both"))
			{
                Debug.LogWarning("Line 143 ---< StreetUtil >--- tag : " + _infos[i].Tag + " | time :" + Time.realtimeSinceStartup);
				_loc2 = curRoadUtil.getNextPosition2();
				_rot2 = curRoadUtil.getNextRotation2();
				tempIndex = i+1;
				isHaveBothSide = true;
			}
			yield return 1;
		}

		if(isHaveBothSide)
		{
			isHaveBothSide = false;
            // Segments after the fork are placed a second time along the other exit. For example,
            // with four infos and a fork at index 1, infos 2 and 3 go into both lists.
            for(int i = tempIndex; i != _infos.Count; i++)
			{

                GameObject go = pool.getObject(_infos[i].Tag);
                curRoadUtil = go.GetComponent<RoadUtil>();
				go.transform.rotation = _rot2;
				go.transform.position = curRoadUtil.translateToParentPosition(_loc2);
                _loc2 = curRoadUtil.getNextPosition();
                _rot2 = curRoadUtil.getNextRotation();
				MapManager.self.curRoadRight = go;
				RoadManager.self.SetIsBothTrue();
				
				go.active = true;
				
                curRoadUtil.ShowCoin(_infos[i].ShowCoin);
                curRoadUtil.ShowSkill(_infos[i].ShowSkill);
                curRoadUtil.ShowTreasureBox(_infos[i].ShowTreasureBox);
                curRoadUtil.ShowLetter(_infos[i].LetterObj, _infos[i].ShowLetter);
				roads2.Add(go);
				
				yield return 1;
			}
			
		}
	}
	
	/// <summary>
	/// _loc2 and _rot2 must be set first, either by SetAnotherSideTransformInfo or by a fork in
	/// createNextRoad.
	/// </summary>
	public IEnumerator SetAnotherSideRoad(List<NewRoadInfo> _infos){
        yield return 1;
        Debug.Log("Line 212 ---< StreetUtil >--- time : " + Time.realtimeSinceStartup);
        
                for(int i = 0; i != _infos.Count; i++)
		{
            GameObject go = pool.getObject(_infos[i].Tag);
            curRoadUtil = go.GetComponent<RoadUtil>();
			go.transform.rotation = _rot2;
			go.transform.position = curRoadUtil.translateToParentPosition(_loc2);
			_loc2 = curRoadUtil.getNextPosition();
			_rot2 = curRoadUtil.getNextRotation();
			MapManager.self.curRoadRight = go;
			go.active = true;
			
            curRoadUtil.ShowCoin(_infos[i].ShowCoin);
            curRoadUtil.ShowSkill(_infos[i].ShowSkill);
            curRoadUtil.ShowTreasureBox(_infos[i].ShowTreasureBox);
            curRoadUtil.ShowLetter(_infos[i].LetterObj,_infos[i].ShowLetter);
			roads2.Add(go);
			
			yield return 1;
		}
		
	}
	
	public void SetAnotherSideTransformInfo(Vector3 tempLoc, Quaternion tempRot){
        Debug.Log("Line 236 ---< StreetUtil >--- < Info > time : " + Time.realtimeSinceStartup);
        _loc2 = tempLoc;
        _rot2 = tempRot;
	}
	
	public void TriggerRoad(int _index)
	{
		// 1 selects roads1; every other value selects roads2.
		if(_index == 1)
		{

			curRoads = roads1;
		}
		else
			curRoads = roads2;
	}
	
	public bool IsTriggered()
	{
        return !(curRoads == null);
    }

	/// <summary>
	/// Clears the selection first so IsTriggered turns false, then returns one segment to the pool
	/// per frame before emptying both lists.
	/// </summary>
	public IEnumerator recycleRoads()
	{
		isStreet = false;
		curRoads = null;
		
		
		foreach(GameObject go in roads1)
		{
            ObjectPool.self.addObject(go);
            yield return 1;
		}
        roads1.Clear();
        foreach(GameObject go in roads2){
            ObjectPool.self.addObject(go);
			yield return 1;
		}
		roads2.Clear();
		yield return 0;
	}
}
