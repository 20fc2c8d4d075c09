/*
 * Plays a one-shot frame animation on this object's material: every wish_Eachtime seconds
 * FixedUpdate sets mainTexture to the next texture in the array and stops on the last. InitIcon
 * rewinds to frame 0 and clears the timestamp so the next step advances at once; SetSpeed changes
 * the frame interval.
 */
using UnityEngine;

public class VisualSelectionPickOnIcon : MonoBehaviour {
	public Texture[] wish_VisualSelectionPickOnIcon;//视线注视的icon图标
	public float wish_Eachtime;//图片的切换程度
	private float wish_RecordingTime;
	private int wish_VisualSelectionPickOnIconIndex;

	// Use this for initialization
	void Start () {
		InitIcon ();
	}
	
	void FixedUpdate () {
		if(Time.time > wish_RecordingTime )
		{
			wish_RecordingTime = Time.time + wish_Eachtime;
			if(wish_VisualSelectionPickOnIconIndex<wish_VisualSelectionPickOnIcon.Length)
			{
				this.renderer.material.mainTexture = wish_VisualSelectionPickOnIcon[wish_VisualSelectionPickOnIconIndex];
				wish_VisualSelectionPickOnIconIndex++;
			}
		}
		
	}

	public void InitIcon()
	{
		wish_VisualSelectionPickOnIconIndex = 0;
		wish_RecordingTime = 0f;
		this.renderer.material.mainTexture = wish_VisualSelectionPickOnIcon [0];

	}
	public void SetSpeed( float speed)
	{
		wish_Eachtime = speed;
	}
}
