using UnityEngine;

public class HomePage : MonoBehaviour {

	public GameObject[] wish_Screen;			// 煦勍斐膘


	void Start () 
	{
	
	}

	void Update () 
	{
	
	}
}
