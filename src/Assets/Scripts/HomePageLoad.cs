/*
 * Fills the home page with up to six app tiles from the server. Start fetches the vrHomeApps list,
 * HomePageShow assigns the first entries to wish_HomePage screens, and vrAppLogo then LoadTexture
 * fetch each logo. LoadTexture stores the full image URL in the tile's PackageName so that Refresh
 * can retry it later. A TimeOut on any request shows the default texture wish_MR, tags the tile
 * RefreshApplication and enables its collider, while a successful load tags it Application. The
 * wish_IsLogo flag set by TimeOut stops a late result from replacing that fallback.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class HomePageLoad : MonoBehaviour
{
    /// <summary>
    /// 缓存Json数据
    /// </summary>
    private string wish_vrHomeAppsJson;
    /// <summary>
    /// 缓存Json数据
    /// </summary>
    private string wish_vrapplogoJson;
    /// <summary>
    /// 添加application脚本
    /// </summary>
    public HomePage wish_HomePage;
    /// <summary>
    /// 数据内容
    /// </summary>
    private JsonData wish_JsonDataItem;
    /// <summary>
    /// url
    /// </summary>
    private URL wish_url;
    /// <summary>
    /// 用于遍历Json
    /// </summary>
    private int wish_i;

    void Start()
    {
        wish_url = new URL();
         StartCoroutine( vrHomeApps());
    }

    // Update is called once per frame
    void Update()
    {

    }
    public Texture wish_MR;
    /// <summary>
    /// 首页展示
    /// </summary>
    public void HomePageShow()
    {
        // Stops at six screens or at the end of the list, whichever comes first; 4 apps fill
        // screens 0-3 and leave screens 4 and 5 unchanged.
        for (int i = 0; i < 6 && i < wish_JsonDataItem.Count; i++)
        {
            wish_HomePage.wish_Screen[i].GetComponent<PackageName>().package = wish_JsonDataItem[i]["package_name"].ToString();

            StartCoroutine(vrAppLogo(wish_JsonDataItem[i]["package_name"].ToString(), wish_HomePage.wish_Screen[i]));
        }
    }
    /// <summary>
    /// vrHomeApps接口
    /// </summary>
    /// <returns>PackageName</returns>
    IEnumerator vrHomeApps()
    {
        WWW wish_www = new WWW(wish_url.WISH_VRHOMEAPPS);

        yield return wish_www;

        if (string.IsNullOrEmpty(wish_www.error))
        {
            wish_vrHomeAppsJson = wish_www.text;

            wish_vrHomeAppsJson = CutOut(wish_vrHomeAppsJson);

            JsonData jd = JsonMapper.ToObject(wish_vrHomeAppsJson);

            // The response is used only when its first key is vrHomeApps. Otherwise the screens
            // stay as they are and the body is logged.
            if (judge('"' + "vrHomeApps" + '"', wish_vrHomeAppsJson))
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
            wish_vrHomeAppsJson = (wish_www.error);
            Debug.LogError(wish_www.error + "Json出错！網絡異常！！");
            yield return null;
        }
    }

    IEnumerator vrAppLogo(string packageName, GameObject gameObj)
    {
        WWW wish_www = new WWW(wish_url.WISH_VRAPPLOGO + packageName);

        // The logo lookup gets 10 seconds. After that the tile becomes a RefreshApplication tile
        // even if the lookup later succeeds, because wish_IsLogo blocks LoadTexture.
        StartCoroutine(TimeOut(wish_www, gameObj, 10));

        yield return wish_www;

        if (string.IsNullOrEmpty(wish_www.error))
        {
            wish_vrapplogoJson = wish_www.text;

            wish_vrapplogoJson = CutOut(wish_vrapplogoJson);

            JsonData jd = JsonMapper.ToObject(wish_vrapplogoJson);

            if (judge('"' + "vrAppLogo" + '"', wish_vrapplogoJson))
            {
                JsonData JsonDataItem = jd["vrAppLogo"];

                wish_vrapplogoJson = JsonDataItem[0]["pic_vr"].ToString();

                StartCoroutine(LoadTexture(wish_vrapplogoJson, gameObj));
            }
            else
            {
                gameObj.GetComponent<LoadAnimation>().enabled = false;
                gameObj.renderer.material.mainTexture = wish_MR;
                Debug.LogError("Json出错！图片途径解析有误! Json 内容为：" + wish_vrapplogoJson + "\nURL为：" + wish_url.WISH_VRAPPLOGO + packageName);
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
        // The full URL is saved before the request so that Refresh can retry this exact image
        // later.
        gameObj.gameObject.GetComponent<PackageName>().TextureURL = wish_url.WISH_LOADTEXTURE + url;

        WWW wish_www = new WWW(wish_url.WISH_LOADTEXTURE + url);//Load the Texture of VR APP Logo

        StartCoroutine(TimeOut(wish_www, gameObj, 30));

        yield return wish_www;

        // A successful load enables the collider and tags the tile Application. A failure before
        // any timeout leaves the default texture, and this path does not enable the collider.
        if (string.IsNullOrEmpty(wish_www.error) && gameObj.GetComponent<IsStart>().wish_IsLogo != 1)
        {
            gameObj.renderer.material.mainTexture = wish_www.texture;
            gameObj.GetComponent<LoadAnimation>().enabled = false;
            gameObj.GetComponent<BoxCollider>().enabled = true;
            gameObj.tag = "Application";
        }
        else
        {
            if (gameObj.GetComponent<IsStart>().wish_IsLogo != 1)
            {
                gameObj.GetComponent<LoadAnimation>().enabled = false;
                gameObj.renderer.material.mainTexture = wish_MR;
                Debug.Log(wish_www.error + " Json出错！ 图片无法下载！URL：" + wish_url.WISH_LOADTEXTURE + url);
                yield return null;
            }

        }
    }

    IEnumerator TimeOut(WWW www, GameObject gameObj, int TimeOut)
    {
        yield return new WaitForSeconds(TimeOut);

        // Only a timed-out tile is tagged RefreshApplication, which sets it apart from tiles
        // tagged Application after a successful load.
        if (www.isDone == false)
        {
            gameObj.GetComponent<IsStart>().wish_IsLogo = 1;
            gameObj.tag = "RefreshApplication";
            gameObj.GetComponent<LoadAnimation>().enabled = false;
            gameObj.renderer.material.mainTexture = wish_MR;
            gameObj.GetComponent<BoxCollider>().enabled = true;
        }
    }

    IEnumerator RefreshLoadTexture(string url, GameObject gameObj)
    {

        // url is the full address saved in TextureURL, so no prefix is added. The result is
        // applied under the same error and wish_IsLogo checks as in LoadTexture.
        WWW wish_www = new WWW(url);//Load the Texture of VR APP Logo

        StartCoroutine(TimeOut(wish_www, gameObj, 30));

        yield return wish_www;

        if (string.IsNullOrEmpty(wish_www.error) && gameObj.GetComponent<IsStart>().wish_IsLogo != 1)
        {
            gameObj.renderer.material.mainTexture = wish_www.texture;
            gameObj.GetComponent<LoadAnimation>().enabled = false;
            gameObj.GetComponent<BoxCollider>().enabled = true;
            gameObj.tag = "Application";
        }
        else
        {
            if (gameObj.GetComponent<IsStart>().wish_IsLogo != 1)
            {
                gameObj.GetComponent<LoadAnimation>().enabled = false;
                gameObj.renderer.material.mainTexture = wish_MR;
                Debug.Log(wish_www.error + " Json出错！ 图片无法下载！URL：" + wish_url.WISH_LOADTEXTURE + url);
                yield return null;
            }
        }
    }

    /// <summary>
    /// 裁剪用
    /// </summary>
    /// <param name="str">获得服务器返回的Json</param>
    /// <returns></returns>
    public string CutOut(string str)
    {
        // Keeps the text from the first '{' through the last '}', both included.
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
        // Compares the first quoted token, quotes included, with JsonName. There is no check for
        // two quotes first, so the text must contain at least two double quotes or Substring
        // throws.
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

    public void Refresh(GameObject GameObj)
    {
        // Retries the image using the URL that LoadTexture saved. A tile that never reached
        // LoadTexture has no TextureURL set by this class.
        string url = GameObj.gameObject.GetComponent<PackageName>().TextureURL;

        Debug.Log(url);

        StartCoroutine(RefreshLoadTexture(url, GameObj));
    }
}
