/*
 * Colours a text with onColor or offColor to match a Toggle on the same object, listening only
 * while enabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class TextColorChangerToggle : MonoBehaviour
{
   [SerializeField] private TextMeshProUGUI textComponent;
   [SerializeField] private Color onColor;
   [SerializeField] private Color offColor;

   private Toggle _toggle;
   private Toggle Toggle
   {
      get
      {
         // Cached after the first GetComponent; RequireComponent ensures a Toggle is on the
         // object.
         if (_toggle == null)
         {
            _toggle = GetComponent<Toggle>();
         }

         return _toggle;
      }
   }

   private void OnEnable()
   {
      Toggle.onValueChanged.AddListener(OnValuesChanged);
   }

   private void OnDisable()
   {
      Toggle.onValueChanged.RemoveListener(OnValuesChanged);
   }

   private void OnValuesChanged(bool on)
   {
      textComponent.color = on ? onColor : offColor;
   }
}
