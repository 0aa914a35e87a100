namespace Framework.Core
{
    /// <summary>
    /// Loads an asset by resource key and name; ResourceMgr implements it.
    /// </summary>
    public interface IResourceMgr
    {
        T Load<T>(ResKey resKey, string assetName) where T : UnityEngine.Object;
    }
}
