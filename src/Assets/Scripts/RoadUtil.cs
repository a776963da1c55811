/*
 * Describes one road segment. m_start is where it joins the previous piece, m_end and m_end2 are
 * its exits, and the Show methods pass item visibility to the ObjectUtil found in Awake.
 */
using UnityEngine;
public class RoadUtil : MonoBehaviour {
    public RoadUtil.RecycleObjects m_recycleObjectDelegate;
	
	public Transform m_start;
	public Transform m_end;
	public Transform m_end2;
	public bool isNotRandom;

	ObjectUtil objUtil;
	void Awake(){
		objUtil = GetComponent<ObjectUtil>();
	}
	
	// Use this for initialization
	void Start () {
        m_recycleObjectDelegate += recycle;
	}
	
	/// <summary>
	/// Returns the root position that puts m_start at v. For example, with the root at the origin
	/// and m_start at (0,0,5), v (10,0,0) gives (10,0,-5). The rotation must already be set.
	/// </summary>
	public Vector3 translateToParentPosition(Vector3 v){
		return v - m_start.position + transform.position;
	}

    public Vector3 getNextPosition()
    {
		return m_end.position;
	}

    public Quaternion getNextRotation()
    {
		return m_end.rotation;
	}

	public Vector3 getNextPosition2()
	{
		return m_end2.position;
	}
	
	public Quaternion getNextRotation2()
	{
		return m_end2.rotation;
	}

    public void ShowCoin(bool flag)
    {
		objUtil.ShowCoins(flag,isNotRandom);
	}
	
	public void ShowSkill(bool flag)
	{
		objUtil.ShowSkill(flag);
	}
	
	public void ShowTreasureBox(bool flag)
	{
		objUtil.ShowTreasureBox(flag);
	}
	
	public void ShowLetter(GameObject letterObj, bool flag)
	{
		objUtil.ShowLetter(letterObj, flag);
	}


    void recycle()
    {
	
	}

	public delegate void RecycleObjects();
}
