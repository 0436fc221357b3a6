/*
 * Schedules this GameObject's destruction _time seconds after Start runs.
 */
using UnityEngine;

public class cls_destroy : MonoBehaviour {

	public float _time = 0;
	cls_public _cls = new cls_public();
	void Start(){
		// A zero _time destroys it at the end of the current frame.
		Destroy (gameObject, _time);
	}
}
