/*
 * Drives the game scripts through the scenes that Example builds and checks what they leave
 * behind: saved progress, level buttons, sound settings, the ball and aim gradient, the goal boxes
 * and the level-complete panel. Each test starts from the reset in the constructor, loads a scene
 * with Start, then acts through Example.Touch, Lift, Click and Reach and single Host.Step frames.
 * Positions are compared to three decimals through Near.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so the tests run one at a time: the stand-in and global keep static state.
public class JobTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this constructor resets the shared static
	/// state first: no saved progress, sound on, music off, five levels and no finger down.
	/// </summary>
	public JobTests ()
	{
		PlayerPrefs.DeleteAll ();
		global.sound = true;
		global.music = false;
		global.max_lvls = 5;
		Input.touches = new Touch[0];
	}

	/// <summary>
	/// Loading only builds the scene, so one 0.02 s frame follows to run each new script's Awake
	/// and Start before the test looks.
	/// </summary>
	static void Start (int scene)
	{
		Example.Load (scene);
		Host.Step (0.02f);
	}

	static T Get<T> (string name)
	{
		return GameObject.Find (name).GetComponent<T> ();
	}

	/// <summary>
	/// Touching (0, -2), inside the zone, spawns the ball and lifting releases it; the copy is
	/// found by the tag it carries from the prefab.
	/// </summary>
	static GameObject Shoot ()
	{
		Example.Touch (0, -2);
		Example.Lift ();
		return GameObject.FindGameObjectWithTag ("ball");
	}

	static void Near (float x, float y, Vector3 v)
	{
		Assert.Equal (x, v.x, 3);
		Assert.Equal (y, v.y, 3);
	}

	[Fact]
	public void MenuStartSetsFrameRateAndOrientation ()
	{
		Application.targetFrameRate = -1;
		Screen.orientation = ScreenOrientation.Portrait;
		Start (0);
		Assert.Equal (60, Application.targetFrameRate);
		Assert.Equal (ScreenOrientation.LandscapeLeft, Screen.orientation);
	}

	[Fact]
	public void PlayScrollsTheListDownUntilBelowTheMark ()
	{
		Start (0);
		var scroll = Get<ScrollRect> ("scroll");
		Example.Click (GameObject.Find ("play"), "scrooll_to_lvl");
		Host.Step (0.5f);
		// From the top, 1, one 0.5 s frame moves the list down to 0.8.
		Assert.Equal (0.8f, scroll.verticalNormalizedPosition, 3);
		for (int i = 0; i < 5; i++)
			Host.Step (0.5f);
		// Five more such frames at that rate would reach -0.2; the list is expected to stop at
		// 0.2.
		Assert.Equal (0.2f, scroll.verticalNormalizedPosition, 3);
	}

	[Fact]
	public void SavedProgressOpensTheLevelsUpToTheNextOne ()
	{
		// max_lvls starts at 0 so the check below shows that starting the menu sets it to 5.
		global.max_lvls = 0;
		PlayerPrefs.SetInt ("lvl_complete", 2);
		Start (0);
		Assert.Equal (5, global.max_lvls);
		// With 2 levels saved, levels 1 to 3 are open and green, and 4 and 5 are grey and
		// disabled; each label, child 2, holds its number, and the image is child 1.
		for (int level = 1; level <= 5; level++) {
			Transform button = Example.LevelButton (level).transform;
			Assert.Equal (level.ToString (), button.GetChild (2).GetComponent<Text> ().text);
			Assert.Equal (level <= 3 ? Example.green : Example.grey, button.GetChild (1).GetComponent<Image> ().color);
			Assert.Equal (level <= 3, button.GetComponent<Button> ().enabled);
		}
	}

	[Fact]
	public void SavedProgressAboveTheCapOpensEveryLevel ()
	{
		// Progress of 9 is above the five levels, and every button still opens rather than
		// failing.
		PlayerPrefs.SetInt ("lvl_complete", 9);
		Start (0);
		Assert.All (Enumerable.Range (1, 5), level => Assert.True (Example.LevelButton (level).GetComponent<Button> ().enabled));
	}

	[Fact]
	public void LevelButtonLoadsTheSceneOfItsLabelUnlessLocked ()
	{
		PlayerPrefs.SetInt ("lvl_complete", 2);
		Start (0);
		// Level 4 is locked at progress 2, so the disabled Button blocks the click and scene 0
		// stays loaded.
		Example.Click (Example.LevelButton (4), "destroy");
		Assert.Equal (0, Application.loadedLevel);
		Example.Click (Example.LevelButton (3), "destroy");
		Assert.Equal (3, Application.loadedLevel);
		// Finding goal_box shows that a level scene was really built, not just the index set.
		Assert.NotNull (GameObject.Find ("goal_box"));
	}

	[Fact]
	public void SoundAndMusicApplyAndFlipSettingVolumeAndIcon ()
	{
		// Starting with sound off and music on shows the settings are read at start: volumes 0 and
		// 1 and icons 1 and 2.
		global.sound = false;
		global.music = true;
		Start (0);
		var ui = Get<ui_scontroller> ("Canvas");
		AudioSource sound = Get<AudioSource> ("congratulation_sound"), music = Get<AudioSource> ("background_music");
		Func<string, Sprite> icon = button => GameObject.Find (button).transform.GetChild (0).GetComponent<Image> ().sprite;
		Assert.False (global.sound);
		Assert.True (global.music);
		Assert.Equal ((0f, 1f), (sound.volume, music.volume));
		Assert.Equal (new[] { ui.ui_icons [1], ui.ui_icons [2] }, new[] { icon ("audio_but"), icon ("music_but") });
		// Each click flips its flag: sound on gives volume 1 and icon 0, music off gives volume 0
		// and icon 3.
		Example.Click (ui.gameObject, "change_sound");
		Example.Click (ui.gameObject, "change_music");
		Assert.True (global.sound);
		Assert.False (global.music);
		Assert.Equal ((1f, 0f), (sound.volume, music.volume));
		Assert.Equal (new[] { ui.ui_icons [0], ui.ui_icons [3] }, new[] { icon ("audio_but"), icon ("music_but") });
		// Music does not start on the click itself but once 0.3 s of frame time has passed.
		Assert.False (music.isPlaying);
		Host.Step (0.3f);
		Assert.True (music.isPlaying);
	}

	[Fact]
	public void BordersFrameTheZoneAndADragAimsAndShoots ()
	{
		Start (1);
		var touch = Get<touch_controller> ("touch_controller");
		// The borders frame the zone spanning x -4..4 and y -3..1: top, bottom, right, left.
		Near (0, 1, touch.border [0].position);
		Near (0, -3, touch.border [1].position);
		Near (4, -1, touch.border [2].position);
		Near (-4, -1, touch.border [3].position);
		Assert.Equal (7.82f, touch.border [0].localScale.x, 3);
		Assert.Equal (4f, touch.border [2].localScale.y, 3);
		Near (3.9f, 0.9f, touch.angle_transform [0].position);
		Near (-3.94f, -2.92f, touch.angle_transform [1].position);
		Example.Touch (0, -2);
		Transform ball = GameObject.FindGameObjectWithTag ("ball").transform, gradient = GameObject.Find ("gradient").transform;
		Near (0, -2, ball.position);
		Near (0, -2, gradient.position);
		// The drag offset is (1, -0.5): 63.43 degrees is the angle whose tangent is 1 / 0.5, and
		// 2.236 is twice its length of 1.118.
		Example.Touch (1, -2.5f);
		Assert.Equal (63.43f, gradient.rotation.eulerAngles.z, 2);
		Assert.Equal (2.236f, gradient.localScale.y, 3);
		Example.Lift ();
		// The release velocity is four times the offset, reversed: -4 × (1, -0.5) = (-4, 2).
		Near (-4, 2, ball.GetComponent<Rigidbody2D> ().velocity);
	}

	[Fact]
	public void TouchOutsideTheZoneSpawnsNothing ()
	{
		Start (1);
		// x = 6 is outside the zone, so no ball is made.
		Example.Touch (6, 0);
		Assert.Null (GameObject.FindGameObjectWithTag ("ball"));
	}

	[Fact]
	public void NewDragReplacesTheBallAndResetsBoxesAndExtraBalls ()
	{
		Start (2);
		GameObject first = Shoot (), green = GameObject.Find ("green_ball");
		Example.Reach (GameObject.Find ("goal_box"), first);
		Example.Reach (GameObject.Find ("secondary_goal_box"), green);
		// The green ball is moved and set moving so the next check shows both being reset.
		green.transform.position = new Vector2 (5, 5);
		green.GetComponent<Rigidbody2D> ().velocity = new Vector2 (1, 1);
		// A new touch should leave exactly one ball, a new one, and one gradient, clear both
		// boxes, and put the green ball back at (2, 0), still.
		Example.Touch (1, -2);
		Assert.NotSame (first, Assert.Single (GameObject.FindGameObjectsWithTag ("ball")));
		Assert.Single (Host.roots, t => t.gameObject.name == "gradient");
		Assert.False (Get<goalBox_cs> ("goal_box").complete);
		Assert.False (Get<secondary_goal_box> ("secondary_goal_box").complete);
		Near (2, 0, green.transform.position);
		Near (0, 0, green.GetComponent<Rigidbody2D> ().velocity);
	}

	[Fact]
	public void BallReachingTheGoalOpensThePanel ()
	{
		Start (1);
		Example.Reach (GameObject.Find ("goal_box"), Shoot ());
		// The panel opens on the following frame, not at the contact.
		Assert.False (Example.Panel ().active);
		Host.Step (0.02f);
		Assert.True (Example.Panel ().active);
	}

	[Fact]
	public void PanelWaitsForTheRightBallInEveryBox ()
	{
		Start (2);
		GameObject goal = GameObject.Find ("goal_box"), box = GameObject.Find ("secondary_goal_box"), green = GameObject.Find ("green_ball"), ball = Shoot ();
		// Each box ignores the other box's ball, so both stay incomplete.
		Example.Reach (goal, green);
		Example.Reach (box, ball);
		Assert.False (goal.GetComponent<goalBox_cs> ().complete);
		Assert.False (box.GetComponent<secondary_goal_box> ().complete);
		Example.Reach (goal, ball);
		Host.Step (0.02f);
		// In level 2 the main goal alone does not open the panel; the green ball must reach its
		// box too.
		Assert.False (Example.Panel ().active);
		Example.Reach (box, green);
		Host.Step (0.02f);
		Assert.True (Example.Panel ().active);
	}

	/// <summary>
	/// The first frame activates the panel; only scripts active when a frame begins are run, so the
	/// second frame runs the panel's Start.
	/// </summary>
	static void CompleteLevel (int level)
	{
		Start (level);
		Example.Reach (GameObject.Find ("goal_box"), Shoot ());
		Host.Step (0.02f);
		Host.Step (0.02f);
	}

	[Fact]
	public void CompletingALevelPlaysTheSoundAndSavesProgress ()
	{
		CompleteLevel (1);
		Assert.True (Get<AudioSource> ("congratulation_sound").isPlaying);
		Assert.Equal (1, PlayerPrefs.GetInt ("lvl_complete"));
	}

	[Fact]
	public void ReplayingAnEarlierLevelKeepsTheProgress ()
	{
		// Replaying level 1 with 3 saved leaves 3: progress only rises.
		PlayerPrefs.SetInt ("lvl_complete", 3);
		CompleteLevel (1);
		Assert.Equal (3, PlayerPrefs.GetInt ("lvl_complete"));
	}

	[Fact]
	public void PanelButtonsRestartGoNextAndGoHome ()
	{
		Start (2);
		GameObject goal = GameObject.Find ("goal_box");
		Example.Click (Example.Panel (), "restart");
		Assert.Equal (2, Application.loadedLevel);
		// A restart rebuilds the scene, so goal_box is a new object.
		Assert.NotSame (goal, GameObject.Find ("goal_box"));
		Example.Click (Example.Panel (), "next_lvl");
		Assert.Equal (3, Application.loadedLevel);
		Example.Click (Example.Panel (), "to_home");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void NextAfterTheLastLevelOpensTheMenu ()
	{
		// Level 5 is the last, so next returns to the menu.
		Start (5);
		Example.Click (Example.Panel (), "next_lvl");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void TutorialHintGoesOnceABallExists ()
	{
		Start (1);
		Assert.NotNull (GameObject.Find ("tutorial"));
		Example.Touch (0, -2);
		Assert.Null (GameObject.Find ("tutorial"));
	}

	[Fact]
	public void BuyOpensTheStorePage ()
	{
		// Console output is captured because OpenURL only prints the address.
		var output = new StringWriter ();
		Console.SetOut (output);
		Start (0);
		Example.Click (GameObject.Find ("buy"), "buy");
		Assert.Contains ("OpenURL: https://play.google.com/store/apps/details?id=", output.ToString ());
	}
}
