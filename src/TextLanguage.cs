namespace Game
{
    public enum TextLanguage
    {
        EN,
        ES
    }
}
