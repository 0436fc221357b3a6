/*
 * Holds the game's shared settings: static scoreboard request URLs built once from a base prefix,
 * and instance strings for tags, scene names, preference keys, backgrounds and medals. Each string
 * has a get/set property that only reads or writes its backing field. Three lookup methods turn a
 * count or level into points. _bonus maps a count of 0–10 to a shrinking bonus. _target and _hard
 * map a level to a score threshold, with a linear formula past the end of the table. The class
 * itself only hands out these keys and numbers; it never calls PlayerPrefs or loads a scene.
 */
using UnityEngine;

public class cls_public : MonoBehaviour {
	
	/// <summary>
	/// score_id is read only while the URL fields below are initialized, so assigning it later
	/// leaves urlTopPlayer and urlgetScore with the old id.
	/// </summary>
	public static string score_id = "410";
	
	/// <summary>
	/// Uses the SCOREBOARD_URL environment variable when it is set and the built-in base otherwise.
	/// ?? only replaces null, so a variable set to an empty string is kept. The base must end with
	/// a slash, because the paths are appended to it directly.
	/// </summary>
	public static string prefix = System.Environment.GetEnvironmentVariable("SCOREBOARD_URL") ?? "http://score.scoreboard.example:8089/sc/";
	
	/// <summary>
	/// Static initializers run in textual order, so prefix is already set here. If these fields
	/// were moved above prefix, they would be built from null, which concatenates as empty, and
	/// lose the base. The trailing ? leaves the query string for the caller.
	/// </summary>
	public static string urlUpScore = prefix + "score.jsp?";
	
	public static string urlEditName = prefix + "editName.jsp";
	
	/// <summary>
	/// Ends at page= so a caller can append the page number, e.g. the base plus
	/// GetDC?game_id=410&amp;page= followed by 2.
	/// </summary>
	public static string urlTopPlayer = prefix + "GetDC?game_id=" + score_id + "&page=";
	
	public static string urlgetScore = prefix + "getDiem?game_id=" + score_id + "&mark=";
	
	#region thiet lap chung
	
	/// <summary>
	/// These are instance fields, so each component instance has its own copy. A value set through
	/// a property on one instance is not seen by the others.
	/// </summary>
	string _tag_level_game = "level_game";
	
	string _tag_level_lock = "level_lock";
	
	string _tag_level_unlock = "level_unlock";
	
	string _tag_slider_volumn = "slider_volumn";
	
	string _tag_txt_target = "txt_target";
	
	string _tag_txt_stage = "txt_stage";
	
	string _tag_score = "score";
	
	string _sc_your_score = "yourscore";
	
	string _sc_game_over = "gameover";
	
	string _sc_game_play = "gameplay";
	
	string _sc_high_score = "highscore";
	
	string _sc_level_up = "levelup";
	
	string _sc_main = "main";
	
	string _sc_setting = "setting";
	
	string _sc_save_score = "savescore";
	
	string _pp_level_max_hard = "_level_max_hard";
	
	string _pp_level_max_medium = "level_max_medium";
	
	string _pp_state_start = "state_start";
	
	string _pp_state_game = "_state_game";
	
	string _pp_sound = "_sound";
	
	string _pp_score_medium = "_score_medium";
	
	string _pp_score_max = "_score_max";
	
	string _pp_score_hard = "_score_hard";
	
	string _pp_last_scene = "_last_scene";
	
	string _pp_muc_do = "_muc_do";
	
	string _pp_temp_score_medium = "_temp_score_medium";
	
	string _pp_temp_score_hard = "_temp_score_hard";
	
	string _pp_high_score_medium = "_high_score_medium";
	
	string _pp_high_score_hard = "_high_score_hard";
	
	string _pp_name_player = "_name_player";
	
	#endregion thiet lap chung
	
	#region background play
	
	string _bg_bgplay = "bgplay";
	
	string _bg_bgplay1 = "bgplay1";
	
	string _bg_bgplay2 = "bgplay2";
	
	#endregion background play
	
	/// <summary>
	/// The leading and trailing spaces and the bracketed markup are returned unchanged, so text
	/// concatenated around this value keeps that spacing.
	/// </summary>
	string _str_bonus = " [ece55b] BONUS:[-] ";
	
	#region Set get thiet lap chung
	
	/// <summary>
	/// These properties are plain pass-throughs with no validation: a setter stores whatever it is
	/// given, null included.
	/// </summary>
	public string Tag_txt_stage
	{
		get
		{
			return _tag_txt_stage;
		}
		set
		{
			_tag_txt_stage = value;
		}
	}
	
	public string Tag_txt_target
	{
		get
		{
			return _tag_txt_target;
		}
		set
		{
			_tag_txt_target = value;
		}
	}
	
	public string Tag_score
	{
		get
		{
			return _tag_score;
		}
		set
		{
			_tag_score = value;
		}
	}
	
	public string Tag_level_unlock
	{
		get
		{
			return _tag_level_unlock;
		}
		set
		{
			_tag_level_unlock = value;
		}
	}
	
	public string Tag_level_lock
	{
		get
		{
			return _tag_level_lock;
		}
		set
		{
			_tag_level_lock = value;
		}
	}
	
	public string Tag_slider_volumn
	{
		get
		{
			return _tag_slider_volumn;
		}
		set
		{
			_tag_slider_volumn = value;
		}
	}

	public string Tag_level_game
	{
		get
		{
			return _tag_level_game;
		}
		set
		{
			_tag_level_game = value;
		}
	}
	
	public string Sc_save_score
	{
		get
		{
			return _sc_save_score;
		}
		set
		{
			_sc_save_score = value;
		}
	}
	
	public string Sc_your_score
	{
		get
		{
			return _sc_your_score;
		}
		set
		{
			_sc_your_score = value;
		}
	}
	
	public string Sc_setting
	{
		get
		{
			return _sc_setting;
		}
		set
		{
			_sc_setting = value;
		}
	}
	
	public string Sc_main
	{
		get
		{
			return _sc_main;
		}
		set
		{
			_sc_main = value;
		}
	}
	
	public string Sc_level_up
	{
		get
		{
			return _sc_level_up;
		}
		set
		{
			_sc_level_up = value;
		}
	}
	
	public string Sc_high_score
	{
		get
		{
			return _sc_high_score;
		}
		set
		{
			_sc_high_score = value;
		}
	}
	
	public string Sc_game_play
	{
		get
		{
			return _sc_game_play;
		}
		set
		{
			_sc_game_play = value;
		}
	}
	
	public string Sc_game_over
	{
		get
		{
			return _sc_game_over;
		}
		set
		{
			_sc_game_over = value;
		}
	}
	
	public string Pp_name_player
	{
		get
		{
			return _pp_name_player;
		}
		set
		{
			_pp_name_player = value;
		}
	}
	
	public string Pp_temp_score_hard
	{
		get
		{
			return _pp_temp_score_hard;
		}
		set
		{
			_pp_temp_score_hard = value;
		}
	}
	
	public string Pp_temp_score_medium
	{
		get
		{
			return _pp_temp_score_medium;
		}
		set
		{
			_pp_temp_score_medium = value;
		}
	}
	
	public string Pp_score_max
	{
		get
		{
			return _pp_score_max;
		}
		set
		{
			_pp_score_max = value;
		}
	}
	
	public string Pp_score_medium
	{
		get
		{
			return _pp_score_medium;
		}
		set
		{
			_pp_score_medium = value;
		}
	}
	
	public string Pp_score_hard
	{
		get
		{
			return _pp_score_hard;
		}
		set
		{
			_pp_score_hard = value;
		}
	}
	
	public string Pp_high_score_medium
	{
		get
		{
			return _pp_high_score_medium;
		}
		set
		{
			_pp_high_score_medium = value;
		}
	}
	
	public string Pp_high_score_hard
	{
		get
		{
			return _pp_high_score_hard;
		}
		set
		{
			_pp_high_score_hard = value;
		}
	}
	
	public string Pp_level_max_medium
	{
		get
		{
			return _pp_level_max_medium;
		}
		set
		{
			_pp_level_max_medium = value;
		}
	}
	
	public string Pp_level_max_hard
	{
		get
		{
			return _pp_level_max_hard;
		}
		set
		{
			_pp_level_max_hard = value;
		}
	}
	
	public string Pp_state_start
	{
		get
		{
			return _pp_state_start;
		}
		set
		{
			_pp_state_start = value;
		}
	}

	public string Pp_sound
	{
		get
		{
			return _pp_sound;
		}
		set
		{
			_pp_sound = value;
		}
	}
	
	public string Pp_muc_do
	{
		get
		{
			return _pp_muc_do;
		}
		set
		{
			_pp_muc_do = value;
		}
	}
	
	public string Pp_last_scene
	{
		get
		{
			return _pp_last_scene;
		}
		set
		{
			_pp_last_scene = value;
		}
	}
	
	public string Pp_state_game
	{
		get
		{
			return _pp_state_game;
		}
		set
		{
			_pp_state_game = value;
		}
	}
	
	public string Bg_bgplay2
	{
		get
		{
			return _bg_bgplay2;
		}
		set
		{
			_bg_bgplay2 = value;
		}
	}
	
	public string Bg_bgplay1
	{
		get
		{
			return _bg_bgplay1;
		}
		set
		{
			_bg_bgplay1 = value;
		}
	}
	
	public string Bg_bgplay
	{
		get
		{
			return _bg_bgplay;
		}
		set
		{
			_bg_bgplay = value;
		}
	}
	
	public string Str_bonus
	{
		get
		{
			return _str_bonus;
		}
		set
		{
			_str_bonus = value;
		}
	}
	#endregion Set get thiet lap chung
	
	#region cong thuc tinh diem
	
	/// <summary>
	/// The bonus follows 2000 - 10*n*(n+1) for n from 0 to 10. For example, 4 gives 2000 - 200 =
	/// 1800 and 10 gives 900. Any other count, including negatives, falls to default and returns 0.
	/// </summary>
	public int _bonus(int _count_item)
	{
		switch(_count_item)
		{
			case 0:
				return 2000; 
			case 1:
				return 1980;
			case 2:
				return 1940;
			case 3:
				return 1880;
			case 4:
				return 1800;
			case 5:
				return 1700;
			case 6:
				return 1580;
			case 7:
				return 1440;
			case 8:
				return 1280;
			case 9:
				return 1100; 
			case 10:
				return 900;
			default :
				return 0;
		}
	}



	
	/// <summary>
	/// Levels 1–40 come from the table. Any other level, including 0 and negatives, returns
	/// level*5000: 0 gives 0, and 41 gives 205000, which is below the 290100 of level 40. The
	/// multiplication is unchecked int arithmetic, so levels above 429496 wrap around.
	/// </summary>
	public int _target(int _level)
	{
		switch(_level)
		{
			case 1:
				return 3000;
			case 2:
				return 5000;
			case 3:
				return 8000;
			case 4:
				return 12000;
			case 5:
				return 16100;
			case 6:
				return 20300;
			case 7:
				return 24600;
			case 8:
				return 29000;
			case 9:
				return 32500;
			case 10:
				return 37100;
			case 11:
				return 41800;
			case 12:
				return 46600;
			case 13:
				return 50500;
			case 14:
				return 55500;
			case 15:
				return 65500;
			case 16:
				return 72500;
			case 17:
				return 79600;
			case 18:
				return 86800;
			case 19:
				return 94100;
			case 20:
				return 104100;
			case 21:
				return 112100;
			case 22:
				return 120200;
			case 23:
				return 128400;
			case 24:
				return 136700;
			case 25:
				return 147700;
			case 26:
				return 156100;
			case 27:
				return 164600;
			case 28:
				return 173200;
			case 29:
				return 181900;
			case 30:
				return 192900;
			case 31:
				return 200700;
			case 32:
				return 209600;
			case 33:
				return 218600;
			case 34:
				return 227700;
			case 35:
				return 240000;
			case 36:
				return 249200;
			case 37:
				return 258500;
			case 38:
				return 267900;
			case 39:
				return 277400;
			case 40:
				return 290100;
			default:
				return _level*5000;
		}
	}

	/// <summary>
	/// Levels 1–15 come from the table. Otherwise the result is level*2400, so 16 gives 38400 and 0
	/// gives 0.
	/// </summary>
	public int _hard(int _level)
	{
		switch(_level)
		{
			case 1: 
				return 1000;
			case 2:
				return 2200;
			case 3: 
				return 3600;
			case 4: 
				return 5200;
			case 5: 
				return 7000;
			case 6: 
				return 8800;
			case 7:
				return 10800;
			case 8: 
				return 13000;
			case 9: 
				return 15400;
			case 10: 
				return 19400;
			case 11: 
				return 21900;
			case 12: 
				return 24500;
			case 13: 
				return 27200;
			case 14: 
				return 30000;
			case 15: 
				return 34000;
			default :
				return _level*2400;
		}
	}
	#endregion cong thuc tinh diem
	
	string _top_one = "medal_one";

	/// <summary>
	/// Top_three can sit above the declaration of _top_three, because C# fields are visible
	/// throughout the class whatever their order.
	/// </summary>
	public string Top_three
	{
		get
		{
			return _top_three;
		}
		set
		{
			_top_three = value;
		}
	}
	
	string _top_two = "medal_two";
	
	string _top_three = "medal_three";

	public string Top_two
	{
		get
		{
			return _top_two;
		}
		set
		{
			_top_two = value;
		}
	}

	public string Top_one
	{
		get
		{
			return _top_one;
		}
		set
		{
			_top_one = value;
		}
	}

}
