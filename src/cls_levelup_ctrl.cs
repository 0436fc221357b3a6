/*
 * Fills the level-up screen with the saved score, next level and target score for the current
 * difficulty.
 */
using UnityEngine;

public class cls_levelup_ctrl : MonoBehaviour {

	cls_public _cls = new cls_public();
	// Use this for initialization
	void Start () {
		UILabel _target = GameObject.Find ("txt_targetscore").GetComponent<UILabel> ();
		UILabel _level = GameObject.Find ("txt_nextlevel").GetComponent<UILabel> ();
		UILabel _score = GameObject.Find ("txt_yourscore").GetComponent<UILabel> ();
		int _level_tmp = 0;
		// Difficulty 0 reads the medium keys and 1 the hard keys, while any other value leaves the
		// labels unchanged.
		switch (PlayerPrefs.GetInt (_cls.Pp_muc_do)) {
		case 0:
			_level_tmp = PlayerPrefs.GetInt (_cls.Pp_level_max_medium);
			_score.text = (PlayerPrefs.GetInt (_cls.Pp_score_medium)).ToString ();
			_level.text = _level_tmp.ToString ();
			_target.text = _cls._target (_level_tmp).ToString ();
			break;
		case 1:
			_level_tmp = PlayerPrefs.GetInt (_cls.Pp_level_max_hard);
			_score.text = (PlayerPrefs.GetInt (_cls.Pp_score_hard)).ToString ();
			_level.text = _level_tmp.ToString ();
			_target.text = _cls._target (_level_tmp).ToString ();
			break;
		}

	}
	
}
