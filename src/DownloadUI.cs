/*
 * Fills up to six home-screen slots from a JSON app list fetched with WWW, then downloads each
 * slot's app in turn and shows its progress. Start launches vrHomeApps, which parses the list and
 * calls HomePageShow. HomePageShow writes package names and labels into each slot and starts three
 * coroutines per slot that fill in the logo, the download URL and the size in megabytes. DownLoad,
 * first invoked two seconds later, walks the slots through the static index wish_i and hands each
 * one to wishDownload. progress then polls the temporary file every half second until it becomes
 * the installed file, and moves on to the next slot. Every JSON reply is trimmed by CutOut and its
 * first key checked by judge before use.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.IO;

public class DownloadUI : MonoBehaviour {
    private string wish_vrHomeAppsJson;
    private string wish_vrAppsJson;
    private string wish_vrapplogoJson;

    public HomePage wish_HomePage;

    /// <summary>
    /// Holds the array under "vrHomeApps". It stays null until vrHomeApps succeeds, and
    /// HomePageShow reads it without a null check.
    /// </summary>
    private JsonData wish_JsonDataItem;

    private URL wish_url;

    public Texture wish_MR;

    public UILabel wish_NetWorkUILabelTitle;

    public GameObject wish_JDTextMesh;

    public bool wish_JDIsStart;

    public float wish_JDFileSize;

    public GameObject wish_JDBtn;

    public string wish_JDFile;

    public string wish_WCFile;

    public wishDownload wish_Download;

    public BtnState wish_CheckApp;

    private string wish_Temporarypath;

    private string wish_Installpath;

    private string wish_Filesuffix;

    private string wish_Temporarysuffix;

    /// <summary>
    /// Index of the slot currently being downloaded. It only grows through the `wish_i &lt; 5`
    /// guards, so it runs from 0 to 5. Being static, it is shared by every DownloadUI instance.
    /// </summary>
    public static int wish_i;

    private GameObject wish_progress;

    private float wish_FileDX;

    private string wish_AppPackageName;

    /// <summary>
    /// Last network state this component acted on, where true means connected. ChackNet compares
    /// against it so it reacts only to a change, not on every poll.
    /// </summary>
    private bool wish_NetState;

    public GameObject wish_RefreshBtn;
    // Use this for initialization
    void Start () {
        wish_NetState = true;
        // Partial downloads live in Temporary with the .welreno suffix and finished ones in
        // Install with .apk. DownLoad and progress rebuild these same paths to find the files that
        // wishDownload writes.
        wish_Temporarypath = Application.persistentDataPath + "/WelrenoApks/Temporary";
        wish_Installpath = Application.persistentDataPath + "/WelrenoApks/Install";
        wish_url = new URL();
        // The coroutine runs only up to its first yield here. DownLoad is reached later through
        // HomePageShow's two-second Invoke, so the suffixes assigned below are set before anything
        // uses them.
        StartCoroutine(vrHomeApps());

        wish_Filesuffix = ".apk";
        wish_Temporarysuffix = ".welreno";

        wish_i = 0;
        wish_progress = null;

        // ChackNet runs every half second and GetNetState every two seconds, both starting
        // immediately.
        InvokeRepeating("ChackNet", 0, 0.5f);
        InvokeRepeating("GetNetState", 0, 2);
    }
	
	// Update is called once per frame
	void Update () {
    }

    private void GetNetState()
    {
        // Calls the Java method CheckNetWork on the current Android activity. This depends on the
        // Android player classes being present.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("CheckNetWork");
        }
    }

    private void ChackNet()
    {
        // Net.wish_NetState is read as the string "0" for offline and "1" for online; any other
        // value leaves the UI unchanged.
        switch (Net.wish_NetState)
        {
            case "0":
                if (wish_NetState)
                {
                    wish_RefreshBtn.SetActive(false);
                    wish_NetWorkUILabelTitle.text = "当前无网络连接";
                    wish_NetState = false;
                    // Going offline stops the progress polling, and coming back online does not
                    // restart it here. The public restart method calls DownLoad, which schedules
                    // progress again.
                    StopInvokeRepeating();
                }
                break;
            case "1":
                if (!wish_NetState)
                {
                    wish_RefreshBtn.SetActive(true);
                    wish_NetWorkUILabelTitle.text = string.Empty;
                    wish_NetState = true;
                }
                break;
            default:
                break;
        }
    }

    public void restart()
    {
        DownLoad();
    }

    private void DownLoad()
    {
        // Cancelling both pending invokes first keeps only one DownLoad retry and one progress
        // timer alive, even when restart and a scheduled retry overlap.
        CancelInvoke("DownLoad");
        CancelInvoke("progress");//只留一个进度计时
        if (wish_HomePage.wish_Screen[wish_i].GetComponent<PackageName>().DownLoadUrl == null)
        {//下载地址还没有返回，2秒后再下载
            Invoke("DownLoad", 2);
            return;
        }
        wish_AppPackageName = wish_HomePage.wish_Screen[wish_i].GetComponent<PackageName>().package;
        // When State returns true for this package, no download is started. DownLoad instead
        // recurses into the next slot, stopping once slot 5 has been checked.
        if (!wish_CheckApp.State(wish_AppPackageName))
        {
            wish_Download.DownloadStart(wish_HomePage.wish_Screen[wish_i].GetComponent<PackageName>().DownLoadUrl, wish_HomePage.wish_Screen[wish_i].GetComponent<PackageName>().package, wish_Temporarypath, wish_Installpath, wish_Temporarysuffix, wish_Filesuffix);
            wish_JDFileSize = wish_HomePage.wish_Screen[wish_i].GetComponent<PackageName>().DX;

            wish_JDFile = wish_Temporarypath + "/" + wish_HomePage.wish_Screen[wish_i].GetComponent<PackageName>().package + wish_Temporarysuffix;
            wish_WCFile = wish_Installpath + "/" + wish_HomePage.wish_Screen[wish_i].GetComponent<PackageName>().package + wish_Filesuffix;
            Debug.Log(wish_JDFile);
            // The percentage label is the slot's child named "Progress". If no child has that
            // name, progress is never scheduled and the chain of slots stops here.
            foreach (Transform Transitem in wish_HomePage.wish_Screen[wish_i].transform)
            {
                if (Transitem.name.Equals("Progress"))
                {
                    wish_progress = Transitem.gameObject;
                    InvokeRepeating("progress", 0, 0.5f);
                }
            }
        }
        else
        {
            if (wish_i < 5)
            {
                wish_i = wish_i + 1;
                DownLoad();
            }
        }
    }

    private void progress()
    {
        try
        {
            if (File.Exists(wish_JDFile))
            {
                wish_JDFileSize = wish_HomePage.wish_Screen[wish_i].GetComponent<PackageName>().DX;//文件大小可能晚于下载返回
                // DX stays 0 until vrAppDetail answers, so the tick is skipped rather than
                // dividing by zero.
                if (wish_JDFileSize == 0)
                {
                    return;
                }
                FileInfo TemporaryFile = new FileInfo(wish_JDFile);
                float FileLength = float.Parse(TemporaryFile.Length.ToString("f2"));

                // Both sides are in megabytes. For example, a 52428800-byte partial file gives 50
                // MB, and with DX 200 that is 50 / 200 * 100, shown as "25.00%".
                string schedule = (FileLength / 1024 / 1024 / wish_JDFileSize * 100).ToString("f2");

                wish_progress.GetComponent<UILabel>().text = schedule + "%";
            }
            else
            {
                // Once the temporary file is gone and the .apk exists, wishDownload has finished
                // and moved it. The slot becomes clickable and the next slot's download starts.
                if (File.Exists(wish_WCFile))
                {
                    // If the label already holds the installed text, nothing changes here and the
                    // chain does not advance from this slot.
                    if (!wish_progress.GetComponent<UILabel>().text.Equals("已安装"))
                    {
                        wish_progress.GetComponent<UILabel>().text = "点击安装";
                        wish_progress.transform.parent.GetComponent<BoxCollider>().enabled = true;
                        if (wish_i < 5)
                        {
                            wish_i = wish_i + 1;
                            DownLoad();
                        }
                    }
                }
            }
        }
        catch (System.Exception)
        {
            throw;
        }
    }

    public void StopInvokeRepeating()
    {
        CancelInvoke("progress");
    }

    public void HomePageShow()
    {
        // Fills at most six slots, or fewer when the server list is shorter. wish_Screen needs at
        // least that many entries.
        for (int i = 0; i < 6 && i < wish_JsonDataItem.Count; i++)
        {
            wish_HomePage.wish_Screen[i].GetComponent<PackageName>().package = wish_JsonDataItem[i]["package_name"].ToString();
            foreach (Transform Transitem in wish_HomePage.wish_Screen[i].transform)
            {
                if (Transitem.name.Equals("Name"))
                {
                    Transitem.gameObject.GetComponent<UILabel>().text = wish_JsonDataItem[i]["name"].ToString();
                }
            }
            // The three coroutines finish in no fixed order. DownLoad waits for a non-null
            // DownLoadUrl and progress waits for a non-zero DX, so either may arrive late.
            StartCoroutine(vrAppLogo(wish_JsonDataItem[i]["package_name"].ToString(), wish_HomePage.wish_Screen[i]));

            StartCoroutine(vrDownLoadAppFileName(wish_JsonDataItem[i]["package_name"].ToString(), wish_HomePage.wish_Screen[i]));

            StartCoroutine(vrAppDetail(wish_JsonDataItem[i]["package_name"].ToString(), wish_HomePage.wish_Screen[i]));
        }
        Invoke("DownLoad", 2);
    }

    IEnumerator vrHomeApps()
    {
        WWW wish_www = new WWW(wish_url.WISH_VRHOMEAPPS);
        yield return wish_www;
        if (string.IsNullOrEmpty(wish_www.error))
        {
            wish_vrHomeAppsJson = wish_www.text;
#region 去除头部无效信息
            wish_vrHomeAppsJson = CutOut(wish_vrHomeAppsJson);
#endregion
            JsonData jd = JsonMapper.ToObject(wish_vrHomeAppsJson);
            // judge checks that the first key of the trimmed text is exactly "vrHomeApps" before
            // that member is read.
            if (judge('\"' + "vrHomeApps" + '\"', wish_vrHomeAppsJson))
            {
                wish_JsonDataItem = jd["vrHomeApps"];
                HomePageShow();
            }
            else
            {
                Debug.Log("Json出错！ 首页信息无法解析！内容为：" + wish_vrHomeAppsJson + "\nURL为：" + wish_url.WISH_VRHOMEAPPS);
            }
        }
        else
        {
            wish_vrHomeAppsJson = wish_www.error;
            Debug.LogError(wish_www.error + "Json出错！網絡異常！！");
            yield return null;
        }
    }

    IEnumerator vrAppLogo(string packageName, GameObject gameObj)
    {
        WWW wish_www = new WWW(wish_url.WISH_VRAPPLOGO + packageName);
        // After 10 seconds an unfinished request shows the default texture wish_MR. The request is
        // not cancelled, so a late success still goes on to LoadTexture.
        StartCoroutine(TimeOut(wish_www,gameObj,10));
        yield return wish_www;
        if (string.IsNullOrEmpty(wish_www.error))
        {
            wish_vrapplogoJson = wish_www.text;
#region 去除头部无效信息
            wish_vrapplogoJson = CutOut(wish_vrapplogoJson);
#endregion
            JsonData jd = JsonMapper.ToObject(wish_vrapplogoJson);
            if (judge('\"' + "vrAppLogo" + '\"', wish_vrapplogoJson))
            {
                JsonData JsonDataItem = jd["vrAppLogo"];
                // Only the first entry's pic_vr is used. LoadTexture treats it as a path appended
                // to WISH_LOADTEXTURE.
                wish_vrapplogoJson = JsonDataItem[0]["pic_vr"].ToString();
                StartCoroutine(LoadTexture(wish_vrapplogoJson, gameObj));

            }
            else
            {
                gameObj.GetComponent<UITexture>().mainTexture =wish_MR;
                Debug.LogError("Json出错！图片途径解析有误! Json 内容为：" + wish_vrapplogoJson + "\nURL为：" + wish_url.WISH_VRAPPLOGO + packageName);
            }
        }
        else
        {
            gameObj.GetComponent<UITexture>().mainTexture = wish_MR;
            Debug.LogError(wish_www.error);
            yield return null;
        }
    }

    IEnumerator LoadTexture(string url, GameObject gameObj)
    {
        // The full image URL is stored on the slot so Refresh can reload the same image later.
        gameObj.gameObject.GetComponent<PackageName>().TextureURL = wish_url.WISH_LOADTEXTURE + url;
        WWW wish_www = new WWW(wish_url.WISH_LOADTEXTURE + url);
        StartCoroutine(TimeOut(wish_www, gameObj, 30));
        yield return wish_www;
        if (string.IsNullOrEmpty(wish_www.error))
        {
            gameObj.GetComponent<UITexture>().mainTexture = wish_www.texture;
            // The "Application" tag is set only when the logo download succeeded.
            gameObj.tag = "Application";
        }
        else
        {
            gameObj.GetComponent<UITexture>().mainTexture = wish_MR;
            Debug.Log(wish_www.error + " Json出错！ 图片无法下载！URL：" + wish_url.WISH_LOADTEXTURE + url);
            yield return null;
        }
    }

    /// <summary>
    /// Only swaps in the default texture when the request is still running after the given seconds.
    /// It neither aborts the request nor stops a later success from replacing the texture.
    /// </summary>
    IEnumerator TimeOut(WWW www, GameObject gameObj, int TimeOut)
    {
        yield return new WaitForSeconds(TimeOut);

        if (!www.isDone)
        {
            gameObj.GetComponent<UITexture>().mainTexture = wish_MR;
        }
    }

    IEnumerator RefreshLoadTexture(string url, GameObject gameObj)
    {
        WWW wish_www = new WWW(url);
        StartCoroutine(TimeOut(wish_www, gameObj, 30));
        yield return wish_www;
        // The url here is already the full TextureURL. When IsStart.wish_IsLogo is 1, the default
        // texture is shown even if the download succeeded.
        if (string.IsNullOrEmpty(wish_www.error) && gameObj.GetComponent<IsStart>().wish_IsLogo != 1)
        {
            gameObj.GetComponent<UITexture>().mainTexture = wish_www.texture;
        }
        else
        {
            gameObj.GetComponent<UITexture>().mainTexture = wish_MR;
            Debug.Log(wish_www.error + " Json出错！ 图片无法下载！URL：" + wish_url.WISH_LOADTEXTURE + url);
            yield return null;
        }
    }

    IEnumerator vrDownLoadAppFileName(string packageName, GameObject GameObj)
    {

        WWW wish_www = new WWW(wish_url.WISH_VRAPPURL + packageName);
        yield return wish_www;
        if (string.IsNullOrEmpty(wish_www.error))
        {
            wish_vrAppsJson = wish_www.text;
#region 去除头部无效信息
            wish_vrAppsJson = CutOut(wish_vrAppsJson);
#endregion
            JsonData jd = JsonMapper.ToObject(wish_vrAppsJson);
            if (judge('\"' + "vrAppUrl" + '\"', wish_vrAppsJson))
            {
                JsonData JsonDataItem = jd["vrAppUrl"];
                // The first entry's file_name is appended to WISH_DOWNLOAD. Setting this non-null
                // value is what lets DownLoad stop retrying for the slot.
                GameObj.GetComponent<PackageName>().DownLoadUrl = wish_url.WISH_DOWNLOAD + JsonDataItem[0]["file_name"].ToString();
                wish_www.Dispose();
            }
            else
            {
                Debug.Log("Json出错！ 市场信息无法解析！内容为：" + wish_vrAppsJson + "\nURL为：" + wish_url.WISH_VRHOMEAPPS);
                wish_www.Dispose();
            }
        }
        else
        {
            wish_vrAppsJson = wish_www.error;
            Debug.LogError(wish_www.error + "Json出错！網絡異常！！");
            wish_www.Dispose();
            yield return null;
        }
    }

    IEnumerator vrAppDetail(string packageName, GameObject PackageGameObj)
    {
        WWW wish_www = new WWW(wish_url.WISH_VRAPPDETAIL + packageName);
        yield return wish_www;
        if (string.IsNullOrEmpty(wish_www.error))
        {
            string wish_vrAppDetailJson = wish_www.text;
#region 去除头部无效信息
            wish_vrAppDetailJson = CutOut(wish_vrAppDetailJson);
#endregion

            JsonData jd = JsonMapper.ToObject(wish_vrAppDetailJson);
            if (judge('\"' + "vrAppDetail" + '\"', wish_vrAppDetailJson))
            {
                JsonData JsonDataItem = jd["vrAppDetail"];
                float wish_DX = float.Parse(JsonDataItem[0]["file_size"].ToString());
                // Divides by 1024 twice, so a file_size of 104857600 becomes 100. This matches the
                // megabyte figure progress derives from the temporary file's byte length.
                wish_DX = (wish_DX / 1024 / 1024);
                PackageGameObj.GetComponent<PackageName>().DX = wish_DX;
                wish_www.Dispose();
            }
            else
            {
                Debug.Log("Json出错！内容解析有误! Json 内容为：" + wish_vrAppDetailJson + "\nURL为：" + wish_url.WISH_VRAPPDETAIL + packageName);
                wish_www.Dispose();
            }
        }
        else
        {
            Debug.Log(wish_www.error);
            wish_www.Dispose();
            yield return null;
        }
    }

    public string CutOut(string str)
    {
        // Keeps everything from the first '{' to the last '}' inclusive, so `xx{"a":1}yy` becomes
        // `{"a":1}`. Text without '{' gives IndexOf -1, and Substring then throws.
        return str.Substring(str.IndexOf('{'), str.LastIndexOf('}') - str.IndexOf('{') + 1);
    }

    public bool judge(string JsonName, string Json)//以头部信息判断
    {
        // Cuts from the first double quote through the second, so `{"vrHomeApps":[...]}` yields
        // `"vrHomeApps"` with its quotes. Only that first key is compared.
        Json = Json.Substring(Json.IndexOf('\"'), Json.IndexOf('\"', Json.IndexOf('\"') + 1) - Json.IndexOf('\"') + 1);//获取第一个JSON中的KEY
        if (Json.Equals(JsonName))
        {
            return true;
        }
        return false;
    }

    public void Refresh(GameObject GameObj)
    {
        // TextureURL is set only by LoadTexture, so Refresh reloads whatever image URL that
        // coroutine last stored for the slot.
        string url = GameObj.gameObject.GetComponent<PackageName>().TextureURL;
        Debug.Log(url);
        StartCoroutine(RefreshLoadTexture(url, GameObj));
    }
}
