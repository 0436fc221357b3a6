/*
 * Start stores a sixth of the panel's view width and an eighth of its height.
 */
using UnityEngine;

public class cls_size : MonoBehaviour {
	
	public float _x;
	public float _y;

	// Use this for initialization
	void Start () {
		Vector2 size = GetComponent<UIPanel>().GetViewSize();
		_x = size.x/6; 
		_y = size.y/8;
	}
}
