using UnityEngine;

public class tutorial_cs : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
			// Removes the tutorial as soon as any object tagged "ball" exists.
			GameObject ball=GameObject.FindGameObjectWithTag("ball");
			if(ball!=null)
				Destroy(gameObject);
	
	}
}
