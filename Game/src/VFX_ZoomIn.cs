/*
 * Grows the object from zero scale to its scene scale with one eased tween, replaying on each
 * enable when ReplayOnActivate is set; OnDisable stops it and collapses the scale for the next
 * replay.
 */
using UnityEngine;
using Holoville.HOTween;

public class VFX_ZoomIn : MonoBehaviour {
	private Vector3 OriginalScale;
	public float Duration = 1.0f;
	public float Delay;
	public EaseType EaseType = EaseType.EaseOutCubic;
	public bool ReplayOnActivate = true;
	private Tweener myTween;
	
	private void Awake() 
	{
		OriginalScale = transform.localScale;
		transform.localScale = new Vector3(0,0,0);
	}

	//------------------
	private void Start () 
	{
		// On first activation OnEnable has already zoomed; DoZoom kills that tween so only this
		// one runs.
		DoZoom();
	}
	
	//-------------------
	private void OnEnable() 
	{
		if (ReplayOnActivate)
		{
			DoZoom();
		}
	}

	//--------------------
	private void OnDisable() 
	{
		if (myTween != null)
		{
			myTween.Kill();	
		}
		
		if (ReplayOnActivate)
		{
			transform.localScale = new Vector3(0,0,0);	
		}
	}
	
	//--------------------
	private void DoZoom()
	{
		if (myTween != null)
		{
			myTween.Kill();
		}
		myTween = HOTween.To(transform, Duration, 
		                            new TweenParms().Prop("localScale",OriginalScale).Delay(Delay).Ease(EaseType));
		
	}
}
