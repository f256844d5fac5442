/*
 * Binds a UI Toggle to the saved dealer-active preference: enabling it shows the saved value, and
 * each change is saved and broadcast through the static OnChange.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Externals.DealerToogleButton
{
    public class ToogleDealer : MonoBehaviour
    {
        public Toggle toggle;
        public static Action<bool> OnChange;

        private void Start()
        {
            if (!toggle)
            {
                toggle = GetComponent<Toggle>();
            }
            toggle.onValueChanged.AddListener(Change);
        }

        private void OnEnable()
        {
            if (!toggle)
            {
                toggle = GetComponent<Toggle>();
            }
            // After Start has added the listener, a changed isOn here fires Change too.
            toggle.isOn = GamePrefs.GetDealerActive();
        }


        public void Change(bool newValue)
        {
            GamePrefs.SetDealerActive(newValue);
            OnChange?.Invoke(newValue);
        }
    }
}
