/*
 * Holds the homepage's screen objects in an inspector array, without behaviour.
 */
using UnityEngine;

public class HomePage : MonoBehaviour {

	public GameObject[] wish_Screen;			// 首页的6个应用


	void Start () 
	{
	
	}

	void Update () 
	{
	
	}
}
