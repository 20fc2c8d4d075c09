/*
 * Starts an Android install through the current activity's Java install method, passing this
 * object's package name plus ".apk", the string "null", and the install folder under
 * persistentDataPath.
 */
using UnityEngine;

public class wishButton : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void OnInstallClick()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = androidJavaClass.GetStatic<AndroidJavaObject> ("currentActivity");
		currentActivity.Call ("install", this.gameObject.GetComponent<PackageName> ().package+".apk", "null", Application.persistentDataPath + "/WelrenoApks/Install");

	}
}
