using UnityEngine;

/// <summary>
/// Base of the game's dialogs: opening shows its GameObject, closing hides it.
/// </summary>
public class DialogView : MonoBehaviour
{
    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
