// Stand-in for Unity's UnityEngine.Behaviour (engine not available here).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool Enabled = true;

        public bool enabled
        {
            get { return Enabled; }
            set
            {
                if (Enabled == value) return;
                Enabled = value;
                if (!IsDestroyed && Owner != null) Engine.SyncComponent(this);
            }
        }

        public bool isActiveAndEnabled => !IsDestroyed && Enabled && EnableSent;
    }
}
