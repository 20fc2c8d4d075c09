/*
 * Slides a screen object and an item object between their start positions and two target points
 * while tinting an overlay. Move chooses the direction and resets the timer. FixedUpdate eases
 * both objects each step, and once wish_MoveTimeLimit seconds pass it snaps them and hides one of
 * the two overlay objects. Start must run before a backward move, since it records the positions
 * the objects return to.
 */
using UnityEngine;

public class ItemMove : MonoBehaviour {


    public GameObject wish_Screen;
    public GameObject wish_Item;
    public GameObject wish_ScreenMovePonit;
    public GameObject wish_ItemMovePonit;
    public GameObject wish_ScreenBan;
    public GameObject wish_ItemBan;
    /// <summary>
    /// Seconds before a move snaps to its end point and stops.
    /// </summary>
    public float wish_MoveTimeLimit;
    /// <summary>
    /// Fraction of the remaining distance covered per fixed step.
    /// </summary>
    public float wish_Speed;
    public float wish_ColorR;
    public float wish_ColorG;
    public float wish_ColorB;

    bool wish_IsMove;
    bool wish_IsBackMove;
    float wish_MoveTime;
    Vector3 wish_InitScreen;
    Vector3 wish_InitItem;
	// Use this for initialization
	void Start () {
        // Captured once, so every return goes back here, while forward targets are read live from
        // the marker objects each step.
        wish_InitScreen = wish_Screen.transform.position;
        wish_InitItem = wish_Item.transform.position;
	}
	
	void FixedUpdate() {
        if (wish_IsMove) {
            wish_MoveTime += Time.deltaTime;
            // Overlay alpha eases toward 0.625, covering 7.5% of the remaining gap per step,
            // starting from the 0.22 that Move sets.
            wish_ScreenBan.renderer.material.SetColor("_Color", Color.Lerp(wish_ScreenBan.renderer.material.color, new Color(wish_ColorR, wish_ColorG, wish_ColorB, 0.625f), 0.075f));
            wish_Screen.transform.position = new Vector3(Mathf.Lerp(wish_Screen.transform.position.x, wish_ScreenMovePonit.transform.position.x, wish_Speed),
                Mathf.Lerp(wish_Screen.transform.position.y, wish_ScreenMovePonit.transform.position.y, wish_Speed),
                Mathf.Lerp(wish_Screen.transform.position.z, wish_ScreenMovePonit.transform.position.z, wish_Speed));

            wish_Item.transform.position = new Vector3(Mathf.Lerp(wish_Item.transform.position.x, wish_ItemMovePonit.transform.position.x, wish_Speed),
                Mathf.Lerp(wish_Item.transform.position.y, wish_ItemMovePonit.transform.position.y, wish_Speed),
                Mathf.Lerp(wish_Item.transform.position.z, wish_ItemMovePonit.transform.position.z, wish_Speed));
            // Lerp clamps t to 1, so 100 places both objects exactly on their targets.
            if (wish_MoveTime > wish_MoveTimeLimit) {
                wish_Screen.transform.position = new Vector3(Mathf.Lerp(wish_Screen.transform.position.x, wish_ScreenMovePonit.transform.position.x, 100),
                Mathf.Lerp(wish_Screen.transform.position.y, wish_ScreenMovePonit.transform.position.y, 100),
                Mathf.Lerp(wish_Screen.transform.position.z, wish_ScreenMovePonit.transform.position.z, 100));
                wish_Item.transform.position = new Vector3(Mathf.Lerp(wish_Item.transform.position.x, wish_ItemMovePonit.transform.position.x, 100),
                Mathf.Lerp(wish_Item.transform.position.y, wish_ItemMovePonit.transform.position.y, 100),
                Mathf.Lerp(wish_Item.transform.position.z, wish_ItemMovePonit.transform.position.z, 100));
                wish_IsMove = false;
                wish_MoveTime = 0;
                // The item overlay that a backward move shows is hidden once the forward move
                // ends.
                wish_ItemBan.SetActive(false);
            }
        }

        if (wish_IsBackMove) {
            wish_MoveTime += Time.deltaTime;
            // Fades the overlay from the 0.7 alpha Move sets toward 0, covering 80% of the gap per
            // step: 0.7, then 0.14, then 0.028.
            wish_ScreenBan.renderer.material.SetColor("_Color", Color.Lerp(wish_ScreenBan.renderer.material.color, new Color(wish_ColorR, wish_ColorG, wish_ColorB, 0), 0.8f));
            wish_Screen.transform.position = new Vector3(Mathf.Lerp(wish_Screen.transform.position.x, wish_InitScreen.x, wish_Speed),
                Mathf.Lerp(wish_Screen.transform.position.y, wish_InitScreen.y, wish_Speed),
                Mathf.Lerp(wish_Screen.transform.position.z, wish_InitScreen.z, wish_Speed));
            wish_Item.transform.position = new Vector3(Mathf.Lerp(wish_Item.transform.position.x, wish_InitItem.x, wish_Speed),
                Mathf.Lerp(wish_Item.transform.position.y, wish_InitItem.y, wish_Speed),
                Mathf.Lerp(wish_Item.transform.position.z, wish_InitItem.z, wish_Speed));
            if (wish_MoveTime > wish_MoveTimeLimit)
            {
                wish_Screen.transform.position = new Vector3(Mathf.Lerp(wish_Screen.transform.position.x, wish_InitScreen.x, 100),
                Mathf.Lerp(wish_Screen.transform.position.y, wish_InitScreen.y, 100),
                Mathf.Lerp(wish_Screen.transform.position.z, wish_InitScreen.z, 100));
                wish_Item.transform.position = new Vector3(Mathf.Lerp(wish_Item.transform.position.x, wish_InitItem.x, 100),
                Mathf.Lerp(wish_Item.transform.position.y, wish_InitItem.y, 100),
                Mathf.Lerp(wish_Item.transform.position.z, wish_InitItem.z, 100));
                // The screen overlay is hidden only after the return has finished.
                wish_ScreenBan.SetActive(false);
                wish_IsBackMove = false;
                wish_MoveTime = 0;
            }

        }

	}
    public void Move(int state)
    {
        // A value of 1 moves forward and any other value moves back. Each call stops the opposite
        // direction and restarts the timer, so a reversal midway gets the full time limit.
        if (state==1)
        {
            wish_ScreenBan.SetActive(true);
            // A t of 1000 clamps to 1, so the overlay alpha is set to 0.22 at once.
            wish_ScreenBan.renderer.material.SetColor("_Color", Color.Lerp(wish_ScreenBan.renderer.material.color, new Color(wish_ColorR, wish_ColorG, wish_ColorB, 0.22f), 1000));
            wish_IsMove = true;
            wish_IsBackMove = false;
            wish_MoveTime = 0;
        }
        else
        {
            wish_ItemBan.SetActive(true);
            wish_IsMove = false;
            wish_ScreenBan.renderer.material.SetColor("_Color", Color.Lerp(wish_ScreenBan.renderer.material.color, new Color(wish_ColorR, wish_ColorG, wish_ColorB, 0.7f), 1000));
            wish_IsBackMove = true;
            wish_MoveTime = 0;
        }
    }
}
