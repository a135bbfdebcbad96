using UnityEngine;

public class global : MonoBehaviour {
	/// <summary>
	/// Shared across scenes because it is static; ui_scontroller flips these on every toggle.
	/// </summary>
	public static bool sound=true;
	public static bool music;
	public static int max_lvls = 5;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
