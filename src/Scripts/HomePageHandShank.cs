/*
 * Exposes the homepage highlight frames that HandShank switches on and off.
 */
using UnityEngine;

public class HomePageHandShank : MonoBehaviour
{
	public GameObject[] wish_side;		// 手柄的8个选中框

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
