/*
 * Tests the board on the gameplay scene: the drop-in, clearing a touched group, scoring, falling
 * and closing left, the target display and the end of a board. Each test loads a board with
 * NewBoard, overwrites every cell with SetBoard so the layout is known, drives it through the
 * launcher's commands and reads back sprites, score and labels. The grid is 9 columns by 10 rows,
 * x 0 to 8 and y 0 to 9.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BoardTests : GameTest
{
	static readonly string[] Sprites = { "", "f1", "f2", "f3", "f4", "f6" };

	/// <summary>A medium board (or hard), dropped in, its score and level carried as given.</summary>
	static void NewBoard(int mode = 0, int score = 0)
	{
		// Pp_muc_do picks the mode, 0 medium and 1 hard; the score and level keys set next must be
		// that mode's.
		PlayerPrefs.SetInt(Cls.Pp_muc_do, mode);
		PlayerPrefs.SetInt(mode == 0 ? Cls.Pp_score_medium : Cls.Pp_score_hard, score);
		PlayerPrefs.SetInt(mode == 0 ? Cls.Pp_level_max_medium : Cls.Pp_level_max_hard, 1);
		Load("gameplay");
		Do("wait 2.6");
	}

	/// <summary>Sets every cell's kind (0 empty, 1 to 5) and its sprite, as a board could have dropped in.</summary>
	static void SetBoard(Func<int, int, int> kind)
	{
		foreach (cls_fruit_item t in Object.FindObjectsOfType<cls_fruit_item>())
		{
			t.cell.cellType = (Data.TileTypes)kind(t.point.x, t.point.y);
			t.sprite.spriteName = Sprites[kind(t.point.x, t.point.y)];
		}
	}

	/// <summary>
	/// Kind 1 or 2 alternating like a chessboard, (0,0) giving 1 and (1,0) giving 2, so no two
	/// neighbours make a group.
	/// </summary>
	static int Checkers(int x, int y) { return (x + y) % 2 + 1; }

	static string At(int x, int y)
	{
		return Object.FindObjectsOfType<cls_fruit_item>().Single(t => t.point.x == x && t.point.y == y).sprite.spriteName;
	}

	static string Digits()
	{
		return string.Concat(GameObject.Find("score").GetComponentsInChildren<UISprite>().Select(s => s.spriteName.Substring(1)));
	}

	static int Score { get { return Object.FindObjectOfType<cls_score_ctrl>()._score; } }

	[Fact]
	public void NewBoardDropsNinetyFruitsOfTheModesKinds()
	{
		foreach (var (mode, kinds) in new[] { (0, 3), (1, 5) })
		{
			NewBoard(mode);
			string[] fruits = Object.FindObjectsOfType<cls_fruit_item>().Select(t => t.sprite.spriteName).ToArray();
			Assert.Equal(90, fruits.Length);
			// Medium uses the first three kinds, f1 to f3, and hard all five; each cell also keeps
			// an item1 background sprite.
			Assert.Equal(Sprites.Skip(1).Take(kinds), fruits.Distinct().OrderBy(s => s));
			Assert.Equal(90, Object.FindObjectsOfType<UISprite>().Count(s => s.spriteName == "item1"));
		}
	}

	[Fact]
	public void TouchClearsTheGroupScoresItAndTheBoardFallsAndClosesLeft()
	{
		NewBoard(1);
		// Column 0 and the two lowest fruits of column 1 are one group of 12; a pair stays at the top right.
		SetBoard((x, y) => x == 0 || x == 1 && y < 2 || x == 8 && y > 7 ? 3 : Checkers(x, y));
		Do("tile 0 5");
		Assert.Single(Object.FindObjectsOfType<cls_effect_ctrl>());
		Do("wait 4");
		// A cleared group scores its size squared times 10 in hard and times 5 in medium: 12 by 12
		// by 10 = 1440 here.
		Assert.Equal(12 * 12 * 10, Score);
		for (int y = 0; y < 10; y++)
		{
			// Column 0 emptied, so old column 1 moved into it after its two cleared cells were
			// filled by the fruits above falling: At(0,0) is Checkers(1,2), f2, and the top two
			// cells are empty.
			Assert.Equal(y < 8 ? Sprites[Checkers(1, y + 2)] : "", At(0, y));
			Assert.Equal(Sprites[Checkers(2, y)], At(1, y));
			Assert.Equal("", At(8, y));
		}
		Assert.Equal("f3", At(7, 9));
		Assert.Equal("gameplay", Application.loadedLevelName);
	}

	[Fact]
	public void LoneFruitOrATouchDuringAGroupClearsNothing()
	{
		NewBoard();
		SetBoard((x, y) => y == 0 && x < 2 || y == 9 && x > 6 ? 3 : Checkers(x, y));
		Do("tile 4 4");
		Assert.Equal(0, Score);
		Assert.Equal("f1", At(4, 4));
		// The pair at (0,0) is touched, then (7,9) while it is still clearing; that second touch
		// is ignored, so only 2 by 2 by 5 = 20 scores.
		Launcher.Do("tile 0 0");
		Do("tile 7 9");
		Assert.Equal("f3", At(7, 9));
		Do("wait 1");
		Assert.Equal(2 * 2 * 5, Score);
	}

	[Fact]
	public void ScoreShowsAsSixDigitsAndTheTargetChangesColourOnceReached()
	{
		NewBoard(0, 2990);
		SetBoard((x, y) => y == 0 && x < 2 || y == 9 && x > 6 ? 3 : Checkers(x, y));
		Assert.Equal("002990", Digits());
		// Level 1's target of 3000 shows in one colour until reached; the pair's 20 points take
		// 2990 to 3010 and switch it.
		Assert.Equal("[abd0bc]3000[-]", Text("txt_target"));
		Assert.Equal("1", Text("txt_stage"));
		Do("tile 0 0", "wait 1");
		Assert.Equal("003010", Digits());
		Assert.Equal("[279feb]3000[-]", Text("txt_target"));
	}

	/// <summary>Only the bottom row is left, one pair in it: one touch ends the board with 7 fruits left.</summary>
	static void PlayLastPair(int score)
	{
		NewBoard(0, score);
		// Only row 0 is filled: the kind-3 pair at x 0 and 1 and seven checker fruits with no
		// pair, so the touch leaves nothing to clear.
		SetBoard((x, y) => y > 0 ? 0 : x < 2 ? 3 : Checkers(x, y));
		Do("tile 0 0", "wait 3.5");
		Assert.EndsWith("1440", Text("txt_bonus"));
		Do("wait 2");
	}

	[Fact]
	public void EndOfBoardWithTheTargetReachedGoesUpALevel()
	{
		PlayLastPair(1600);
		Assert.Equal("levelup", Application.loadedLevelName);
		// 1600 + 20 for the pair + 1440 bonus = 3060, past the 3000 target.
		int score = 1600 + 2 * 2 * 5 + 1440;
		Assert.Equal(new[] { 2, score, score, score }, new[] { Cls.Pp_level_max_medium, Cls.Pp_score_medium, Cls.Pp_high_score_medium, Cls.Pp_score_max }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Contains("showFullAdsNormal", Engine.phone);
	}

	[Fact]
	public void EndOfBoardShortOfTheTargetIsGameOver()
	{
		PlayLastPair(0);
		Assert.Equal("gameover", Application.loadedLevelName);
		// 0 + 20 + 1440 = 1460 falls short: the level stays 1, the mode's score goes back to 0 and
		// 1460 is kept as the best.
		Assert.Equal(new[] { 1, 0, 1460 }, new[] { Cls.Pp_level_max_medium, Cls.Pp_score_medium, Cls.Pp_high_score_medium }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal("1460", Text("txt_bestscore"));
		Assert.Contains("showFullAdsNormal", Engine.phone);
	}

	[Fact]
	public void EffectsAndScorePopUpsRemoveThemselves()
	{
		NewBoard();
		SetBoard((x, y) => y == 0 && x < 5 || y == 9 && x > 6 ? 3 : Checkers(x, y));
		Do("tile 0 0");
		Assert.NotEmpty(Object.FindObjectsOfType<cls_effect_ctrl>());
		Assert.NotEmpty(Object.FindObjectsOfType<cls_score_plus>());
		Do("wait 4");
		Assert.Equal(5 * 5 * 5, Score);
		Assert.Empty(Object.FindObjectsOfType<cls_effect_ctrl>());
		Assert.Empty(Object.FindObjectsOfType<cls_effect>());
		Assert.Empty(Object.FindObjectsOfType<cls_destroy>());
		Assert.Empty(Object.FindObjectsOfType<cls_score_plus>());
	}
}
