/*
 * Marks the volume Toggle and registers itself with a reference holder so SoundAgent can request
 * it.
 */
using UnityEngine.UI;


public class VolumeToggleTag : ComponentTag<Toggle>, IReferenceProvider
{
    #region Implementation of IReferenceProvider
    public void RegisterReference(IReferenceHolder holder)
    {
        holder.RegisterReference(this);
    }

    public void UnregisterReference()
    {
    }
    #endregion

}
