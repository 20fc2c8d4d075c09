/*
 * Shows a rating by activating the first star objects and hiding the rest.
 */
using UnityEngine;

public class Pingfen : MonoBehaviour {
	public GameObject[] wish_Star;//评分的星星

	//显示评分：点亮star颗星
	public void PF(int star){
		for(int i = 0; i < wish_Star.Length; i++)
		{
			wish_Star[i].SetActive(i < star);
		}
	}
}
