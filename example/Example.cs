// Does the engine's part for the scripts: builds the menu (scene 0) and the levels (1 to 5) with
// the names, tags, children and fields the scripts look up, delivers touches, clicks and trigger
// contacts, and plays one session. Sprites are blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
	/// <summary>
	/// The menu paints level 1's image green and the others grey; the tests compare against these
	/// to tell open levels from locked ones.
	/// </summary>
	public static readonly Color green = new Color { g = 1, a = 1 }, grey = new Color { r = 0.5f, g = 0.5f, b = 0.5f, a = 1 };

	/// <summary>
	/// The builder is set before LoadLevel because LoadLevel clears the roots and pending Invoke
	/// calls and then calls it. No frame runs here, so new scripts get Awake and Start on the
	/// caller's next Host.Step.
	/// </summary>
	public static void Load (int scene)
	{
		Host.buildScene = n => { if (n == 0) Menu (); else Level (n); };
		Application.LoadLevel (scene);
	}

	/// <summary>
	/// Each new object starts as a root. Setting the parent moves it under that parent first, so
	/// the position set next is world space; a child at (0, 0) under a parent at (0, -1) gets local
	/// (0, 1).
	/// </summary>
	static GameObject Make (string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.position = new Vector2 (x, y);
		return go;
	}

	static GameObject Canvas ()
	{
		GameObject canvas = Make ("Canvas");
		// Four separate sprites, so Array.IndexOf in Settings can tell them apart; the tests
		// expect sound on at 0, off at 1, music on at 2, off at 3.
		canvas.AddComponent<ui_scontroller> ().ui_icons = new[] { new Sprite (), new Sprite (), new Sprite (), new Sprite () };
		// Each button's icon is its child 0, which Settings and the tests read.
		Make ("icon", Make ("audio_but", canvas.transform).transform).AddComponent<Image> ();
		Make ("icon", Make ("music_but", canvas.transform).transform).AddComponent<Image> ();
		Make ("background_music").AddComponent<AudioSource> ();
		Make ("congratulation_sound").AddComponent<AudioSource> ();
		return canvas;
	}

	public static void Menu ()
	{
		Transform canvas = Canvas ().transform;
		ScrollRect scroll = Make ("scroll", canvas).AddComponent<ScrollRect> ();
		// Buttons sit under rows, and each button has frame, image and label children in that
		// order; the tests read child 1 for the colour and child 2 for the label.
		Transform levels = Make ("levels", scroll.transform).AddComponent<levelbuttons_cs> ().transform, row = null;
		for (int i = 0; i < 5; i++) {
			// A new row starts at i = 0 and i = 3, so levels 1 to 3 share the first row and 4 and
			// 5 the second.
			if (i % 3 == 0)
				row = Make ("row", levels).transform;
			GameObject button = Make ("level_button", row);
			button.AddComponent<Button> ();
			button.AddComponent<start_ui_cs> ().scroll = scroll;
			Make ("frame", button.transform);
			Make ("image", button.transform).AddComponent<Image> ().color = i == 0 ? green : grey;
			Make ("label", button.transform).AddComponent<Text> ();
		}
		GameObject play = Make ("play", canvas);
		play.AddComponent<Button> ();
		play.AddComponent<start_ui_cs> ().scroll = scroll;
		Make ("buy", canvas).AddComponent<Button> ().gameObject.AddComponent<buy_cs> ();
	}

	// The play zone spans x -4..4 and y -3..1; the camera shows y -5..5.
	public static void Level (int n)
	{
		// The MainCamera tag is what Camera.main looks for. With size 5 and a 720-pixel screen,
		// one world unit is 72 pixels around the origin.
		GameObject camera = Make ("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		var touch = Make ("touch_controller").AddComponent<touch_controller> ();
		// The collider's default 1 × 1 size times this scale gives the zone's 8 × 4 area.
		touch.zone = Make ("zone", null, 0, -1);
		touch.zone.AddComponent<BoxCollider2D> ();
		touch.zone.transform.localScale = new Vector2 (8, 4);
		touch.border = new Transform[4];
		touch.angle_transform = new Transform[4];
		for (int i = 0; i < 4; i++) {
			BoxCollider2D border = Make ("border").AddComponent<BoxCollider2D> ();
			// Borders 0 and 1 are horizontal bars and 2 and 3 vertical ones; all start at the
			// origin, and the tests expect them moved to top, bottom, right and left of the zone.
			border.size = i < 2 ? new Vector2 (1, 0.2f) : new Vector2 (0.2f, 1);
			touch.border [i] = border.transform;
			touch.angle_transform [i] = Make ("corner").transform;
		}
		// The tests expect corner 0 at (3.9, 0.9), 0.1 inside the zone's top-right.
		touch.angle_delta = 0.1f;
		touch.ball_prefab = Prefab ("ball", new Vector2 (0.5f, 0.5f)).transform;
		// Copies are made with every component, so each spawned ball carries its own Rigidbody2D
		// for the release velocity.
		touch.ball_prefab.gameObject.AddComponent<Rigidbody2D> ();
		touch.gradint_prefab = Prefab ("gradient", new Vector2 (0.2f, 1)).transform;
		Make ("goal_box", null, 6, 3).AddComponent<goalBox_cs> ().gameObject.AddComponent<BoxCollider2D> ();
		// Level 1 gets an empty array; from level 2 the green ball, starting at (2, 0), is where a
		// new drag returns it.
		touch.balls = new GameObject[0];
		if (n >= 2) {
			GameObject box = Make ("secondary_goal_box", null, -6, 3);
			box.tag = "goal_box";
			box.AddComponent<secondary_goal_box> ().gameObject.AddComponent<BoxCollider2D> ();
			GameObject ball = Make ("green_ball", null, 2, 0);
			ball.tag = "green_ball";
			ball.AddComponent<Rigidbody2D> ().gameObject.AddComponent<BoxCollider2D> ();
			touch.balls = new[] { ball };
		}
		Make ("tutorial").AddComponent<tutorial_cs> ();
		Transform canvas = Canvas ().transform;
		Make ("level_label", canvas);
		Make ("pause_but", canvas);
		// The panel is child 4 of the canvas, after audio_but, music_but, level_label and
		// pause_but; Panel depends on this order.
		GameObject panel = Make ("level_complete", canvas);
		panel.AddComponent<In_lvl_ui_controller> ();
		// Inactive, its script gets no Awake or Start from Host.Step until the panel is shown.
		panel.active = false;
	}

	// A prefab is kept out of the scene; Instantiate puts copies in.
	static GameObject Prefab (string tag, Vector2 size)
	{
		GameObject prefab = Make (tag);
		prefab.tag = tag;
		prefab.AddComponent<BoxCollider2D> ().size = size;
		// Out of the roots, with no parent, the prefab is never active, so Find and Step skip it,
		// while each Instantiate copy is a new root.
		Host.roots.Remove (prefab.transform);
		return prefab;
	}

	// A finger at world point (x, y), given to Input in screen pixels, then one frame.
	public static void Touch (float x, float y)
	{
		// 720 / 10 = 72 pixels per unit, matching the camera's mapping: world (0, -2) becomes
		// pixel (640, 216).
		float pixels = Screen.height / 10f;
		Input.touches = new[] { new UnityEngine.Touch { position = new Vector2 (Screen.width / 2f + x * pixels, Screen.height / 2f + y * pixels) } };
		Host.Step (0.02f);
	}

	public static void Lift ()
	{
		// An empty touch list is a lifted finger; the frame that follows lets the scripts see the
		// release.
		Input.touches = new UnityEngine.Touch[0];
		Host.Step (0.02f);
	}

	// Calls what the button's onClick would, only while its Button, where it has one, is enabled.
	public static void Click (GameObject go, string method)
	{
		Button button = go.GetComponent<Button> ();
		// Objects with no Button, such as the canvas, always take the message; a locked level's
		// disabled Button blocks it.
		if (button == null || button.enabled)
			go.SendMessage (method);
	}

	// There is no physics: where the ball would reach the box, the box gets the trigger contact.
	public static void Reach (GameObject box, GameObject ball)
	{
		Console.WriteLine ("  no physics here: the " + ball.tag + " is sent into " + box.name);
		// GetComponent<Collider2D> finds the ball's BoxCollider2D, which is passed as the contact.
		box.SendMessage ("OnTriggerEnter2D", ball.GetComponent<Collider2D> ());
	}

	// Level buttons sit three to a row.
	public static GameObject LevelButton (int level)
	{
		// Level 5 is row (5 - 1) / 3 = 1, column (5 - 1) % 3 = 1.
		return GameObject.Find ("levels").transform.GetChild ((level - 1) / 3).GetChild ((level - 1) % 3).gameObject;
	}

	public static GameObject Panel ()
	{
		// By index, because Find skips the panel while it is inactive.
		return GameObject.Find ("Canvas").transform.GetChild (4).gameObject;
	}

	static AudioSource Sound (string name)
	{
		return GameObject.Find (name).GetComponent<AudioSource> ();
	}

	static void Say (string step, object result)
	{
		Console.WriteLine (step + ": " + result);
	}

	static string Open ()
	{
		return "levels open " + string.Join (" ", Enumerable.Range (1, 5).Where (i => LevelButton (i).GetComponent<Button> ().enabled));
	}

	static void Settings (string step)
	{
		ui_scontroller ui = GameObject.Find ("Canvas").GetComponent<ui_scontroller> ();
		// A sprite that is not one of the four shows as -1.
		Func<string, int> icon = button => Array.IndexOf (ui.ui_icons, GameObject.Find (button).transform.GetChild (0).GetComponent<Image> ().sprite);
		Say (step, "sound " + global.sound + " (volume " + Sound ("congratulation_sound").volume + ", icon " + icon ("audio_but")
			+ "), music " + global.music + " (volume " + Sound ("background_music").volume + ", icon " + icon ("music_but") + ")");
	}

	static GameObject Shoot (Vector2 from, Vector2 to)
	{
		Touch (from.x, from.y);
		// The ball exists only after the first touch, found by the tag its prefab gave it.
		GameObject ball = GameObject.FindGameObjectWithTag ("ball");
		Say ("touch at " + from, "ball at " + (Vector2)ball.transform.position + ", tutorial hint " + (GameObject.Find ("tutorial") == null ? "gone" : "shown"));
		Touch (to.x, to.y);
		Transform gradient = GameObject.Find ("gradient").transform;
		Say ("drag to " + to, "gradient turned " + gradient.rotation.eulerAngles.z.ToString ("0.##") + " degrees, "
			+ (gradient.localScale.y * gradient.GetComponent<BoxCollider2D> ().size.y).ToString ("0.##") + " long");
		Lift ();
		Say ("release", "ball velocity " + ball.GetComponent<Rigidbody2D> ().velocity);
		return ball;
	}

	static void Complete (string step)
	{
		// The first frame shows the panel; the second runs its Start, since only scripts active
		// when a frame begins are run.
		Host.Step (0.02f);
		Host.Step (0.02f);
		Say (step, "level-complete panel " + (Panel ().active ? "shown" : "hidden") + ", congratulation sound playing "
			+ Sound ("congratulation_sound").isPlaying + ", progress saved " + PlayerPrefs.GetInt ("lvl_complete"));
	}

	public static void Main ()
	{
		Load (0);
		Host.Step (0.02f);
		Say ("menu", Open () + ", frame rate " + Application.targetFrameRate + ", orientation " + Screen.orientation);
		GameObject canvas = GameObject.Find ("Canvas");
		Click (canvas, "change_music");
		Settings ("music button");
		Click (canvas, "change_sound");
		Settings ("sound button");
		Click (canvas, "change_sound");
		Settings ("sound button");
		Host.Step (0.3f);
		Say ("0.3 s later, background music playing", Sound ("background_music").isPlaying);

		ScrollRect scroll = GameObject.Find ("scroll").GetComponent<ScrollRect> ();
		Click (GameObject.Find ("play"), "scrooll_to_lvl");
		// Starting was at -1 forces at least one frame; the loop stops at the first 0.1 s frame
		// that leaves the position unchanged.
		for (float was = -1; was != scroll.verticalNormalizedPosition; Host.Step (0.1f))
			was = scroll.verticalNormalizedPosition;
		Say ("play, then frames of 0.1 s", "the level list stopped at " + scroll.verticalNormalizedPosition.ToString ("0.##"));

		// With nothing saved only level 1 is open, so this click leaves scene 0 loaded.
		Click (LevelButton (2), "destroy");
		Say ("click on locked level 2", "scene " + Application.loadedLevel);
		Click (LevelButton (1), "destroy");
		Say ("click on level 1", "scene " + Application.loadedLevel);
		Touch (6, 0);
		Say ("touch at (6, 0), outside the zone", "balls " + GameObject.FindGameObjectsWithTag ("ball").Length);
		GameObject ball = Shoot (new Vector2 (0, -2), new Vector2 (1, -2.5f));
		Reach (GameObject.Find ("goal_box"), ball);
		Complete ("level 1");

		Click (Panel (), "next_lvl");
		Say ("next", "scene " + Application.loadedLevel);
		ball = Shoot (new Vector2 (-1, -1), new Vector2 (-2, -2));
		Reach (GameObject.Find ("goal_box"), ball);
		// In level 2 the panel stays hidden until the green ball also reaches the secondary box.
		Complete ("level 2");
		Reach (GameObject.Find ("secondary_goal_box"), GameObject.Find ("green_ball"));
		Complete ("level 2");
		Click (Panel (), "restart");
		Say ("restart", "scene " + Application.loadedLevel);
		Click (Panel (), "to_home");
		// The frame runs the menu's Start, so Open shows the buttons as set from the saved
		// progress.
		Host.Step (0.02f);
		Say ("home", Open ());
		Click (GameObject.Find ("buy"), "buy");
	}
}
