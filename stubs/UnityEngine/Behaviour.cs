// Stand-in for the engine: Behaviour, a component that can be switched on and off.
namespace UnityEngine
{
    /// <summary>
    /// A component with an enabled switch; switching a script sends OnEnable / OnDisable.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField != value)
                {
                    enabledField = value;
                    if (owner != null)
                    {
                        Engine.Refresh(owner);
                    }
                }
            }
        }
    }
}
