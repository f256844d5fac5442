/*
 * Exposes this object's Toggle and registers the tag with a reference holder so other components
 * can request it.
 */
using UnityEngine.UI;

public class GameSoundToggleTag : ComponentTag<Toggle>, IReferenceProvider
{
    public void RegisterReference(IReferenceHolder holder)
    {
        holder.RegisterReference(this);
    }

    public void UnregisterReference()
    {
    }
}
