/*
 * Shows the running score as six digit sprites next to the stage's target, loading the score,
 * stage and target from PlayerPrefs by difficulty in Start.
 */
using UnityEngine;

public class cls_score_ctrl: MonoBehaviour {

	public int _score ;
	public int _level;
	public int _target;
	cls_public _cls=new cls_public();
	UILabel txt_target;
	UILabel txt_stage;
	// Use this for initialization
	void Start () {
		txt_target=GameObject.FindWithTag(_cls.Tag_txt_target).GetComponent<UILabel>();
		txt_stage=GameObject.FindWithTag(_cls.Tag_txt_stage).GetComponent<UILabel>();
		switch (PlayerPrefs.GetInt(_cls.Pp_muc_do)) {
		case 0:
			_score=PlayerPrefs.GetInt(_cls.Pp_score_medium);
			txt_stage.text=PlayerPrefs.GetInt(_cls.Pp_level_max_medium).ToString();
			_target=_cls._target(PlayerPrefs.GetInt(_cls.Pp_level_max_medium));
			break;
		case 1:
			_score=PlayerPrefs.GetInt(_cls.Pp_score_hard);
			txt_stage.text=PlayerPrefs.GetInt(_cls.Pp_level_max_hard).ToString();
			_target=_cls._target(PlayerPrefs.GetInt(_cls.Pp_level_max_hard));
			break;
		default:
			break;
		}
		txt_target.text="[abd0bc]"+_target+"[-]";
	}
	
	// Update is called once per frame
	void Update () {
		if (_score >= 999999) {
			_score=999999;
		}
		// Clamps the score to six digits and zero-pads it, so 42 becomes 000042, and child i of
		// the score object gets sprite n plus digit i.
		char[] score = _score.ToString ().PadLeft (6, '0').ToCharArray ();
		for (int i = 0; i <6; i++) {
			GameObject spr_score = GameObject.Find("score").transform.GetChild(i).gameObject;
			spr_score.GetComponent<UISprite> ().spriteName="n"+score[i];
		}
		// Once the target is reached, the label switches colour tag, and nothing switches it back
		// if the score drops.
		if(_score>=_target){
			txt_target.text="[279feb]"+_target+"[-]";
		}
	}
}
