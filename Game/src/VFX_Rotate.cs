/*
 * Spins the object forever about its local z axis: each tween turns it a relative full circle and
 * its completion starts the next.
 */
using UnityEngine;
using Holoville.HOTween;

public class VFX_Rotate : MonoBehaviour {
	public float SecondsToCompleteRotation = 1.0f;
	public bool Clockwise = true;
	
	void Start ()
	{
		DoRotation();
	}
	
	void DoRotation()
	{
		int rotation;
		if (Clockwise) {
			rotation = -360;
		} else {
			rotation = 360;
		}
		
		HOTween.To(transform, SecondsToCompleteRotation, 
		           new TweenParms().Prop("localRotation", new Vector3(0f, 0f, rotation), true).Ease(EaseType.Linear).OnComplete(DoRotation));
	}
}
