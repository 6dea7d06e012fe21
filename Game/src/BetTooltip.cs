/*
 * Pops a small tooltip in and out with scale tweens to show either a diamond gain or a level
 * number, and Update hides it at a wall-clock deadline. ShowType tracks what is on screen; asking
 * for the other kind first plays the close tween and reshows when that tween completes. ShowLevel
 * shows the level for two seconds and queues a diamond display, which Update runs at the deadline
 * instead of closing.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class BetTooltip : MonoBehaviour
{
    private enum Showing
    {
        Nothing,
        Diamonds,
        Level
    }

    private const int ShowDurationSeconds = 3;

    public CenteredText DiamondCenteredText;
    public CenteredText LevelCenteredText;
    public Transform ScaleFrom;
    public GameObject RootTooltip;
    public tk2dTextMesh DiamondText;
    public tk2dTextMesh LevelText;


    private Showing ShowType { get; set; }
    /// <summary>
    /// Based on DateTime.Now, so the deadline ignores Unity's Time.timeScale.
    /// </summary>
    private DateTime HideAtTime { get; set; }

    private Action DelayedDiamondCall = null;


    private void Awake()
    {
        ShowType = Showing.Nothing;
    }

    public void Hide()
    {
        if (ShowType == Showing.Nothing)
            return;

        DelayedDiamondCall = null;
        CloseAnimation();
    }

    public void ShowDiamonds(double diamondAmount)
    {
        if (ShowType == Showing.Level)
        {
            DelayedDiamondCall = null;
            CloseAnimation(() => ShowDiamonds(diamondAmount));
            return;
        }

        // If diamonds already show, only the text and the deadline change, with no reopen tween.
        if (ShowType == Showing.Nothing)
        {
            ShowType = Showing.Diamonds;
            OpenAnimation();
        }

        gameObject.SetActive(true);
        DiamondCenteredText.gameObject.SetActive(true);
        LevelCenteredText.gameObject.SetActive(false);
        DiamondText.text = "+" + Util.CreditFormat(diamondAmount, false, false, Util.DecimalFormat.OptionalDecimals);
        DiamondCenteredText.Recenter();

        HideAtTime = DateTime.Now + TimeSpan.FromSeconds(ShowDurationSeconds);
    }

    public void ShowLevel(int level, double diamonds)
    {
        if (ShowType == Showing.Diamonds)
        {
            // CloseAnimation resets ShowType to Nothing at once, so this callback reopens cleanly
            // as a level tooltip.
            CloseAnimation(() => ShowLevel(level, diamonds));
            return;
        }
        
        if (ShowType == Showing.Nothing)
        {
            ShowType = Showing.Level;
            OpenAnimation();
        }
        
        gameObject.SetActive(true);
        DiamondCenteredText.gameObject.SetActive(false);
        LevelCenteredText.gameObject.SetActive(true);
        LevelText.text = "Level " + level;
        LevelCenteredText.Recenter();

        HideAtTime = DateTime.Now + TimeSpan.FromSeconds(2);
        // Replaces any pending diamond call, so only the latest amount follows the level.
        DelayedDiamondCall = () => ShowDiamonds(diamonds);
    }

    private void Update()
    {
        if (ShowType == Showing.Nothing)
            return;

        if (RootTooltip == null)
        {
            return;
        }

        if (DateTime.Now >= HideAtTime)
        {
            if (DelayedDiamondCall != null)
            {
                // ShowType is still Level here, so ShowDiamonds plays the close tween before
                // reopening with the amount.
                DelayedDiamondCall();
                DelayedDiamondCall = null;
            }
            else
            {
                CloseAnimation();
            }
        }
    }

    private void OpenAnimation()
    {
        RootTooltip.transform.localScale = new Vector3(0, 0, 1);
        HOTween.To(RootTooltip.transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)));
    }

    private void CloseAnimation(Action onComplete = null)
    {
        var parms = new TweenParms().Prop("localScale", new Vector3(0, 0, 1));
        if (onComplete != null)
            parms.OnComplete(() => onComplete());

        HOTween.To(RootTooltip.transform, 0.16f, parms);

        // Set before the tween ends, so Update stops checking immediately and a later Hide returns
        // early.
        ShowType = Showing.Nothing;
    }
}
