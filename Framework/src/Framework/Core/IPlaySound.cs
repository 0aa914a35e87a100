namespace Framework.Core
{
    /// <summary>
    /// Marks the sound manager held by CoreContext; nothing is called through it.
    /// </summary>
    public interface IPlaySound
    {
    }
}
