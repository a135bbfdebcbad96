/*
 * Opens an external store page when the buy button calls buy.
 */
using UnityEngine;

public class buy_cs : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void buy()
	{
	Application.OpenURL("https://play.google.com/store/apps/details?id=com.PrisaRo.TickShoot&hl=ru");
	}
}
