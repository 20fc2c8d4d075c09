/*
 * Drives gaze or remote-pointer selection: every physics step a ray is cast up to 30 units from
 * the selection point, and the tag of the collider it hits picks a dwell timer that grows by
 * Time.deltaTime. For most tags, passing that timer's Delay value swaps the cursor to the animated
 * progress icon, and passing its Limit value fires the matching action on the Function component
 * and returns the cursor to idle. Two modes share these timers: forward mode handles scene, app,
 * page, store and menu targets, and back mode, entered after a store card flips, handles the back,
 * package, download and install buttons. Install targets are queued so ReturnInstallation can
 * later switch their buttons to the Package state. A repeating half-second poll shows download
 * progress from the size of a growing file.
 */
using System;
using UnityEngine;
using System.Collections;
using LitJson;
using System.IO;



/// <summary>
/// Both handlers cast along this object's transform.forward, not the selection point's own
/// direction, so this component must sit on the object that aims the selection.
/// </summary>
public class VisualSelection : MonoBehaviour
{
		public GameObject wish_SelectionPonit;//选择点  标识符用于遥控选点
		public GameObject wish_VisualSelectionInitialIcon;//注视时的图标预制初始化
		public GameObject wish_VisualSelectionPickOnIcon;//注视时的图标预制动画
		public GameObject wish_ban;//场景转变遮罩

		/// <summary>
		/// Each Delay/Limit pair is in seconds of accumulated dwell; the Limit check is nested
		/// inside the Delay check, so a Limit below its Delay fires as soon as Delay is passed.
		/// </summary>
		public float wish_SceneTimeLimit;//场景的注视改变时长延迟参数
		public float wish_SceneTimeDelay;//场景图标的注视切换时间
		public float wish_AppTheSecondaryInterfaceTimeLimit;//app按钮的注视改变二级展示平面时间参数
		public float wish_AppTheSecondaryInterfaceDelay;//app按钮的注视的二级展示平面切换时间
		public float wish_RefreshAppInterfaceTimeLimit;//Refreshapp按钮的注视改变二级展示平面时间参数
		public float wish_RefreshAppInterfaceTimeDelay;//Refreshapp按钮的注视的二级展示平面切换时间
		public float wish_PageTimeLimit;//左滑右滑按钮的注视改变的参数
		public float wish_PageTimeDelay;//左滑右滑按钮的注视切换时间
		public float wish_PackageTimeLimit;//跳转app图片的注视改变的参数
		public float wish_PackageTimeDelay; //跳转app图片的注视参数的时间
		public float wish_FilpTimeLimit;//翻牌预览按钮的注视时间
		public float wish_FilpTimeDelay;
		public float wish_BackFilpTimeLimit;//翻转退出按钮的注视改变参数
		public float wish_BaclFilpTimeDelay;//翻转退出按钮的注视切换时间
		public float wish_showItemTimeLimit;//展开菜单的注视改变参数
		public float wish_showItemTimeDelay;//展开菜单的注视切换时间
		public float wish_hideItemTimeLimit;//隐藏菜单的注视改变参数
		public float wish_hideItemTimeDelay;//隐藏菜单的注视切换时间
		public float wish_DownLoadTimeLimit;//下载按钮的注视改变时间参数
		public float wish_DownLoadTimeDelay;
		public float wish_InstallTimeLimit;//下载按钮的注视改变时间参数
		public float wish_InstallTimeDelay;
		public float wish_RefreshTimeLimit;//Refresh按钮的注视改变时间参数
		public float wish_RefreshTimeDelay;
		public ControlMove wish_ControlMove;
		public ItemMove wish_ItemMove;
		/// <summary>
		/// FixedUpdate runs the forward handler while this is true and the back handler only when
		/// this is false and wish_StartVisualF is true; the StoreApp flip sets this false and
		/// wish_StartVisualF true.
		/// </summary>
		public bool wish_StartVisualZ;//表示现在需要开启的是遥控正向选点启动
		public bool wish_StartVisualF;
		/// <summary>
		/// Checked first in FixedUpdate; Start sets it true, overriding any Inspector value.
		/// </summary>
		public bool wish_HandShank;//开启遥控选点
		public ItemBK wish_ItemBK;
		public StoreLoad wish_StoreLoad; //store加载程序
		public HomePageLoad wish_HomePageLoad;//homepage加载程序
		/// <summary>
		/// The currently selected app or store card; ShowStart reads its children on every forward
		/// step, so it must never be null while forward mode runs.
		/// </summary>
		public GameObject wish_VisualSelectionApp; //手动切换的二级展示插板 

		private int wish_AppCounter;//最大应用程序容量
		private string wish_VisualObj;//开启计时器的Obj元素

		private float wish_SceneTime;//场景启动的倒计时计时器
		private float wish_AppTheSecondaryInterfaceTime;//启动二级插板的倒计时计时器
		private float wish_RefreshAppInterfaceTime;//启动二级插板的倒计时计时器
		private float wish_StartApp;//开启应用程序的倒计时计时器

		private float wish_PageTime;//具有翻页功能的倒计时计时器
		private float wish_PackageTime;//前往目的地的倒计时计时器
		private float wish_FilpTime;//翻牌的倒计时计时器
		private float wish_BackFilpTime;//退出翻牌的倒计时计时器
		private float wish_showItemTime;//浮动菜单展开的倒计时计时器
		private float wish_hideItemTime;//浮动菜单隐藏的倒计时计时器
		private float wish_DownLoadTime;//下载的倒计时计时器
		private float wish_InstallTime;//安装的倒计时计时器
		private float wish_RefreshTime;//reFresh的倒计时计时器

		/// <summary>
		/// PlayerPrefs.GetInt returns 0 when the wish_Date key has never been stored.
		/// </summary>
		private int wish_Date;//表示现在正在运行的设备是谁
		private  bool wish_IsSHBK;//表示是否开启了浮动菜单控制
		private  bool wish_Menu;//表示菜单是否开启
		private  int wish_Desktop;//表示现在的桌面有几个记录

		public wishDownload wish_Download; //下载文件程序
		private  string wish_Temporarypath;//下载到文件的路径
		private string wish_Installpath;//安装文件的路径

		public BtnState wish_BtnState;//按钮管理
		/// <summary>
		/// Buttons whose install was triggered, kept until ReturnInstallation receives a zero
		/// status for their package name; the same button can be queued more than once.
		/// </summary>
		private  ArrayList wish_DownLoadArrayList; //用于存储控件集
		public  LocalhostApp_Home wish_LocalhostApp_Home;//本地应用程序管理
		private float wish_FileSize;//文件大小标识符
		public GameObject wish_Prompt;
		public Function wish_Function; //功能程序的调用集

		public GameObject wish_JDTextMesh;
		/// <summary>
		/// Set from outside this class: while true, JDUpdate watches wish_JDFile and compares its
		/// size with the DX value on wish_JDBtn's PackageName.
		/// </summary>
		public bool wish_JDIsStart;
		public float wish_JDFileSize;
		public GameObject wish_JDBtn;
		public string wish_JDFile;

		void Awake ()
		{
				// A value of -1 removes any fixed frame cap and leaves the rate to the platform
				// default.
				Application.targetFrameRate = -1;
				
		}
	
		void Start ()
		{
				wish_HandShank = true;
				wish_Menu = false;
				wish_DownLoadArrayList = new ArrayList ();
				wish_Temporarypath = Application.persistentDataPath + "/WelrenoApks/Temporary";
				// The same Install directory is passed to the Java install call in InstallApk.
				wish_Installpath = Application.persistentDataPath + "/WelrenoApks/Install";
				// Keeps the display awake, since gaze selection produces no touch input to reset
				// the sleep timer.
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				Init ();//初始化
				// JDUpdate is looked up by name and first runs immediately, then every 0.5 s;
				// renaming the method silently stops the progress display.
				InvokeRepeating ("JDUpdate", 0, 0.5f);//下载进度
		}

		/// <summary>
		/// Dwell timers add Time.deltaTime, which inside FixedUpdate equals the fixed timestep; at
		/// Unity's default 0.02 s step, a Limit of 1.5 needs about 75 steps on one target.
		/// </summary>
		void FixedUpdate ()
		{
				if (wish_HandShank) {
						if (wish_StartVisualZ) {
								VisualSelectionStrat ();//调用注视选择功能表
						} else if (wish_StartVisualF) {
								BackVisualSelection ();
						}
				}
		}
		/// <summary>
		/// 初始化当前设备的设置.
		/// </summary>
		void Init ()
		{
				wish_IsSHBK = false;
				// Starts in forward mode.
				wish_StartVisualZ = true;
				wish_SceneTime = 0;
				wish_AppTheSecondaryInterfaceTime = 0;
				wish_RefreshAppInterfaceTime = 0;
				wish_Date = PlayerPrefs.GetInt ("wish_Date"); //获得设备准备
				// The mask object is activated before its ChangeSceneOrFunction component is told
				// to run GradientEffect; both string arguments are empty.
				wish_ban.SetActive (true);
				wish_ban.GetComponent<ChangeSceneOrFunction> ().GradientEffect (1, 0, 0.075f, 0.25f, string.Empty, string.Empty, 1.5f, "Z");
		}
		/// <summary>
		/// 控制正常的几大功能.
		/// </summary>
		void BackVisualSelection ()
		{
				// Back-mode ray: same origin, direction and 30-unit reach as the forward handler.
				Ray RemoteControlRay = new Ray (wish_SelectionPonit.transform.position, transform.forward);
				RaycastHit hit;
				if (Physics.Raycast (RemoteControlRay, out hit, 30)) {
						// Each branch zeroes the other three back-mode timers, so dwell time never
						// carries over from one button to another.
						if (hit.collider.tag.Equals ("StoreAppBack")) {
								wish_PackageTime = 0;
								wish_DownLoadTime = 0;
								wish_InstallTime = 0;
								wish_BackFilpTime += Time.deltaTime;
								//翻转退出按钮
								if (wish_BackFilpTime > wish_BaclFilpTimeDelay) {
										// Note the delay compared here is wish_BaclFilpTimeDelay
										// while the limit below is wish_BackFilpTimeLimit.
										VisualSelectionIconchange (2, 0.07f);
										if (wish_BackFilpTime > wish_BackFilpTimeLimit) {
												// wish_BackFilpTime is not zeroed after Back, so
												// Back repeats every step for as long as the ray
												// stays on a StoreAppBack collider.
												wish_Function.Back (hit.collider.gameObject);
												VisualSelectionIconchange (1, 0);
										}
								} else {
										VisualSelectionIconchange (1, 0);
								}
						} else if (hit.collider.tag.Equals ("Package")) {
								//前往目的地按钮
								wish_BackFilpTime = 0;
								wish_DownLoadTime = 0;
								wish_InstallTime = 0;
								wish_PackageTime += Time.deltaTime;
								if (wish_PackageTime > wish_PackageTimeDelay) {
										VisualSelectionIconchange (2, 0.075f);
										if (wish_PackageTime > wish_PackageTimeLimit) {
												// Back mode is cleared before FPackage, so this
												// handler stops running from the next step;
												// wish_StartVisualZ is left as it is.
												wish_StartVisualF = false;
												// PackageName is read from the hit collider itself
												// here, whereas the forward Package branch searches
												// parents too.
												wish_Function.FPackage (hit.collider.GetComponent<PackageName> ().package);
												wish_PackageTime = 0;
												VisualSelectionIconchange (1, 0);
										}
								} else {
										VisualSelectionIconchange (1, 0);
								}
						} else if (hit.collider.tag.Equals ("Download")) {
								//下载按钮
								wish_BackFilpTime = 0;
								wish_PackageTime = 0;
								wish_InstallTime = 0;
								wish_DownLoadTime += Time.deltaTime;
								if (wish_DownLoadTime > wish_DownLoadTimeDelay) {
										VisualSelectionIconchange (2, 0.07f);
										if (wish_DownLoadTime > wish_DownLoadTimeLimit) {
												wish_Function.Download (hit.collider.gameObject);
												wish_DownLoadTime = 0;
												VisualSelectionIconchange (1, 0);
										}
								} else {
										VisualSelectionIconchange (1, 0);
								}
						} else if (hit.collider.tag.Equals ("Install")) {
								//安装按钮
								wish_BackFilpTime = 0;
								wish_PackageTime = 0;
								wish_DownLoadTime = 0;
								wish_InstallTime += Time.deltaTime;
								if (wish_InstallTime > wish_InstallTimeDelay) {
										VisualSelectionIconchange (2, 0.07f);
										if (wish_InstallTime > wish_InstallTimeLimit) {
												// Queued so a later ReturnInstallation with this
												// package name can find this button and switch it to
												// the Package state.
												wish_DownLoadArrayList.Add (hit.collider.gameObject);
												wish_Function.Install (hit.collider.gameObject);
												wish_InstallTime = 0;
												VisualSelectionIconchange (1, 0);
										}
								} else {
										VisualSelectionIconchange (1, 0);
								}
									
						} else {
								// Any other tag clears all four back-mode timers and restores the
								// idle icon.
								wish_InstallTime = 0;
								wish_BackFilpTime = 0;
								wish_PackageTime = 0;
								wish_DownLoadTime = 0;
								VisualSelectionIconchange (1, 0);
						}
				} else {
						// Nothing hit within 30 units: same reset as an unknown tag.
						wish_InstallTime = 0;
						wish_BackFilpTime = 0;
						wish_PackageTime = 0;
						wish_DownLoadTime = 0;
						VisualSelectionIconchange (1, 0);
				}
		}



		/// <summary>
		/// Forward-mode handler, one call per physics step: each tag branch clears the timers of
		/// the other targets, grows its own, and acts once its thresholds are passed.
		/// </summary>
		private void VisualSelectionStrat ()
		{
				Ray RemoteControlRay = new Ray (wish_SelectionPonit.transform.position, transform.forward);
				RaycastHit hit;
				if (Physics.Raycast (RemoteControlRay, out hit, 30)) {
						if (hit.collider.tag.Equals ("Scene")) {
								/*注视场景按钮*/
								//浮动菜单控制按键
								ShowStart (wish_VisualSelectionApp, 0);
								// While the floating menu is open, gazing at a scene button also
								// passes it to ItemBK.show, whose result is kept in wish_IsSHBK.
								if (wish_Menu) {
										wish_IsSHBK = wish_ItemBK.show (hit.collider.gameObject);
								}
								wish_PackageTime = 0;
								wish_PageTime = 0;
								wish_RefreshTime = 0;
								wish_AppTheSecondaryInterfaceTime = 0;
								wish_FilpTime = 0;
								wish_RefreshAppInterfaceTime = 0;
								wish_SceneTime += Time.deltaTime;
								if (wish_SceneTime > wish_SceneTimeDelay) {
										VisualSelectionIconchange (2, 0.07f);
										// Records the gazed scene's name once the delay is passed.
										wish_VisualObj = hit.collider.name;
										if (wish_SceneTime > wish_SceneTimeLimit) {
												// Reset before GoScene so the next dwell on any
												// scene button starts from zero.
												wish_SceneTime = 0;
												wish_Function.GoScene (hit.collider.name);
												VisualSelectionIconchange (1, 0);
										}
								} else {
										VisualSelectionIconchange (1, 0);
								}
						} else if (hit.collider.tag.Equals ("Application")) {
								//浮动菜单控制按键
								wish_IsSHBK = wish_ItemBK.hide ();
								/*注视开启应用程序按钮*/
								wish_PackageTime = 0;
								wish_PageTime = 0;
								wish_SceneTime = 0;
								wish_RefreshTime = 0;
								wish_FilpTime = 0;
								// This branch never plays the progress icon; it keeps the idle
								// icon and only reveals the card's Start child.
								wish_AppTheSecondaryInterfaceTime += Time.deltaTime;
								// Hides the selected card's Start and Refresh every step before
								// the checks below may show Start again, so it stays visible only
								// while those checks keep passing.
								ShowStart (wish_VisualSelectionApp, 0);
								VisualSelectionIconchange (1, 0);
								// On Desktop the card's IsStart.wish_IsStart must be true and the
								// delay passed; a different card then becomes selected with its
								// timer restarted. With Delay 0.5 and Limit 1.0, a new card swaps
								// in after 0.5 s and shows Start about 1.0 s later.
								if (Application.loadedLevelName.Equals ("Desktop") && hit.collider.gameObject.GetComponent<IsStart> ().wish_IsStart && wish_AppTheSecondaryInterfaceTime > wish_AppTheSecondaryInterfaceDelay) {
										if (wish_VisualSelectionApp != hit.collider.gameObject) {
												wish_AppTheSecondaryInterfaceTime = 0;
												wish_VisualSelectionApp = hit.collider.gameObject;
												ShowStart (wish_VisualSelectionApp, 0);
										}
										if (wish_AppTheSecondaryInterfaceTime > wish_AppTheSecondaryInterfaceTimeLimit) {
												ShowStart (wish_VisualSelectionApp, 1);
												Debug.Log (hit.collider.gameObject);
										}
								}
								// On Homepage the card swaps in on the first step without an
								// IsStart check, and Start shows once the timer passes both Delay
								// and Limit.
								if (Application.loadedLevelName.Equals ("Homepage")) {
										if (wish_VisualSelectionApp != hit.collider.gameObject) {
												wish_AppTheSecondaryInterfaceTime = 0;
												wish_VisualSelectionApp = hit.collider.gameObject;
												ShowStart (wish_VisualSelectionApp, 0);
										}
										if (wish_AppTheSecondaryInterfaceTime > wish_AppTheSecondaryInterfaceDelay && wish_AppTheSecondaryInterfaceTime > wish_AppTheSecondaryInterfaceTimeLimit) {
												ShowStart (wish_VisualSelectionApp, 1);
												Debug.Log (hit.collider.gameObject);
										}
								}




						} else if (hit.collider.tag.Equals ("RefreshApplication")) {
								//浮动菜单控制按键
								wish_IsSHBK = wish_ItemBK.hide ();
								/*注视刷新应用程序按钮*/
								wish_PackageTime = 0;
								wish_PageTime = 0;
								wish_SceneTime = 0;
								wish_FilpTime = 0;
								wish_RefreshTime = 0;
								// Same pattern as the Application branch with its own timer,
								// revealing the Refresh child (state 2) instead of Start, on
								// Desktop, Homepage and Store; no IsStart check is made.
								wish_RefreshAppInterfaceTime += Time.deltaTime;
								ShowStart (wish_VisualSelectionApp, 0);
								VisualSelectionIconchange (1, 0);
								if (Application.loadedLevelName.Equals ("Desktop") && wish_RefreshAppInterfaceTime > wish_RefreshAppInterfaceTimeDelay) {
										if (wish_VisualSelectionApp != hit.collider.gameObject) {
												wish_RefreshAppInterfaceTime = 0;
												wish_VisualSelectionApp = hit.collider.gameObject;
												ShowStart (wish_VisualSelectionApp, 0);
										}
										if (wish_RefreshAppInterfaceTime > wish_RefreshAppInterfaceTimeLimit) {
												ShowStart (wish_VisualSelectionApp, 2);
												Debug.Log (hit.collider.gameObject);
										}
								}
								if (Application.loadedLevelName.Equals ("Homepage")) {
										if (wish_VisualSelectionApp != hit.collider.gameObject) {
												wish_RefreshAppInterfaceTime = 0;
												wish_VisualSelectionApp = hit.collider.gameObject;
												ShowStart (wish_VisualSelectionApp, 0);
										}
										if (wish_RefreshAppInterfaceTime > wish_RefreshAppInterfaceTimeDelay && wish_RefreshAppInterfaceTime > wish_RefreshAppInterfaceTimeLimit) {
												ShowStart (wish_VisualSelectionApp, 2);
												Debug.Log (hit.collider.gameObject);
										}
								}
								if (Application.loadedLevelName.Equals ("Store")) {
										if (wish_VisualSelectionApp != hit.collider.gameObject) {
												wish_RefreshAppInterfaceTime = 0;
												wish_VisualSelectionApp = hit.collider.gameObject;
												ShowStart (wish_VisualSelectionApp, 0);
										}
										if (wish_RefreshAppInterfaceTime > wish_RefreshAppInterfaceTimeDelay && wish_RefreshAppInterfaceTime > wish_RefreshAppInterfaceTimeLimit) {
												ShowStart (wish_VisualSelectionApp, 2);
										}
								}
						} else if (hit.collider.tag.Equals ("Page")) {
								//浮动菜单控制按键
								wish_IsSHBK = wish_ItemBK.hide ();
								/*注视左右滑的page按钮*/
								wish_PackageTime = 0;
								wish_FilpTime = 0;
								wish_AppTheSecondaryInterfaceTime = 0;
								wish_SceneTime = 0;
								wish_RefreshTime = 0;
								wish_RefreshAppInterfaceTime = 0;
								wish_PageTime += Time.deltaTime;
								// In a scene other than Store or Desktop the timer keeps growing
								// but nothing fires and the icon is not changed.
								ShowStart (wish_VisualSelectionApp, 0);
								if (Application.loadedLevelName.Equals ("Store")) {
										if (wish_PageTime > wish_PageTimeDelay) {
												VisualSelectionIconchange (2, 0.03f);
												if (wish_PageTime > wish_PageTimeLimit) {
														// Store pages by collider name; a name other than
														// Left or Right does nothing but still resets the
														// timer.
														if (hit.collider.gameObject.name.Equals ("Left"))
																wish_Function.LeftMove ();
														else if (hit.collider.gameObject.name.Equals ("Right"))
																wish_Function.RightMove ();
														wish_PageTime = 0;
														VisualSelectionIconchange (1, 0);
												}
										} else {
												VisualSelectionIconchange (1, 0);
										}
								} else if (Application.loadedLevelName.Equals ("Desktop")) {
										if (wish_PageTime > wish_PageTimeDelay) {
												VisualSelectionIconchange (2, 0.03f);
												if (wish_PageTime > wish_PageTimeLimit) {
														// Desktop pages by the Move component's wish_Index:
														// 4 or 5 moves left, 1 or 2 moves right, and any
														// other index only resets the timer.
														if (hit.collider.gameObject.GetComponent<Move> ().wish_Index == 4 || hit.collider.gameObject.GetComponent<Move> ().wish_Index == 5)
																wish_Function.LeftMove ();
														else if (hit.collider.gameObject.GetComponent<Move> ().wish_Index == 2 || hit.collider.gameObject.GetComponent<Move> ().wish_Index == 1)
																wish_Function.RightMove ();
														wish_PageTime = 0;
														VisualSelectionIconchange (1, 0);
												}
										} else {
												VisualSelectionIconchange (1, 0);
										}
										
								}
						} else if (hit.collider.tag.Equals ("Package")) {
								//浮动菜单控制按键
								wish_IsSHBK = wish_ItemBK.hide ();
								/*注视跳转页面的图片*/
								wish_FilpTime = 0;
								// Unlike other branches this does not clear wish_SceneTime,
								// wish_PageTime or wish_RefreshTime.
								wish_AppTheSecondaryInterfaceTime = 0;
								wish_RefreshAppInterfaceTime = 0;
								wish_PackageTime += Time.deltaTime;
								if (wish_PackageTime > wish_PackageTimeDelay) {
										VisualSelectionIconchange (2, 0.075f);
										if (wish_PackageTime > wish_PackageTimeLimit) {
												// GetComponentInParent checks the collider's object
												// and then its parents, so the tag may sit on a
												// child of the object that carries PackageName.
												wish_Function.Package (hit.collider.GetComponentInParent<PackageName> ().package);
												ShowStart (wish_VisualSelectionApp, 0);
												wish_PackageTime = 0;
												VisualSelectionIconchange (1, 0);
										}
								} else {
										VisualSelectionIconchange (1, 0);
								}
						} else if (hit.collider.tag.Equals ("Refresh")) {
								//浮动菜单控制按键
								wish_IsSHBK = wish_ItemBK.hide ();
								/*应用商店的刷新按钮*/
								wish_AppTheSecondaryInterfaceTime = 0;
								wish_SceneTime = 0;
								wish_PageTime = 0;
								wish_PackageTime = 0;
								wish_FilpTime = 0;
								wish_RefreshTime += Time.deltaTime;
								if (wish_RefreshTime > wish_RefreshTimeDelay) {
										VisualSelectionIconchange (2, 0.04f);
										if (wish_RefreshTime > wish_RefreshTimeLimit) {
												// Deactivating the button takes its collider out of
												// the raycast, so Refresh fires once even though
												// wish_RefreshTime is not zeroed here.
												hit.collider.gameObject.SetActive (false);
												wish_Function.Refresh (hit.collider.gameObject);
												VisualSelectionIconchange (1, 0);
										}
								} else {
										VisualSelectionIconchange (1, 0);
								}
						} else if (hit.collider.tag.Equals ("StoreApp")) {
								//浮动菜单控制按键
								wish_IsSHBK = wish_ItemBK.hide ();
								/*应用商店的应用翻牌规则*/
								wish_AppTheSecondaryInterfaceTime = 0;
								wish_SceneTime = 0;
								wish_PageTime = 0;
								wish_PackageTime = 0;
								wish_RefreshTime = 0;
								wish_RefreshAppInterfaceTime = 0;
								wish_FilpTime += Time.deltaTime;
								ShowStart (wish_VisualSelectionApp, 0);
								// Gazing at a different card restarts the timer before the checks,
								// so a flip needs the full Limit on one card.
								if (wish_VisualSelectionApp != hit.collider.gameObject) {
										wish_FilpTime = 0;
										wish_VisualSelectionApp = hit.collider.gameObject;
								}
								if (wish_FilpTime > wish_FilpTimeDelay) {
										VisualSelectionIconchange (2, 0.07f);
										if (wish_FilpTime > wish_FilpTimeLimit) {
												wish_Function.Filp (hit.collider.gameObject);
												// Switches to back mode: from the next step
												// BackVisualSelection handles the flipped card's
												// buttons and this handler stops running.
												wish_StartVisualZ = false;
												wish_StartVisualF = true;
												wish_FilpTime = 0;
												VisualSelectionIconchange (1, 0);
										}
								} else {
										VisualSelectionIconchange (1, 0);
								}
						} else if (hit.collider.tag.Equals ("showItem")) {
								wish_IsSHBK = wish_ItemBK.hide ();
								//浮动菜单控制按键
								/*展示菜单项目按钮*/
								wish_Menu = true;
								wish_hideItemTime = 0;
								ShowStart (wish_VisualSelectionApp, 0);
								wish_showItemTime += Time.deltaTime;
								if (wish_showItemTime > wish_showItemTimeDelay && wish_showItemTime > wish_showItemTimeLimit) {
										wish_Function.showItem ();
										wish_showItemTime = 0;
								}
						} else if (hit.collider.tag.Equals ("hideItem")) {
								wish_IsSHBK = wish_ItemBK.hide ();
								//浮动菜单控制按键
								/*隐藏菜单项目按钮*/
								wish_Menu = false;
								wish_showItemTime = 0;
								ShowStart (wish_VisualSelectionApp, 0);
								wish_hideItemTime += Time.deltaTime;
								if (wish_hideItemTime > wish_hideItemTimeDelay && wish_hideItemTime > wish_hideItemTimeLimit) {
										wish_Function.hideItem ();
										wish_hideItemTime = 0;
								}
						} else {
								// Any other tag calls ItemBK.hide, restores the idle icon, hides
								// the selected card's buttons and clears the forward timers except
								// the menu ones.
								wish_IsSHBK = wish_ItemBK.hide ();
								VisualSelectionIconchange (1, 0);
								ShowStart (wish_VisualSelectionApp, 0);
								wish_AppTheSecondaryInterfaceTime = 0;
								wish_SceneTime = 0;
								wish_PageTime = 0;
								wish_PackageTime = 0;
								wish_FilpTime = 0;
								wish_RefreshTime = 0;
								wish_RefreshAppInterfaceTime = 0;
								
						}
				} else {
						// Nothing hit within 30 units: the same reset as an unknown tag.
						wish_IsSHBK = wish_ItemBK.hide ();
						ShowStart (wish_VisualSelectionApp, 0);
						wish_PageTime = 0;
						VisualSelectionIconchange (1, 0);
						wish_SceneTime = 0;
						wish_AppTheSecondaryInterfaceTime = 0;
						wish_PackageTime = 0;
						wish_FilpTime = 0;
						wish_RefreshTime = 0;
						wish_RefreshAppInterfaceTime = 0;
						
				}
	
		}
		//包括控制不同图标之间的切换
		private void VisualSelectionIconchange (int VisualSelectionIconState, float Speed)
		{
				// State 1 is idle: the static icon shows and the animated icon is rewound to frame
				// 0 and hidden; state 2 shows the animated icon at Speed seconds per frame; state
				// 3 hides both; other values change nothing.
				if (VisualSelectionIconState == 1) {
						wish_VisualSelectionInitialIcon.SetActive (true);//切换到初始化操作
						wish_VisualSelectionPickOnIcon.GetComponent<VisualSelectionPickOnIcon> ().InitIcon ();//调用进度条控制程序
						wish_VisualSelectionPickOnIcon.SetActive (false);//初始化
				}		
				if (VisualSelectionIconState == 2) {
						wish_VisualSelectionInitialIcon.SetActive (false);
						wish_VisualSelectionPickOnIcon.SetActive (true);
						// Called every step while past the delay; the animation keeps its frame
						// index because InitIcon runs only in state 1.
						wish_VisualSelectionPickOnIcon.GetComponent<VisualSelectionPickOnIcon> ().SetSpeed (Speed);
				}
				if (VisualSelectionIconState == 3) {
						wish_VisualSelectionInitialIcon.SetActive (false);
						wish_VisualSelectionPickOnIcon.SetActive (false);
				}
		}
		//当控制杆注视住界面是，弹出相应的按钮操作
		public void ShowStart (GameObject start, int state)
		{
				//选择加载策略  1 当按钮是跳转或者是应用商店的按钮 0 当按钮是后面加载按钮，并且是Store 和Homepage 界面加载的按钮
				if (state == 0) {
						// State 0 hides named children: Start and Refresh on Homepage or Desktop,
						// only Refresh on Store; only direct children of start are searched.
						if (Application.loadedLevelName.Equals ("Homepage") || Application.loadedLevelName.Equals ("Desktop")) {
								foreach (Transform t in start.transform) {
										if (t.gameObject.name.Equals ("Start")) {
												t.gameObject.SetActive (false);
										}
										if (t.gameObject.name.Equals ("Refresh")) {
												t.gameObject.SetActive (false);
										}
								}
						} else if (Application.loadedLevelName.Equals ("Store")) {
								foreach (Transform t in start.transform) {
										if (t.gameObject.name.Equals ("Refresh")) {
												t.gameObject.SetActive (false);
										}
								}
						}
				} else {
						// Any nonzero state reaches here: 1 shows Start on Homepage or Desktop, 2
						// shows Refresh in all three scenes, other values and other scenes change
						// nothing.
						if (Application.loadedLevelName.Equals ("Homepage") || Application.loadedLevelName.Equals ("Desktop")) {
								foreach (Transform t in start.transform) {
										if (t.gameObject.name.Equals ("Start") && state == 1) {
												t.gameObject.SetActive (true);
										}
										if (t.gameObject.name.Equals ("Refresh") && state == 2) {
												t.gameObject.SetActive (true);
										}
								}
						} else if (Application.loadedLevelName.Equals ("Store")) {
								foreach (Transform t in start.transform) {
										if (t.gameObject.name.Equals ("Refresh") && state == 2) {
												t.gameObject.SetActive (true);
										}
								}
						}
				}
				
		}

		//进行安装apk
		public void InstallApk (string Name)
		{
				// Fetches the running activity through UnityPlayer.currentActivity and calls its
				// Java install method with the name and install directory; this only works on an
				// Android player.
				AndroidJavaClass androidJavaClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = androidJavaClass.GetStatic<AndroidJavaObject> ("currentActivity");
				currentActivity.Call ("install", Name, Application.persistentDataPath + "/WelrenoApks/Install");				

		}

		public void ReturnInstallation (string StatePackageName)
		{
				// Expects a status code before the first plus sign; int.Parse throws if that part
				// is not an integer, and only a code of 0 updates any buttons.
				int wish_SPN = int.Parse (StatePackageName.Substring (0, StatePackageName.IndexOf ("+")));
				string wish_PackageName = StatePackageName.Substring (StatePackageName.IndexOf ("+") + 1, StatePackageName.LastIndexOf (".") - 2);
				if (wish_SPN == 0) {
						// Every queued button whose package matches is updated and removed; i is
						// stepped back after RemoveAt so the element that slides into slot i is
						// still checked.
						for (int i = 0; i < wish_DownLoadArrayList.Count; i++) {
								if (((GameObject)wish_DownLoadArrayList [i]).GetComponent<PackageName> ().package.Equals (wish_PackageName)) {
										StateBtns ((GameObject)wish_DownLoadArrayList [i]);
										wish_DownLoadArrayList.RemoveAt (i);
										i--;
								}
						}
				}
		}

		private void StateBtns (GameObject goobj)
		{
				//更新按钮交互打开，直接安装
				//如果是在桌面刷新
				goobj.GetComponent<statebtn> ().State (3);
				// After the button is retagged Package, the local app list is refreshed through
				// AndroidToDesktop.
				wish_LocalhostApp_Home.AndroidToDesktop ();//更新桌面
		}
		//判断文件是否被使用
		private bool IsFileInUse (string fileName)
		{
				// Returns true only when the file exists and any exception occurs opening it with
				// FileShare.None; a missing file counts as not in use.
				bool iReturn = true;
				
				if (System.IO.File.Exists (fileName) == true) {
						System.IO.FileStream fileStream = null;
						try {
								fileStream = new System.IO.FileStream (fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
								iReturn = false;
						} catch {
						} finally {
								if (fileStream != null)
										fileStream.Close ();
						}
						return iReturn;
				} else {
						return false;
				}
		}
		//下载文件改变
		void JDUpdate ()
		{
				if (wish_JDIsStart) {
						try {
								if (System.IO.File.Exists (wish_JDFile)) {
										wish_JDFileSize = wish_JDBtn.GetComponent<PackageName> ().DX;//文件大小可能晚于下载返回
										// A size of 0 skips this update, which also keeps the
										// division below from dividing by zero.
										if (wish_JDFileSize == 0) {
												return;
										}
										System.IO.FileInfo TemporaryFile = new System.IO.FileInfo (wish_JDFile);
										// Length is a whole byte count, so the two-decimal string
										// and parse only convert it to float.
										float FileLength = float.Parse (TemporaryFile.Length.ToString ("f2"));
										// Bytes divided twice by 1024 give megabytes, compared
										// with DX: a 5,242,880-byte file with DX of 20 shows
										// 25.00%.
										string schedule = (FileLength / 1024 / 1024 / wish_JDFileSize * 100).ToString ("f2");
										wish_JDTextMesh.GetComponent<TextMesh> ().text = schedule + "%";
								} else {
										// A missing file ends the poll: the button switches to
										// state 2, which tags it Install, and the percentage text
										// is hidden.
										wish_JDBtn.GetComponent<statebtn> ().State (2);//安装按钮
										wish_JDTextMesh.SetActive (false);//进度条隐藏
										wish_JDIsStart = false;
								}
						} catch (Exception) {
								throw;
						}
				}
		}
}
