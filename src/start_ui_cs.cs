/*
 * Locks the frame rate and landscape orientation on load, scrolls the list downward after
 * scrooll_to_lvl is called, and loads the scene whose build index is the text of this object's
 * third child.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class start_ui_cs : MonoBehaviour
{
	public ScrollRect scroll;
	bool scrool=false;
	public float speed=0.4f;
	public float scrooll_to = 0.3f;
	void Awake(){
		Application.targetFrameRate = 60; 
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}

	// Update is called once per frame
	void Update ()
	{
		// Moves down by speed per second until it passes scrooll_to.
		if (scroll.verticalNormalizedPosition>scrooll_to && scrool) {
			scroll.verticalNormalizedPosition-=Time.deltaTime*speed;
			if(scroll.verticalNormalizedPosition<scrooll_to)
				scrool=false;
		}
	}
	public void scrooll_to_lvl()
	{
		scrool = true;
		
	}
	public void destroy ()
	{
		Application.LoadLevel(int.Parse(gameObject.transform.GetChild(2).GetComponent<Text>().text));
	}
}
