/// <summary>
/// In-app purchases. Nothing in the game calls it yet, so it holds nothing.
/// </summary>
public class PurchaseManager
{
    public PurchaseManager()
    {
    }
}
