/*
 * Holds inspector references to a holder object and a localized title.
 */
using TMPro;
using UnityEngine;


    public class settingsPayOut : MonoBehaviour
    {
        public GameObject holder;
        public LocalizedTextMeshPro Title;

    }
