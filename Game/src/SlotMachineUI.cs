using UnityEngine;

/// <summary>
/// The slot machine screen's credit and experience readouts.
/// </summary>
public class SlotMachineUI : MonoBehaviour
{
    public tk2dTextMesh CreditsText;
    public tk2dTextMesh ExpText;

    // The start object lives from the first scene; the machine screen, which comes after it, makes itself the one on show.
    void Awake()
    {
        PersistedLogicManager.Instance.UI.CurrentSlotMachineUI = this;
    }

    public void UpdateCredits(double credits, bool animate)
    {
        CreditsText.text = Util.CreditFormat(credits, false, false, Util.DecimalFormat.OptionalDecimals);
    }

    public void UpdateExp(double exp)
    {
        ExpText.text = Util.CreditFormat(exp, false, false, Util.DecimalFormat.OptionalDecimals);
    }
}
