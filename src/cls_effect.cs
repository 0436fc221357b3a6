/*
 * Plays a one-second rotation from a random plus or minus 45 degrees, then destroys the object.
 */
using UnityEngine;

public class cls_effect : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		int fromAngle = Random.Range (0, 2) == 1?45:-45;
		iTween.RotateFrom (this.gameObject, new Vector3 (0f, 0f, fromAngle), 1f);
		Destroy (this.gameObject, 1f);
	}
}
