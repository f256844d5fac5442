// Stand-in for the engine's UnityEngine.EventSystems: UI base behaviour, EventTrigger.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>
    /// Unlike Unity's, this EventTrigger holds no trigger list and handles no events.
    /// </summary>
    public class EventTrigger : MonoBehaviour { }
}
