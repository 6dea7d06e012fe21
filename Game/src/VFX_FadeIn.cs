using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Fades a sprite and/or text mesh on this object, and optionally its children, from alpha 0 up to
/// the color each had at Awake.
/// </summary>
public class VFX_FadeIn : MonoBehaviour {
	private class spriteAni 
	{
		public tk2dBaseSprite mySprite;
		public Color originalColor;
		public Tweener myTween;	
	}
	private class textAni
	{
		public tk2dTextMesh myMesh;
		public Color originalColor;
		public Tweener myTween;	
	}
	private Component[] spriteList;
	private List<spriteAni> spriteAnis;
	private Component[] textMeshList;
	private List<textAni> textAnis;
	public float FadeDuration = 1.0f;		//Seconds it takes to fade in the item.
	public float StartDelay;				//Second to wait before starting the fade in.
	public bool ReplayOnActivate = true;	//To replay the fade in when the script is reactivated on its host game object.
	public bool FadeInChildren = true;      //Used to set whether child sprites are faded in with the parent.

	private void Awake() 
	{
		// look for a sprite on the parent first
		spriteAnis = new List<spriteAni>();
		tk2dBaseSprite mySprite = gameObject.GetComponent<tk2dBaseSprite>();
		if (mySprite != null)
		{
			spriteAni newAni = new spriteAni();
			newAni.mySprite = mySprite;
			// The color is captured before anything is made invisible, so the tween target keeps
			// the authored alpha.
			newAni.originalColor = mySprite.color;
			spriteAnis.Add(newAni);
		}
		
		// look for a text component on the parent next
		textAnis = new List<textAni>();
		tk2dTextMesh myMesh = gameObject.GetComponent<tk2dTextMesh>();
		if (myMesh != null)
		{
			textAni newAni = new textAni();
			newAni.myMesh = myMesh;
			newAni.originalColor = myMesh.color;
			textAnis.Add(newAni);
		}
		
		if (FadeInChildren) {
			//----------------------
			//Load all child Sprites
			spriteList = GetComponentsInChildren<tk2dBaseSprite>(); 
			foreach(tk2dBaseSprite mySprite2 in spriteList)
			{
				// Children that carry their own VFX_FadeIn or VFX_Throb are skipped so two scripts
				// never tween the same color; a warning is logged instead.
				if (mySprite2.transform.GetComponent("VFX_FadeIn") as VFX_FadeIn == null
				&& mySprite2.transform.GetComponent("VFX_Throb") as VFX_Throb == null)
				{
					spriteAni newAni = new spriteAni();
					newAni.mySprite = mySprite2;
					newAni.originalColor = mySprite2.color;
					spriteAnis.Add(newAni);
				}
				else
				{
					string myPath = GetObjectPath(string.Empty, mySprite2.gameObject);
					AlertDupeScript(myPath);
				}
			}
			
			//-----------------------------
			//Load all child textMeshs
			textMeshList = GetComponentsInChildren<tk2dTextMesh>(); 
			foreach(tk2dTextMesh myMesh2 in textMeshList)
			{
				if (myMesh2.transform.GetComponent("VFX_FadeIn") as VFX_FadeIn == null &&
				    myMesh2.transform.GetComponent("VFX_Throb") as VFX_Throb == null)
				{
					textAni newAni = new textAni();
					newAni.myMesh = myMesh2;
					newAni.originalColor = myMesh2.color;
					textAnis.Add(newAni);
				}
				else
				{
					string myPath = GetObjectPath(string.Empty, myMesh2.gameObject);
					AlertDupeScript(myPath);
				}
			}
		}
		
		//Set Sprites to start invisible 
		foreach(spriteAni ani in spriteAnis)
		{
			// Hiding happens in Awake so nothing shows at full alpha for a frame before Start
			// begins the fade.
			SetInvisibleSprite(ani);
		}
		
		//Set Text to start invisible 
		foreach(textAni ani in textAnis)
		{
			SetInvisibleText(ani);
		}
		
		//Make sure there are tk2dSprite or tk2dTextMesh components to animate.
		if (spriteAnis.Count == 0 && textAnis.Count == 0)
		{
			AlertNoChildren();
		}
	}
	
	//---------------------------
	void Start()
	{
		// Both Start and OnEnable call DoFade, so on first activation the fade is started twice;
		// the later tween kills the earlier one and takes over the same color property.
		DoFade();	
	}
	
	//---------------------------
	void OnEnable()
	{
		if (ReplayOnActivate)
		{
			//Set all sprites invisible
			foreach(spriteAni ani in spriteAnis)
			{
				SetInvisibleSprite(ani);
			}
			
			//Set all text invisible
			foreach(textAni ani in textAnis)
			{
				SetInvisibleText(ani);
			}
			
			//Start the animation chain
			DoFade();
		}
	}
	
	//---------------------------
	void OnDisable()
	{
		// Killing the tweens on disable stops a half-finished fade from continuing while the
		// object is inactive.
		foreach(spriteAni ani in spriteAnis)
		{
			if (ani.myTween != null)
			{
				ani.myTween.Kill();
			}
		}
		
		foreach (textAni ani in textAnis)
		{
			if (ani.myTween != null)
			{
				ani.myTween.Kill();
			}
		}
	}
	
	//---------------------------
	private void DoFade()
	{	
		foreach(spriteAni ani in spriteAnis)
		{
			FadeInSprite(ani);
		}
		foreach (textAni ani in textAnis)
		{
			FadeInText(ani);
		}
	}
	
	//-----------------------
	private void SetInvisibleSprite(spriteAni ani)
	{
		//Set the element to invisible at start
		float RedV = ani.mySprite.color.r;
		float GreenV = ani.mySprite.color.g;
		float BlueV = ani.mySprite.color.b;
		Color newColor = new Color(RedV, GreenV, BlueV, 0.0f);
		ani.mySprite.color = newColor;
	}
	
	//-----------------------
	private void SetInvisibleText(textAni ani)
	{
		//Set the element to invisible at start
		float RedV = ani.myMesh.color.r;
		float GreenV = ani.myMesh.color.g;
		float BlueV = ani.myMesh.color.b;
		Color newColor = new Color(RedV, GreenV, BlueV, 0.0f);
		ani.myMesh.color = newColor;
	}
	
	//---------------------------
	private void FadeInSprite(spriteAni ani)
	{
		if (ani.myTween != null)
		{
			ani.myTween.Kill();
		}
		// The delay applies on every replay, not just the first one.
		ani.myTween = HOTween.To(ani.mySprite, FadeDuration, 
		                            new TweenParms().Prop("color", ani.originalColor).Delay(StartDelay));
		
	}
	
	//---------------------------
	private void FadeInText(textAni ani)
	{
		if (ani.myTween != null)
		{
			ani.myTween.Kill();
		}
		ani.myTween = HOTween.To(ani.myMesh, FadeDuration, 
		                         new TweenParms().Prop("color", ani.originalColor).Delay(StartDelay));
		
	}
	
	//---------------------------
	private void AlertNoChildren()
	{
		string myPath = GetObjectPath(string.Empty, gameObject);
		Debug.LogWarning("The VFX_FadeIn script has been attached to a component without a tk2dSprite or tk2dTextMesh. --> " + myPath);
	}
	
	//---------------------------
	private void AlertDupeScript(string myPath)
	{
		Debug.LogWarning("The VFX_FadeIn script has been attached to more than one object in the same hierarchy. This if OK, but it may have undesirable effects. -->" + myPath);
	}
	
	//--------------------------------------
	private string GetObjectPath(string strng, GameObject obj)
	{
		// Builds the path from leaf to root, giving output like " /Root /Panel /Label".
		strng = " /" + obj.transform.name + strng;
		if (obj.transform.parent != null)
		{
			return GetObjectPath(strng, obj.transform.parent.gameObject);
		}
		else
		{
			return strng;
		}
	}
}
