/*
 * Carries out gaze and gamepad actions by forwarding to components reached through
 * VisualSelection. Scene changes and app launches go through the mask's GradientEffect with a 0 to
 * 1 fade over 1.5 s. The last argument chooses which gaze mode comes back: none, Z or F. Flipping
 * a Store card updates its QD button and retries any text or screenshot that has not loaded.
 * Download hands the progress button, file and size to VisualSelection to track.
 */
using UnityEngine;
using System.IO;

public class Function : MonoBehaviour
{
		public VisualSelection wish_VisualSelection;//注视选择程序，里面有各场景的程序

		//遮罩渐显后前往场景
		public void GoScene (string Scene)
		{
				wish_VisualSelection.wish_ban.GetComponent<ChangeSceneOrFunction> ().GradientEffect (0, 1, 0.075f, 0, Scene, string.Empty, 1.5f, string.Empty);
		}
		//遮罩渐显后打开应用
		public void Package (string PackageName)
		{
				wish_VisualSelection.wish_ban.GetComponent<ChangeSceneOrFunction> ().GradientEffect (0, 1, 0.075f, 0, string.Empty, PackageName, 1.5f, "Z");
		}
		//翻牌后打开应用
		public void FPackage (string PackageName)
		{
				wish_VisualSelection.wish_ban.GetComponent<ChangeSceneOrFunction> ().GradientEffect (0, 1, 0.075f, 0, string.Empty, PackageName, 1.5f, "F");
		}
		//重新加载Logo，Obj是应用的刷新按钮或选中框
		public void Refresh (GameObject Obj)
		{
				// Obj is a direct child of the app, so its parent is the app whose loading
				// animation restarts.
				GameObject App = Obj.transform.parent.gameObject;
				App.GetComponent<LoadAnimation> ().enabled = true;
				if (Application.loadedLevelName.Equals ("Homepage")) {
						// On the Homepage the logo state goes back to 0, not loaded, before the
						// reload.
						App.GetComponent<IsStart> ().wish_IsLogo = 0;
						wish_VisualSelection.wish_HomePageLoad.Refresh (App);
				}
				if (Application.loadedLevelName.Equals ("Store")) {
						wish_VisualSelection.wish_StoreLoad.Refresh (App);
				}
		}

		public void LeftMove ()
		{
				// 0 moves the carousel left and 1 moves it right.
				wish_VisualSelection.wish_ControlMove.LinearMovement (0);
		}

		public void RightMove ()
		{
				wish_VisualSelection.wish_ControlMove.LinearMovement (1);
		}
		//翻牌，按钮显示下载、安装或打开
		public void Filp (GameObject Card)
		{
				wish_VisualSelection.wish_ControlMove.Flip (Card, 0.1f);
				foreach (Transform t in Card.transform) {
						// A QD button whose state is already 1 is left alone. Any other gets 3 if
						// BtnState reports the package, 2 if its apk is in the Install folder, and
						// 1 otherwise.
						if (t.name.Equals ("QD") && t.GetComponent<statebtn> ().ReturnState () != 1) {
								string Package = t.GetComponent<PackageName> ().package;
								if (wish_VisualSelection.wish_BtnState.State (Package)) {
										t.GetComponent<statebtn> ().State (3);
								} else if (File.Exists (Application.persistentDataPath + "/WelrenoApks/Install/" + Package + ".apk")) {
										t.GetComponent<statebtn> ().State (2);
								} else {
										t.GetComponent<statebtn> ().State (1);
								}
						}
				}
				// The text and screenshot loads are retried only while their flags show they have
				// not loaded.
				if (!Card.GetComponent<StoreLoadTextAndTexture> ().wish_IsText) {
						wish_VisualSelection.wish_StoreLoad.AgainLoadText (Card);
				}
				if (!Card.GetComponent<StoreLoadTextAndTexture> ().wish_IsTexture) {
						wish_VisualSelection.wish_StoreLoad.AgainLoadTexture (Card);
				}
		}

		public void Back (GameObject Obj)
		{
				wish_VisualSelection.wish_ControlMove.Back ();
		}
		//下载apk，按钮显示进度
		public void Download (GameObject Btn)
		{
				PackageName App = Btn.GetComponent<PackageName> ();
				string Temporarypath = Application.persistentDataPath + "/WelrenoApks/Temporary";
				// The file is downloaded under the Temporary folder with a .welreno extension. The
				// Install folder and .apk extension go to DownloadStart as the final destination.
				wish_VisualSelection.wish_Download.DownloadStart (App.DownLoadUrl, App.package, Temporarypath, Application.persistentDataPath + "/WelrenoApks/Install", ".welreno", ".apk");
				Btn.GetComponent<statebtn> ().State (5);
				wish_VisualSelection.wish_JDTextMesh = Btn.GetComponent<statebtn> ().wish_JD;
				wish_VisualSelection.wish_JDFileSize = App.DX;
				wish_VisualSelection.wish_JDBtn = Btn;
				// This path matches what DownloadStart writes, so VisualSelection can compare the
				// growing file with DX, the size in MB. The start flag is set last, after every
				// field it reads is filled.
				wish_VisualSelection.wish_JDFile = Temporarypath + "/" + App.package + ".welreno";
				wish_VisualSelection.wish_JDIsStart = true;
		}

		public void Install (GameObject Btn)
		{
				wish_VisualSelection.InstallApk (Btn.GetComponent<PackageName> ().package + ".apk");
		}

		public void showItem ()
		{
				wish_VisualSelection.wish_ItemMove.Move (1);
		}

		public void hideItem ()
		{
				wish_VisualSelection.wish_ItemMove.Move (0);
		}
}
