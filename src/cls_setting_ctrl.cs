/*
 * Links the volume slider to the saved sound preference, with a default of full volume.
 */
using UnityEngine;

public class cls_setting_ctrl : MonoBehaviour {

	GameObject _slider_volumn;
	cls_public _cls = new cls_public ();
	// Use this for initialization
	void Start () {
		if (!PlayerPrefs.HasKey (_cls.Pp_sound)) {
			PlayerPrefs.SetFloat (_cls.Pp_sound, 1);
		}
		_slider_volumn = GameObject.FindWithTag (_cls.Tag_slider_volumn);
		_slider_volumn.GetComponent<UISlider> ().value = PlayerPrefs.GetFloat (_cls.Pp_sound);
	}
	
	// Update is called once per frame
	void Update () {
		// The slider value is written back every frame, so any change is saved at once.
		PlayerPrefs.SetFloat (_cls.Pp_sound, _slider_volumn.GetComponent<UISlider> ().value);
	}
}
