/*
 * Builds the level-select grid from this object's grandchildren, numbers each button from 1, and
 * greys out and disables buttons beyond the saved progress; it also copies max_lvls into global
 * for the level scripts.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class levelbuttons_cs : MonoBehaviour {
	Color green;
	Color grey;
	List<GameObject> buttons;
	public int max_lvls = 5;
	// Use this for initialization
	void Start () {
		int lvls = PlayerPrefs.GetInt ("lvl_complete");
		// Progress above max_lvls is clamped to max_lvls - 1, so with max 5 a saved 7 becomes 4
		// and buttons 0 to 4 unlock.
		if (lvls > max_lvls)
			lvls = max_lvls - 1;
		global.max_lvls = max_lvls;

		buttons = new List<GameObject> ();
		for (int i=0; i<gameObject.transform.childCount; i++) {
			for (int j=0;j<gameObject.transform.GetChild (i).childCount;j++)
				buttons.Add (gameObject.transform.GetChild (i).gameObject.transform.GetChild (j).gameObject);
		}
		// Reference colours come from the first two buttons before any recolouring, so at least
		// two buttons must exist.
		green = buttons [0].transform.GetChild (1).gameObject.GetComponent <Image> ().color;
		grey = buttons [1].transform.GetChild (1).gameObject.GetComponent <Image> ().color;


		for (int i=0; i<buttons.Count; i++) {
			buttons[i].transform.GetChild (2).GetComponent<Text> ().text = string.Empty + (i+1);
			buttons[i].transform.GetChild (2).transform.localScale = new Vector2 (0.4f, 0.4f);
			buttons[i].transform.GetChild (2).transform.localPosition = new Vector2 (0f, 0.5f);
			// Button i is unlocked when i is at most the saved index, e.g. saved 2 unlocks buttons
			// 0, 1 and 2.
			if (i<=lvls && i<global.max_lvls) {
				buttons [i].transform.GetChild (1).gameObject.GetComponent <Image> ().color = green;
			} else {
				buttons [i].transform.GetChild (1).gameObject.GetComponent <Image> ().color = grey;
				buttons[i].GetComponent<Button>().enabled = false;
			}
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
