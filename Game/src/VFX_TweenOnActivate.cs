/*
 * Replays the tweens aimed at this object's transform each time it is enabled. Awake collects them
 * and turns off auto-kill so they survive completion and can restart, and OnDestroy kills them.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class VFX_TweenOnActivate : MonoBehaviour {
	private List<Tweener> TweenList;
		
	//-----------------
	private void Awake() {
		// get a list of tweens on this object and keep them alive after they complete
		TweenList = new List<Tweener>(HOTween.GetTweenersByTarget(gameObject.transform, true));
		// Only tweens already created when Awake runs are covered.
		if (TweenList != null) {
			foreach (Tweener myTween in TweenList) {
				myTween.autoKillOnComplete = false;
				myTween.Restart();
			}
		}
	}

	//-----------------
	private void OnEnable() {
		if (TweenList != null) {
			foreach (Tweener myTween in TweenList) {
				myTween.Restart();
			}
		}
	}
	
	//------------------
	private void OnDestroy() {
		if (TweenList != null) {
			foreach (Tweener myTween in TweenList) {
				myTween.Kill();
			}
		}
	}
}
