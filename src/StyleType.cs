namespace Game
{
    public enum StyleType
    {
        STANDARD,
        LASER,
        ONEDIMENSION,
        PATIENT,
        INFINITE
    }
}
