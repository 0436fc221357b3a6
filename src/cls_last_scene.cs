/*
 * Applies the saved sound volume, spawns a sound controller if none is tagged in the scene, and
 * handles Escape outside the main scene by submitting a high score over HTTP and returning to the
 * main scene. A check flag, set on the first press and cleared one second later by Upload, keeps a
 * held key from starting an upload every frame. The first submission attempt only stores a player
 * name fetched from the Android activity. Later attempts send the current difficulty's high score
 * in a GET URL. OnDestroy records the scene name as the last scene.
 */
using UnityEngine;
using System.Collections;
using System;
public class cls_last_scene : MonoBehaviour {

	cls_public _cls = new cls_public();
	public GameObject _sound;
	int check;
	// Use this for initialization
	void Start () {
		// Defaults the volume to full on first run, because GetFloat would otherwise return zero
		// for the missing key.
		if (!PlayerPrefs.HasKey (_cls.Pp_sound)) {
			PlayerPrefs.SetFloat (_cls.Pp_sound,1);
		}
		AudioListener.volume= PlayerPrefs.GetFloat (_cls.Pp_sound);
		if(!GameObject.FindWithTag("sound_control")) {
			Instantiate(_sound);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey (KeyCode.Escape) && !Application.loadedLevelName.Equals(_cls.Sc_main)) {
			if(check==0)
			{
				check=1;
				StartCoroutine(Upload());
			}
			// In the gameplay scene Escape only uploads, and the scene change waits for a
			// successful response in PostHightScore.
			if(!Application.loadedLevelName.Equals(_cls.Sc_game_play))
			{
				Application.LoadLevel(_cls.Sc_main);
			}
		}
	}
	
	void OnDestroy()
	{
		PlayerPrefs.SetString (_cls.Pp_last_scene, Application.loadedLevelName);
	}
	
	IEnumerator Upload()
	{
		UpScore ();
		yield return new WaitForSeconds (1f);
		check = 0;
	}
	
	public void UpScore()
	{
		if (!PlayerPrefs.HasKey (_cls.Pp_name_player)) {
			PlayerPrefs.SetString(_cls.Pp_name_player,getName());
		} else {
			
			int hight_score=0;
			if (PlayerPrefs.GetInt (_cls.Pp_muc_do) == 0) {
				hight_score = PlayerPrefs.GetInt (_cls.Pp_high_score_medium);
			} else {
				hight_score = PlayerPrefs.GetInt (_cls.Pp_high_score_hard);
			}
			string url = cls_public.urlUpScore + "partner_id=1&"
					+ "game_id=" + cls_public.score_id + "&"
					+ "score="+hight_score+"&"
					+ "name=" + WWW.EscapeURL (PlayerPrefs.GetString (_cls.Pp_name_player).Replace (" ", string.Empty)) + "&"
					+ "mark=" + WWW.EscapeURL (SystemInfo.deviceUniqueIdentifier) + "&"
					+ "email=";
			StartCoroutine (PostHightScore (url));
		}
	}
	
	IEnumerator PostHightScore(string _url)
	{
		WWW hs_get = new WWW(_url);
		yield return hs_get;
		if (hs_get.error != null) {
			print ("Error connect server: " + hs_get.error);
		} else {
			Application.LoadLevel (_cls.Sc_main);
		}
	}
	
	public static string getEmail()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		string str = jo.Call<string>("getEmail");        
		Debug.Log (str);
		return str;
	}
	
	
	public static string getName(){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		string str = jo.Call<string>("getName");        
		Debug.Log (str);
		return str;
	}
}
