/*
 * On each new Escape press, calls the current Android activity's showDialogGame once. check stays
 * 1 while the key is held, so holding it doesn't repeat the call.
 */
using UnityEngine;

public class exit : MonoBehaviour {
	
	int check;
	
	void Start()
	{
		check = 0;
	}

	void Update () 
	{
	    if (Input.GetKey(KeyCode.Escape))
		{  
			if(check == 0)
			{
				thoat();
				check = 1;
			}
			 
		}
		else
		{
			check = 0;
		}
		
	}
	
	public static void thoat()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("showDialogGame", new object[0]);
	}
}
