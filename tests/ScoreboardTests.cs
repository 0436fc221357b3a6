/*
 * Checks the online scores path against the local Scoreboard server, which StartScoreboard runs on
 * the port the game is pointed at. Results are read back from the high-score grid or from
 * TopPlayers; tests that skip StartScoreboard check what happens when no server answers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoreboardTests : GameTest
{
	/// <summary>
	/// One array per grid row: the second sprite's name as the medal, or - when that sprite is
	/// disabled, then every label's text, so a row reads medal, name, score, position.
	/// </summary>
	static string[][] Rows()
	{
		Transform grid = Object.FindObjectOfType<UIGrid>().transform;
		return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).gameObject)
			.Select(r => new[] { r.GetComponentsInChildren<UISprite>()[1] }.Select(m => m.enabled ? m.spriteName : "-")
				.Concat(r.GetComponentsInChildren<UILabel>().Select(l => l.text)).ToArray()).ToArray();
	}

	[Fact]
	public void HighScoresListPagesWithMedalsAndGoBack()
	{
		StartScoreboard();
		for (int i = 1; i <= 35; i++) new WWW(cls_public.urlUpScore + "partner_id=1&game_id=410&score=" + i * 100 + "&name=p" + i + "&mark=m" + i + "&email=");
		Load("savescore");
		Do("click btn_highscore");
		Assert.Equal("highscore", Application.loadedLevelName);
		string[][] rows = Rows();
		Assert.Equal(30, rows.Length);
		// The top three rows carry a medal and an empty position label; from the fourth the
		// position is shown instead.
		Assert.Equal(new[] { "medal_one", "p35", "3500", "" }, rows[0]);
		Assert.Equal(new[] { "medal_three", "p33", "3300", "" }, rows[2]);
		Assert.Equal(new[] { "-", "p32", "3200", "4" }, rows[3]);
		Assert.Equal("", Text("txt_loading"));
		// Load more appends page 2 below page 1, so rows 30 to 34 hold the five lowest scores, p5
		// at position 31.
		Do("click btn_loadmore");
		rows = Rows();
		Assert.Equal(35, rows.Length);
		Assert.Equal(new[] { "-", "p5", "500", "31" }, rows[30]);
		Do("click btn_back");
		Assert.Equal("savescore", Application.loadedLevelName);
	}

	[Fact]
	public void HighScoresShowTheErrorWhenTheScoreboardCannotBeReached()
	{
		Load("highscore");
		Assert.StartsWith("There was an error getting the high score: ", UITooltip.text);
		Assert.Equal("LOADING...", Text("txt_loading"));
		Do("click btn_exit");
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Fact]
	public void SaveScoreSendsTheTypedNameWithTheModesBestScore()
	{
		StartScoreboard();
		PlayerPrefs.SetInt(Cls.Pp_muc_do, 1);
		PlayerPrefs.SetInt(Cls.Pp_high_score_hard, 5000);
		Load("savescore");
		Do("click btn_save");
		Assert.DoesNotContain("<player>", TopPlayers());
		Do("type Ann Lee", "click btn_save");
		// The space is dropped from the typed name, which is also kept in Pp_name_player.
		Assert.Contains("<name>AnnLee</name><score>5000</score>", TopPlayers());
		Assert.Equal("AnnLee", PlayerPrefs.GetString(Cls.Pp_name_player));
		Assert.Equal(5000, PlayerPrefs.GetInt(Cls.Pp_high_score_hard));
		Assert.Equal("main", Application.loadedLevelName);
		AssertButtonsLead("savescore", ("btn_mainmenu", "main"), ("btn_highscore", "highscore"), ("btn_cancel", "gameover"));

		// An input whose label starts empty takes the typed name too.
		Engine.Load("savescore");
		// Engine.Load without a frame lets the label be blanked before the scene's first frame
		// runs, which Load would not allow.
		Object.FindObjectOfType<cls_savescore_ctrl>()._go_input.GetComponent<UILabel>().text = "";
		Engine.Frame();
		Do("type Bo", "click btn_save");
		Assert.Contains("<name>Bo</name><score>5000</score>", TopPlayers());
	}

	[Fact]
	public void BackKeyUploadsTheBestScoreAndGoesToTheMainMenu()
	{
		StartScoreboard();
		PlayerPrefs.SetInt(Cls.Pp_muc_do, 0);
		PlayerPrefs.SetInt(Cls.Pp_high_score_medium, 700);
		Load("setting");
		Do("key escape");
		Assert.Equal("main", Application.loadedLevelName);
		// Back from settings stores the system user name as the player's name but uploads nothing.
		Assert.Equal(System.Environment.UserName, PlayerPrefs.GetString(Cls.Pp_name_player));
		Assert.DoesNotContain("<player>", TopPlayers());

		Load("gameplay");
		// Back from gameplay uploads the medium mode's best score, 700.
		Do("key escape");
		Assert.Contains("<score>700</score>", TopPlayers());
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Fact]
	public void BackKeyInGameplayStaysWhenTheUploadFails()
	{
		PlayerPrefs.SetString(Cls.Pp_name_player, "Ann");
		Load("gameplay");
		Do("key escape");
		Assert.Equal("gameplay", Application.loadedLevelName);
	}
}
