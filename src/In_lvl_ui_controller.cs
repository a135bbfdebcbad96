/*
 * Plays the congratulation sound on start, raises the saved highest completed scene index to the
 * current one, and loads scenes by build index to restart, go to the next level or return to scene
 * 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class In_lvl_ui_controller : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		GameObject.Find ("congratulation_sound").GetComponent<AudioSource> ().Play ();
		if (PlayerPrefs.GetInt ("lvl_complete") < Application.loadedLevel) {
			PlayerPrefs.SetInt ("lvl_complete",Application.loadedLevel);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	public void restart ()
	{
		Application.LoadLevel (Application.loadedLevel);
	}

	public void next_lvl ()
	{
		// Past global.max_lvls, the next level wraps to scene 0.
		if (Application.loadedLevel+1 <= global.max_lvls) {
			Application.LoadLevel (Application.loadedLevel + 1);
		} else {
			Application.LoadLevel (0);
		}
	}


	public void to_home ()
	{
		Application.LoadLevel (0);
	}

}
