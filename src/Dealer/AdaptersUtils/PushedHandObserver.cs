/*
 * Sends the draw signal when a result panel entry becomes active. After the finder's first-card
 * event, a coroutine checks the third entry of PlayerResultPanel's playerPanelResults on each
 * fixed step. When that entry goes from inactive to active, it raises OnoBjectActivated and calls
 * the finder's PushTriger. Polling starts once, and nothing in this file clears the flag that
 * keeps it running.
 */
using System.Collections;
using Dealer;
using Dealer.AdaptersUtils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dealer.AdaptersUtils
{
    public class PushedHandObserver : MonoBehaviour
    {
        private DealerSignalFinder _signalsfinder;
        public UnityEvent OnoBjectActivated;
        private PlayerResultPanel _playerResultPanel;
        private bool _coruntineEnabled;
        private GameObject _ceckedObject;
        /// <summary>
        /// Index 2 is the third entry of playerPanelResults.
        /// </summary>
        private const int IndexOfPanel = 2;
        /// <summary>
        /// Active state from the previous check, used to react only on the change from inactive to
        /// active.
        /// </summary>
        private bool _wasActive;

        private void Awake()
        {
            _signalsfinder = GetComponent<DealerSignalFinder>();
            InitObsesrver();
        }

        public void InitObsesrver()
        {
            // The panel is looked up once, including inactive objects; if none is found,
            // FindObject logs on every fixed step.
            _playerResultPanel = FindFirstObjectByType<PlayerResultPanel>(FindObjectsInactive.Include);
            _signalsfinder.onFirstcardDeal.AddListener(StartCeck);
        }

        void StartCeck()
        {
            // Stops later first-card deals from starting a second polling coroutine.
            if (_coruntineEnabled == false)
            {
                StartCoroutine((CeckActiviteObject()));
            }
        }

        IEnumerator CeckActiviteObject()
        {
            _coruntineEnabled = true;
            while (_coruntineEnabled)
            {
                yield return new WaitForFixedUpdate();
                CeckObject();
            }
        }

        void CeckObject()
        {
            if (_ceckedObject)
            {
                // Example: inactive last step and active now fires once; staying active does not
                // fire again until the entry is hidden and shown.
                if (_ceckedObject.activeSelf && _wasActive != _ceckedObject.activeSelf)
                {
                    ObjectWasEnabled();
                }

                _wasActive = _ceckedObject.activeSelf;
            }
            else
            {
                // Unity objects that are missing or destroyed test as false, so the target is
                // looked up again.
                FindObject();
            }
        }

        private void ObjectWasEnabled()
        {
            OnoBjectActivated?.Invoke();
            _signalsfinder.PushTriger();
        }

        private void FindObject()
        {
            bool finded = false;
            if (_playerResultPanel && _playerResultPanel.playerPanelResults.Length > IndexOfPanel)
            {
                _ceckedObject = _playerResultPanel.playerPanelResults[IndexOfPanel];
                if (_ceckedObject)
                {
                    finded = true;
                }
            }

            if (!finded)
            {
                Debug.LogError("NotFinded: PushedHandPaned");
            }
        }
    }
}
