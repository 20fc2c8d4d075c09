/*
 * Builds the desktop grid of installed VR apps from Android data. Start asks the Java activity for
 * the installed app list, DesktopJson accepts a JSON reply whose first key is package_name, and
 * vrApps parses it into wish_JsonDataItem. Exception fades or hides the three background screens
 * by app count, and DesktopShow fills ControlMove's shared ArrayList of tiles page by page,
 * creating prefab tiles as needed. Each tile then fetches its logo through vrAppLogo and
 * LoadTexture, while a TimeOut races each request and falls back to the default texture wish_MR.
 * wish_JsonDataItem and wish_IndexCurrent carry paging state between DesktopShow calls.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class DesktopLoad : MonoBehaviour
{
    /// <summary>
    /// 暂存URL
    /// </summary>
    private URL wish_url;
    /// <summary>
    /// 暂存应用与PackageName
    /// </summary>
    private string wish_vrAppsJson;
    /// <summary>
    /// 暂存应用
    /// </summary>
    private string wish_vrapplogoJson;
    /// <summary>
    /// The current app array, set by vrApps or vrHomeApps. DesktopShow indexes it by tile position,
    /// so it must be set before DesktopShow runs.
    /// </summary>
    private JsonData wish_JsonDataItem;
    /// <summary>
    /// 默认Logo
    /// </summary>
    public Texture wish_MR;
    /// <summary>
    /// ControllMove，主要调用里面的ArrayList和方法
    /// </summary>
    public ControlMove wish_ControlMove;
    /// <summary>
    /// 暂存的有几个应用
    /// </summary>
    private int wish_IndexCurrent;
    /// <summary>
    /// 预制体
    /// </summary>
    public GameObject wish_prefab;
    /// <summary>
    /// 实例化的预制体
    /// </summary>
    private GameObject wish_PrefabGameObj;
    /// <summary>
    /// MainSceen Transform
    /// </summary>
    public Transform wish_MainSceen;
    /// <summary>
    /// 1号背景
    /// </summary>
    public GameObject wish_Sceen_1;
    /// <summary>
    /// 2号
    /// </summary>
    public GameObject wish_Sceen_2;
    /// <summary>
    /// 3号
    /// </summary>
    public GameObject wish_Sceen_3;

    /// <summary>
    /// 暂存
    /// </summary>
    private string wish_str;
    /// <summary>
    /// Json.Count
    /// </summary>
    public int wish_length;

    /// <summary>
    /// Holds the trimmed vrHomeApps response, or the error text if the request failed.
    /// </summary>
    private string wish_vrHomeAppsJson;

    /// <summary>
    /// The last Android reply that passed the package_name key check; vrApps parses it.
    /// </summary>
    private string AndroidJson;

    // Use this for initialization
    void Start()
    {
        wish_url = new URL();
        // Paging restarts at 0, so the first DesktopShow page begins at the first app.
        wish_IndexCurrent = 0;
        AndroidToDesktop();
    }

    void OnGUI()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 展示游戏
    /// </summary>
    /// <param name="Index">Logo的数量</param>
    public void DesktopShow(int Index)
    {
        // An Index above 3 is a page request. Index is capped at the number of apps not yet shown,
        // wish_IndexCurrent advances by it, missing tiles are created, and only the newest Index
        // tiles are filled. Example with 25 apps and Index 10: successive calls cover 0-9 and
        // 10-19, then Index becomes 5 for 20-24; a fourth call gets Index 0 and does nothing.
        if (Index > 3)
        {
            
            if((wish_JsonDataItem.Count - wish_IndexCurrent)<=(Index))
            {
                   Index = wish_JsonDataItem.Count - wish_IndexCurrent;
            }
            wish_IndexCurrent = wish_IndexCurrent + Index;

            // Tiles are created only up to wish_IndexCurrent, so tiles already in ControlMove's
            // list are reused rather than added again.
            if (wish_ControlMove.wish_ArrayList.Count < wish_IndexCurrent)
            {
                for (int i = wish_ControlMove.wish_ArrayList.Count; i < wish_IndexCurrent; i++)
                {
                    // New tiles appear at ControlMove position slot 6, turned 180 degrees about Y,
                    // and their Move index is set to that same slot.
                    wish_PrefabGameObj = Instantiate(wish_prefab, wish_ControlMove.wish_Vector3[6], Quaternion.Euler(new Vector3(0, 180f, 0))) as GameObject;

                    wish_PrefabGameObj.transform.parent = wish_MainSceen;

                    wish_PrefabGameObj.GetComponent<Move>().wish_Index = 6;

                    wish_ControlMove.wish_ArrayList.Add(wish_PrefabGameObj);


                    wish_PrefabGameObj.layer = 8;
                }
            }
            // When the list holds exactly wish_IndexCurrent tiles, Count - Index is the first tile
            // of this page; for example, 20 - 10 = 10 on the second page of 10. Each tile gets its
            // package name before its logo download starts.
            for (int i = wish_ControlMove.wish_ArrayList.Count - Index; i < wish_IndexCurrent; i++)
            {
                (wish_ControlMove.wish_ArrayList[i] as GameObject).GetComponent<PackageName>().package = wish_JsonDataItem[i]["package_name"].ToString();
                StartCoroutine(vrAppLogo(wish_JsonDataItem[i]["package_name"].ToString(), wish_ControlMove.wish_ArrayList[i] as GameObject));
            }
            
        }
        else
        {
            // An Index of 3 or less fills the first Index tiles directly. Those tiles must already
            // exist in ControlMove's list, because nothing is created here and wish_IndexCurrent
            // is left unchanged.
            for (int i = 0; i < Index; i++)
            {
                (wish_ControlMove.wish_ArrayList[i] as GameObject).GetComponent<PackageName>().package = wish_JsonDataItem[i]["package_name"].ToString();

                StartCoroutine(vrAppLogo(wish_JsonDataItem[i]["package_name"].ToString(), wish_ControlMove.wish_ArrayList[i] as GameObject));
            }
        }
    }
    /// <summary>
    /// 向Android请求Desktop数据
    /// </summary>
    private void AndroidToDesktop()
    {
        // Calls installedapp on the current Unity Android activity. Nothing comes back here; the
        // app list is handled when DesktopJson receives a JSON string.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("installedapp");
    }
    /// <summary>
    /// 从Android获取Desktop数据
    /// </summary>
    /// <param name="Json">Json</param>
    private void DesktopJson(string Json)
    {
        wish_str = Json;
        // The reply is used only if its first quoted key is package_name. Otherwise it is ignored
        // and AndroidJson keeps its previous value.
        if (judge('"'+"package_name"+'"',Json))
        {
            AndroidJson = wish_str;
            vrApps();
        }
    }
    /// <summary>
    /// 如果Android之后才请求网络数据便调用本方法
    /// </summary>
    public void vrApps()
    {
        JsonData wish_AndroidJsonData = JsonMapper.ToObject(AndroidJson);

        wish_JsonDataItem = wish_AndroidJsonData["package_name"];

        wish_length = wish_JsonDataItem.Count;

        // Three or more apps light all three background screens and request a page of up to 10
        // tiles. Fewer apps pass their exact count: 2 apps hide screen 3 and fill tiles 0 and 1,
        // and 0 apps change no screen and fill nothing.
        if (wish_JsonDataItem.Count >= 3)
        {
            Exception(3);
            DesktopShow(10);
        }
        else
        {
            Exception(wish_JsonDataItem.Count);
            DesktopShow(wish_JsonDataItem.Count);
        }
    }
    /// <summary>
    /// vrHomeApps接口
    /// </summary>
    /// <returns>PackageName</returns>
    IEnumerator vrHomeApps()
    {
        // Follows the same layout path as vrApps, but the app array comes from the vrHomeApps key
        // of a server response after CutOut strips any text outside the outer braces.
        WWW wish_www = new WWW(wish_url.WISH_VRHOMEAPPS);

        yield return wish_www;

        if (string.IsNullOrEmpty(wish_www.error))
        {
            wish_vrHomeAppsJson = wish_www.text;

            wish_vrHomeAppsJson = CutOut(wish_vrHomeAppsJson);

            JsonData jd = JsonMapper.ToObject(wish_vrHomeAppsJson);

            if (judge('"' + "vrHomeApps" + '"', wish_vrHomeAppsJson))
            {
                wish_JsonDataItem = jd["vrHomeApps"];

                if (wish_JsonDataItem.Count >= 3)
                {
                    Exception(3);
                    DesktopShow(10);
                }
                else
                {
                    Exception(wish_JsonDataItem.Count);
                    DesktopShow(wish_JsonDataItem.Count);
                }
            }

        }
        else
        {
            wish_vrHomeAppsJson = (wish_www.error);
            Debug.LogError(wish_www.error + "Json出错！網絡異常！！");
            yield return null;
        }
    }
    /// <summary>
    /// vrAppLogo接口
    /// </summary>
    /// <param name="packageName"></param>
    /// <returns></returns>
    IEnumerator vrAppLogo(string packageName, GameObject gameObj)
    {
        // A 20-second TimeOut runs alongside this request. If it fires first, it shows wish_MR and
        // sets wish_IsLogo, which later stops LoadTexture from applying any image to this tile.
        WWW wish_www = new WWW(wish_url.WISH_VRAPPLOGO + packageName);

        StartCoroutine(TimeOut(wish_www, gameObj, 20));

        yield return wish_www;

        if (string.IsNullOrEmpty(wish_www.error))
        {
            wish_vrapplogoJson = wish_www.text;

            wish_vrapplogoJson = CutOut(wish_vrapplogoJson);

            JsonData jd = JsonMapper.ToObject(wish_vrapplogoJson);

            if (judge('"' + "vrAppLogo" + '"', wish_vrapplogoJson))
            {
                JsonData JsonDataItem = jd["vrAppLogo"];

                // Only the first entry's pic_vr value is used; LoadTexture appends it to
                // WISH_LOADTEXTURE.
                wish_vrapplogoJson = JsonDataItem[0]["pic_vr"].ToString();

                StartCoroutine(LoadTexture(wish_vrapplogoJson, gameObj));
            }
            else
            {
                // When the first key is not vrAppLogo, the loading animation stops and the default
                // logo is shown.
                gameObj.GetComponent<LoadAnimation>().enabled = false;
                gameObj.renderer.material.mainTexture = wish_MR;
                Debug.Log("Json出错！图片途径解析有误! Json 内容为：" + wish_vrapplogoJson + "\nURL为：" + wish_url.WISH_VRAPPLOGO + packageName);
            }
        }
        else
        {
            gameObj.GetComponent<LoadAnimation>().enabled = false;
            gameObj.renderer.material.mainTexture = wish_MR;
            Debug.LogError((wish_www.error));

            yield return null;
        }

    }

    IEnumerator LoadTexture(string url, GameObject gameObj)
    {
        WWW wish_www = new WWW(wish_url.WISH_LOADTEXTURE + url);//Load the Texture of VR APP Logo

        // The image download gets 50 seconds before its TimeOut fires.
        StartCoroutine(TimeOut(wish_www, gameObj, 50));

        yield return wish_www;

        // The downloaded texture is applied only if the download succeeded and no TimeOut for this
        // tile has fired; wish_IsStart is then set to true.
        if (string.IsNullOrEmpty(wish_www.error) && gameObj.GetComponent<IsStart>().wish_IsLogo != 1)
        {
            gameObj.renderer.material.mainTexture = wish_www.texture;
            gameObj.GetComponent<LoadAnimation>().enabled = false;
            gameObj.GetComponent<IsStart>().wish_IsStart = true;
        }
        else
        {
            // On failure the default logo is set, unless a TimeOut has already done so.
            if (gameObj.GetComponent<IsStart>().wish_IsLogo != 1)
            {
                gameObj.GetComponent<LoadAnimation>().enabled = false;
                gameObj.renderer.material.mainTexture = wish_MR;
                yield return null;
            }
        }
    }

    IEnumerator TimeOut(WWW www, GameObject gameObj, int TimeOut)
    {
        yield return new WaitForSeconds(TimeOut);

        // After the delay, only a request that is still running counts as timed out. wish_IsLogo =
        // 1 is the flag that LoadTexture checks before using a result.
        if (www.isDone == false)
        {
            gameObj.GetComponent<IsStart>().wish_IsLogo = 1;
            gameObj.GetComponent<LoadAnimation>().enabled = false;
            gameObj.renderer.material.mainTexture = wish_MR;

        }
    }
    /// <summary>
    /// 裁剪用
    /// </summary>
    /// <param name="str">获得服务器返回的Json</param>
    /// <returns></returns>
    public string CutOut(string str)
    {
        // Keeps the text from the first '{' to the last '}', both included; for example,
        // abc{"a":1}xyz becomes {"a":1}. The string must contain both braces, or Substring throws.
        return str.Substring(str.IndexOf('{'), str.LastIndexOf('}') - str.IndexOf('{') + 1);
    }
    /// <summary>
    /// 判断JSon的名称是否有效
    /// </summary>
    /// <param name="JsonName">JsonName</param>
    /// <param name="Json">Json</param>
    /// <returns></returns>
    public bool judge(string JsonName, string Json)
    {
        // Returns false when there is no second double quote, so the IndexOf calls below cannot
        // yield -1.
        if (Json.IndexOf('"', Json.IndexOf('"') + 1) < 0)
        {//少于两个引号，没有KEY
            return false;
        }
        // Cuts out the first quoted token, quotes included, and compares it with JsonName. For
        // example, {"vrAppLogo":[...]} gives "vrAppLogo", so only the object's first key is
        // checked.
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
    /// <summary>
    /// 请求的vr应用为0异常处理
    /// </summary>
    public void Exception(int No)
    {

        // Color.Lerp clamps t to 1, so t = 100 sets each screen straight to its target colour:
        // screen 1 at alpha 1, screen 2 at 0.6 and screen 3 at 0.35. Screens beyond the app count
        // are deactivated. Any No other than 1, 2 or 3, including 0, leaves the screens untouched.
        switch (No)
        {
            case 1:
                wish_Sceen_1.renderer.material.SetColor("_Color", Color.Lerp(wish_Sceen_1.gameObject.renderer.material.color, new Color(1f, 1f, 1f, 1f), 100f));
                wish_Sceen_2.SetActive(false);
                wish_Sceen_3.SetActive(false);
                break;
            case 2:
                wish_Sceen_1.renderer.material.SetColor("_Color", Color.Lerp(wish_Sceen_1.gameObject.renderer.material.color, new Color(1f, 1f, 1f, 1f), 100f));
                wish_Sceen_2.renderer.material.SetColor("_Color", Color.Lerp(wish_Sceen_2.gameObject.renderer.material.color, new Color(1f, 1f, 1f, 0.6f), 100f));
                wish_Sceen_3.SetActive(false);
                break;
            case 3:
                wish_Sceen_1.renderer.material.SetColor("_Color", Color.Lerp(wish_Sceen_1.gameObject.renderer.material.color, new Color(1f, 1f, 1f, 1f), 100f));
                wish_Sceen_2.renderer.material.SetColor("_Color", Color.Lerp(wish_Sceen_2.gameObject.renderer.material.color, new Color(1f, 1f, 1f, 0.6f), 100f));
                wish_Sceen_3.renderer.material.SetColor("_Color", Color.Lerp(wish_Sceen_3.gameObject.renderer.material.color, new Color(1f, 1f, 1f, 0.35f), 100f));
                break;
            default:
                break;
        }
    }
}
