/*
 * Holds the server endpoints as public string fields, several ending with an empty packageName
 * parameter, and lets the constructor repoint all of them at another server.
 */
using UnityEngine;

public class URL
{
    #region      设置URL

     public string WISH_VRESSENCEAPPS = "http://203.0.113.10/WelrenoHelper/android/vrEssenceApps.php ";
     public string WISH_VRAPPS="http://203.0.113.10/WelrenoHelper/android/vrApps";
     public string WISH_VRHOMEAPPS = "http://203.0.113.10/WelrenoHelper/android/vrHomeApps";

     public string WISH_VRAPPLOGO= "http://203.0.113.10/WelrenoHelper/android/vrAppLogo.php?packageName=";
    public string WISH_VRSCREENSHORT = "http://203.0.113.10/WelrenoHelper/android/vrScreenshort.php?packageName=";
     public string WISH_VRAPPURL = "http://203.0.113.10/WelrenoHelper/android/vrAppUrl.php?packageName=";
     public string WISH_LOADTEXTURE= "http://203.0.113.10:81/media/";

     public string WISH_VRAPPDETAIL = "http://203.0.113.10/WelrenoHelper/android/vrAppDetail.php?packageName=";
     public string WISH_DOWNLOAD = "http://203.0.113.10:81/media/apks/files/";

     public string WISH_VRIFGAMEAPPS = "http://203.0.113.10/WelrenoHelper/android/vrIfGameApps";
    #endregion

    // 设置WELRENO_SERVER（如 http://127.0.0.1:8080）时，接口和资源都指向该服务器
    public URL()
    {
        // When the server environment variable is unset or empty, the built-in values stay.
        string server = System.Environment.GetEnvironmentVariable("WELRENO_SERVER");
        if (string.IsNullOrEmpty(server))
            return;
        // Every public field is cast to string, so a non-string public field would throw here. The
        // host with port 81 is replaced before the bare host; in the other order, the bare-host
        // match would leave :81 after the new server value.
        foreach (System.Reflection.FieldInfo field in GetType().GetFields())
            field.SetValue(this, ((string)field.GetValue(this)).Replace("http://203.0.113.10:81", server).Replace("http://203.0.113.10", server));
    }
}
