using UnityEngine;

public class Net : MonoBehaviour {
    /// <summary>
    /// 网络状态 "0" 无网络 "1" 有网络
    /// </summary>
    public static string wish_NetState;

    // Android返回的网络状态（CheckNetWork的回复）
    private void NetWorkState(string State)
    {
        wish_NetState = State;
    }
}
