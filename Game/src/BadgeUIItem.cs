/*
 * Fills one badge tile from a ChallengeData: it tilts and loads the badge image, then shows a
 * completion date or "Failed". When neither applies and a matching challenge definition exists, it
 * shows a progress bar and dims the icon instead. Button clicks are re-raised as OnClick.
 */
using UnityEngine;
using Engine;
using System.Linq;
using System;

public class BadgeUIItem : MonoBehaviour
{
    public tk2dSprite Icon;
	public tk2dTextMesh FinishedDateText;
	public LoadingBar ProgressBar;
	public tk2dUIItem Button;

	private ChallengeData ChallengeDataObj;

    public event Action OnClick;

    void Awake()
    {
        Button.OnClick += Button_OnClick;
    }

    void Start()
    {
    }

    /// <summary>
    /// Tilts in degrees, cycled by grid index: index 10 gives 10 % 8 = 2, so -3.1°.
    /// </summary>
    private float[] badgeAngles = {-2.3f, 0.4f, -3.1f, 1.2f, 2.5f, -3.1f, 1.5f, -1.9f}; 
    public void Init(ChallengeData data, int index)
    {
        ChallengeDataObj = data;

        if (ChallengeDataObj.Badge != null)
        {
            var angle = badgeAngles[index%badgeAngles.Length];
            Icon.gameObject.transform.localRotation = Quaternion.Euler(0,0,angle);
            ChallengeManager.Instance.DisplayChallengeImage(ChallengeDataObj.Badge, Icon);
        }

		// Both start hidden so only the branch taken below reveals one.
		ProgressBar.gameObject.SetActive(false);
		FinishedDateText.gameObject.SetActive(false);
		if (data.Completed)
		{
			FinishedDateText.gameObject.SetActive(true);
			FinishedDateText.text = data.CompletedTime.ToString("MM/dd/yy");
		}
		else if (data.Failed)
		{
			FinishedDateText.gameObject.SetActive(true);
			FinishedDateText.text = "Failed";
		}
		else
		{			
			// If no challenge matches the key, the bar stays hidden and the icon keeps its colour.
			var challenges = ChallengeManager.Instance.GetChallenges().Where(ch => ch.Key == data.Key).ToList();
			if (challenges.Count > 0)
			{                
				var challenge = challenges[0];
				var goalVal = ChallengeManager.Instance.CalculateGoal(UserManager.Instance.User, challenge);
				var progress = data.Progress;
				ProgressBar.gameObject.SetActive(true);
				ProgressBar.Text = progress + " / " + goalVal;
				ProgressBar.Value = (float)(progress / goalVal);

                // Alpha 71/255, about 28%, marks a badge still in progress.
                Icon.color = new Color(1f, 1f, 1f, 71f / 255f);
			}
		}
    }

    private void Button_OnClick()
    {
        if (OnClick != null)
        {
            OnClick();
        }
    }
}
