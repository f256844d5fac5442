using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the slider only while both the seat asks for it and the feature is on.
/// </summary>
public class StrengthMeter : MonoBehaviour, IReferenceRequest
{

    [SerializeField] Slider _slider;

    StrengthMeterFeature _strengthMeterFeature;
	bool showing=false;

    public float value
    {
        get => _slider.value;
        set => _slider.value = value;
    }
	
	public void Show()
	{
		showing = true;
		// Marked as showing even if the feature is off or unavailable, so turning the feature on later
		// shows it.
		gameObject.SetActive(_strengthMeterFeature.enabled && _strengthMeterFeature.avalible);
	}
	
	public void Hide()
	{
		showing = false;
        gameObject.SetActive(false);
	}

    public void ResolveReferences(IReferenceHolder holder)
    {
        _strengthMeterFeature = holder.RequestReference<StrengthMeterFeature>();
        _strengthMeterFeature.onEnabledChanged += OnFeatureEnabled;
    }
    
    private void OnFeatureEnabled(bool enabled)
    {
        gameObject.SetActive(showing && enabled);
    }
}
