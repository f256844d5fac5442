using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Dealer.ArtBehavior.Helpers
{
    /// <summary>
    /// Relays an integer id passed to SendEvent to every OnEventOcured listener.
    /// </summary>
    public class AnimationEventSender : MonoBehaviour
    {
        public UnityEvent<int> OnEventOcured;
        public void SendEvent(int Id)
        {
            OnEventOcured?.Invoke(Id);
        }
    }
}
