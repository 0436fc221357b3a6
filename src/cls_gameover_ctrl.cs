/*
 * Fills the game-over screen's your-score, best-score and level labels from PlayerPrefs, choosing
 * the medium or hard keys by the stored difficulty value. It raises the stored best score when the
 * current mode's score matches or exceeds it.
 */
using UnityEngine;

public class cls_gameover_ctrl : MonoBehaviour {

	cls_public _cls = new cls_public (); 
	// Use this for initialization
	public void Start () {
		int level_max = 0;

		UILabel txt_best_score = GameObject.Find ("txt_bestscore").GetComponent<UILabel> ();
		UILabel txt_level = GameObject.Find ("txt_level").GetComponent<UILabel> ();
		UILabel txt_your_score=  GameObject.Find ("txt_yourscore").GetComponent<UILabel> ();
		// Any value other than 0 or 1 leaves both score labels untouched, and the level label
		// shows 0.
		switch (PlayerPrefs.GetInt (_cls.Pp_muc_do)) {
		case 0:
			level_max = PlayerPrefs.GetInt (_cls.Pp_level_max_medium);
			txt_your_score.text=PlayerPrefs.GetInt (_cls.Pp_temp_score_medium).ToString();
			if(PlayerPrefs.GetInt (_cls.Pp_score_medium)>=PlayerPrefs.GetInt(_cls.Pp_score_max)){
				PlayerPrefs.SetInt(_cls.Pp_score_max,PlayerPrefs.GetInt (_cls.Pp_score_medium));
			}
			txt_best_score.text=PlayerPrefs.GetInt(_cls.Pp_score_max).ToString();
			break;
		case 1:
			level_max = PlayerPrefs.GetInt (_cls.Pp_level_max_hard);
			txt_your_score.text=PlayerPrefs.GetInt (_cls.Pp_temp_score_hard).ToString();
			if(PlayerPrefs.GetInt (_cls.Pp_score_hard)>=PlayerPrefs.GetInt(_cls.Pp_score_max)){
				PlayerPrefs.SetInt(_cls.Pp_score_max,PlayerPrefs.GetInt (_cls.Pp_score_hard));
			}
			txt_best_score.text=PlayerPrefs.GetInt(_cls.Pp_score_max).ToString();
			break;
		default:
			break;
		}
		txt_level.text = level_max.ToString ();
	}
}
