/*
 * Moves a selection highlight through the Homepage, Desktop and Store scenes from gamepad or
 * keyboard input, branching on the loaded level's name. DetectionHandShank runs every five seconds
 * to decide whether a joystick is present, and it swaps the gaze-selection icons to match. Update
 * runs MainHandShank each frame only while a joystick is present and after Delay has fired.
 * Direction input walks fixed neighbour tables, pages through ControlMove's list, or steps through
 * the floating menu when it is open. Confirm input calls into Function, and wish_IsBtnOk throttles
 * direction and confirm actions to one per wish_BtnTime.
 */
using UnityEngine;

public class HandShank : MonoBehaviour {

	public GameObject wish_VisualSelection;				// 注视选择程序所在的物体
	public GameObject wish_VisualInitalIcon;			// 注视时的初始图标
	public GameObject wish_VisualPickOnIcon;			// 注视时的进度图标
	public GameObject wish_Item;						// 浮动菜单（ItemBK）
	public GameObject wish_Function;					// 功能程序所在的物体
	/// <summary>
	/// Rewritten by DetectionHandShank every five seconds, so a value set from elsewhere lasts only
	/// until the next check.
	/// </summary>
	public bool wish_HandShankState = false;			// 手柄是否连接	true 连接 false 未连接
	bool wish_Menu = false;								// 浮动菜单是否打开
	/// <summary>
	/// Set only by Delay; nothing in this class clears it again.
	/// </summary>
	bool wish_IsMove = false;							// 启动1.5秒后才响应手柄
	/// <summary>
	/// The direction handlers keep this between 0 and ItemBK.wish_Side.Length - 1. It keeps its
	/// value while the menu is closed, so reopening the menu highlights the same entry.
	/// </summary>
	int wish_nowItemIndex;								// 浮动菜单中选中的下标
	/// <summary>
	/// One field with two meanings: on the homepage it indexes HomePageHandShank.wish_side (the
	/// tables use 0 to 7), and on Desktop and Store it indexes ControlMove.wish_ArrayList.
	/// </summary>
	int wish_nowScreenIndex;							// 选中的下标（首页的选中框，桌面和商店的页）
	/// <summary>
	/// Every handled direction or confirm clears this, and Update sets it back once wish_Time
	/// passes wish_BtnTime. At 0.2 s and 60 frames per second that takes about 13 frames, so a held
	/// stick repeats roughly every 13 frames.
	/// </summary>
	bool wish_IsBtnOk = false;							// 按键是否可以响应
	float wish_Time = 0;								// 按键间隔计时
	public float wish_BtnTime = 0.2f;					// 按键间隔时间
	public ControlMove wish_ControlMove;				// 桌面和商店的滑动控制
	public GameObject wish_Homepage;					// 首页（HomePageHandShank）

	/// <summary>
	/// Index into the centred page's Move.wish_SideObj; the store tables use 0 to 5.
	/// </summary>
	int wish_nowminScreenIndex;							// 商店当前页中选中的应用下标
	GameObject wish_MainScreen;							// 商店居中的一页
	bool wish_MinScreen = false;						// 是否在页内选择应用
	bool wish_disable = false;							// 应用已翻牌，选择背面的按钮
	/// <summary>
	/// Only BtnMove switches this between 0 and 1. It indexes BACKUI.wish_BackSide on the flipped
	/// card and is reset to 0 when the card is turned back.
	/// </summary>
	int wish_BtnIndex = 0;								// 翻牌后选中的按钮下标
	/// <summary>
	/// Set when joystick button 0 to 3 goes down and cleared by each confirm handler, which also
	/// makes Update reset the hold timer.
	/// </summary>
	public bool wish_yanchi = false;					// 确认键是否按住
	float wish_Timeyanchi = 0;							// 确认键按住的时间
	/// <summary>
	/// Start leaves this at 0, so the check in Update passes on the very frame the button goes
	/// down, and every held joystick confirm counts.
	/// </summary>
	float wish_Timequeding = 0;							// 按住多久才能确认
	float wish_Timequedingerji = 2;						// 二级确认的时间
	bool wish_zhengchang = false;						// 可以确认
	bool wish_teshu = false;							// 特

	/// <summary>
	/// Schedules the joystick check at once and then every five seconds, and schedules Delay. It
	/// resets all selection state; wish_IsBtnOk starts true, so the first input is accepted.
	/// </summary>
	void Start ()
	{
		InvokeRepeating ("DetectionHandShank", 0, 5);
		Invoke ("Delay", 1.5f);
		wish_nowScreenIndex = 0;
		wish_nowItemIndex = 0;
		wish_nowminScreenIndex = 0;
		wish_BtnIndex = 0;
		wish_Menu = false;
		wish_IsMove = false;
		wish_MinScreen = false;
		wish_disable = false;
		wish_IsBtnOk = true;
		wish_yanchi = false;
		wish_Timequeding = 0;
		wish_Timequedingerji = 2;
	}

	/// <summary>
	/// Long-press tracking for joystick button 2: bHandHold means the press is being timed, and
	/// bHandHold2 means the 2.5-second action already fired for this press.
	/// </summary>
	private bool bHandHold;
	private bool bHandHold2;
	private float wish_Time2;

	/// <summary>
	/// MainHandShank runs before the timers. A button that set wish_yanchi there is timed in the
	/// same frame, and a confirm that cleared it makes the else branch reset wish_zhengchang right
	/// after.
	/// </summary>
	void Update()
	{

		if (wish_HandShankState == true && wish_IsMove == true) 
		{
			MainHandShank();
		}

		// Throttle recovery; wish_Time counts only while input is blocked and restarts from 0 each
		// time.
		if (wish_IsBtnOk == false) 
		{
			wish_Time += Time.deltaTime;
			if (wish_Time > wish_BtnTime) 
			{
				wish_IsBtnOk = true;
				wish_Time = 0;
			}
		}

		if(wish_yanchi == true)
		{
			wish_Timeyanchi += Time.deltaTime;
			if(wish_Timeyanchi >= wish_Timequeding)
			{
				wish_zhengchang = true;
			}
		}
		else 
		{
			wish_Timeyanchi = 0;
			wish_zhengchang = false;
			wish_teshu = false;
		}


		// Once button 2 has been held for more than 2.5 seconds, this sets
		// OpenDiveSensor.StartPerspectiveReduction and moves the press to the fired state. This
		// class never sets that value back to false.
		if(bHandHold == true)
		{
			wish_Time2 += Time.deltaTime;
			if(wish_Time2 > 2.5f)
			{
				bHandHold2 = true;
				bHandHold = false;
				wish_Time2 = 0;
				OpenDiveSensor.StartPerspectiveReduction = true;
			}
		}

	}

	/// <summary>
	/// Handlers run in a fixed order: up, right, down, left, then the confirm keys. Each direction
	/// checks and clears wish_IsBtnOk, so at most one direction acts per throttle window and later
	/// handlers in the same frame are skipped. An axis value beyond ±0.6 counts as pressed every
	/// frame, unlike the keys, which fire only on the down frame.
	/// </summary>
	void MainHandShank()
	{
		// Lights the first homepage box every frame while it is selected and the menu is closed,
		// so it shows before any move is made.
		if (wish_nowScreenIndex == 0 && wish_Menu == false && Application.loadedLevelName.Equals ("Homepage")) 
		{
			wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex].SetActive(true);
		}


		// Homepage up table, following the branches: 0 goes to 1, 1 to 4, 2 or 3 to 1, 4 to 7, 5
		// to 4, 6 to 5, and 7 to 0.
		if (Input.GetKeyDown(KeyCode.W)||Input.GetAxis("Up And Down Direction Button") < -0.6)
		{
			if (wish_IsBtnOk == true) 
			{
				wish_IsBtnOk = false;
				if (wish_Menu == false) 
				{
					if(Application.loadedLevelName.Equals("Homepage") && wish_nowScreenIndex < wish_Homepage.GetComponent<HomePageHandShank>().wish_side.Length)
					{
						if(wish_nowScreenIndex == 0)
						{
							HandShankMove (1);
						}
						else if(wish_nowScreenIndex == 1)
						{
							HandShankMove (4);
						}
						else if(wish_nowScreenIndex == 2 || wish_nowScreenIndex == 3)
						{
							HandShankMove (1);
						}
						else if(wish_nowScreenIndex == 4)
						{
							HandShankMove (7);
						}
						else if(wish_nowScreenIndex == 5 || wish_nowScreenIndex == 6)
						{
							HandShankMove (wish_nowScreenIndex - 1);
						}
						else if(wish_nowScreenIndex == 7)
						{
							HandShankMove (0);
						}

					}

					// Desktop pages backwards. The index is decremented and then restored if it
					// leaves the list, in which case RightMove is not called. Example: at 0 it
					// becomes -1, fails the check and returns to 0. Right does the same; down and
					// left step forward with LeftMove.
					if(Application.loadedLevelName.Equals ("Desktop"))
					{
						wish_nowScreenIndex --;
						if(wish_nowScreenIndex >= 0 && wish_nowScreenIndex < wish_ControlMove.wish_ArrayList.Count)
						{
							wish_Function.GetComponent<Function>().RightMove();
						}
						else
						{
							wish_nowScreenIndex ++;
						}
					}

					if(Application.loadedLevelName.Equals ("Store"))
					{
						// With a card flipped, up and right only move from back button 0 to 1;
						// down and left only move from 1 to 0.
						if(wish_disable == true)
						{
							if(wish_BtnIndex == 0)
							{
								BtnMove (1);
							}
						}
						else
						{
							// At page level, up steps the store page the same way as on Desktop.
							if(wish_MinScreen == false)
							{
								wish_nowScreenIndex --;
								if(wish_nowScreenIndex >= 0 && wish_nowScreenIndex < wish_ControlMove.wish_ArrayList.Count)
								{
									wish_Function.GetComponent<Function>().RightMove();
								}
								else
								{
									wish_nowScreenIndex ++;
								}
							}
							else if(wish_MinScreen == true && wish_disable == false)
							{
								// Up inside a store page: 0 goes to 3, 1, 2 and 3 go to 0, 4 goes
								// to 3, and 5 goes to 4.
								if(wish_nowminScreenIndex == 0)
								{
									StoreMove (3);
								}
								else if(wish_nowminScreenIndex == 1 || wish_nowminScreenIndex == 2 || wish_nowminScreenIndex == 3)
								{
									StoreMove (0);
								}
								else if(wish_nowminScreenIndex == 4 || wish_nowminScreenIndex == 5)
								{
									StoreMove(wish_nowminScreenIndex - 1);
								}
							}
						}
					}
				}
				else 
				{
					// With the menu open, up and right step to the next entry and stop at the last
					// one; the new entry is lit before the old one is turned off.
					wish_nowItemIndex ++;
					if(wish_nowItemIndex < wish_Item.GetComponent<ItemBK>().wish_Side.Length)
					{
						wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex].SetActive(true);
						wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex - 1].SetActive(false);
					}
					else
					{
						wish_nowItemIndex --;
					}
				}
			}
		}
		// Homepage right table: 0 goes to 1, 1 to 4, 2 to 3, 3 to 6, 4, 5 and 6 to 7, and 7 to 0.
		if (Input.GetKeyDown(KeyCode.D)||Input.GetAxis("Left And Right Direction Button") > 0.6)
		{
			if (wish_IsBtnOk == true) 
			{
				wish_IsBtnOk = false;
				if (wish_Menu == false) 
				{
					if(Application.loadedLevelName.Equals("Homepage") && wish_nowScreenIndex < wish_Homepage.GetComponent<HomePageHandShank>().wish_side.Length)
					{
						if(wish_nowScreenIndex == 0)
						{
							HandShankMove (1);
						}
						else if(wish_nowScreenIndex == 1)
						{
							HandShankMove (4);
						}
						else if(wish_nowScreenIndex == 2)
						{
							HandShankMove (3);
						}
						else if(wish_nowScreenIndex == 3)
						{
							HandShankMove (6);
						}
						else if(wish_nowScreenIndex == 4 || wish_nowScreenIndex == 5 || wish_nowScreenIndex == 6)
						{
							HandShankMove (7);
						}
						else if(wish_nowScreenIndex == 7)
						{
							HandShankMove (0);
						}
					}

					if(Application.loadedLevelName.Equals ("Desktop"))
					{
						wish_nowScreenIndex --;
						if(wish_nowScreenIndex >= 0 && wish_nowScreenIndex < wish_ControlMove.wish_ArrayList.Count)
						{
							wish_Function.GetComponent<Function>().RightMove();
						}
						else
						{
							wish_nowScreenIndex ++;
						}
					}
					if(Application.loadedLevelName.Equals ("Store"))
					{
						// These are two separate checks rather than an else. BtnMove leaves
						// wish_disable unchanged, so after moving to button 1 the page branch
						// below is still skipped.
						if(wish_disable == true && wish_BtnIndex == 0)
						{
							BtnMove (1);
						}
						if(wish_disable == false)
						{
							if(wish_MinScreen == false)
							{
								wish_nowScreenIndex --;
								if(wish_nowScreenIndex >= 0 && wish_nowScreenIndex < wish_ControlMove.wish_ArrayList.Count)
								{
									wish_Function.GetComponent<Function>().RightMove();
								}
								else
								{
									wish_nowScreenIndex ++;
								}
							}
							else if(wish_MinScreen == true)
							{
								// Right inside a store page: 0 goes to 3, 1 to 2, 2 to 5, and 3, 4
								// and 5 to 0.
								if(wish_nowminScreenIndex == 0)
								{
									StoreMove (3);
								}
								else if(wish_nowminScreenIndex == 1)
								{
									StoreMove (2);
								}
								else if(wish_nowminScreenIndex == 2)
								{
									StoreMove (5);
								}
								else if(wish_nowminScreenIndex == 3 || wish_nowminScreenIndex == 4 || wish_nowminScreenIndex == 5)
								{
									StoreMove (0);
								}
							}
						}
					}
				}
				else
				{
					wish_nowItemIndex ++;
					if(wish_nowItemIndex < wish_Item.GetComponent<ItemBK>().wish_Side.Length)
					{
						wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex].SetActive(true);
						wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex - 1].SetActive(false);
					}
					else
					{
						wish_nowItemIndex --;
					}
				}
			}
		}
		// Homepage down table: 0 goes to 7, 1 to 2, 2 to 0, 3 to 2, 4 to 5, 5 to 6, 6 to 3, and 7
		// to 4.
		if (Input.GetKeyDown(KeyCode.S)||Input.GetAxis("Up And Down Direction Button") > 0.6)
		{
			if (wish_IsBtnOk== true) 
			{
				wish_IsBtnOk = false;
				if (wish_Menu == false) 
				{
					if(Application.loadedLevelName.Equals("Homepage") && wish_nowScreenIndex >= 0)
					{
						if(wish_nowScreenIndex == 0)
						{
							HandShankMove (7);
						}
						else if(wish_nowScreenIndex == 1)
						{
							HandShankMove (2);
						}
						else if(wish_nowScreenIndex == 2)
						{
							HandShankMove (0);
						}
						else if(wish_nowScreenIndex == 3)
						{
							HandShankMove (2);
						}
						else if(wish_nowScreenIndex == 4 || wish_nowScreenIndex == 5)
						{
							HandShankMove (wish_nowScreenIndex + 1);
						}
						else if(wish_nowScreenIndex == 6)
						{
							HandShankMove (3);
						}
						else if(wish_nowScreenIndex == 7)
						{
							HandShankMove (4);
						}
					}
					// Desktop steps forward with LeftMove, and the increment is undone at the last
					// entry. Example: with 5 entries at index 4, it becomes 5, fails the check and
					// returns to 4.
					if(Application.loadedLevelName.Equals ("Desktop"))
					{
						wish_nowScreenIndex ++;
						if(wish_nowScreenIndex >= 0 && wish_nowScreenIndex < wish_ControlMove.wish_ArrayList.Count)
						{
							wish_Function.GetComponent<Function>().LeftMove();
						}
						else
						{
							wish_nowScreenIndex --;
						}
					}
					if(Application.loadedLevelName.Equals ("Store"))
					{
						if(wish_disable == true)
						{
							if(wish_BtnIndex == 1)
							{
								BtnMove (0);
							}
						}
						else
						{
							if(wish_MinScreen == false)
							{
								wish_nowScreenIndex ++;
								if(wish_nowScreenIndex >= 0 && wish_nowScreenIndex < wish_ControlMove.wish_ArrayList.Count)
								{
									wish_Function.GetComponent<Function>().LeftMove();
								}
								else
								{
									wish_nowScreenIndex --;
								}
							}
							else if(wish_MinScreen == true)
							{
								// Down inside a store page: 0 goes to 1, 1 to 3, 2 to 1, 3 to 4, 4
								// to 5, and 5 to 2.
								if(wish_nowminScreenIndex == 0)
								{
									StoreMove (1);
								}
								else if(wish_nowminScreenIndex == 1)
								{
									StoreMove (3);
								}
								else if(wish_nowminScreenIndex == 2)
								{
									StoreMove (1);
								}
								else if(wish_nowminScreenIndex == 3 || wish_nowminScreenIndex == 4)
								{
									StoreMove(wish_nowminScreenIndex + 1);
								}
								else if(wish_nowminScreenIndex == 5)
								{
									StoreMove(2);
								}
							}
						}
					}
				}
				else
				{
					// Down and left step to the previous menu entry and stop at 0.
					wish_nowItemIndex --;
					if(wish_nowItemIndex >= 0)
					{
						wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex].SetActive(true);
						wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex + 1].SetActive(false);
					}
					else
					{
						wish_nowItemIndex ++;
					}
				}
			}
		}
		// Homepage left table: 0 goes to 7, 1 or 2 to 0, 3 to 2, 4 or 5 to 1, 6 to 3, and 7 to 4.
		if (Input.GetKeyDown(KeyCode.A)||Input.GetAxis("Left And Right Direction Button") < -0.6)
		{
			if (wish_IsBtnOk == true) 
			{
				wish_IsBtnOk = false;
				if (wish_Menu == false) 
				{
					if(Application.loadedLevelName.Equals("Homepage") && wish_nowScreenIndex >= 0)
					{
						if(wish_nowScreenIndex == 0)
						{
							HandShankMove (7);
						}
						else if(wish_nowScreenIndex == 1 || wish_nowScreenIndex == 2)
						{
							HandShankMove (0);
						}
						else if(wish_nowScreenIndex == 3)
						{
							HandShankMove (2);
						}
						else if(wish_nowScreenIndex == 4 || wish_nowScreenIndex == 5)
						{
							HandShankMove (1);
						}
						else if(wish_nowScreenIndex == 6)
						{
							HandShankMove (3);
						}
						else if(wish_nowScreenIndex == 7)
						{
							HandShankMove (4);
						}
					}
					if(Application.loadedLevelName.Equals ("Desktop"))
					{
						wish_nowScreenIndex ++;
						if(wish_nowScreenIndex >= 0 && wish_nowScreenIndex < wish_ControlMove.wish_ArrayList.Count)
						{
							wish_Function.GetComponent<Function>().LeftMove();
						}
						else
						{
							wish_nowScreenIndex --;
						}
					}
					if(Application.loadedLevelName.Equals ("Store"))
					{
						if(wish_disable == true && wish_BtnIndex == 1)
						{
							BtnMove (0);
						}
						if(wish_disable == false)
						{
							if(wish_MinScreen == false)
							{
								wish_nowScreenIndex ++;
								if(wish_nowScreenIndex >= 0 && wish_nowScreenIndex < wish_ControlMove.wish_ArrayList.Count)
								{
									wish_Function.GetComponent<Function>().LeftMove();
								}
								else
								{
									wish_nowScreenIndex --;
								}
							}
							else if(wish_MinScreen == true)
							{
								// Left inside a store page: 0 or 1 goes to 3, 2 to 1, 3 or 4 to 0,
								// and 5 to 2.
								if(wish_nowminScreenIndex == 0 || wish_nowminScreenIndex == 1)
								{
									StoreMove (3);
								}
								else if(wish_nowminScreenIndex == 2)
								{
									StoreMove (1);
								}
								else if(wish_nowminScreenIndex == 3 || wish_nowminScreenIndex == 4)
								{
									StoreMove (0);
								}
								else if(wish_nowminScreenIndex == 5)
								{
									StoreMove(2);
								}
							}
						}
					}
				}
				else
				{
					wish_nowItemIndex --;
					if(wish_nowItemIndex >= 0)
					{
						wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex].SetActive(true);
						wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex + 1].SetActive(false);
					}
					else
					{
						wish_nowItemIndex ++;
					}
				}
			}
		}

		// Any of joystick buttons 0 to 3 starts the hold timer; the action happens on release,
		// through the handlers below.
		if (Input.GetKeyDown(KeyCode.JoystickButton0)||Input.GetKeyDown(KeyCode.JoystickButton1)||Input.GetKeyDown(KeyCode.JoystickButton2)||Input.GetKeyDown(KeyCode.JoystickButton3))
		{
			wish_yanchi = true;
		}

		if (Input.GetKeyDown(KeyCode.J)||Input.GetKeyDown(KeyCode.U)||Input.GetKeyDown(KeyCode.I))
		{
			wish_zhengchang = true;		// 键盘按下即可确认
		}

		// Back is J or releasing joystick button 0. Clearing wish_yanchi first means the hold
		// timer restarts even if the action is refused.
		if (Input.GetKeyDown(KeyCode.J)||Input.GetKeyUp(KeyCode.JoystickButton0))
		{
			wish_yanchi = false;
			if(wish_zhengchang == true && wish_IsBtnOk == true)
			{
				wish_IsBtnOk = false;

				// Closing the menu turns off the current entry and one neighbour, which is the
				// next entry at index 0 and otherwise the previous one. It then relights the
				// selection of the current scene.
				if(wish_Menu == true)
				{
					wish_Menu = false;
					wish_Function.GetComponent<Function>().hideItem();
					wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex].SetActive(false);
					if(wish_nowItemIndex == 0)
					{
						wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex+1].SetActive(false);
					}
					else
					{
						wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex-1].SetActive(false);
					}
					if(Application.loadedLevelName.Equals ("Homepage"))
					{
						wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex].SetActive(true);
					}
					if(Application.loadedLevelName.Equals ("Store"))
					{
						if(wish_MinScreen == true)
						{
							wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].SetActive(true);
						}
						else
						{
							wish_MainScreen.GetComponent<Move>().wish_side.SetActive(true);
						}
					}
					if(Application.loadedLevelName.Equals ("Desktop"))
					{
						// On Desktop the highlight is the child named SIDE under the object that
						// holds the current entry's collider.
						foreach (Transform child in (wish_ControlMove.wish_ArrayList[wish_nowScreenIndex] as GameObject).collider.gameObject.transform) 
						{
							if (child.name.Equals ("SIDE")) 
							{
								child.gameObject.SetActive(true);
							}
						}
					}
				}
				else 
				{
					// Outside the menu, back only acts in Store. It turns a flipped card back
					// over, or else it leaves the in-page selection, relights the page frame and
					// resets the app index to 0.
					if(Application.loadedLevelName.Equals ("Store"))
					{
						if(wish_disable == true)
						{
							wish_Function.GetComponent<Function>().Back(wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].gameObject);
							wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.gameObject.GetComponent<BACKUI>().wish_BackSide[wish_BtnIndex].SetActive(false);
							wish_disable = false;
							wish_BtnIndex = 0;
						}
						else if(wish_MinScreen == true)
						{
							wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].SetActive(false);
							wish_nowminScreenIndex = 0;
							wish_MainScreen.GetComponent<Move>().wish_side.SetActive(true);
							wish_MinScreen = false;
						}
					}
				}
			}
		}

		// Button 2 long press. The branches are exclusive, so only the first runs on the down
		// frame, and U reaches the last branch only while button 2 is not held.
		if (Input.GetKeyDown(KeyCode.JoystickButton2)) 
		{
			bHandHold = true;
		} 



		else if (Input.GetKey(KeyCode.JoystickButton2)) 
		{
			// After the action has fired, holding on keeps the timer at 0, so it cannot fire twice
			// in one press.
			if(bHandHold2)
			{
				wish_Time2 = 0;
				bHandHold = false;
			}
		}

		else if (Input.GetKeyDown(KeyCode.U) || Input.GetKeyUp(KeyCode.JoystickButton2))
		{
			// Release clears both flags and the timer, whether or not the action fired.
			if(bHandHold2 || bHandHold)
			{
				bHandHold2  = false;
				wish_Time2 = 0;
				bHandHold = false;
			}
		}

		// Select is U or releasing joystick button 1. In the menu, only entries whose parent is
		// tagged Scene and has an enabled BoxCollider lead to GoScene with that parent's name.
		if (Input.GetKeyDown(KeyCode.U)||Input.GetKeyUp(KeyCode.JoystickButton1))
		{
			wish_yanchi = false;
			if(wish_zhengchang == true && wish_IsBtnOk == true)
			{
				wish_IsBtnOk = false;
				if(wish_Menu == true)
				{
					Debug.Log(wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex].transform.parent.tag);
					if(wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex].transform.parent.tag.Equals("Scene")&&wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex].transform.parent.GetComponent<BoxCollider>().enabled)
					{
						wish_Function.GetComponent<Function>().GoScene(wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex].transform.parent.name);
					}
				}
				else
				{
					// On the homepage, the parent tag of the lit box chooses GoScene, Package or
					// Refresh, each only when the parent's BoxCollider is enabled.
					if(Application.loadedLevelName.Equals ("Homepage"))
					{
						Debug.Log(wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex].transform.parent.tag);
						if(wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex].transform.parent.tag.Equals("Scene")&&wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex].transform.parent.GetComponent<BoxCollider>().enabled)
						{
							wish_Function.GetComponent<Function>().GoScene(wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex].transform.parent.name);
						}

						if(wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex].transform.parent.tag.Equals("Application")&&wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex].transform.parent.GetComponent<BoxCollider>().enabled)
						{
							wish_Function.GetComponent<Function>().Package(wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex].transform.parent.GetComponent<PackageName>().package);
						}
						
						if(wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex].transform.parent.tag.Equals("RefreshApplication")&&wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex].transform.parent.GetComponent<BoxCollider>().enabled)
						{
							wish_Function.GetComponent<Function>().Refresh(wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex]);
						}
					}
					// On Desktop the list entry itself must be tagged Application, with its
					// BoxCollider enabled, before its package value goes to Package.
					if(Application.loadedLevelName.Equals ("Desktop"))
					{
						if((wish_ControlMove.wish_ArrayList[wish_nowScreenIndex] as GameObject).tag.Equals ("Application")&&(wish_ControlMove.wish_ArrayList[wish_nowScreenIndex] as GameObject).GetComponent<BoxCollider>().enabled)
						{
							wish_Function.GetComponent<Function>().Package((wish_ControlMove.wish_ArrayList[wish_nowScreenIndex] as GameObject).GetComponent<PackageName>().package);
						}
					}
					if(Application.loadedLevelName.Equals ("Store"))
					{
						// Store select works at three levels. At page level it enters the in-page
						// selection. On an app it refreshes, or it flips the card and lights back
						// button wish_BtnIndex. On a flipped card it runs the chosen back button.
						if(wish_disable == false)
						{
							if(wish_MinScreen == true)
							{
								// RefreshApplication is acted on without checking the BoxCollider,
								// unlike StoreApp below.
								if(wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.tag.Equals("RefreshApplication"))
								{
									wish_Function.GetComponent<Function>().Refresh(wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].gameObject);
								}
								if(wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.tag.Equals("StoreApp")&&wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.gameObject.GetComponent<BoxCollider>().enabled)
								{
									wish_Function.GetComponent<Function>().Filp(wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.gameObject);
									wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.gameObject.GetComponent<BACKUI>().wish_BackSide[wish_BtnIndex].SetActive(true);
									wish_disable = true;
								}
							}
							else
							{
								wish_MinScreen = true;
								wish_MainScreen.GetComponent<Move>().wish_side.SetActive(false);
								wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].SetActive(true);
							}
						}
						else
						{
							// A back button whose own tag is StoreAppBack turns the card back;
							// otherwise the tag of its parent picks FPackage, Download or Install.
							if(wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.gameObject.GetComponent<BACKUI>().wish_BackSide[wish_BtnIndex].tag.Equals("StoreAppBack"))
							{
								wish_Function.GetComponent<Function>().Back(wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].gameObject);
								wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.gameObject.GetComponent<BACKUI>().wish_BackSide[wish_BtnIndex].SetActive(false);
								wish_disable = false;
								wish_BtnIndex = 0;
							}
							else if(wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.gameObject.GetComponent<BACKUI>().wish_BackSide[wish_BtnIndex].transform.parent.tag.Equals("Package"))
							{
								wish_Function.GetComponent<Function>().FPackage(wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.gameObject.GetComponent<BACKUI>().wish_BackSide[wish_BtnIndex].transform.parent.GetComponent<PackageName>().package);
							}
							else if(wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.gameObject.GetComponent<BACKUI>().wish_BackSide[wish_BtnIndex].transform.parent.tag.Equals("Download"))
							{
								wish_Function.GetComponent<Function>().Download(wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.gameObject.GetComponent<BACKUI>().wish_BackSide[wish_BtnIndex].transform.parent.gameObject);
							}
							else if(wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.gameObject.GetComponent<BACKUI>().wish_BackSide[wish_BtnIndex].transform.parent.tag.Equals("Install"))
							{
								wish_Function.GetComponent<Function>().Install(wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.gameObject.GetComponent<BACKUI>().wish_BackSide[wish_BtnIndex].transform.parent.gameObject);
							}
						}
					}
				}
			}
		}

		if (Input.GetKeyDown(KeyCode.I)||Input.GetKeyUp(KeyCode.JoystickButton3))
		{
			wish_yanchi = false;
			if(wish_zhengchang == true && wish_IsBtnOk == true)
			{
				wish_IsBtnOk = false;
				if(wish_Menu == false && wish_disable == false)
				{
					wish_Menu = true;
					wish_Function.GetComponent<Function>().showItem();
					wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex].SetActive(true);
					if(wish_nowItemIndex == 0)
					{
						wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex+1].SetActive(false);
					}
					else
					{
						wish_Item.GetComponent<ItemBK>().wish_Side[wish_nowItemIndex-1].SetActive(false);
					}
					if(Application.loadedLevelName.Equals ("Homepage"))
					{
						wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex].SetActive(false);
					}
					if(Application.loadedLevelName.Equals ("Store"))
					{
						if(wish_MinScreen == true)
						{
							wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].SetActive(false);
						}
						else
						{
							wish_MainScreen.GetComponent<Move>().wish_side.SetActive(false);
						}
					}
					if(Application.loadedLevelName.Equals ("Desktop"))
					{
						foreach (Transform child in (wish_ControlMove.wish_ArrayList[wish_nowScreenIndex] as GameObject).collider.gameObject.transform) 
						{
							if (child.name.Equals ("SIDE")) 
							{
								child.gameObject.SetActive(false);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A non-empty first joystick name counts as connected: both gaze icons are hidden and
	/// VisualSelection.wish_HandShank is set false. Otherwise the initial icon is shown and the
	/// flag is set true. On an exception the disconnected state is applied and the exception is
	/// rethrown.
	/// </summary>
	void DetectionHandShank()  // 检测手柄是否连接
	{
	try{

			if(Input.GetJoystickNames().Length>0 && Input.GetJoystickNames()[0] != string.Empty)
			{
				wish_HandShankState = true;
				wish_VisualSelection.GetComponent<VisualSelection>().wish_HandShank = false;
				wish_VisualInitalIcon.SetActive (false);
				wish_VisualPickOnIcon.SetActive (false);
			}
			else
			{
				wish_HandShankState = false;
				wish_VisualSelection.GetComponent<VisualSelection>().wish_HandShank = true;
				wish_VisualInitalIcon.SetActive (true);
			}
		}
		catch (System.Exception)
		{
			wish_HandShankState = false;
			wish_VisualSelection.GetComponent<VisualSelection>().wish_HandShank = true;
			wish_VisualInitalIcon.SetActive (true);

			throw;
		}
	}

	/// <summary>
	/// Moves the homepage highlight: turns off the box at the old index and lights the one at Num,
	/// which must be a valid index into wish_side.
	/// </summary>
	void HandShankMove(int Num)
	{
		wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex].SetActive(false);
		wish_nowScreenIndex = Num;

		wish_Homepage.GetComponent<HomePageHandShank>().wish_side[wish_nowScreenIndex].SetActive(true);
	}

	/// <summary>
	/// Same pattern for apps on the centred store page, using wish_MainScreen's Move.wish_SideObj.
	/// </summary>
	void StoreMove (int Num) 
	{
		wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].SetActive (false);
		wish_nowminScreenIndex = Num;
		wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].SetActive (true);
	}

	/// <summary>
	/// Same pattern for the back buttons of the flipped card, reached through the parent of the
	/// selected app's frame.
	/// </summary>
	void BtnMove (int Num)
	{
		wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.gameObject.GetComponent<BACKUI>().wish_BackSide[wish_BtnIndex].SetActive (false);
		wish_BtnIndex = Num;
		wish_MainScreen.GetComponent<Move>().wish_SideObj[wish_nowminScreenIndex].transform.parent.gameObject.GetComponent<BACKUI>().wish_BackSide[wish_BtnIndex].SetActive (true);
	}

	/// <summary>
	/// Invoked once, 1.5 seconds after Start; until then Update ignores the controller.
	/// </summary>
	void Delay()
	{
		wish_IsMove = true;
	}

	/// <summary>
	/// Store input reads the Move component of the object stored here. Storing it does not reset
	/// wish_nowminScreenIndex or wish_MinScreen.
	/// </summary>
	public void MainScreen(GameObject GameObj)  // 商店居中的一页
	{
		wish_MainScreen = GameObj;
		Debug.Log (wish_MainScreen.name);
	}

}
