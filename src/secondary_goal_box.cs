using UnityEngine;

public class secondary_goal_box : MonoBehaviour {
	public bool complete=false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Any later hit from another ball is ignored once complete is set; touch_controller resets it
	/// on each new drag.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "green_ball") {
			complete=true;
		}
	}
}
