namespace Solnolia.Common.Components.TreePath
{
    /// <summary>
    /// Interface for names of tree elements, which can always identify a string,
    /// which does not exceed the simple composition of an associated .. implementation.
    /// The name (not necessarily valid) must identify the string in the .. implementation
    /// and the test of overlap and equal strings is expensive, because it would require
    /// the test of subsets.
    /// </summary>
    public interface INameable
    {
        string Name
        {
            get;
        }
    }

}
