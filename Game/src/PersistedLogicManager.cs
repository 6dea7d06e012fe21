using UnityEngine;

/// <summary>
/// The game's start: it lives on a GameObject in the first scene and wires the managers together.
/// </summary>
public class PersistedLogicManager : MonoBehaviour
{
    public static PersistedLogicManager Instance { get; private set; }

    public ParseRequestManager RequestManager { get; private set; }
    public UILogic UI { get; private set; }

    private void Awake()
    {
        Instance = this;
        RequestManager = new ParseRequestManager();
        UI = new UILogic();
    }

    private void Start()
    {
        IncentiveManager.Instance.Init(UserManager.Instance.User);
        IncentiveManager.Instance.CheckAppLink();
    }
}
