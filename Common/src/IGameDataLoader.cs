/*
 * Contract for loading a manager from a resource file, returning success.
 */
using Common.GameData.Reader;

namespace Common
{
    public interface IGameDataLoader
    {
        bool LoadManager(GDS_ManagerReader reader, string resFile);
    }
}
