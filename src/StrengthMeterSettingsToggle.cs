using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Links a settings toggle to the strength meter feature. Changing the toggle sets the feature's
/// enabled flag, the feature's enabled events update the toggle silently, and its availability
/// events show or hide this object. All of this is wired only when the reference holder resolves
/// references.
/// </summary>
public class StrengthMeterSettingsToggle : MonoBehaviour, IReferenceRequest
{
    private StrengthMeterFeature _strengthMeterFeature;
    
    /// <summary>
    /// The property falls back to GetComponent when the field is empty, but the methods here read
    /// the field directly, so it must be set in the inspector.
    /// </summary>
    public Toggle toggle => _toggle ?? (_toggle = GetComponent<Toggle>());
    
    [SerializeField]
    private Toggle _toggle;

    void IReferenceRequest.ResolveReferences(IReferenceHolder holder)
    {
        _strengthMeterFeature = holder.RequestReference<StrengthMeterFeature>();
        _toggle.onValueChanged.AddListener(Enable);

        _strengthMeterFeature.onAvalibleChanged += OnAvalible;
        _strengthMeterFeature.onEnabledChanged += OnEnabled;
    }

    public void OnEnabled(bool enable)
    {
        // Setting the value without notifying keeps Enable from firing and writing the value
        // straight back to the feature.
        _toggle.SetIsOnWithoutNotify(enable);
    }
    
    public void Enable(bool enable)
    {
        _strengthMeterFeature.enabled = enable;
    }

    public void OnAvalible(bool avalible)
    {
        gameObject.SetActive(avalible);
    }
}
