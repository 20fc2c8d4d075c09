/*
 * Downloads app-store listings over HTTP and lays them out as pages of panels in the scene. Start
 * loads the "Sceen1" prefab and starts vrEssenceApps; when it succeeds it starts vrApps, which
 * works out the page count and calls Exception and StoreShow to create the page objects in
 * wish_ControlMove.wish_ArrayList. JCLoad runs once a second and fills one page per call, starting
 * coroutines that fetch each slot's logo or picture, detail text and download file name. Each
 * panel's StoreLoadTextAndTexture flags (wish_IsLogo, wish_IsTexture, wish_IsText) are shared
 * between these coroutines, TimeOut and the public retry methods, so a late download does not
 * replace a fallback texture, and a failed load can be retried later.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class StoreLoad : MonoBehaviour {
	/// <summary>
	/// Holds the service address strings that every request below joins with a package name or a
	/// picture path.
	/// </summary>
	private URL wish_url;
	private string wish_vrAppsJson;
	private string wish_vrEssenceAppsJson;
	/// <summary>
	/// Main app list from vrApps; slots 1 to 5 of each page index into it.
	/// </summary>
	private JsonData wish_AppsJsonDataItem;
	/// <summary>
	/// Essence app list from vrEssenceApps; slot 0 of page n uses entry n.
	/// </summary>
	private JsonData wish_vrEssenceAppsJsonDataItem;
	public ControlMove wish_ControlMove;
	public Transform wish_MainSceen;
	/// <summary>
	/// Never changes from 0 in this class, so StoreShow's clamp works out to the whole list count.
	/// </summary>
	private int wish_IndexCurrent = 0;
	public GameObject wish_prefab;
	/// <summary>
	/// Holds the page most recently created by StoreShow; it is only used inside that loop.
	/// </summary>
	private GameObject wish_PrefabGameObj;
	public GameObject wish_Sceen_1;
	public GameObject wish_Sceen_2;
	/// <summary>
	/// Number of pages asked for so far, capped at wish_length; JCLoad fills pages only below this
	/// value.
	/// </summary>
	public float wish_floatIndexCurrent = 0;
	public float wish_floatIndex = 0;
	/// <summary>
	/// Total page count, ceil(main list count / 5), set in vrApps.
	/// </summary>
	public float wish_length;
	/// <summary>
	/// Fallback texture shown when a logo, picture or screenshot cannot be loaded.
	/// </summary>
	public Texture wish_MR;	
	/// <summary>
	/// Texture for slots that have no app behind them.
	/// </summary>
	public Texture wish_MR2;	
	public bool wish_Move = false;
	/// <summary>
	/// Column at which newline inserts its next line break; newline moves it forward by 32 per
	/// break and puts it back to 32 before returning.
	/// </summary>
	private int wish_NRLength = 32;
	public bool wish_Maintenance = false;
	/// <summary>
	/// Prefab loaded in Start; StoreShow creates every page from it.
	/// </summary>
	private Object wish_Obj;

	/// <summary>
	/// vrEssenceApps must run first: JCLoad does nothing while wish_floatIndexCurrent is 0, and
	/// that value only grows once vrApps (started by vrEssenceApps) has called StoreShow, so both
	/// lists are set before any page is filled.
	/// </summary>
	void Start () {		
		wish_Obj = Resources.Load ("Sceen1");
		wish_url = new URL ();
		StartCoroutine (vrEssenceApps ());

		InvokeRepeating ("JCLoad", 0, 1);
	}

	/// <summary>
	/// Takes a request in groups of five apps and turns it into pages. Example with 23 apps and
	/// Index 10: 10*5 = 50, and 23 &lt;= 50 clamps it to 23; 23/5 = 4.6 differs from the integer
	/// quotient 4, so 5 pages are added to wish_floatIndexCurrent, which is then capped at
	/// wish_length (5).
	/// </summary>
	public void StoreShow(int Index){		
		Index *= 5;
		if (wish_AppsJsonDataItem.Count - wish_IndexCurrent <= Index) {
			Index = wish_AppsJsonDataItem.Count - wish_IndexCurrent;
		}
		
		wish_floatIndex = Index;
		
		// The cast binds before the division, so (int)wish_floatIndex / 5 is an integer quotient;
		// a nonzero difference means a remainder, and the page count is rounded up.
		if (wish_floatIndex / 5 - (int)wish_floatIndex / 5 != 0f) {
			wish_floatIndex = (int)(wish_floatIndex / 5) + 1;
		} else {
			wish_floatIndex = wish_floatIndex / 5;
		}
		
		wish_floatIndexCurrent += wish_floatIndex;		
		
		// Pages are only created while the list is not already past the total, and creation
		// resumes from the current list length, so calling again does not duplicate pages already
		// made.
		if (wish_ControlMove.wish_ArrayList.Count <= wish_length) {
			
			if (wish_floatIndexCurrent >= wish_length) {
				wish_floatIndexCurrent = wish_length;
			}
			
			for (int i = wish_ControlMove.wish_ArrayList.Count; i < wish_floatIndexCurrent; i++) {				

				// Every new page starts at wish_ControlMove.wish_Vector3[4] with Move.wish_Index
				// 4, and is flipped by the 180-degree Y and Z rotation.
				wish_PrefabGameObj = Instantiate (wish_Obj, wish_ControlMove.wish_Vector3 [4], Quaternion.Euler(new Vector3 (0, 180, 180))) as GameObject;
				wish_PrefabGameObj.transform.parent = wish_MainSceen;				
				wish_PrefabGameObj.GetComponent<Move>().wish_Index = 4;
				wish_ControlMove.wish_ArrayList.Add (wish_PrefabGameObj);
				
				// Moves only the direct children to layer 8, except the one named "Side".
				foreach (Transform t in wish_PrefabGameObj.transform) {
					if(t.name.Equals("Side") == false)
					{
						t.gameObject.layer = 8;
					}
				}
			}
		}

		// Tells other code that the set of pages has changed.
		wish_Move = true;
	}
	
	/// <summary>
	/// Loads the main app list, derives wish_length from it and creates the first pages. It is only
	/// started after the essence list has loaded.
	/// </summary>
	private IEnumerator vrApps(){		
		WWW www = new WWW(wish_url.WISH_VRAPPS);
		
		yield return www;
		
		if (string.IsNullOrEmpty(www.error)) {

			wish_vrAppsJson = www.text;
			wish_vrAppsJson = CutOut(wish_vrAppsJson);			
			JsonData jd = JsonMapper.ToObject(wish_vrAppsJson);
			
			if (judge ("\"vrAppUrl\"", wish_vrAppsJson) == true) {
				wish_AppsJsonDataItem = jd ["vrAppUrl"];
				
				wish_length = wish_AppsJsonDataItem.Count;
				
				// Same round-up as in StoreShow: 23 apps give 5 pages and 20 apps give 4.
				if (wish_length / 5 - (int)wish_length / 5 != 0f) {
					wish_length = (int)(wish_length / 5) + 1;
				} else {
					wish_length = wish_length / 5;
				}

				// Count / 6 + 1 >= 2 holds exactly when there are 6 or more apps. In that case
				// both screens are lit and StoreShow(10) asks for up to 50 apps. Otherwise only
				// one screen is kept, and StoreShow(1) asks for 5.
				if (wish_AppsJsonDataItem.Count / 6 + 1 >= 2) {
					Exception(2);
					StoreShow (10);
				} else {
					Exception(1);
					StoreShow (wish_AppsJsonDataItem.Count / 6 + 1);
				}

				www.Dispose ();
			} else {
				Debug.Log ("Json出错！ 市场信息无法解析！内容为：" + wish_vrAppsJson + "\nURL为：" + wish_url.WISH_VRHOMEAPPS);
				www.Dispose ();
			}
		} else {
			wish_vrAppsJson = www.error;

			Debug.LogError (www.error + "Json出错！網絡異常！！");
			www.Dispose ();
			yield return 0;
		}
	}
	
	
	/// <summary>
	/// Loads the essence list, which only holds app entries for slot 0 of each page, and then
	/// chains into vrApps, so the main list never loads when this request or its parsing fails.
	/// </summary>
	private IEnumerator vrEssenceApps(){		
		WWW www = new WWW(wish_url.WISH_VRESSENCEAPPS);		
		yield return www;		
		if (string.IsNullOrEmpty(www.error)) {
			
			wish_vrEssenceAppsJson = www.text;
			wish_vrEssenceAppsJson = CutOut(wish_vrEssenceAppsJson);			
			JsonData jd = JsonMapper.ToObject(wish_vrEssenceAppsJson);
			
			if (judge ("\"vrAppUrl\"", wish_vrEssenceAppsJson) == true) {
				wish_vrEssenceAppsJsonDataItem = jd ["vrAppUrl"];	
				
				StartCoroutine (vrApps ());
				www.Dispose ();
			} else {
				Debug.Log ("Json出错！ 市场信息无法解析！内容为：" + wish_vrEssenceAppsJson + "\nURL为：" + wish_url.WISH_VRHOMEAPPS);
				www.Dispose ();
			}
		}
		else {
			wish_vrEssenceAppsJson = www.error;
			Debug.Log (www.error + "Json出错！網絡異常！！");
			www.Dispose ();
			yield return 0;
		}
	}
	
	/// <summary>
	/// Resolves a package's logo path and passes it to LoadTexture. A missing "vrAppLogo" key or a
	/// network error leaves the panel on wish_MR, tagged "RefreshApplication", with wish_IsLogo set
	/// to 1 and its collider enabled.
	/// </summary>
	private IEnumerator vrAppLogo(string packageName, GameObject gameObj){
		
		WWW www = new WWW(wish_url.WISH_VRAPPLOGO + packageName);
		
		// The 20-second TimeOut runs next to the download and sets the same fallback if the
		// request is still pending.
		StartCoroutine (TimeOut (www, gameObj, 20));
		
		yield return www;
		
		if (string.IsNullOrEmpty(www.error)) {		
			
			string wish_vrapplogoJson = www.text;
			wish_vrapplogoJson = CutOut(wish_vrapplogoJson);			
			JsonData jd = JsonMapper.ToObject(wish_vrapplogoJson);
			
			if (judge ("\"vrAppLogo\"", wish_vrapplogoJson) == true) {
				JsonData JsonDataItem = jd ["vrAppLogo"];
				// Only the first entry's "pic_vr" path is used.
				wish_vrapplogoJson = JsonDataItem[0] ["pic_vr"].ToString();
				StartCoroutine (LoadTexture (wish_vrapplogoJson, gameObj));
			} else {
				gameObj.tag = "RefreshApplication";
				gameObj.GetComponent<BoxCollider>().enabled = true;
				gameObj.GetComponent<StoreLoadTextAndTexture>().wish_IsLogo = 1;
				gameObj.GetComponent<LoadAnimation>().enabled = false;
				
				gameObj.renderer.material.mainTexture = wish_MR;
				
				Debug.Log ("Json出错！图片途径解析有误! Json 内容为：" + wish_vrapplogoJson + "\nURL为：" + wish_url.WISH_VRAPPLOGO + packageName);
			}

		} else {
			
			gameObj.tag = "RefreshApplication";
			gameObj.GetComponent<BoxCollider>().enabled = true;
			gameObj.GetComponent<StoreLoadTextAndTexture>().wish_IsLogo = 1;
			gameObj.GetComponent<LoadAnimation>().enabled = false;
			
			gameObj.renderer.material.mainTexture = wish_MR;
			
			yield return 0;
		}
	}

	/// <summary>
	/// Downloads a panel picture. The full URL is stored first so that Refresh can retry it.
	/// </summary>
	private IEnumerator LoadTexture(string url, GameObject gameObj){
		gameObj.GetComponent<StoreLoadTextAndTexture> ().wish_TextureURL = wish_url.WISH_LOADTEXTURE + url;		
		WWW www = new WWW (wish_url.WISH_LOADTEXTURE + url);

		StartCoroutine (TimeOut (www, gameObj, 30));
		
		yield return www;
		
		// wish_IsLogo == 1 means TimeOut or another failure has already put the fallback in place,
		// so a late download is dropped; 2 marks a successful load.
		if (string.IsNullOrEmpty(www.error)  && gameObj.GetComponent<StoreLoadTextAndTexture>().wish_IsLogo != 1 ) {
			gameObj.GetComponent<StoreLoadTextAndTexture>().wish_IsLogo = 2;

			gameObj.renderer.material.mainTexture = www.texture;
			gameObj.GetComponent<LoadAnimation>().enabled = false;
			gameObj.GetComponent<BoxCollider>().enabled = true;			
		} else {
			if(gameObj.GetComponent<StoreLoadTextAndTexture>().wish_IsLogo != 1)
			{
				// This failure path tags the panel "Null" instead of "RefreshApplication", unlike
				// TimeOut and RefreshLoadTexture.
				gameObj.tag = "Null";
				gameObj.GetComponent<LoadAnimation>().enabled = false;
				gameObj.renderer.material.mainTexture = wish_MR;
				gameObj.GetComponent<BoxCollider>().enabled = true;
				gameObj.GetComponent<StoreLoadTextAndTexture>().wish_IsLogo = 1;
				yield return 0;
			}
		}
	}
	
	
	/// <summary>
	/// Loads a screenshot into a child object; the flags are read from its parent. The first
	/// success sets wish_IsTexture, and any later download then leaves the texture alone.
	/// </summary>
	private IEnumerator LoadScreenshort(string url, GameObject Gobj){
		WWW www = new WWW (wish_url.WISH_LOADTEXTURE + url);
		
		yield return www;
		
		if (string.IsNullOrEmpty(www.error)) {
			if(Gobj.transform.parent.GetComponent<StoreLoadTextAndTexture>().wish_IsTexture == false)
			{
				Gobj.renderer.material.mainTexture = www.texture;
				Gobj.transform.parent.GetComponent<StoreLoadTextAndTexture>().wish_IsTexture = true;
			}
			Gobj.GetComponent<LoadAnimation>().enabled = false;
			
			www.Dispose ();
		} else {
			if(Gobj.transform.parent.GetComponent<StoreLoadTextAndTexture>().wish_IsTexture == false)
			{
				Gobj.GetComponent<LoadAnimation>().enabled = false;
				Gobj.renderer.material.mainTexture = wish_MR;
				Gobj.transform.parent.GetComponent<StoreLoadTextAndTexture>().wish_IsTexture = false;
				Debug.Log (www.error + " Json出错！ 图片无法下载！URL：" + wish_url.WISH_LOADTEXTURE + url);
				www.Dispose ();
				yield return 0;
			}
		}
	}
	
	/// <summary>
	/// Resolves the first "vrScreenshort" picture for a package and starts LoadScreenshort on every
	/// direct child named "Screenshort".
	/// </summary>
	private IEnumerator vrScreenshort(string packageName, GameObject Gobj){		
		WWW www = new WWW (wish_url.WISH_VRSCREENSHORT + packageName);
		
		yield return www;
		
		if (string.IsNullOrEmpty(www.error)) {
			
			string wish_vrScreenshortJson = www.text;
			wish_vrScreenshortJson = CutOut(wish_vrScreenshortJson);			
			JsonData jd = JsonMapper.ToObject(wish_vrScreenshortJson);
			
			if (judge ("\"vrScreenshort\"", wish_vrScreenshortJson) == true) {
				JsonData JsonDataItem = jd ["vrScreenshort"];
				wish_vrScreenshortJson = JsonDataItem[0] ["pic"].ToString();
				
				foreach(Transform t in Gobj.transform)
				{
					if(t.name.Equals("Screenshort") == true)						
					{	
						StartCoroutine (LoadScreenshort (wish_vrScreenshortJson, t.gameObject));	
					}
					
				}			
				
				www.Dispose ();
			} else {

				foreach(Transform t in Gobj.transform)
				{
					if(t.name.Equals("Screenshort") == true)
					{
						t.GetComponent<LoadAnimation>().enabled = false;
						// The fallback is only applied when no screenshot has loaded, so a picture
						// that is already shown stays.
						if(t.parent.GetComponent<StoreLoadTextAndTexture>().wish_IsTexture == false)
						{
							t.renderer.material.mainTexture = wish_MR;							
						}
						t.parent.GetComponent<StoreLoadTextAndTexture>().wish_IsTexture = false;
					}
				}
				
				Debug.Log ("Json出错！图片途径解析有误! Json 内容为：" + wish_vrScreenshortJson + "\nURL为：" + wish_url.WISH_VRAPPLOGO + packageName);
				www.Dispose ();
				
			}
		} else {
			Debug.Log (www.error);
			www.Dispose ();
			yield return 0;
		}
	}
	
	/// <summary>
	/// Fills the direct children of a panel from the first "vrAppDetail" entry. Gobj is the panel
	/// and PackageGameObj is its "QD" child, which receives the size in megabytes.
	/// </summary>
	private IEnumerator vrAppDetail(string packageName, GameObject Gobj, GameObject PackageGameObj){
		WWW www = new WWW (wish_url.WISH_VRAPPDETAIL + packageName);
		
		yield return www;
		
		if (string.IsNullOrEmpty (www.error)) {
			string wish_vrAppDetailJson = www.text;
			wish_vrAppDetailJson = CutOut (wish_vrAppDetailJson);
			JsonData jd = JsonMapper.ToObject (wish_vrAppDetailJson);
			
			if (judge ("\"vrAppDetail\"", wish_vrAppDetailJson) == true) {
				JsonData JsonDataItem = jd ["vrAppDetail"];
				
				foreach (Transform t in Gobj.transform) {
					if (t.name.Equals ("Name") == true) {
						string str = JsonDataItem [0] ["name"].ToString();
						// Names longer than 20 characters are cut to 18 and given " ...", so a
						// 25-character name becomes 22 characters.
						if(str.Length > 20)
						{
							str = str.Substring(0, 18);
							str += " ...";
						}
						t.GetComponent<TextMesh> ().text = str;
					}
					
					if (t.name.Equals ("PF") == true) {
						// int.Parse throws if "star" is not a whole number, and the rest of this
						// coroutine is then skipped.
						t.GetComponent<Pingfen> ().PF (int.Parse (JsonDataItem [0] ["star"].ToString ()));
					}
					
					if (t.name.Equals ("DX") == true) {
						float wish_DX = float.Parse (JsonDataItem [0] ["file_size"].ToString ());
						// Bytes to megabytes: 5242880 becomes 5, which is shown as "5.00 MB".
						wish_DX = wish_DX / 1024f / 1024f;						
						PackageGameObj.GetComponent<PackageName>().DX = wish_DX;						
						t.GetComponent<TextMesh> ().text = wish_DX.ToString("f2") + " MB";
					}
					if (t.name.Equals ("JJ") == true) {
						string str = JsonDataItem [0] ["desc"].ToString ();
						// The description is added after the text the mesh already holds, and the
						// result is then wrapped by newline.
						str = newline(t.GetComponent<TextMesh> ().text + str);
						t.GetComponent<TextMesh> ().text = str;
					}
				}
				// Marks the text as loaded so AgainvrAppDetail will not overwrite it.
				Gobj.GetComponent<StoreLoadTextAndTexture>().wish_IsText = true;
				
				www.Dispose ();		
				
			} else {
				Debug.Log ("Json出错！内容解析有误! Json 内容为：" + wish_vrAppDetailJson + "\nURL为：" + wish_url.WISH_VRAPPDETAIL + packageName);
				www.Dispose ();
			}
			
		} else {
			Debug.Log (www.error);
			www.Dispose ();
			yield return 0;
		}
	}

	/// <summary>
	/// Retry version of LoadScreenshort. A successful download always replaces the texture, even
	/// when wish_IsTexture is already true.
	/// </summary>
	private IEnumerator AgainLoadScreenshort(string url, GameObject Gobj){

		WWW www = new WWW (wish_url.WISH_LOADTEXTURE + url);
		
		yield return www;
		
		if (string.IsNullOrEmpty(www.error)) {

			Gobj.renderer.material.mainTexture = www.texture;
			Gobj.GetComponent<LoadAnimation>().enabled = false;
			
			Gobj.transform.parent.GetComponent<StoreLoadTextAndTexture>().wish_IsTexture = true;
			
			www.Dispose ();
		} else {			
			if(Gobj.transform.parent.GetComponent<StoreLoadTextAndTexture>().wish_IsTexture == false)
			{
				Gobj.GetComponent<LoadAnimation>().enabled = false;
				Gobj.renderer.material.mainTexture = wish_MR;
				Gobj.transform.parent.GetComponent<StoreLoadTextAndTexture>().wish_IsTexture = false;
				Debug.Log (www.error + " Json出错！ 图片无法下载！URL：" + wish_url.WISH_LOADTEXTURE + url);
				www.Dispose ();
				yield return 0;
			}
		}
	}
	
	/// <summary>
	/// Retries the screenshot lookup, but only while the panel has no screenshot. In that case it
	/// restarts the loading animation on each "Screenshort" child before downloading.
	/// </summary>
	private IEnumerator AgainvrScreenshort(string packageName, GameObject Gobj){
		
		WWW www = new WWW (wish_url.WISH_VRSCREENSHORT + packageName);
		
		yield return www;
		
		if (string.IsNullOrEmpty(www.error)) {
			
			string wish_vrScreenshortJson = www.text;
			wish_vrScreenshortJson = CutOut(wish_vrScreenshortJson);			
			JsonData jd = JsonMapper.ToObject(wish_vrScreenshortJson);
			
			// When a screenshot is already loaded, control takes the else branch, which still sets
			// wish_MR on the children and writes the log line.
			if (judge ("\"vrScreenshort\"", wish_vrScreenshortJson) == true && Gobj.GetComponent<StoreLoadTextAndTexture>().wish_IsTexture == false) {
				JsonData JsonDataItem = jd ["vrScreenshort"];

				wish_vrScreenshortJson = JsonDataItem[0] ["pic"].ToString();
				
				foreach(Transform t in Gobj.transform)
				{
					if(t.name.Equals("Screenshort") == true)						
					{						
						t.GetComponent<LoadAnimation>().enabled = true;
						StartCoroutine (AgainLoadScreenshort (wish_vrScreenshortJson, t.gameObject));	
					}						
				}			
				
				www.Dispose ();
			} else {
				
				foreach(Transform t in Gobj.transform)
				{
					if(t.name.Equals("Screenshort") == true)
					{
						t.GetComponent<LoadAnimation>().enabled = false;
						t.renderer.material.mainTexture = wish_MR;
					}
				}
				
				Debug.Log ("Json出错！图片途径解析有误! Json 内容为：" + wish_vrScreenshortJson + "\nURL为：" + wish_url.WISH_VRAPPLOGO + packageName);
				www.Dispose ();				
			}
		} else {
			Debug.Log (www.error);
			www.Dispose ();
			yield return 0;
		}
	}
	
	/// <summary>
	/// Retry version of vrAppDetail. It acts only while wish_IsText is false and, unlike the first
	/// load, does not write PackageName.DX.
	/// </summary>
	private IEnumerator AgainvrAppDetail(string packageName, GameObject Gobj){
		WWW www = new WWW (wish_url.WISH_VRAPPDETAIL + packageName);
		
		yield return www;
		
		if (string.IsNullOrEmpty (www.error)) {
			string wish_vrAppDetailJson = www.text;
			wish_vrAppDetailJson = CutOut (wish_vrAppDetailJson);
			JsonData jd = JsonMapper.ToObject (wish_vrAppDetailJson);
			
			if (judge ("\"vrAppDetail\"", wish_vrAppDetailJson) == true && Gobj.GetComponent<StoreLoadTextAndTexture>().wish_IsText == false) {
				JsonData JsonDataItem = jd ["vrAppDetail"];
				
				foreach (Transform t in Gobj.transform) {
					if (t.name.Equals ("Name") == true) {
						string str = JsonDataItem [0] ["name"].ToString();
						if(str.Length > 20)
						{
							str = str.Substring(0, 18);
							str += " ...";
						}
						t.GetComponent<TextMesh> ().text = str;
					}
					
					if (t.name.Equals ("PF") == true) {
						t.GetComponent<Pingfen> ().PF (int.Parse (JsonDataItem [0] ["star"].ToString ()));
					}
					
					if (t.name.Equals ("DX") == true) {
						float wish_DX = float.Parse (JsonDataItem [0] ["file_size"].ToString ());
						wish_DX = wish_DX / 1024f / 1024f;						
						t.GetComponent<TextMesh> ().text = wish_DX.ToString("f2") + " MB";
					}
					if (t.name.Equals ("JJ") == true) {
						string str = JsonDataItem [0] ["desc"].ToString ();
						str = newline(t.GetComponent<TextMesh> ().text + str);
						t.GetComponent<TextMesh> ().text = str;
					}
				}
				Gobj.GetComponent<StoreLoadTextAndTexture>().wish_IsText = true;				
				www.Dispose ();				
			} else {
				Debug.Log ("Json出错！途径解析有误! Json 内容为：" + wish_vrAppDetailJson + "\nURL为：" + wish_url.WISH_VRAPPDETAIL + packageName);
				www.Dispose ();
			}			
		} else {
			Debug.Log (www.error);
			www.Dispose ();
			yield return 0;
		}
	}

	
	/// <summary>
	/// Builds a package's download URL from the first "file_name" entry and stores it on the given
	/// object's PackageName.
	/// </summary>
	private IEnumerator vrDownLoadAppFileName(string packageName, GameObject GameObj){		
		WWW www = new WWW(wish_url.WISH_VRAPPURL + packageName);		
		yield return www;		
		if (string.IsNullOrEmpty(www.error)) {
			
			// Uses the shared wish_vrAppsJson field for scratch, so after this runs the field
			// holds this response and not the main list.
			wish_vrAppsJson = www.text;
			wish_vrAppsJson = CutOut(wish_vrAppsJson);			
			JsonData jd = JsonMapper.ToObject(wish_vrAppsJson);
			
			if (judge ("\"vrAppUrl\"", wish_vrAppsJson) == true) {
				JsonData JsonDataItem = jd ["vrAppUrl"];				
				
				GameObj.GetComponent<PackageName>().DownLoadUrl = wish_url.WISH_DOWNLOAD + JsonDataItem [0] ["file_name"].ToString ();		
				
				www.Dispose ();
			} else {
				Debug.Log ("Json出错！ 市场信息无法解析！内容为：" + wish_vrAppsJson + "\nURL为：" + wish_url.WISH_VRHOMEAPPS);
				www.Dispose ();
			}
		}
		else {
			wish_vrAppsJson = www.error;

			Debug.LogError (www.error + "Json出错！網絡異常！！");
			www.Dispose ();
			yield return 0;
		}
		
	}
	
	/// <summary>
	/// Waits the given number of seconds, then puts the fallback in place if the request is still
	/// pending. Setting wish_IsLogo to 1 makes the load coroutines ignore the download if it
	/// finishes later.
	/// </summary>
	private IEnumerator TimeOut(WWW www, GameObject gameObj, int TimeOut){
		
		yield return new WaitForSeconds (TimeOut);
		if (www.isDone==false) {
			
			gameObj.tag = "RefreshApplication";
			gameObj.GetComponent<StoreLoadTextAndTexture>().wish_IsLogo = 1;
			gameObj.GetComponent<BoxCollider>().enabled = true;
			gameObj.GetComponent<LoadAnimation>().enabled = false;
			gameObj.renderer.material.mainTexture = wish_MR;
		}
	}

	/// <summary>
	/// Like LoadTexture but takes a full URL. Failures tag the panel "RefreshApplication" so it can
	/// be refreshed again.
	/// </summary>
	private IEnumerator RefreshLoadTexture(string url, GameObject gameObj){

		WWW www = new WWW (url);
		
		StartCoroutine (TimeOut (www, gameObj, 30));
		
		yield return www;
		
		if (string.IsNullOrEmpty(www.error) && gameObj.GetComponent<StoreLoadTextAndTexture>().wish_IsLogo != 1) {
			gameObj.GetComponent<StoreLoadTextAndTexture>().wish_IsLogo = 2;
			
			gameObj.renderer.material.mainTexture = www.texture;
			gameObj.GetComponent<LoadAnimation>().enabled = false;
			gameObj.GetComponent<BoxCollider>().enabled = true;			
		} else {

			if(gameObj.GetComponent<StoreLoadTextAndTexture>().wish_IsLogo != 1)
			{
				gameObj.tag = "RefreshApplication";
				gameObj.GetComponent<LoadAnimation>().enabled = false;
				
				gameObj.renderer.material.mainTexture = wish_MR;
				gameObj.GetComponent<BoxCollider>().enabled = true;
				gameObj.GetComponent<StoreLoadTextAndTexture>().wish_IsLogo = 1;
				yield return 0;
			}
		}
	}
	
	/// <summary>
	/// Keeps the text from the first '{' through the last '}', so 'ab{"k":1}cd' gives '{"k":1}'. It
	/// returns an empty string for null or empty input, or when there is no '{'.
	/// </summary>
	public string CutOut(string str){		
		if (str == string.Empty || str == null || str.IndexOf ('{') < 0) {
			return string.Empty;
		}		
		return str.Substring (str.IndexOf ('{'), str.LastIndexOf ('}') - str.IndexOf ('{') + 1);
	}
	
	/// <summary>
	/// Checks that the first quoted token in the JSON, quotes included, equals JsonName. For
	/// '{"vrAppUrl":[...]}' that token is "vrAppUrl". Text with fewer than two double quotes, an
	/// empty string included, gives false.
	/// </summary>
	public bool judge(string JsonName, string Json){		
		if (Json.IndexOf ('\"', Json.IndexOf ('\"') + 1) < 0) {
			return false;
		}
		Json = Json.Substring (Json.IndexOf ('\"'), Json.IndexOf ('\"', Json.IndexOf ('\"') + 1) - Json.IndexOf ('\"') + 1);		
		if (Json.Equals (JsonName) == true) {
			return true;
		}		
		return false;
	}
	
	
	/// <summary>
	/// 1 keeps only the first screen, with its gradient objects set to opaque white, and hides the
	/// second. 2 also lights the second screen's objects in white at 0.6 alpha. Any other value
	/// does nothing.
	/// </summary>
	public void Exception(int No){
		switch (No) {			
		case 1:
			for(int i = 0; i < wish_Sceen_1.GetComponent<Move>().wish_GradientObj.Length; i++)
			{
				// Color.Lerp clamps its t to 1, so t = 100 sets the target color at once.
				wish_Sceen_1.GetComponent<Move>().wish_GradientObj[i].renderer.material.SetColor("_Color", Color.Lerp(wish_Sceen_1.GetComponent<Move>().wish_GradientObj[i].gameObject.renderer.material.color, new Color(1f,1f,1f,1f), 100f));
			}
			wish_Sceen_2.SetActive(false);
			break;
		case 2:
			for(int i = 0; i < wish_Sceen_1.GetComponent<Move>().wish_GradientObj.Length; i++)
			{
				wish_Sceen_1.GetComponent<Move>().wish_GradientObj[i].renderer.material.SetColor("_Color", Color.Lerp(wish_Sceen_1.GetComponent<Move>().wish_GradientObj[i].gameObject.renderer.material.color, new Color(1f,1f,1f,1f), 100f));
			}
			for(int i = 0; i < wish_Sceen_2.GetComponent<Move>().wish_GradientObj.Length; i++)
			{
				wish_Sceen_2.GetComponent<Move>().wish_GradientObj[i].renderer.material.SetColor("_Color", Color.Lerp(wish_Sceen_2.GetComponent<Move>().wish_GradientObj[i].gameObject.renderer.material.color, new Color(1f,1f,1f,0.6f), 100f));
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Removes '\n' characters and then wraps the text every 32 characters. After two breaks it
	/// cuts the text to wish_NRLength - 30 characters and adds "…". A 50-character text gets one
	/// break at 32. A 100-character text gets breaks at 32 and 64 and ends as 66 characters plus
	/// "…".
	/// </summary>
	private string newline(string str){ 
		int i = 0;
		string []s = str.Split ('\n');
		str = string.Empty;
		for(int j = 0; j < s.Length; j++)
		{
			str += s[j];
		}
	
		while (str.Length > wish_NRLength) {			
			if (i == 2) {
				str = str.Substring(0, (wish_NRLength - 30));
				str += "…";
			}
			else
			{
				str = str.Insert(wish_NRLength, "\n");
				i++;
				wish_NRLength += 32;
			}
		}
		// The field must return to 32, or the next call would start wrapping at a later column.
		wish_NRLength = 32;
		return str;
	}

	/// <summary>
	/// Finds the "QD" child to get the package name and retries the detail text for the whole
	/// panel.
	/// </summary>
	public void AgainLoadText(GameObject GameObj){
		string packageName;		
		foreach (Transform t in GameObj.transform) {
			if (t.name.Equals ("QD") == true) {
				packageName = t.gameObject.GetComponent<PackageName>().package;
				StartCoroutine (AgainvrAppDetail (packageName, GameObj));
			}			
		}
	}

	/// <summary>
	/// Same lookup as AgainLoadText, but it retries the screenshot.
	/// </summary>
	public void AgainLoadTexture(GameObject GameObj){
		string packageName;		
		foreach (Transform t in GameObj.transform) {
			if (t.name.Equals ("QD") == true) {
				packageName = t.gameObject.GetComponent<PackageName>().package;
				StartCoroutine (AgainvrScreenshort (packageName, GameObj));
			}			
		}		
	}

	/// <summary>
	/// Sets wish_IsLogo back to 0 so that RefreshLoadTexture's success branch can apply again, then
	/// downloads the URL that LoadTexture stored.
	/// </summary>
	public void Refresh(GameObject GameObj){
		GameObj.gameObject.GetComponent<StoreLoadTextAndTexture> ().wish_IsLogo = 0;
		string url = GameObj.gameObject.GetComponent<StoreLoadTextAndTexture>().wish_TextureURL;

		Debug.Log (url);
		StartCoroutine (RefreshLoadTexture (url, GameObj));
	}

	/// <summary>
	/// Index of the next page JCLoad will fill.
	/// </summary>
	private int wish_JCLoad = 0;
	private int wish_JCHC = 0;
	/// <summary>
	/// Fills one page per call; Start repeats it every second. Slot 0 takes essence entry
	/// wish_JCLoad, and slots 1 to 5 take main-list entry page*5 + (slot - 1): page 2, slot 3 gives
	/// 10 + 2 = 12. Each page needs at least six wish_GradientObj entries, and only their direct
	/// children named "QD" are handled.
	/// </summary>
	private void JCLoad(){
		if(wish_JCLoad < wish_floatIndexCurrent)
		{
			
			for (int i = 0; i < 6; i++) {
				
				foreach (Transform t in (wish_ControlMove.wish_ArrayList [wish_JCLoad] as GameObject).GetComponent<Move>().wish_GradientObj[i].transform) {
					
					if (t.name == "QD") {						
						// Pages past the end of the essence list get placeholder text and wish_MR2
						// in slot 0.
						if (i == 0 && wish_JCLoad >= wish_vrEssenceAppsJsonDataItem.Count) {
							t.GetComponent<PackageName>().package = wish_JCLoad + " 无此应用 ";
							(wish_ControlMove.wish_ArrayList [wish_JCLoad] as GameObject).GetComponent<Move>().wish_GradientObj [i].GetComponent<LoadAnimation>().enabled = false;
							(wish_ControlMove.wish_ArrayList [wish_JCLoad] as GameObject).GetComponent<Move>().wish_GradientObj [i].renderer.material.mainTexture = wish_MR2;
						} else if (i == 0) {
							// Essence entries carry their picture path directly, so LoadTexture
							// starts without a logo lookup.
							t.GetComponent<PackageName> ().package = wish_vrEssenceAppsJsonDataItem [wish_JCLoad] ["package_name"].ToString ();							
							StartCoroutine (LoadTexture (wish_vrEssenceAppsJsonDataItem [wish_JCLoad] ["pic"].ToString (), (wish_ControlMove.wish_ArrayList [wish_JCLoad] as GameObject).GetComponent<Move>().wish_GradientObj [i]));
							
							StartCoroutine (vrAppDetail (wish_vrEssenceAppsJsonDataItem [wish_JCLoad] ["package_name"].ToString (), (wish_ControlMove.wish_ArrayList [wish_JCLoad] as GameObject).GetComponent<Move>().wish_GradientObj [i], t.gameObject));							
							StartCoroutine (vrDownLoadAppFileName (wish_vrEssenceAppsJsonDataItem [wish_JCLoad] ["package_name"].ToString (), t.gameObject));
						} else {
							// Slots past the end of the main list get the same placeholder as an
							// empty slot 0.
							if (((wish_JCLoad * 5) + (i - 1)) < (wish_AppsJsonDataItem.Count)) {
								t.GetComponent<PackageName> ().package = wish_AppsJsonDataItem [(wish_JCLoad * 5) + (i - 1)] ["package_name"].ToString ();
								StartCoroutine (vrAppLogo (wish_AppsJsonDataItem [(wish_JCLoad * 5) + (i - 1)] ["package_name"].ToString (), (wish_ControlMove.wish_ArrayList [wish_JCLoad] as GameObject).GetComponent<Move>().wish_GradientObj [i]));
								StartCoroutine (vrAppDetail (wish_AppsJsonDataItem [(wish_JCLoad * 5) + (i - 1)] ["package_name"].ToString (), (wish_ControlMove.wish_ArrayList [wish_JCLoad] as GameObject).GetComponent<Move>().wish_GradientObj [i], t.gameObject));
								StartCoroutine(vrDownLoadAppFileName(wish_AppsJsonDataItem [(wish_JCLoad * 5) + (i - 1)] ["package_name"].ToString (), t.gameObject));										
							} else {
								t.GetComponent<PackageName>().package = wish_JCLoad + " 无此应用 ";
								(wish_ControlMove.wish_ArrayList [wish_JCLoad] as GameObject).GetComponent<Move>().wish_GradientObj [i].GetComponent<LoadAnimation>().enabled = false;
								(wish_ControlMove.wish_ArrayList [wish_JCLoad] as GameObject).GetComponent<Move>().wish_GradientObj [i].renderer.material.mainTexture = wish_MR2;
							}
						} 						
					}					
				}
			}			
			// Moves to the next page only after all six slots have been handled, so each page is
			// filled once.
			wish_JCLoad++;
		}
	}
}
