namespace Base
{
    /// <summary>
    /// Base for the script that runs a scene; scene logic overrides Awake and calls it first.
    /// </summary>
    public abstract class BaseSceneLogic : BaseMonoBehaviour
    {
        protected virtual void Awake()
        {
        }
    }
}
