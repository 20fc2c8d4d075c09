/*
 * Cycles the renderer's texture through the frames: when Time.time passes the stored deadline, it
 * shows the next frame, wraps the index and sets the next deadline.
 */
using UnityEngine;

public class LoadAnimation : MonoBehaviour {
	public Texture[] wish_LoadAnimation;//加载动画的图片
	public float wish_Eachtime;//图片的切换时间
	private float wish_RecordingTime;
	private int wish_LoadAnimationIndex;

	void FixedUpdate () {
		if(Time.time > wish_RecordingTime)
		{
			wish_RecordingTime = Time.time + wish_Eachtime;
			this.renderer.material.mainTexture = wish_LoadAnimation[wish_LoadAnimationIndex];
			wish_LoadAnimationIndex = (wish_LoadAnimationIndex + 1) % wish_LoadAnimation.Length;
		}
	}
}
