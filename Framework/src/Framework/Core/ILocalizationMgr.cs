namespace Framework.Core
{
    /// <summary>
    /// Marks the localization manager held by CoreContext; nothing is called through it.
    /// </summary>
    public interface ILocalizationMgr
    {
    }
}
