/*
 * Grows the object from zero scale while moving it to the world origin over two seconds, then
 * destroys it.
 */
using UnityEngine;

public class cls_effect_ctrl : MonoBehaviour {
	// Use this for initialization
	void Start () {
		iTween.ScaleFrom (this.gameObject, iTween.Hash ("scale", Vector3.zero, "time", 2, "easetype", iTween.EaseType.easeInOutExpo));
		iTween.MoveTo (this.gameObject, iTween.Hash ("position", Vector3.zero, "time", 2, "easetype", iTween.EaseType.easeInOutExpo));
		Destroy (this.gameObject, 2f);
	}
}
