/*
 * Checks whether a package name is in the app list that LocalhostApp_Home saved under the
 * PlayerPrefs key DesktopApp. State parses that JSON on each call and scans its package_name
 * array, returning true at the first match.
 */
using UnityEngine;
using LitJson;
public class BtnState : MonoBehaviour {
    /// <summary>
    /// 返回按钮属性
    /// </summary>
    private JsonData wish_JsonDataItem;
	// Use this for initialization
	void Start () {
	   
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
    //判断该GameObject是不是已安装
    public bool State(string PN)
    {
        JsonData wish_JsonData = JsonMapper.ToObject(PlayerPrefs.GetString("DesktopApp"));

        wish_JsonDataItem = wish_JsonData["package_name"];

        bool Is = false;
        for (int i = 0; i <= (wish_JsonDataItem.Count - 1); i++)
        {
            if (PN.Equals(wish_JsonDataItem[i]["package_name"].ToString()))
            {
                Is = true;
                break;
            }
        }
        return Is;
    }
}
