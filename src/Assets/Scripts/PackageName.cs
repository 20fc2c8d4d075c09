using UnityEngine;

public class PackageName : MonoBehaviour
{
    /// <summary>
    /// 应用的包名
    /// </summary>
    public string package;
    /// <summary>
    /// Logo的URL，刷新时重新加载
    /// </summary>
    public string TextureURL;
    /// <summary>
    /// apk的下载地址
    /// </summary>
    public string DownLoadUrl;
    /// <summary>
    /// apk的大小（MB）
    /// </summary>
    public float DX;
}
