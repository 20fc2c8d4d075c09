/*
 * Chooses at startup between loading Homepage directly and showing wish_LZ. It reads the first
 * line of a marker file, and only when that line is exactly "Two" does it ask the Android activity
 * to create a text file and load Homepage. A missing file or any other value shows wish_LZ.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class Logo : MonoBehaviour {

    public GameObject wish_LZ;

    public bool wish_IsSP;
	public string wish_IO;

    private ArrayList wish_list;
	string test;
    // Use this for initialization
    void Start () {
		test="0";
        if (File.Exists("/mnt/sdcard/welreno/files/CourseFirstStart.txt")) {
			try
			{
                wish_list = LoadFile("/mnt/sdcard/welreno/files", "CourseFirstStart.txt");
				// If the file can't be opened or is empty, wish_IO keeps its inspector value.
				if(wish_list==null||wish_list.Count==0){
					test="0.5";
				}
				else
	            wish_IO = wish_list[0].ToString();
				test="1";
			}
			catch (System.Exception)
			{
				test="1_1";
				wish_IO = "123456";
				// A failure while reading sets wish_IO and rethrows, so Start ends before judge
				// runs.
				throw;
			}
			test="2";
			if (wish_IO != "Two")
			{
				wish_IsSP = false;
				test="3";
			}
			else if (wish_IO == "Two")
			{
				wish_IsSP = true;
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				currentActivity.Call("CreateTextFile","CourseFirstStart.txt", "StoC");
			}
        }else
		{
				test="10";
			wish_IsSP = false;
		}
		judge(wish_IsSP);
	}

	   void OnGUI() {

    }
    void judge(bool DS)
    {
		test="4";
        if (DS)
        {
            //二次启动直接加载首页
            Application.LoadLevel("Homepage");
        }
        else
        {
            //一次启动则需要点击
            wish_LZ.SetActive(true);
        }
		test="5";
    }

    private ArrayList LoadFile(string path,string name)
    {
        StreamReader sr = null;
        try
        {
            // Open failures are logged and give null; read errors propagate to the caller.
            sr = File.OpenText(path + "//" + name);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
            return null;
        }
        string line;
        ArrayList arrlist = new ArrayList();
        while ((line = sr.ReadLine()) != null)
        {
            arrlist.Add(line);
        }
        sr.Close();
        sr.Dispose();
        return arrlist;
    }
}
