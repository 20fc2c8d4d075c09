/*
 * Switches a button between six looks, each with its own texture and tag: 1 and 6 tag it Download,
 * 2 Install, 3 Package, 4 and 5 Null, and 5 also shows wish_JD. Those tags choose which
 * VisualSelection gaze branch reacts. ReturnState reports 1 once the state-5 texture is shown,
 * otherwise the stored wish_State.
 */
using UnityEngine;
using LitJson;
using System;

public class statebtn : MonoBehaviour {
	public Texture wish_1;
	public Texture wish_2;
	public Texture wish_3;
	public Texture wish_4;
	public Texture wish_5;
	public Texture wish_6;
	public  int wish_State;
	public GameObject wish_JD;//显示进度条的3Dtext
	void Start () {
	
	}
	void Update () {
	
	}
	public void State(int S)
	{
		switch(S)
		{
		case 1:
			this.gameObject.renderer.material.mainTexture =wish_1;
			this.tag = "Download";
			break;
		case 2:
			this.gameObject.renderer.material.mainTexture =wish_2;
			this.tag = "Install";
			break;
		case 3:
			this.gameObject.renderer.material.mainTexture =wish_3;
			this.tag ="Package";
			break;
		case 4:
			this.gameObject.renderer.material.mainTexture =wish_4;
			this.tag = "Null";
			break;
		case 5:
			this.gameObject.renderer.material.mainTexture =wish_5;
			this.tag = "Null";
			wish_JD.SetActive(true);
			break;
		case 6:
			this.gameObject.renderer.material.mainTexture =wish_6;
			this.tag = "Download";
			break;
		default:
			break;
		}

	}
	//返回进度条状态
	public int ReturnState()
	{
		if (this.gameObject.renderer.material.mainTexture.Equals(wish_5))
			wish_State = 1;
		return wish_State;
	}
	
	
}
