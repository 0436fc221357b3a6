/*
 * Hides the object at start by scaling it to zero.
 */
using UnityEngine;

public class cls_pause_ctrl : MonoBehaviour {

	
	void Start () {
		gameObject.transform.localScale = Vector3.zero;
	}
}
