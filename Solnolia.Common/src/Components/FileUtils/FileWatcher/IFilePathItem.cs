/*
 * Exposes a read-only file path string for an item.
 */
namespace Solnolia.Common.Components.FileUtils.FileWatcher
{
    public interface IFilePathItem
    {
        string FilePath
        {
            get;
        }
    }
}
