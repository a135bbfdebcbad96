/*
 * Polls each frame and shows the game-over panel once a ball has entered this trigger and, if any
 * goal_box-tagged objects exist, every one of their secondary_goal_box flags is set.
 */
using UnityEngine;

public class goalBox_cs : MonoBehaviour {
	public GameObject game_over;
	GameObject[] goal_boxes;
	public bool complete=false;
	// Use this for initialization
	void Start () {
		goal_boxes = GameObject.FindGameObjectsWithTag ("goal_box");
	}
	
	// Update is called once per frame
	void Update () {
		// Looked up again every frame as the fifth child of Canvas.
		game_over = GameObject.Find ("Canvas").transform.GetChild (4).gameObject;
		if (goal_boxes.Length > 0) {
			// Ends true only if no box in the loop was incomplete.
			bool cmp_complete=false;
			foreach (GameObject go in goal_boxes) {
				if (!(go.GetComponent<secondary_goal_box> ().complete)) {
					cmp_complete = false;
					break;
				} else {
					cmp_complete=true;
				}
			}
			if (cmp_complete && complete)
				game_over.active = true;
		} else {
			if (complete)
				game_over.active = true;
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "ball") {
			complete = true;
		}
	}
}
