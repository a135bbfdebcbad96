/*
 * Links the sound and music toggle buttons to the global flags, audio volumes and button icons,
 * then starts the background music 0.3 seconds after start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_scontroller : MonoBehaviour {
	public Sprite[] ui_icons;
	AudioSource background_music;
	AudioSource complete;
	GameObject audio_but;
	GameObject music_but;
	// Use this for initialization
	void Start () {
		background_music = GameObject.Find("background_music").GetComponent<AudioSource>();
		complete = GameObject.Find("congratulation_sound").GetComponent<AudioSource>();
		audio_but=GameObject.Find("audio_but").transform.GetChild(0).gameObject;
		music_but=GameObject.Find("music_but").transform.GetChild(0).gameObject;

		// Each toggle runs twice, so the flags end as they began while the volumes and icons are
		// brought into line with them.
		change_sound ();
		change_sound ();
		change_music ();
		change_music ();

		Invoke ("muscic_play", 0.3f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void muscic_play()
	{
		background_music.Play ();
	}
	public void change_sound()
	{
		// Icons 0 and 1 show sound on and off, 2 and 3 music on and off; the sound toggle mutes
		// only the congratulation source.
		if (global.sound) {
						complete.volume = 0f;
			global.sound=false;
			audio_but.GetComponent<Image>().sprite=ui_icons[1];
				} else {
						complete.volume = 1f;
			global.sound=true;
			audio_but.GetComponent<Image>().sprite=ui_icons[0];
				}

	}
	public void change_music()
	{
		if (global.music) {
			background_music.volume =0f;
			global.music=false;
			music_but.GetComponent<Image>().sprite=ui_icons[3];
		} else {
			background_music.volume =1;
			global.music=true;
			music_but.GetComponent<Image>().sprite=ui_icons[2];
		}


	}
	

}
