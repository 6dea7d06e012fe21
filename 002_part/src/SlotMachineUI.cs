using UnityEngine;

/// <summary>
/// The slot machine screen's credit and experience readouts.
/// </summary>
public class SlotMachineUI : MonoBehaviour
{
    public tk2dTextMesh CreditsText;
    public tk2dTextMesh ExpText;

    public void UpdateCredits(double credits, bool animate)
    {
        CreditsText.text = Util.CreditFormat(credits, false, false, Util.DecimalFormat.OptionalDecimals);
    }

    public void UpdateExp(double exp)
    {
        ExpText.text = Util.CreditFormat(exp, false, false, Util.DecimalFormat.OptionalDecimals);
    }
}
