/*
 * Navigation contract for a tree node: next sibling, parent composite, and a leaf test. The
 * composite type must derive from the leaf type.
 */
namespace Solnolia.Common.Components.Iterator
{
    public interface ITreeViewBaseTypeEnumerable<out TLeafType, out TCompositeType>
        where TLeafType: class
        where TCompositeType: TLeafType
    {
        TLeafType GetNextSibling();

        TCompositeType Parent
        {
            get;
        }
        
        bool IsLeaf();

    }
}
