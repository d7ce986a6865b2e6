using System;

namespace Solnolia.Common.Components.Generics
{
    /// <summary>
    /// Returns the empty element and if the element is an empty element.
    /// </summary>
    /// <remarks>
    /// There are different implementations for classes or structs, because
    /// the last has value-semantics, so are not handled null-by-value.
    /// </remarks>
    public interface IEmptyElement<Type>
    {
        Type EmptyElement {get;}

        bool IsEmptyElement();
    }
}
