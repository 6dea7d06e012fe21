/*
 * Lights this map pin after a Level-scaled delay if the user has reached that Level.
 */
using UnityEngine;
using System.Collections;
using Engine;

public class MapDot : MonoBehaviour 
{
	public int Level;
	
    void Start()
    {
        StartCoroutine(AnimateDelay());
    }

    IEnumerator AnimateDelay()
    {
        float timescale = .5f;
        if (UserManager.Instance.User.Level.LevelNum > 5)
        {
            // Past level 5 the user's own pin lights at 5 s; for example, level 20 gives 0.25 s
            // per pin.
            timescale = 5f / UserManager.Instance.User.Level.LevelNum;
        }

		yield return new WaitForSeconds(Level * timescale);

		if (UserManager.Instance.User.Level.LevelNum >= Level) 
		{
			GetComponent<tk2dSprite>().SetSprite("lobby_pin_light");
		}
		yield return null;
    }
}
