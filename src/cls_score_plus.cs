/*
 * Removes this object one and a half seconds after it starts.
 */
using UnityEngine;

public class cls_score_plus : MonoBehaviour {

	void Start () {
		Destroy (this.gameObject, 1.5f);
	}
}
