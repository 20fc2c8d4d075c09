/*
 * Lays out a row of screen objects on fixed slots and slides them left or right through their Move
 * components. It keeps a window of list indices that bounds which items are moved. Start copies
 * wish_Screen into wish_ArrayList, and outside Homepage Init builds the slot table and places each
 * item on the slot its wish_Index names. LinearMovement shifts the window as items reach the end
 * slots, asks the desktop or store loader for more items near the list end, and toggles the Store
 * arrow buttons. Flip and Back start a separate animation of one object that FixedUpdate runs and
 * reports through wish_VisualSelection flags.
 */
using UnityEngine;
using System.Collections;

public class ControlMove : MonoBehaviour
{
    #region    -------设置

    /// <summary>
    /// Slot positions indexed by Move.wish_Index; Init replaces the array with 5 slots in Store and
    /// 7 in Desktop, so only other scenes use the inspector value.
    /// </summary>
    public Vector3[] wish_Vector3;

    public GameObject[] wish_Screen;

    /// <summary>
    /// Working copy of wish_Screen that LinearMovement indexes; it stays empty in the Homepage
    /// scene.
    /// </summary>
    public ArrayList wish_ArrayList;

    public GameObject wish_FlipResults;

    public float wish_InitX;
    public float wish_InitY;
    public float wish_InitZ;

    public float wish_GoX;
    public float wish_GoZ;

    /// <summary>
    /// Seconds after which a flip or back animation snaps to its target and ends.
    /// </summary>
    public float wish_FilpTimeLimit;

    public VisualSelection wish_VisualSelection;

    public HomePage wish_HomePage;

    public DesktopLoad wish_DesktopLoad;

    public StoreLoad wish_StoreLoad;

    private bool wish_IsFlip;
    private bool wish_IsBack;

    private Vector3 wish_StoreAppPoint;
    /// <summary>
    /// Exclusive end of the window of list items LinearMovement moves in Desktop; it starts at 4
    /// and is clamped to the list size on each call.
    /// </summary>
    private int wish_DesktopEndIndext = 4;
    /// <summary>
    /// Same for Store, starting at 3.
    /// </summary>
    private int wish_StoreEndIndext = 3;
    private Vector3 wish_InitScale;
    private Quaternion wish_Quaternion;
    private GameObject wish_FlipGbj;
    private float wish_FilpSpeed;
    private float wish_FlipTime;
    // 桌面起始下标
    private int wish_DesktopStratIndext;
    /// <summary>
    /// Set during one LinearMovement pass when an item sits on an end slot, and cleared once the
    /// window has been shifted.
    /// </summary>
    private bool wish_IsDesktopStratIndext;

    // 商店起始下表
    private int wish_StoreStratIndext;
    private bool wish_IsStoreStratIndext;
    #endregion



    /// <summary>
    /// 左右移动按钮
    /// </summary>
    public GameObject wish_L;
    public GameObject wish_R;

    void Start()
    {
        wish_ArrayList = new ArrayList();

        // In Homepage the list stays empty and Init is skipped, so no slots are built there.
        if (Application.loadedLevelName.Equals("Homepage"))
        {

        }
        else
        {
            for (int i = 0; i < wish_Screen.Length; i++)
            {
                wish_ArrayList.Add(wish_Screen[i]);
            }
            // Init reads the list, so it has to run after the copy loop.
            Init();
        }

    }

    void FixedUpdate()
    {
        if (wish_IsFlip)
        {
            // Inside FixedUpdate, Time.deltaTime gives the fixed step length, so wish_FlipTime
            // counts seconds since the animation began.
            wish_FlipTime += Time.deltaTime;
            // Each step covers the fraction wish_FilpSpeed of the remaining distance, so the
            // object eases in without quite arriving: with speed 0.1, about 35% of the start
            // distance is left after 10 steps (0.9^10 ≈ 0.35).
            wish_FlipGbj.transform.position = new Vector3(Mathf.Lerp(wish_FlipGbj.transform.position.x, wish_FlipResults.transform.position.x, wish_FilpSpeed),
                Mathf.Lerp(wish_FlipGbj.transform.position.y, wish_FlipResults.transform.position.y, wish_FilpSpeed),
                Mathf.Lerp(wish_FlipGbj.transform.position.z, wish_FlipResults.transform.position.z, wish_FilpSpeed));

            wish_FlipGbj.transform.rotation = Quaternion.Lerp(wish_FlipGbj.transform.rotation, wish_FlipResults.transform.rotation, wish_FilpSpeed);
            // Scale is forced to half while flipping; Back restores the scale that Flip saved.
            wish_FlipGbj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

            // Both flags stay false while the object is in motion.
            wish_VisualSelection.wish_StartVisualZ = false;
            wish_VisualSelection.wish_StartVisualF = false;
            if (wish_FlipTime > wish_FilpTimeLimit)
            {
                // Lerp clamps t to 1, so 100 puts the object exactly on the target once the time
                // limit has passed.
                wish_FlipGbj.transform.position = new Vector3(Mathf.Lerp(wish_FlipGbj.transform.position.x, wish_FlipResults.transform.position.x, 100),
                Mathf.Lerp(wish_FlipGbj.transform.position.y, wish_FlipResults.transform.position.y, 100),
                Mathf.Lerp(wish_FlipGbj.transform.position.z, wish_FlipResults.transform.position.z, 100));

                wish_FlipGbj.transform.rotation = Quaternion.Lerp(wish_FlipGbj.transform.rotation, wish_FlipResults.transform.rotation, 100);

                wish_IsFlip = false;
                wish_FlipTime = 0;

                // At rest in the flipped pose, only wish_StartVisualF is set.
                wish_VisualSelection.wish_StartVisualZ = false;
                wish_VisualSelection.wish_StartVisualF = true;
            }
        }
        // Back reuses wish_FlipGbj and the pose Flip saved, so Flip must have been called first;
        // both branches share wish_FlipTime.
        if (wish_IsBack)
        {
            wish_VisualSelection.wish_StartVisualZ = false;
            wish_VisualSelection.wish_StartVisualF = true;

            wish_FlipTime += Time.deltaTime;
            wish_FlipGbj.transform.position = new Vector3(Mathf.Lerp(wish_FlipGbj.transform.position.x, wish_StoreAppPoint.x, wish_FilpSpeed),
                Mathf.Lerp(wish_FlipGbj.transform.position.y, wish_StoreAppPoint.y, wish_FilpSpeed),
                Mathf.Lerp(wish_FlipGbj.transform.position.z, wish_StoreAppPoint.z, wish_FilpSpeed));

            wish_FlipGbj.transform.rotation = Quaternion.Lerp(wish_FlipGbj.transform.rotation, wish_Quaternion, wish_FilpSpeed);
            wish_FlipGbj.transform.localScale = wish_InitScale;

            if (wish_FlipTime > wish_FilpTimeLimit)
            {
                wish_FlipGbj.transform.position = new Vector3(Mathf.Lerp(wish_FlipGbj.transform.position.x, wish_StoreAppPoint.x, 100),
                Mathf.Lerp(wish_FlipGbj.transform.position.y, wish_StoreAppPoint.y, 100),
                Mathf.Lerp(wish_FlipGbj.transform.position.z, wish_StoreAppPoint.z, 100));

                wish_FlipGbj.transform.rotation = Quaternion.Lerp(wish_FlipGbj.transform.rotation, wish_Quaternion, 100);
                wish_FlipGbj.transform.localScale = wish_InitScale;
                wish_IsBack = false;
                wish_FlipTime = 0;

                // Back in its original pose, only wish_StartVisualZ is set.
                wish_VisualSelection.wish_StartVisualZ = true;
                wish_VisualSelection.wish_StartVisualF = false;
            }
        }
    }
    /// <summary>
    /// LR 0 左  1 右  2 停
    /// </summary>
    public void LinearMovement(int LR)
    {
        // The window [start, end) over wish_ArrayList limits which items get moved. The ends are
        // clamped first, so a list shorter than the initial end, say 2 items in Desktop, is not
        // indexed past its size.
        if (wish_DesktopEndIndext > wish_ArrayList.Count)
        {
            wish_DesktopEndIndext = wish_ArrayList.Count;
        }
        if (wish_StoreEndIndext > wish_ArrayList.Count)
        {
            wish_StoreEndIndext = wish_ArrayList.Count;
        }

        // Moving left: an item seen on slot 0 is about to leave, so start advances. End also
        // advances to take in the next item unless it already equals the list size. With 10 items
        // and window [0,4), if the item at index 0 is on slot 0, the window becomes [1,5).
        if (LR == 0)
        {
            if (Application.loadedLevelName.Equals("Desktop"))
            {
                for (int i = wish_DesktopStratIndext; i < wish_DesktopEndIndext; i++)
                {
                    // The slot is read before this item's own LinearMovement call.
                    if ((wish_ArrayList[i] as GameObject).GetComponent<Move>().wish_Index == 0)
                    {
                        wish_IsDesktopStratIndext = true;
                    }
                    (wish_ArrayList[i] as GameObject).GetComponent<Move>().LinearMovement(LR);
                }
                if (wish_IsDesktopStratIndext)
                {
                    wish_DesktopStratIndext++;
                    wish_IsDesktopStratIndext = false;
                }
                if (wish_DesktopEndIndext == wish_ArrayList.Count)
                {
                    wish_DesktopEndIndext = wish_ArrayList.Count;
                }
                else
                {
                    wish_DesktopEndIndext++;
                }
            }
            // Store applies the same rule, with a window that starts as [0,3).
            if (Application.loadedLevelName.Equals("Store"))
            {
                for (int i = wish_StoreStratIndext; i < wish_StoreEndIndext; i++)
                {
                    if ((wish_ArrayList[i] as GameObject).GetComponent<Move>().wish_Index == 0)
                    {
                        wish_IsStoreStratIndext = true;
                    }
                    (wish_ArrayList[i] as GameObject).GetComponent<Move>().LinearMovement(LR);
                }

                if (wish_IsStoreStratIndext)
                {
                    wish_StoreStratIndext++;
                    wish_IsStoreStratIndext = false;
                }

                if (wish_StoreEndIndext == wish_ArrayList.Count)
                {
                    wish_StoreEndIndext = wish_ArrayList.Count;
                }
                else
                {
                    wish_StoreEndIndext++;
                }
            }
        }
        // Moving right mirrors this. An item seen on the last slot (6 in Desktop, 4 in Store, the
        // last entries of wish_Vector3) makes end step back, and start steps back unless it is
        // already 0.
        if (LR == 1)
        {
            if (Application.loadedLevelName.Equals("Desktop"))
            {
                for (int i = wish_DesktopStratIndext; i < wish_DesktopEndIndext; i++)
                {
                    if ((wish_ArrayList[i] as GameObject).GetComponent<Move>().wish_Index == 6)
                    {
                        wish_IsDesktopStratIndext = true;
                    }
                    (wish_ArrayList[i] as GameObject).GetComponent<Move>().LinearMovement(LR);
                }

                if (wish_IsDesktopStratIndext)
                {
                    wish_DesktopEndIndext--;
                    wish_IsDesktopStratIndext = false;
                }
                if (wish_DesktopStratIndext == 0)
                {
                    wish_DesktopStratIndext = 0;
                }
                else
                {
                    wish_DesktopStratIndext--;
                }
            }

            if (Application.loadedLevelName.Equals("Store"))
            {
                for (int i = wish_StoreStratIndext; i < wish_StoreEndIndext; i++)
                {
                    if ((wish_ArrayList[i] as GameObject).GetComponent<Move>().wish_Index == 4)
                    {
                        wish_IsStoreStratIndext = true;
                    }
                    (wish_ArrayList[i] as GameObject).GetComponent<Move>().LinearMovement(LR);
                }
                if (wish_IsStoreStratIndext)
                {
                    wish_StoreEndIndext--;
                    wish_IsStoreStratIndext = false;
                }

                if (wish_StoreStratIndext == 0)
                {
                    wish_StoreStratIndext = 0;
                }
                else
                {
                    wish_StoreStratIndext--;
                }
            }
        }
        // Stop is passed to every item in the window; in Store this happens only while
        // wish_StoreLoad.wish_Move is set.
        if (LR == 2)
        {
            if (Application.loadedLevelName.Equals("Desktop"))
            {
                for (int i = wish_DesktopStratIndext; i < wish_DesktopEndIndext; i++)
                {
                    (wish_ArrayList[i] as GameObject).GetComponent<Move>().LinearMovement(LR);
                }
            }
            if (Application.loadedLevelName.Equals("Store"))
            {
                if (wish_StoreLoad.wish_Move)
                {
                    for (int i = wish_StoreStratIndext; i < wish_StoreEndIndext; i++)
                    {
                        (wish_ArrayList[i] as GameObject).GetComponent<Move>().LinearMovement(LR);
                    }
                }
            }
        }

        //---------------------------------点击加载----------------
        if (wish_ArrayList.Count - wish_DesktopEndIndext <= 2 && Application.loadedLevelName.Equals("Desktop") && wish_ArrayList.Count != wish_DesktopLoad.wish_length)
        {
            // Reached when two or fewer items lie past the window end and the list size differs
            // from the loader's wish_length; for example, 8 items with end 6 leave 2 and trigger
            // DesktopShow(6).
            Debug.Log("----------------------");
            wish_DesktopLoad.DesktopShow(6);
        }

        if (wish_ArrayList.Count - wish_StoreEndIndext <= 2 && Application.loadedLevelName.Equals("Store") && wish_ArrayList.Count != wish_StoreLoad.wish_length)
        {
            // Store works the same way and requests StoreShow(5).
            Debug.Log("----------------------");
            wish_StoreLoad.StoreShow(5);
        }

        //---------------------------------------
        if (Application.loadedLevelName.Equals("Store"))
        {
            // Slot 2 is the Store centre slot built by Init. The right button hides while the
            // first item is on it, and the left button while the last item is on it. Both reads
            // need a non-empty list.
            if ((wish_ArrayList[0] as GameObject).GetComponent<Move>().wish_Index == 2)
            {
                wish_R.SetActive(false);
            }
            else
            {
                wish_R.SetActive(true);
            }
            if ((wish_ArrayList[wish_ArrayList.Count - 1] as GameObject).GetComponent<Move>().wish_Index == 2)
            {
                wish_L.SetActive(false);
            }
            else
            {
                wish_L.SetActive(true);
            }
        }

    }

    /// <summary>
    /// 初始化位置
    /// </summary>
    private void Init()
    {
        // Store starts with the right button hidden and the left one shown.
        if (Application.loadedLevelName.Equals("Store"))
        {
            wish_R.SetActive(false);
            wish_L.SetActive(true);
        }
        if (Application.loadedLevelName.Equals("Store"))
        {
            // Store uses 5 slots, with slot 2 as centre at (wish_InitX, wish_InitY, wish_InitZ);
            // slots 3 and 4 each add wish_GoX and wish_GoZ to the slot before.
            wish_Vector3 = new Vector3[5];
            for (int i = 2; i < wish_Vector3.Length; i++)
            {
                wish_Vector3[i].y = wish_InitY;
                if (i == 2)
                {
                    wish_Vector3[i].x = wish_InitX;
                    wish_Vector3[i].z = wish_InitZ;
                }
                if (i > 2)
                {
                    wish_Vector3[i].x = wish_Vector3[i - 1].x + wish_GoX;
                    wish_Vector3[i].z = wish_Vector3[i - 1].z + wish_GoZ;
                }
            }
            // Slots 1 and 0 mirror slots 3 and 4 by negating x and keeping z, about x = 0 rather
            // than the centre slot. With InitX 0, InitZ 5, GoX 2 and GoZ 1, slots 0 to 4 get x -4,
            // -2, 0, 2, 4 and z 7, 6, 5, 6, 7.
            for (int i = wish_Vector3.Length - 4; i >= 0; i--)
            {
                wish_Vector3[i].y = wish_InitY;

                wish_Vector3[i].x = -wish_Vector3[(wish_Vector3.Length - 1) - i].x;
                wish_Vector3[i].z = wish_Vector3[(wish_Vector3.Length - 1) - i].z;
            }
        }
        else if (Application.loadedLevelName.Equals("Desktop"))
        {
            // Desktop does the same with 7 slots, centre 3, and slots 2 to 0 mirroring slots 4 to
            // 6.
            wish_Vector3 = new Vector3[7];
            for (int i = 3; i < wish_Vector3.Length; i++)
            {
                wish_Vector3[i].y = wish_InitY;
                if (i == 3)
                {
                    wish_Vector3[i].x = wish_InitX;
                    wish_Vector3[i].z = wish_InitZ;
                }
                if (i > 3)
                {
                    wish_Vector3[i].x = wish_Vector3[i - 1].x + wish_GoX;
                    wish_Vector3[i].z = wish_Vector3[i - 1].z + wish_GoZ;
                }
            }
            for (int i = wish_Vector3.Length - 5; i >= 0; i--)
            {
                wish_Vector3[i].y = wish_InitY;

                wish_Vector3[i].x = -wish_Vector3[(wish_Vector3.Length - 1) - i].x;
                wish_Vector3[i].z = wish_Vector3[(wish_Vector3.Length - 1) - i].z;
            }
        }
        // Each item goes to the slot its Move.wish_Index names; an index outside the table throws.
        for (int i = 0; i < wish_ArrayList.Count; i++)
        {
            (wish_ArrayList[i] as GameObject).transform.position =
                wish_Vector3[(wish_ArrayList[i] as GameObject).GetComponent<Move>().wish_Index];
        }
    }
    public void Flip(GameObject Obj, float speed)
    {
        // Saves the object's current position, scale and rotation as the pose Back returns to; a
        // second Flip mid-animation saves the partly moved pose instead.
        wish_FlipGbj = Obj;
        wish_StoreAppPoint = Obj.gameObject.transform.position;
        wish_InitScale = Obj.transform.localScale;
        wish_Quaternion = Obj.transform.rotation;
        wish_IsFlip = true;
        wish_FilpSpeed = speed;
    }
    public void Back()
    {
        // Only starts the return; wish_IsFlip is left as it is.
        wish_IsBack = true;
    }
}
