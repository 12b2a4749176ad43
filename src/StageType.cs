namespace Game
{
    public enum StageType
    {
        MAIN,
        DODGE,
        MIRROR,
        CIRCLE
    }
}
