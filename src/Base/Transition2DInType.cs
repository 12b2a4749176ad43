namespace Base
{
    public partial class BaseTransition2D
    {
        /// <summary>
        /// How BaseTransition2D brings an object in.
        /// </summary>
        public enum Transition2DInType
        {
            fade
        }
    }
}
