/*
 * A component with no methods, only a public array of GameObjects.
 */
using UnityEngine;

public class BACKUI : MonoBehaviour
{
	public GameObject[] wish_BackSide;		// 翻牌后两个按钮的选中框
}
