namespace Framework.Manager.Localization
{
    /// <summary>
    /// Follows the column order of DefLocalizationData.LangCode; None lies outside the range.
    /// </summary>
    public enum Language
    {
        None = -1,
        KOREAN = 0,
        ENGLISH,
        JAPANESE,
        CHINESES_SIMPLIFIED,
        MAX,
    }
}
