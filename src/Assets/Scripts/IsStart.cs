using UnityEngine;

public class IsStart : MonoBehaviour
{
    /// <summary>
    /// Logo状态 0 未加载 1 加载失败或超时 2 已加载
    /// </summary>
    public int wish_IsLogo;
    /// <summary>
    /// Logo已显示，应用可以启动
    /// </summary>
    public bool wish_IsStart;
}
