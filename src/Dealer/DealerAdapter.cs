/*
 * Unity-side wrapper around a DealerCore. It sends signals into the core and re-raises each
 * resulting emotion id through OnEmoutionGeted. On Awake, Init subscribes to the core's emotion
 * event and puts the render texture on the raw image when one is assigned.
 */
using Dealer_Api_alvitra;
using Dealer_Api_alvitra.Core;
using Dealer_Api_alvitra.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dealer
{
    public class DealerAdapter : MonoBehaviour
    {
        /// <summary>
        /// Created with the component. The Idle overload calls it directly, while the typed
        /// overload goes through the interface.
        /// </summary>
        private DealerCore Dealer = new DealerCore();
        private IDealyerAdapter _iadapter;

        public UnityEvent<int> OnEmoutionGeted;

        public RenderTexture Rendtexture;
        public RawImage dealerSceneImg;

        public bool enableLog = false;
        private void Awake()
        {
            Init();
        }

        public void Init()
        {
            _iadapter = Dealer;
            _iadapter.OnEmotionOccured += EmoutionSetter;

            if (dealerSceneImg)
            {
                dealerSceneImg.texture = Rendtexture;
            }
        }

        public void SendSingnal()
        {
            Dealer.SendSingnalAction(new DealerSignal(SignalType.Idle));
        }

        private void EmoutionSetter(DealerOutData emoutionData)
        {
            if (enableLog)
            {
                // Casts the id back to EmoutionEnum only to log its name.
                Debug.LogError("GetetResult " + ((EmoutionEnum)emoutionData.GetEmoutionId()).ToString());
            }
            OnEmoutionGeted?.Invoke(emoutionData.GetEmoutionId());
        }

        public void SendSingnal(SignalType signalType)
        {
            _iadapter.SendSingnalAction(new DealerSignal(signalType));
        }
    }

}
