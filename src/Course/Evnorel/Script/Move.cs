/*
 * Slides a carousel item each fixed step toward its slot in ControlMove.wish_Vector3, easing at
 * wish_Speed. LinearMovement shifts the index by one within the array's bounds, or with 2 jumps
 * straight to the slot. Start and every LinearMovement call run Mark, which retags Desktop items
 * or hands the centre Store page to HandShank.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    /// <summary>
    /// 在ControlMove.wish_Vector3中的位置（Desktop 0-6 中间3，Store 0-4 中间2）
    /// </summary>
    public int wish_Index;
    /// <summary>
    /// 滑动速度
    /// </summary>
    public float wish_Speed;
    /// <summary>
    /// Store：一页的6个应用
    /// </summary>
    public GameObject[] wish_GradientObj;
    /// <summary>
    /// Store：6个应用的选中框
    /// </summary>
    public GameObject[] wish_SideObj;
    /// <summary>
    /// Store：整页的选中框
    /// </summary>
    public GameObject wish_side;

    private ControlMove wish_ControlMove;

    void Awake()
    {
        //预制体不能引用场景，运行时查找
        wish_ControlMove = FindObjectOfType<ControlMove>();
    }

    void Start()
    {
        Mark();
    }

    void FixedUpdate()
    {
        // With speed 0.3, a slot 10 units away is 7 away after one step and 4.9 after the next.
        transform.position = Vector3.Lerp(transform.position, wish_ControlMove.wish_Vector3[wish_Index], wish_Speed);
    }

    /// <summary>
    /// LR 0 左  1 右  2 停
    /// </summary>
    public void LinearMovement(int LR)
    {
        // Moves past either end are ignored, but Mark still runs.
        if (LR == 0 && wish_Index > 0)
        {
            wish_Index--;
        }
        if (LR == 1 && wish_Index < wish_ControlMove.wish_Vector3.Length - 1)
        {
            wish_Index++;
        }
        if (LR == 2)
        {
            transform.position = wish_ControlMove.wish_Vector3[wish_Index];
        }
        Mark();
    }

    /// <summary>
    /// 中间位置：Desktop为可启动的应用，Store交给手柄
    /// </summary>
    private void Mark()
    {
        if (Application.loadedLevelName.Equals("Desktop"))
        {
            // Only the Desktop centre slot, 3, becomes a launchable "Application". Every other
            // slot is tagged "Page".
            tag = wish_Index == 3 ? "Application" : "Page";
        }
        if (Application.loadedLevelName.Equals("Store") && wish_Index == 2)
        {
            FindObjectOfType<HandShank>().MainScreen(gameObject);
        }
    }
}
