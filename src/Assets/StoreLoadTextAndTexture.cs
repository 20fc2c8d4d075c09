using UnityEngine;

public class StoreLoadTextAndTexture : MonoBehaviour {
	public int wish_IsLogo;//Logo状态 0 未加载 1 加载失败或超时 2 已加载
	public string wish_TextureURL;//Logo的URL，刷新时重新加载
	public bool wish_IsTexture;//截图是否已加载
	public bool wish_IsText;//文字是否已加载
}
