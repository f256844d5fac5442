/// <summary>
/// Payout popup screen that passes itself to an IReferenceHolder when RegisterReference is called.
/// </summary>
public class Payout3CardPopupScreen : PayoutPopupScreen, IReferenceProvider
{
    public void RegisterReference(IReferenceHolder holder)
    {
        holder.RegisterReference(this);
    }

    public void UnregisterReference()
    {
    }
}
