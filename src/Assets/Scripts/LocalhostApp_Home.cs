/*
 * Asks the Android activity for installed apps on Start. When DesktopJson receives a reply whose
 * first key is package_name, it saves the reply to PlayerPrefs under DesktopApp, where
 * BtnState.State reads it. It also sets the Desktop flag to 1 or 0 and, on success, enables the
 * desktop button colliders.
 */
using UnityEngine;

public class LocalhostApp_Home : MonoBehaviour
{
    private string wish_str;

    public GameObject  wish_Desktop1;

    public GameObject  wish_Desktop2;
    // Use this for initialization
    void Start()
    {
        AndroidToDesktop();  

    }
    // 向Android请求Desktop数据
    public void AndroidToDesktop()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("installedapp");
    }
    private void DesktopJson(string Json)
    {

        wish_str = Json;

        if (judge('"' + "package_name" + '"', Json))
        {
            PlayerPrefs.SetString("DesktopApp", Json);
            PlayerPrefs.SetInt("Desktop", 1);
            wish_Desktop1.GetComponent<BoxCollider>().enabled = true;
            // The collider of wish_Desktop2 is enabled only in the scene named Homepage.
            if (Application.loadedLevelName.Equals("Homepage"))
            {
                wish_Desktop2.GetComponent<BoxCollider>().enabled = true;
            }
        }
        else
        {
            // A reply with a different first key sets Desktop to 0 but leaves the earlier
            // DesktopApp string in place.
            PlayerPrefs.SetInt("Desktop", 0);
        }
    }
    // 判断拉取下来Json是否属于本应用界面的
    public bool judge(string JsonName, string Json)
    {
        if (Json.IndexOf('"', Json.IndexOf('"') + 1) < 0)
        {//少于两个引号，没有KEY
            return false;
        }
        Json = Json.Substring(Json.IndexOf('"'), Json.IndexOf('"', (Json.IndexOf('"') + 1)) - Json.IndexOf('"') + 1);

        if (Json.Equals(JsonName))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
