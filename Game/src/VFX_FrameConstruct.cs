/*
 * Animates a frame building itself in two chained HOTween stages. Start collapses both horizontal
 * lines to a zero-width clip and hides the verticals; the first stage widens the lines while
 * sliding the cursors outward, and its last tween's completion starts the second, which spreads
 * the lines apart, grows the verticals and fades the cursors.
 */
using UnityEngine;
using Holoville.HOTween;

public class VFX_FrameConstruct : MonoBehaviour {
	public GameObject LeftCursor;
	public GameObject RightCursor;
	public GameObject FrameLineTop;
	public GameObject FrameLineBottom;
	public GameObject FrameLineVerticals;
	private float frameWidth = 10f;
	private float frameHeight = 14f;
	
	//------------------
	void Start ()
	{
		FrameLineTop.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0.5f, 0f,0f,1f);
		FrameLineBottom.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0.5f, 0f,0f,1f);
		FrameLineVerticals.SetActive(false);
		DrawHorizontalFrame();
	}
	
	void DrawHorizontalFrame()
	{
		float delay = 0f;
		float totalTime = 0.5f;
		float cursorCorrection = 1.2f;
		
		// The true flag makes the change relative: (0.5, 0, 0, 1) plus (-0.5, 0, 1, 0) gives (0,
		// 0, 1, 1), the full line.
		HOTween.To(FrameLineTop.GetComponent<tk2dClippedSprite>(), totalTime, 
		           new TweenParms().Prop("ClipRect", new Rect(-0.5f, 0f,1f,0f), true).Delay(delay).Ease(EaseType.EaseInOutCubic));
		
		HOTween.To(FrameLineBottom.GetComponent<tk2dClippedSprite>(), totalTime, 
		           new TweenParms().Prop("ClipRect", new Rect(-0.5f, 0f,1f,0f), true).Delay(delay).Ease(EaseType.EaseInOutCubic));
		
		// Relative move of -5 + 1.2 = -3.8 along x; the right cursor moves +3.8.
		HOTween.To(LeftCursor.GetComponent<tk2dSprite>().transform, totalTime, 
		           new TweenParms().Prop("localPosition", new Vector3((frameWidth / 2) * -1 + cursorCorrection, 0f, 0f), true).Delay(delay).Ease(EaseType.EaseInOutCubic));
		
		// All four tweens share duration and delay, so this one's OnComplete marks the end of the
		// stage.
		HOTween.To(RightCursor.GetComponent<tk2dSprite>().transform, totalTime, 
		           new TweenParms().Prop("localPosition", new Vector3(frameWidth / 2 - cursorCorrection, 0f, 0f), true).Delay(delay).Ease(EaseType.EaseInOutCubic).OnComplete(DrawVerticalFrame));
	}
	
	void DrawVerticalFrame()
	{
		float totalTime = 0.5f;
		float cursorFadeTime = 0.1f;
		float lineHeight = 399f;
		
		FrameLineVerticals.SetActive(true);
		// Relative moves of half frameHeight: 7 up for the top line and 7 down for the bottom.
		HOTween.To(FrameLineTop.GetComponent<tk2dClippedSprite>().transform, totalTime, 
		           new TweenParms().Prop("localPosition", new Vector3(0f, frameHeight / 2f,0f), true).Ease(EaseType.EaseInOutCubic));
		
		HOTween.To(FrameLineBottom.GetComponent<tk2dClippedSprite>().transform, totalTime, 
		           new TweenParms().Prop("localPosition", new Vector3(0f, frameHeight / 2 * -1,0f), true).Ease(EaseType.EaseInOutCubic));
		
		HOTween.To(FrameLineVerticals.GetComponent<tk2dSlicedSprite>(), totalTime, 
		           new TweenParms().Prop("dimensions", new Vector2(0f, lineHeight), true).Ease(EaseType.EaseInOutCubic));
		
		// Both cursors fade to the left cursor's colour at alpha 0, so the right one also takes on
		// the left one's RGB.
		Color myColor = LeftCursor.GetComponent<tk2dSprite>().color;
		myColor.a = 0f;
		HOTween.To(LeftCursor.GetComponent<tk2dSprite>(), cursorFadeTime, 
		           new TweenParms().Prop("color", myColor));
		
		HOTween.To(RightCursor.GetComponent<tk2dSprite>(), cursorFadeTime, 
		           new TweenParms().Prop("color", myColor));
	}
}
