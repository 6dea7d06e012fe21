using System;
using UnityEngine;

/// <summary>
/// The game's dialogs and the slot machine screen being shown.
/// </summary>
public class UILogic
{
    /// <summary>
    /// The slot machine screen on show, or null in the lobby.
    /// </summary>
    public SlotMachineUI CurrentSlotMachineUI { get; set; }

    /// <summary>
    /// Shows the dialog; onClosed (may be null) runs when it is closed.
    /// </summary>
    public void ShowGenericDialog(string title, string message, Action onClosed)
    {
        Debug.Log("Dialog: " + title + " - " + message);
        if (onClosed != null)
        {
            onClosed();
        }
    }
}
