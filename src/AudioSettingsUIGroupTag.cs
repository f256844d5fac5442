
/// <summary>
/// Registers this GameObject tag with a reference holder so other components can request it.
/// </summary>
public class AudioSettingsUIGroupTag : GameObjectTag, IReferenceProvider
{
    public void RegisterReference(IReferenceHolder holder)
    {
        holder.RegisterReference(this);
    }

    public void UnregisterReference()
    {
    }
}
