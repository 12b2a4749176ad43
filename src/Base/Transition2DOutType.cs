namespace Base
{
    public partial class BaseTransition2D
    {
        /// <summary>
        /// How BaseTransition2D takes an object out.
        /// </summary>
        public enum Transition2DOutType
        {
            fade
        }
    }
}
