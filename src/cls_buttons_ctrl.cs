/*
 * Handles UI button presses across every menu and gameplay scene. At Start the button sizes its
 * collider to its first child's sprite, anchors to that child, and seeds both maximum-level
 * preferences with 1 if they are missing. A click plays a punch-scale tween, and the scene and
 * button actions run only when that tween finishes. The action is chosen first by the loaded
 * scene's name and then by the button object's name. A name pair that matches no case does
 * nothing.
 */
using UnityEngine;

public class cls_buttons_ctrl : MonoBehaviour {

	cls_public _cls = new cls_public ();

	// Use this for initialization
	void Start () {
		// runOnlyOnce is false so the anchor keeps following the child sprite rather than
		// positioning once.
		UIAnchor _anchor = gameObject.AddComponent<UIAnchor>();
		_anchor.runOnlyOnce = false;
		_anchor.container = transform.GetChild(0).gameObject;
		GetComponent<BoxCollider>().size = transform.GetChild(0).GetComponent<UISprite>().localSize;
	  	// Seeding with 1 means a first run starts each difficulty at level 1.
	  	if (!PlayerPrefs.HasKey (_cls.Pp_level_max_hard)) {
			PlayerPrefs.SetInt (_cls.Pp_level_max_hard, 1);
		}
		if (!PlayerPrefs.HasKey (_cls.Pp_level_max_medium)) {
			PlayerPrefs.SetInt (_cls.Pp_level_max_medium,1);
		}
	}

	void OnClick(){
		// The oncomplete callback is sent by name to this game object, so complete runs about 0.5
		// seconds after the click.
		iTween.PunchScale (gameObject, iTween.Hash (
			"x", 0.2f,
			"y", 0.2f,
			"time", 0.5f,
			"oncomplete", "complete"));
	}

	void complete(){
		switch (Application.loadedLevelName) {
		case "exit":
			switch (gameObject.name) {
			case "btn_yes":
				Application.Quit();
				break;
			case "btn_no":
				Application.LoadLevel(_cls.Sc_main);
				break;
			}
			break;
		case "gameplay":
			switch(gameObject.name){
			case "btn_music":
				// Any nonzero volume counts as on, so this toggles between full volume and silence
				// and greys the icon when muted.
				if(AudioListener.volume > 0){
					AudioListener.volume = 0;
					GetComponentInChildren<UISprite>().color = Color.grey;
				} else {
					AudioListener.volume = 1;
					GetComponentInChildren<UISprite>().color = Color.white;
				}
				// The new volume is saved under the shared sound key, which the settings screen
				// also reads.
				PlayerPrefs.SetFloat(_cls.Pp_sound, AudioListener.volume);
				break;
			case "btn_pause":
				// The pause panel is shown and hidden by scaling the Buttons object to one or zero
				// rather than activating it.
				GameObject.Find("Buttons").transform.localScale = Vector3.one;
				break;
			case "btn_replay":
				Application.LoadLevel(Application.loadedLevel);
				break;
			case "btn_resume":
				GameObject.Find("Buttons").transform.localScale = Vector3.zero;
				break;
			case "btn_menu":
				Application.LoadLevel(_cls.Sc_main);
				break;
			}
			break;
		case "levelup":
			switch(gameObject.name){
			case "btn_mainmenu":
				Application.LoadLevel(_cls.Sc_main);
				break;
			case "btn_next":
				Application.LoadLevel(_cls.Sc_game_play);
				break;
			case "btn_replay":
				Application.LoadLevel(_cls.Sc_game_play);
				break;
			}
			break;
		case "main":
			switch(gameObject.name){
			case "btn_play":
				// The difficulty is stored as 0 for play and 1 for hard, and the level-up screen
				// reads it back.
				PlayerPrefs.SetInt(_cls.Pp_muc_do, 0);
				Application.LoadLevel(_cls.Sc_game_play);
				break;
			case "btn_hard":
				PlayerPrefs.SetInt(_cls.Pp_muc_do, 1);
				Application.LoadLevel(_cls.Sc_game_play);
				break;
			case "btn_setting":
				Application.LoadLevel(_cls.Sc_setting);
				break;
			case "btn_score":
				Application.LoadLevel(_cls.Sc_high_score);
				break;
			}
			break;
		case "savescore":
			switch(gameObject.name){
			case "btn_mainmenu":
				Application.LoadLevel(_cls.Sc_main);
				break;
			case "btn_highscore":
				Application.LoadLevel(_cls.Sc_high_score);
				break;
			case "btn_cancel":
				Application.LoadLevel(_cls.Sc_game_over);
				break;
			}
			break;
		case "setting":
			// The volume slider is looked up by tag before the switch, but only btn_music uses it.
			GameObject _vo = GameObject.FindWithTag (_cls.Tag_slider_volumn);
			switch(gameObject.name){
			case "btn_music":
				// Any slider value other than exactly 1 is set to 1, so a partial volume goes to
				// full before it goes to 0.
				if(_vo.GetComponent<UISlider>().value != 1){
					_vo.GetComponent<UISlider>().value = 1;
				} else {
					_vo.GetComponent<UISlider>().value = 0;
				}
				break;
			case "btn_mainmenu":
				Application.LoadLevel(_cls.Sc_main);
				break;
			case "btn_play":
				Application.LoadLevel(_cls.Sc_game_play);
				break;
			}
			break;
		case "gameover":
			switch(gameObject.name){
			case "btn_save":
				Application.LoadLevel(_cls.Sc_save_score);
				break;
			case "btn_clear":
				// DeleteAll erases every saved preference, including scores, maximum levels and
				// the sound setting.
				PlayerPrefs.DeleteAll();
				break;
			case "btn_replay":
				Application.LoadLevel(_cls.Sc_game_play);
				break;
			}
			break;
		case "highscore":
			switch (gameObject.name) {
			case "btn_loadmore":
				GameObject.FindWithTag ("scollview").SendMessage ("LoadMore");
				break;
			case "btn_back":
				// Returns to whichever scene name was last stored under the last-scene key.
				Application.LoadLevel (PlayerPrefs.GetString (_cls.Pp_last_scene));
				break;
			case "btn_exit":
				Application.LoadLevel(_cls.Sc_main);
				break;
			}
			break;
		}
	}

}
