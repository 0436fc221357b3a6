/*
 * Saves the entered player name and then triggers the score upload through the last-scene object.
 */
using UnityEngine;

public class cls_savescore_ctrl : MonoBehaviour {

	public GameObject _go_input;

	cls_public _cls = new cls_public();
	string _name;
	cls_last_scene _cls_last;
	// Use this for initialization
	void Start () {
		print(PlayerPrefs.GetString (_cls.Pp_name_player));
		_name = _go_input.GetComponent<UILabel> ().text.Trim();
		_cls_last = FindObjectOfType<cls_last_scene> ();
	}

	void OnClick(){
		// Saving happens only when the trimmed text is non-empty and differs from the name last
		// seen, so repeated clicks do not resubmit.
		if(_go_input.GetComponent<UILabel>().text.Trim() != _name && !string.IsNullOrEmpty(_go_input.GetComponent<UILabel>().text.Trim())){
			_name = _go_input.GetComponent<UILabel>().text.Trim ();
			// All spaces are stripped from the stored name.
			PlayerPrefs.SetString (_cls.Pp_name_player, _name.Replace(" ", string.Empty));
			_cls_last.UpScore ();
		}
	}
}
