/*
 * Checks the menu-side scenes: the level target and bonus tables, the main menu, the pause panel
 * and music button, the level-up, game-over, settings and exit screens, the background music and
 * two layout components. Each test seeds PlayerPrefs, loads a scene, clicks or presses through the
 * launcher's commands and reads back the scene name, labels, PlayerPrefs or the calls sent to the
 * phone.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
	[Fact]
	public void LevelTargetsAndBonusFollowTheirTables()
	{
		// Levels 1 and 40 are read from the medium table; level 41 is expected to give 41 by 5000
		// = 205000, and hard's level 16 likewise 16 by 2400 = 38400.
		Assert.Equal(new[] { 3000, 290100, 41 * 5000 }, new[] { 1, 40, 41 }.Select(Cls._target));
		Assert.Equal(new[] { 1000, 34000, 16 * 2400 }, new[] { 1, 15, 16 }.Select(Cls._hard));
		// The bonus goes by the fruits left at the end of a board: none gives 2000, 7 gives 1440,
		// 10 gives 900 and 11 nothing.
		Assert.Equal(new[] { 2000, 1440, 900, 0 }, new[] { 0, 7, 10, 11 }.Select(Cls._bonus));
	}

	[Fact]
	public void MainMenuStartsEachModeAndOpensTheOtherScreens()
	{
		Load("main");
		Do("click btn_play");
		Assert.Equal("gameplay", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt(Cls.Pp_muc_do));
		// Each button is clicked in a fresh load of main; btn_hard sets the mode to 1 and the two
		// later buttons leave it so.
		AssertButtonsLead("main", ("btn_hard", "gameplay"), ("btn_setting", "setting"), ("btn_score", "highscore"));
		Assert.Equal(1, PlayerPrefs.GetInt(Cls.Pp_muc_do));
	}

	[Fact]
	public void BackKeyOnMainAsksThePhoneForItsExitDialog()
	{
		Load("main");
		Do("key escape");
		Assert.Equal(new[] { "showDialogGame" }, Engine.phone);
		Assert.Equal("main", Application.loadedLevelName);

		// Pressed again, then held for several frames: one dialog a press.
		Do("key escape");
		Assert.Equal(2, Engine.phone.Count);
		// Pressing before each of four frames holds the key down, which counts as one press and so
		// adds one dialog.
		for (int i = 0; i < 4; i++) { Engine.Press(KeyCode.Escape); Engine.Frame(); }
		Assert.Equal(3, Engine.phone.Count);
	}

	[Fact]
	public void PausePanelAndMusicButton()
	{
		PlayerPrefs.SetInt(Cls.Pp_muc_do, 0);
		Load("gameplay");
		GameObject panel = GameObject.Find("Buttons");
		Do("wait 3", "click btn_pause");
		Assert.Equal(Vector3.one, panel.transform.localScale);
		Do("click btn_resume");
		// Resume hides the panel by scaling it to zero rather than destroying it, and a live Unity
		// object tests true.
		Assert.Equal(Vector3.zero, panel.transform.localScale);
		Assert.True(panel);

		Do("click btn_music");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(Color.grey, GameObject.Find("btn_music").GetComponentInChildren<UISprite>().color);
		Do("click btn_music");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetFloat(Cls.Pp_sound));

		Do("click btn_pause", "click btn_replay");
		// Replay reloads the scene, so the old panel is destroyed and compares false.
		Assert.False(panel);
		Assert.Equal("gameplay", Application.loadedLevelName);
		Do("click btn_menu");
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Fact]
	public void LevelUpScreenShowsTheNextLevelAndGoesOn()
	{
		PlayerPrefs.SetInt(Cls.Pp_muc_do, 0);
		PlayerPrefs.SetInt(Cls.Pp_level_max_medium, 3);
		PlayerPrefs.SetInt(Cls.Pp_score_medium, 9100);
		Load("levelup");
		// Level max 3 is shown as the next level, with its target of 8000 and the mode's score of
		// 9100.
		Assert.Equal(new[] { "3", "8000", "9100" }, new[] { "txt_nextlevel", "txt_targetscore", "txt_yourscore" }.Select(Text));
		AssertButtonsLead("levelup", ("btn_next", "gameplay"), ("btn_replay", "gameplay"), ("btn_mainmenu", "main"));
	}

	[Fact]
	public void GameOverScreenShowsScoresAndSavesClearsOrReplays()
	{
		PlayerPrefs.SetInt(Cls.Pp_muc_do, 1);
		PlayerPrefs.SetInt(Cls.Pp_level_max_hard, 2);
		PlayerPrefs.SetInt(Cls.Pp_temp_score_hard, 1500);
		PlayerPrefs.SetInt(Cls.Pp_score_hard, 2500);
		PlayerPrefs.SetInt(Cls.Pp_score_max, 2000);
		Load("gameover");
		// The best score shown is the mode's score, 2500, not Pp_score_max's 2000, and the latest
		// score comes from the temp key.
		Assert.Equal(new[] { "2500", "2", "1500" }, new[] { "txt_bestscore", "txt_level", "txt_yourscore" }.Select(Text));
		Do("click btn_clear");
		Assert.False(PlayerPrefs.HasKey(Cls.Pp_score_max));
		Do("click btn_save");
		Assert.Equal("savescore", Application.loadedLevelName);
		Do("click btn_cancel", "click btn_replay");
		Assert.Equal("gameplay", Application.loadedLevelName);
	}

	[Fact]
	public void SettingsKeepTheVolumeAndApplyItAtTheNextScene()
	{
		PlayerPrefs.SetFloat(Cls.Pp_sound, 0.5f);
		Load("setting");
		UISlider slider = GameObject.FindWithTag("slider_volumn").GetComponent<UISlider>();
		Assert.Equal(0.5f, slider.value);
		// From 0.5 the music button first gives full volume, then mute.
		Do("click btn_music");
		Assert.Equal(1, slider.value);
		Do("click btn_music");
		Assert.Equal(0, slider.value);
		// The slid value is saved to Pp_sound and applied to AudioListener once the next scene
		// loads.
		Do("slide 0.25", "click btn_play");
		Assert.Equal("gameplay", Application.loadedLevelName);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat(Cls.Pp_sound));
		Assert.Equal(0.25f, AudioListener.volume);
		Load("setting");
		Do("click btn_mainmenu");
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Fact]
	public void ExitScreenQuitsOrGoesBackToTheMenu()
	{
		Load("exit");
		Do("click btn_no");
		Assert.Equal("main", Application.loadedLevelName);
		Assert.False(Engine.quit);
		Load("exit");
		Do("click btn_yes");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void BackgroundMusicIsMadeOnceAndKeptAcrossScenes()
	{
		Load("main");
		Do("wait 0.1");
		AudioSource music = GameObject.FindWithTag("sound_control").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Do("click btn_setting", "click btn_mainmenu");
		Assert.Equal("main", Application.loadedLevelName);
		// Back on main after settings the sound object is not made again: one controller, the same
		// AudioSource.
		Assert.Single(Object.FindObjectsOfType<cls_sound_ctrl>());
		Assert.Same(music, Object.FindObjectOfType<cls_sound_ctrl>().GetComponent<AudioSource>());
	}

	[Fact]
	public void ViewportCameraFitsTheRectangleBetweenItsMarkers()
	{
		Load("highscore");
		Camera viewport = Object.FindObjectOfType<UIViewport>().GetComponent<Camera>();
		Rect r = viewport.rect;
		// The expected rect as fractions of 480 and 800, compared within 1e-5 since the rect holds
		// floats.
		Assert.Equal(new[] { 25.5 / 480, 100.0 / 800, 429.0 / 480, 600.0 / 800 }, new double[] { r.x, r.y, r.width, r.height }, (a, b) => System.Math.Abs(a - b) < 1e-5);
		Assert.Equal(0.75f, viewport.orthographicSize);
	}

	[Fact]
	public void SizePanelWorksOutItsCellSize()
	{
		Load("gameplay");
		cls_size size = Object.FindObjectOfType<cls_size>();
		Assert.Equal((72f, 75f), (size._x, size._y));
	}
}
