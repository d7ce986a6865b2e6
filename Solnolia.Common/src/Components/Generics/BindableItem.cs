using System;

namespace Solnolia.Common.Components.Generics
{
    public interface BindableItem<Collectiontype, Keytype>
        where Collectiontype: class, IEmptyElement<Collectiontype>, IComparable<Collectiontype>, IEquatable<Collectiontype>, new()
        where Keytype: IComparable<Keytype>, IEquatable<Keytype>
    {
        Collectiontype Clone();
        Keytype Key{get;}

        /// <summary>
        /// Initialize the element with a new Key possibly on creation of a set,
        /// which handles IBindableCollection. it is forwarded by the bindable collection
        /// with AddNew( ... ).
        /// </summary>
        /// <remarks>
        /// As the constructor initializes an empty element by the IEmptyElement
        /// element, it has to be extendable as a license for initial values
        /// with this method programable as needed by the collection.
        /// </remarks>
        /// <param name="Key"></param>
        /// <param name="initializeParams"></param>
        bool Initialize(Keytype Key, params object[] initializeParams);
    }
}
