/*
 * Lays out the user's challenge badges as a four-column grid of BadgeUIItem tiles under
 * ScrollingPanel, sizes ScrollingArea to fit the rows, and logs a view event tagged with the
 * caller's source. The close button, hooked in Awake, raises OnClose and then closes the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using System.Linq;
using System;

public class BadgeUIDialog : DialogView
{
	public tk2dUIScrollableArea ScrollingArea;
	public GameObject ScrollingPanel;
	public BadgeUIItem BadgeUIItemPrefab;
	public GameObject Backing;
    public GameObject TopMask;
    public GameObject BottomMask;
	public GameObject Title;
	public tk2dTextMesh ComingSoonText;

	public tk2dUIItem CloseButton;

    List<ChallengeData> ChallengeDataList;

	public event Action OnClose;

	void Awake()
	{
        CloseButton.OnClick += CloseButton_OnClick;
	}

	void Start()
	{
	}

	public void Init(string source)
	{
        ChallengeDataList = new List<ChallengeData>();
        var badgesList = ChallengeManager.Instance.GetBadges(UserManager.Instance.User.Challenges);
        foreach (var badge in badgesList)
        {
            ChallengeDataList.Add(badge.Value);
        }

		// The Contains check keeps the active challenge's record from appearing twice when
		// GetBadges already returned it.
		if (ChallengeManager.Instance.ActiveChallenge != null && !ChallengeDataList.Contains(UserManager.Instance.User.Challenges[ChallengeManager.Instance.ActiveChallenge.Key]))
		{
			ChallengeDataList.Add(UserManager.Instance.User.Challenges[ChallengeManager.Instance.ActiveChallenge.Key]);
		}

        // Reversing moves an appended active challenge into the first grid slot.
        ChallengeDataList.Reverse();

		var y = 0f;
		if (ChallengeManager.Instance.ActiveChallenge == null)
		{
			ComingSoonText.gameObject.SetActive(true);
			// With no active challenge, rows start 40 units lower to sit below the visible
			// ComingSoonText.
			y -= 40f;
		}
		else
		{
			ComingSoonText.gameObject.SetActive(false);
			y = 0f;		
		}

		int rowIndex = 0;
        int paddingLength = 20;
		float spacingLength = 110 + paddingLength;
		float spacingHeight = 110 + paddingLength;
        int columns = 4;
        // At a 130-unit pitch, starting at -195 puts the columns at -195, -65, 65 and 195, centred
        // on the panel.
        float xValue = 0 - (spacingLength * 1.5f);

        int columnIndex = 0;
		foreach (var challengeData in ChallengeDataList)
		{
            var item = Instantiate(BadgeUIItemPrefab, Vector3.zero, Quaternion.identity) as BadgeUIItem;

			item.transform.parent = ScrollingPanel.transform;
			item.transform.localPosition = new Vector3(xValue + (spacingLength * columnIndex), y - rowIndex * spacingHeight, -1);
			item.transform.localScale = new Vector3(1, 1, 1);

			item.Init(challengeData, rowIndex * columns + columnIndex);
            columnIndex++;
            if (columnIndex >= columns)
            {
                columnIndex = 0;
                rowIndex += 1;
            }
		}

        // For example, 9 items give ceil(9/4)=3 rows, minus 1 is 2, times 130 is 260, plus y; four
        // or fewer items, even none, clamp to 130 plus y.
        ScrollingArea.ContentLength = Math.Max((int)Math.Ceiling((float)ChallengeDataList.Count / columns)-1,1) * spacingHeight + y;

		StatsManager.Instance.LogEvent("challengeBookViewed", new Dictionary<string, object>
			{
				{"source", source}
			});
	}

	public override void Open()
	{
		base.Open();
	}

	public override void Close()
	{
		base.Close();
	}

	private void CloseButton_OnClick()
	{
		if (OnClose != null)
		{
			OnClose();
		}

		Close();
	}
}
