/*
 * Sets material colours on menu objects: show turns the matching child of one object opaque white,
 * and hide turns the matching children of the store, homepage and desktop objects transparent
 * white.
 */
using UnityEngine;

public class ItemBK : MonoBehaviour {

    public GameObject wish_Store;

    public GameObject wish_Homepage;

    public GameObject wish_Desktop;

    public GameObject[] wish_Side;
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// 状态设为显示
    /// </summary>
    public bool show(GameObject GameObj)
    {
        Debug.Log("show" + GameObj.name);
        // Only direct children whose name equals the parent's name are changed; Lerp with t 100
        // clamps to 1, so the colour is set outright.
        foreach (Transform t in GameObj.transform)
        {
            Debug.Log(t.name);
            if (t.gameObject.name.Equals(GameObj.name))
            {
                Debug.Log("GG");
                t.gameObject.renderer.material.SetColor("_Color", Color.Lerp(t.gameObject.renderer.material.color,new Color(1,1,1,1),100));
            }
        }
        // Always returns false, while hide always returns true.
        return false;
    }

    /// <summary>
    /// 隐藏全部
    /// </summary>
    public bool hide()
    {
        // All three objects must be assigned, or reading their transforms throws.
        foreach (Transform t in wish_Store.transform)
        {
            if (t.gameObject.name.Equals(wish_Store.name))
            {
                t.gameObject.renderer.material.SetColor("_Color", Color.Lerp(t.gameObject.renderer.material.color, new Color(1,1,1,0), 100));
            }
        }
        foreach (Transform t in wish_Homepage.transform)
        {
            if (t.gameObject.name.Equals(wish_Homepage.name))
            {
                t.gameObject.renderer.material.SetColor("_Color", Color.Lerp(t.gameObject.renderer.material.color, new Color(1,1,1,0), 100));
            }
        }
        foreach (Transform t in wish_Desktop.transform)
        {
            if (t.gameObject.name.Equals(wish_Desktop.name))
            {
                t.gameObject.renderer.material.SetColor("_Color", Color.Lerp(t.gameObject.renderer.material.color, new Color(1,1,1,0), 100));
            }
        }
        return true;
    }
}
