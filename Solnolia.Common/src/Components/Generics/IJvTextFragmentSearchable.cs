/*
 * Contract for items that supply a string to match searches against.
 */
namespace Solnolia.Common.Components.Generics
{
    public interface IJvTextFragmentSearchable
    {
        string GetSearchString();
    }
}
