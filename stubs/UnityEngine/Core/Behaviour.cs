// Stand-in for the engine's Behaviour: a component that can be switched on and off.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool on = true;
        internal bool awoken, enabledCalled, started;

        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; if (go != null) EngineHost.Refresh(go); }
        }

        public bool isActiveAndEnabled => on && go != null && go.activeInHierarchy;
    }
}
