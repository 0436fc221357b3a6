// The start: does the engine's part. It registers a builder for each scene in build order (each makes the
// objects that the scene would hold, with blank placeholder art and sound), loads `main` or the scene
// named as its argument, and runs frames on typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Launcher
{
	/// <summary>The save-score input's default text.</summary>
	public const string DefaultName = "Your name";

	/// <summary>
	/// Arguments after the first are ignored, and with none the main scene is loaded. Commands are
	/// then read until a quit or the end of input, and each one's output is written as soon as it
	/// returns.
	/// </summary>
	public static void Main(string[] args)
	{
		Register();
		Engine.Load(args.Length > 0 ? args[0] : "main");
		// One frame runs before the first prompt, so every behaviour the scene built has had its
		// Start and one Update call.
		Engine.Frame();
		Console.WriteLine("scene: " + Application.loadedLevelName + " (commands: click NAME, tile X Y, type TEXT, slide VALUE, key escape, wait SECONDS, show, quit)");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Console.Write(Do(line));
		// End of input also goes through Application.Quit, which saves PlayerPrefs to their file.
		// After a quit command the loop stops and this line does nothing.
		if (!Engine.quit) Application.Quit();
	}

	/// <summary>Runs one typed command; a touch, a key or typing is followed by a second of game time.</summary>
	public static string Do(string line)
	{
		// The line is split at the first space only, so the argument keeps its own spaces: "type
		// Ann Lee" gives the command type and the text "Ann Lee". An empty line gives one empty
		// word, which the empty case takes.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
			case "click":
				// GameObject.Find returns the first live object with exactly that name, so if
				// names repeat only the earliest one made is clicked. OnClick goes to every
				// behaviour on that object, and no error is raised when none answers.
				GameObject target = GameObject.Find(arg);
				if (target == null) return "no object " + arg + "\n";
				target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				break;
			case "tile":
				// "tile 3 5" gives xy = {3, 5}, which is the fruit at column 3, row 5. A word that
				// is not a number makes int.Parse throw.
				int[] xy = arg.Split(' ').Select(int.Parse).ToArray();
				cls_fruit_item tile = Object.FindObjectsOfType<cls_fruit_item>().FirstOrDefault(t => t.point.x == xy[0] && t.point.y == xy[1]);
				if (tile == null) return "no fruit at " + arg + "\n";
				tile.OnClick();
				break;
			case "type":
				// This sets the save-score scene's name label directly, and an empty argument puts
				// back the default text.
				Object.FindObjectOfType<cls_savescore_ctrl>()._go_input.GetComponent<UILabel>().text = arg == string.Empty ? DefaultName : arg;
				break;
			case "slide":
				// The value is parsed with the invariant culture, so "0.5" means one half whatever
				// the machine's locale is. The slider is found by the tag that the setting scene's
				// builder gives it.
				GameObject.FindWithTag("slider_volumn").GetComponent<UISlider>().value = float.Parse(arg, CultureInfo.InvariantCulture);
				break;
			case "key":
				// The argument is not read, so any key command presses Escape for the next frame.
				Engine.Press(KeyCode.Escape);
				break;
			case "wait":
				// Only the given time runs, rounded to whole 1/30 s frames: "wait 2" runs 60
				// frames and "wait 0.01" runs none. It skips the extra second that the other
				// actions get.
				Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				return string.Empty;
			case "show":
				return Show();
			case "quit":
				Application.Quit();
				return string.Empty;
			case "":
				return string.Empty;
			default:
				return "unknown command " + words[0] + "\n";
		}
		// Clicks, typing, slides and key presses are followed by 30 frames, so the game's
		// reactions and short coroutines finish before the next command.
		Engine.Run(1f);
		return string.Empty;
	}

	/// <summary>The screen as text.</summary>
	public static string Show()
	{
		var s = new StringBuilder("scene: " + Application.loadedLevelName + "\n");
		UIGrid rows = Object.FindObjectOfType<UIGrid>();
		// A label whose grandparent is the high-score grid belongs to a row, so it is left out
		// here and printed with its row further down. With no grid, every label is listed.
		foreach (UILabel l in Object.FindObjectsOfType<UILabel>().Where(l => rows == null || l.transform.parent?.parent != rows.transform))
			s.Append("label " + l.name + ": " + l.text + "\n");
		GameObject score = GameObject.Find("score");
		if (score != null)
			s.Append("score: " + string.Concat(score.GetComponentsInChildren<UISprite>().Select(d => d.spriteName.Substring(1))) + "\n");
		cls_fruit_item[] tiles = Object.FindObjectsOfType<cls_fruit_item>();
		// The board is printed top row first, from y 9 down to 0, with columns 0 to 8 in each row.
		// A cell with no tile, or with an empty sprite name, shows as "..".
		for (int y = 9; y >= 0 && tiles.Length > 0; y--)
			s.Append("board " + y + ": " + string.Join(" ", Enumerable.Range(0, 9).Select(x => tiles.FirstOrDefault(t => t.point.x == x && t.point.y == y))
				.Select(t => t == null || t.GetComponent<UISprite>().spriteName == string.Empty ? ".." : t.GetComponent<UISprite>().spriteName)) + "\n");
		foreach (cls_pause_ctrl p in Object.FindObjectsOfType<cls_pause_ctrl>())
			s.Append("pause panel: " + (p.transform.localScale == Vector3.zero ? "hidden" : "shown") + "\n");
		foreach (string panel in new[] { "win(Clone)", "game_over(Clone)" })
			if (GameObject.Find(panel) != null) s.Append("panel " + panel.Replace("(Clone)", "") + ": shown\n");
		for (int i = 0; rows != null && i < rows.transform.childCount; i++)
		{
			GameObject row = rows.transform.GetChild(i).gameObject;
			// GetComponentsInChildren lists the row's own sprite first, so index 1 is the medal
			// child's sprite. A disabled medal prints as "-".
			UISprite medal = row.GetComponentsInChildren<UISprite>()[1];
			s.Append("row " + row.name + ": " + (medal.enabled ? medal.spriteName : "-") + " | "
				+ string.Join(" | ", row.GetComponentsInChildren<UILabel>().Select(l => l.text)) + "\n");
		}
		if (UITooltip.text != null) s.Append("tooltip: " + UITooltip.text + "\n");
		GameObject slider = GameObject.FindWithTag("slider_volumn");
		s.Append("volume: " + AudioListener.volume + (slider != null ? ", slider " + slider.GetComponent<UISlider>().value : "") + "\n");
		if (Engine.phone.Count > 0) s.Append("phone asked: " + string.Join(", ", Engine.phone) + "\n");
		// Clearing the list here means each show reports only the phone calls made since the
		// previous show.
		Engine.phone.Clear();
		return s.ToString();
	}

	public static void Register()
	{
		// The order of registration sets the indices used by Application.LoadLevel(int): main is
		// 0, gameplay 1, and so on up to exit at 7. Registering a name again replaces its builder
		// and moves it to the end.
		Engine.RegisterScene("main", () =>
		{
			Common();
			Buttons(null, "btn_play", "btn_hard", "btn_setting", "btn_score");
			Go("exit", null, typeof(exit));
		});
		Engine.RegisterScene("gameplay", Gameplay);
		Engine.RegisterScene("levelup", () =>
		{
			Common();
			Labels("txt_targetscore", "txt_nextlevel", "txt_yourscore");
			Go("levelup", null, typeof(cls_levelup_ctrl));
			Buttons(null, "btn_mainmenu", "btn_next", "btn_replay");
		});
		Engine.RegisterScene("gameover", () =>
		{
			Common();
			Labels("txt_bestscore", "txt_level", "txt_yourscore");
			Go("gameover", null, typeof(cls_gameover_ctrl));
			Buttons(null, "btn_save", "btn_clear", "btn_replay");
		});
		Engine.RegisterScene("savescore", () =>
		{
			Common();
			UILabel input = Go("txt_name", Go("input_name", null), typeof(UILabel)).GetComponent<UILabel>();
			input.text = DefaultName;
			Go("btn_save", null, typeof(BoxCollider), typeof(cls_savescore_ctrl)).GetComponent<cls_savescore_ctrl>()._go_input = input.gameObject;
			Buttons(null, "btn_mainmenu", "btn_highscore", "btn_cancel");
		});
		Engine.RegisterScene("setting", () =>
		{
			Common();
			Go("slider_volumn", null, typeof(UISlider)).tag = "slider_volumn";
			Go("setting", null, typeof(cls_setting_ctrl));
			Buttons(null, "btn_music", "btn_mainmenu", "btn_play");
		});
		Engine.RegisterScene("highscore", Highscore);
		Engine.RegisterScene("exit", () =>
		{
			Common();
			Buttons(null, "btn_yes", "btn_no");
		});
	}

	static void Gameplay()
	{
		Common();
		// Objects made while MakingAssets is true are prefabs: they stay out of the scene and are
		// never woken, and the game only clones them. The flag must be cleared afterwards, or the
		// objects below would become prefabs too.
		Engine.MakingAssets = true;
		GameObject fruit = Go("fruit", null, typeof(UISprite), typeof(cls_fruit_item), typeof(BoxCollider));
		GameObject bg = Go("bg", null, typeof(UISprite));
		GameObject plus = Go("score_plus", null, typeof(UILabel), typeof(cls_score_plus));
		GameObject bonus = Go("txt_bonus", null, typeof(UILabel));
		GameObject win = Go("win", null, typeof(UISprite));
		GameObject over = Go("game_over", null, typeof(UISprite));
		GameObject effect2 = Go("effect2", null, typeof(UISprite), typeof(cls_effect));
		GameObject destroy = Go("effect_destroy", null, typeof(UISprite), typeof(cls_destroy));
		destroy.GetComponent<cls_destroy>()._time = 0.5f;
		GameObject column = Go("effect_column", null, typeof(UISprite), typeof(cls_effect));
		GameObject row = Go("lighting_row", null, typeof(UISprite), typeof(cls_effect));
		GameObject good = Go("good", null, typeof(UISprite), typeof(cls_effect_ctrl));
		GameObject excellent = Go("excellent", null, typeof(UISprite), typeof(cls_effect_ctrl));
		GameObject super = Go("super", null, typeof(UISprite), typeof(cls_effect_ctrl));
		Engine.MakingAssets = false;

		// Fields can be assigned after AddComponent because Engine.Load holds back every Awake
		// until the builder returns, so the game system wakes with all of them set.
		GameObject system = Go("game_system", null, typeof(cls_game_system), typeof(cls_score_ctrl));
		cls_game_system game = system.GetComponent<cls_game_system>();
		game.grid = Go("grid", null);
		game.fruitItemPrefab = fruit;
		game._go_bg = bg;
		game._go_score_plus = plus;
		game._go_bonus = bonus;
		game._go_win = win;
		game._go_gameover = over;
		game._effect2 = effect2;
		game._effect_destroy = destroy;
		game._effect_column = column;
		game._lighting_row = row;
		game._lighting_column = column;
		game._good = good;
		game._excellent = excellent;
		game._super = super;
		game._sound_items = new[] { "destroy", "rows", "lose", "win" }.Select(n => new AudioClip(n)).ToArray();

		GameObject size = Go("panel_grid", null, typeof(UIPanel), typeof(cls_size));
		size.tag = "sizegrid";
		size.GetComponent<UIPanel>().viewSize = new Vector2(432, 600);
		Labels("txt_target", "txt_stage");
		// Labels makes untagged objects, so each one is found by name and tagged here.
		GameObject.Find("txt_target").tag = "txt_target";
		GameObject.Find("txt_stage").tag = "txt_stage";
		GameObject score = Go("score", null);
		score.tag = "score";
		score.transform.localPosition = new Vector3(0, 350);
		for (int i = 0; i < 6; i++) Go("digit" + i, score, typeof(UISprite));
		Buttons(null, "btn_music", "btn_pause");
		Buttons(Go("Buttons", null, typeof(cls_pause_ctrl)), "btn_resume", "btn_replay", "btn_menu");
	}

	static void Highscore()
	{
		Common();
		Engine.MakingAssets = true;
		GameObject item = Go("item", null, typeof(UISprite));
		Go("medal", item, typeof(UISprite));
		Go("txt_name", item, typeof(UILabel));
		Go("txt_score", item, typeof(UILabel));
		Go("txt_rank", item, typeof(UILabel));
		Engine.MakingAssets = false;

		GameObject main = Go("Main Camera", null, typeof(Camera));
		main.tag = "MainCamera";
		// Screen.height is 800 here, so integer division gives an orthographic size of 400.
		main.GetComponent<Camera>().orthographicSize = Screen.height / 2;
		GameObject view = Go("scrollview", null, typeof(UIPanel), typeof(cls_highscore_ctrl));
		view.tag = "scollview";
		view.GetComponent<UIPanel>().viewSize = new Vector2(429, 600);
		cls_highscore_ctrl list = view.GetComponent<cls_highscore_ctrl>();
		list._go_root_grid = Go("grid", view, typeof(UIGrid));
		list._go_item = item;
		// The viewport corners sit at half of the scroll view's 429 by 600 size, that is ±214.5
		// across and ±300 up and down, relative to the view.
		UIViewport viewport = Go("Viewport Camera", null, typeof(Camera), typeof(UIViewport)).GetComponent<UIViewport>();
		(viewport.topLeft = Go("top_left", view).transform).localPosition = new Vector3(-214.5f, 300);
		(viewport.bottomRight = Go("bottom_right", view).transform).localPosition = new Vector3(214.5f, -300);
		Go("txt_loading", null, typeof(UILabel)).tag = "loading";
		Buttons(null, "btn_loadmore", "btn_back", "btn_exit");
	}

	/// <summary>What every scene holds: cls_last_scene with its sound prefab.</summary>
	static void Common()
	{
		Engine.MakingAssets = true;
		// The sound object is a prefab, so its AudioSource is never woken. Its tag and music clip
		// are set on the prefab itself.
		GameObject sound = Go("sound", null, typeof(cls_sound_ctrl), typeof(AudioSource));
		Engine.MakingAssets = false;
		sound.tag = "sound_control";
		sound.GetComponent<AudioSource>().clip = new AudioClip("music");
		Go("last_scene", null, typeof(cls_last_scene)).GetComponent<cls_last_scene>()._sound = sound;
	}

	static GameObject Go(string name, GameObject parent, params Type[] components)
	{
		// While Engine.MakingAssets is set, the new object is a prefab. Otherwise it joins the
		// scene, and each added component is woken, or queued until the build ends when a scene is
		// loading.
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static void Labels(params string[] names)
	{
		foreach (string name in names) Go(name, null, typeof(UILabel));
	}

	/// <summary>A button: a collider and cls_buttons_ctrl, its child 0 a sprite.</summary>
	static void Buttons(GameObject parent, params string[] names)
	{
		foreach (string name in names) Go("sprite", Go(name, parent, typeof(BoxCollider), typeof(cls_buttons_ctrl)), typeof(UISprite));
	}
}
