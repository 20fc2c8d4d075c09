/*
 * Fades a mask's alpha to a target with gaze turned off, then restores the requested gaze mode and
 * loads a scene or starts an Android app. GradientEffect stores the settings, shows the mask at
 * From and clears both gaze flags. FixedUpdate waits Delay seconds, eases the alpha, and after
 * Delay plus TimeLimit snaps to To and acts. After starting an app it restarts the fade with From
 * and To swapped, so the mask clears again.
 */
using UnityEngine;

public class ChangeSceneOrFunction : MonoBehaviour
{
		public VisualSelection wish_VisualSelection;//注视选择程序
		private float wish_From;//起始透明度
		private float wish_To;//目标透明度
		private float wish_Speed;//渐变速度
		private float wish_Delay;//开始渐变前的等待时间
		private string wish_Scene;//渐变后加载的场景
		private string wish_Package;//渐变后打开的应用
		private float wish_TimeLimit;//渐变时长
		private string wish_Visual;//渐变后开启的注视方式 Z 正面 F 翻牌
		private float wish_Time;
		private bool wish_IsGradient;

		/// <summary>
		/// 遮罩从From渐变到To，渐变时关闭注视，之后加载Scene或打开Package.
		/// </summary>
		public void GradientEffect (float From, float To, float Speed, float Delay, string Scene, string Package, float TimeLimit, string Visual)
		{
				wish_From = From;
				wish_To = To;
				wish_Speed = Speed;
				wish_Delay = Delay;
				wish_Scene = Scene;
				wish_Package = Package;
				wish_TimeLimit = TimeLimit;
				wish_Visual = Visual;
				wish_Time = 0;
				wish_IsGradient = true;
				this.gameObject.SetActive (true);
				SetAlpha (From);
				wish_VisualSelection.wish_StartVisualZ = false;
				wish_VisualSelection.wish_StartVisualF = false;
		}

		void FixedUpdate ()
		{
				if (wish_IsGradient) {
						wish_Time += Time.deltaTime;
						if (wish_Time > wish_Delay) {
								// Each fixed step moves the current alpha a fixed fraction toward
								// the target. With Speed 0.075 from 0 to 1, the alpha goes 0.075,
								// 0.144 and so on, never quite reaching 1. The snap when the time
								// limit ends finishes it.
								SetAlpha (Mathf.Lerp (this.renderer.material.color.a, wish_To, wish_Speed));
						}
						if (wish_Time > wish_Delay + wish_TimeLimit) {
								wish_IsGradient = false;
								SetAlpha (wish_To);
								// A Visual string other than "Z" or "F", such as the empty one
								// GoScene passes, leaves both gaze modes off.
								wish_VisualSelection.wish_StartVisualZ = wish_Visual.Equals ("Z");
								wish_VisualSelection.wish_StartVisualF = wish_Visual.Equals ("F");
								if (wish_Scene != string.Empty) {
										Application.LoadLevel (wish_Scene);
								}
								if (wish_Package != string.Empty) {
										AndroidJavaClass androidJavaClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
										AndroidJavaObject currentActivity = androidJavaClass.GetStatic<AndroidJavaObject> ("currentActivity");
										currentActivity.Call ("StartApp", wish_Package);
										//回到启动器时遮罩渐隐
										GradientEffect (wish_To, wish_From, wish_Speed, wish_Delay, string.Empty, string.Empty, wish_TimeLimit, wish_Visual);
								} else if (wish_To == 0) {
										// The mask is deactivated only when it has faded to 0 and
										// no app was started.
										this.gameObject.SetActive (false);
								}
						}
				}
		}

		private void SetAlpha (float Alpha)
		{
				Color color = this.renderer.material.color;
				this.renderer.material.SetColor ("_Color", new Color (color.r, color.g, color.b, Alpha));
		}
}
