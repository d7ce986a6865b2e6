/*
 * Looks up a property value by string key and returns it as object.
 */
namespace Solnolia.Common.Contracts.PropertyGrid
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public interface IPropertyTable
    {
        object GetProperty(string key);
    }
}
