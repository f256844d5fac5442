/*
 * Holds the strength meter's on/off setting and its availability, and notifies listeners of both.
 * The enabled value is saved to PlayerPrefs on every set. The constructor loads it, defaulting to
 * true, and writes it back. Subscribing to either event immediately calls the new handler with the
 * current value. onEnabledChanged sends enabled && avalible on subscribe and from the avalible
 * setter, but the enabled setter sends only the new enabled value.
 */
using UnityEngine;

public class StrengthMeterFeature : IReferenceProvider, IInitialize
{
    bool _enabled = true;
	bool _avalible= true;
	
	public bool enabled
	{
		get => _enabled;
		set
		{
			_enabled = value;
			_onEnabledChanged?.Invoke(value);
			PlayerPrefs.SetInt("StrengthMeterFeature.enabled", value ? 1 : 0);
		}
	}
	
	public bool avalible
	{
		get => _avalible;
		set
		{
			// Stores the value before raising either event, so handlers that read avalible see the
			// new value.
			_onAvalibleChanged?.Invoke(_avalible = value);
			_onEnabledChanged?.Invoke(enabled && value);
		}
	}

	event System.Action<bool> _onEnabledChanged;
    public event System.Action<bool> onEnabledChanged
    {
	    add
	    {
		    _onEnabledChanged += value;
		    value.Invoke(enabled && avalible);
	    }
	    remove => _onEnabledChanged -= value;
    }
    event System.Action<bool> _onAvalibleChanged;
    public event System.Action<bool> onAvalibleChanged
    {
	    add
	    {
		    _onAvalibleChanged += value;
		    value.Invoke(avalible);
	    }
	    remove => _onAvalibleChanged -= value;
    }

    public StrengthMeterFeature()
	{
		// Goes through the setter, so the loaded value is written back to PlayerPrefs.
		enabled = PlayerPrefs.GetInt("StrengthMeterFeature.enabled", enabled ? 1 : 0) == 1;
	}

    public void RegisterReference(IReferenceHolder holder)
    {
        holder.RegisterReference(this);
    }

    public void UnregisterReference()
    {
        
    }


    public void Initialize()
    {
        
    }
}
