// Stand-in for the engine: prefab assets (stand-in only), templates a scene builder makes.
namespace UnityEngine
{
    /// <summary>
    /// Makes prefab templates: objects outside the scene (no messages, not found by FindObjectOfType(s))
    /// that Instantiate copies into the scene. Children are parented under the root as usual.
    /// </summary>
    public static class Prefab
    {
        public static GameObject Create(string name)
        {
            GameObject go = new GameObject(name);
            go.template = true;
            return go;
        }
    }
}
