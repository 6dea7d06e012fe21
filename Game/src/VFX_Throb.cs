/*
 * Pulses a tk2dSprite's alpha between two percentages without end. Awake clamps the percentages
 * and builds a min and a max colour from the sprite's RGB; Start waits StartDelay, then each
 * fade's completion starts the opposite fade. With FadeInFromTransparent the sprite begins at
 * alpha 0, otherwise StartThrob first restores the colour captured at setup. SetSpriteColor reruns
 * the setup so the pulse takes the new colour.
 */
using UnityEngine;
using Holoville.HOTween;

public class VFX_Throb : MonoBehaviour {
	private tk2dSprite mySprite;
	private Color originalSpriteColor;
	private Color minSpriteColor;
	private Color maxSpriteColor;
	public float FadeDuration = 1.0f;			//Seconds to animate fade.
	public float StartDelay;					//Seconds to wait before starting.
	public float MaxTransPercent = 100;			//The maximum fade of the into the sprite Color.	
	public bool FadeInFromTransparent = true;	//Start sprite with a Alpha 0.
	public float MinTransPercent = 0;			//The minimum fade of the into the sprite Color, starts transparent.	
	
	private void Awake()
	{
		//Makes sure component on 2d sprite
		mySprite = gameObject.GetComponent<tk2dSprite>();
		if (mySprite == null) {
			Alert ();
		} else {
			InitSpriteVariables();
		}
	}
	
	//------------------------
	private void InitSpriteVariables()
	{
		if (MinTransPercent < 0)
		{
			MinTransPercent = 0;
		}
		// Above 100 the minimum resets to 0, not 100.
		if (MinTransPercent > 100)
		{
			MinTransPercent = 0;
		}
		if (MaxTransPercent < 0)
		{
			MaxTransPercent = 0;
		}
		if (MaxTransPercent > 100)
		{
			MaxTransPercent = 100;
		}
		
		//-------------------
		//Setup sprite colors
		if (mySprite != null)
		{
			// Captured before the alpha is zeroed; SetSpriteColor reruns this, so a new colour
			// becomes the one StartThrob restores.
			originalSpriteColor = mySprite.color;
			SetInvisibleSprite(mySprite);
			
			// Percent to alpha: 20 and 80 give 0.2 and 0.8, keeping the sprite's RGB.
			float minTrans = MinTransPercent / 100;
			float maxTrans = MaxTransPercent / 100;
			float redV = mySprite.color.r;
			float greenV = mySprite.color.g;
			float blueV = mySprite.color.b;
			minSpriteColor = new Color(redV, greenV, blueV, minTrans);
			maxSpriteColor = new Color(redV, greenV, blueV, maxTrans);
		}
	}
	
	//---------------------------
	void Start ()
	{
		if (mySprite == null)
		{
			Alert ();
		}
		else
		{
			SetInvisibleSprite(mySprite);
			// Invoke finds StartThrob by name, so the method must keep that name.
			Invoke("StartThrob", StartDelay);	
		}
	}
	
	//----------------------------
	private void SetInvisibleSprite(tk2dSprite mySprite)
	{
		if (FadeInFromTransparent)
		{
			float RedV = mySprite.color.r;
			float GreenV = mySprite.color.g;
			float BlueV = mySprite.color.b;
			Color newColor = new Color(RedV, GreenV, BlueV, 0.0f);
			mySprite.color = newColor;
		}
	}
	
	//----------------------------
	//Public function used by outside scripts.
	public void SetSpriteColor(Color color)
	{
		if (mySprite != null)
		{
			mySprite.color = color;
			// A fade already running keeps its old target colour; the next leg uses the rebuilt
			// colours.
			InitSpriteVariables();
		}
	}
	
	//---------------------------
	private void StartThrob()
	{
		if (!FadeInFromTransparent) {
			mySprite.color = originalSpriteColor;	
		}
		FadeInSprite();
	}
	
	//---------------------------
	private void FadeInSprite()
	{
		HOTween.To(mySprite, FadeDuration, 
		           new TweenParms().Prop("color", maxSpriteColor).OnComplete(FadeOutSprite));
	}
	
	//---------------------------
	private void FadeOutSprite()
	{
		HOTween.To(mySprite, FadeDuration, 
		           new TweenParms().Prop("color", minSpriteColor).OnComplete(FadeInSprite));
		
	}
	
	//-------------------------
	private void Alert()
	{
		string myPath = GetObjectPath(string.Empty, gameObject);
		Debug.LogWarning("The VFX_Throb script has been attached to a component without a tk2dSprite: " + myPath);
	}
	
	//---------------------
	private string GetObjectPath(string strng, GameObject obj)
	{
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
