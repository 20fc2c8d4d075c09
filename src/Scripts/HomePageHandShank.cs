using UnityEngine;

public class HomePageHandShank : MonoBehaviour
{
	public GameObject[] wish_side;		// 俇唑义♂腔綾

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
