using UnityEngine;

public class cls_sound_ctrl : MonoBehaviour {

	// Use this for initialization
	public void Start ()
    {
        DontDestroyOnLoad(gameObject);
	}
}
