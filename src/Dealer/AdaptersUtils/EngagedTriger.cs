/*
 * Sends the Engaged signal when the waiting-for-bets phase lasts about ten seconds with no stop.
 * Awake takes the sibling adapter and DealerSignalFinder and listens to the finder's startTimer
 * and stopTimer events. A start begins a randomised wait, and a stop marks that wait so it ends
 * silently.
 */
using Dealer;
using Dealer.AdaptersUtils;
using UnityEngine;

namespace Dealer.AdaptersUtils
{
    public class EngagedTriger : MonoBehaviour
    {
        private DealerAdapter _adapter;
        private DealerSignalFinder _signalsfinder;
        private const float WaitTime = 10f;
        private bool _stopedCorunt;

        private void Awake()
        {
            _adapter = GetComponent<DealerAdapter>();
            _signalsfinder = GetComponent<DealerSignalFinder>();
            _signalsfinder.startTimer.AddListener(StartTimer);
            _signalsfinder.stopTimer.AddListener(StopTimer);
        }

        private void OnDestroy()
        {
            _signalsfinder.startTimer.RemoveListener(StartTimer);
            _signalsfinder.stopTimer.RemoveListener(StopTimer);
        }

        public void StartTimer()
        {
            // Cancels any earlier wait so that only one timer runs at a time.
            StopAllCoroutines();
            StartCoroutine(FastTimer());
            if (_adapter && _adapter.enableLog)
            {
                // Logs through the error channel only when the adapter's enableLog is on.
                Debug.LogError("StartTimer");
            }
        }

        System.Collections.IEnumerator FastTimer()
        {
            // The flag is cleared when the wait begins, so a stop that came before this start has
            // no effect.
            _stopedCorunt = false;
            // Waits 10 × 0.8 to 1.2, which is 8 to 12 seconds.
            yield return new WaitForSeconds(WaitTime * Random.Range(0.8f, 1.2f));

            if (!_stopedCorunt)
            {
                TimerEnded();
            }
        }

        /// <summary>
        /// Only sets the flag. The coroutine keeps waiting and then skips TimerEnded.
        /// </summary>
        public void StopTimer()
        {
            _stopedCorunt = true;
        }

        public void TimerEnded()
        {
            _signalsfinder.EngagedTriger();
        }
    }
}
