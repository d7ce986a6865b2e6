/*
 * Composite side of tree navigation: child lookup by index, and a check for any children.
 */
namespace Solnolia.Common.Components.Iterator
{
    public interface ITreeViewCompositeBaseTypeEnumerable<out TLeafType>
        where TLeafType : class
    {
        TLeafType GetChildWithIndex(int index);
        
        bool HasChildren();
    }

}
