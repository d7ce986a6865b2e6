/*
 * Extends a keyword component with enumerations of its children and of its descendants, typed
 * covariantly as the component type.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Solnolia.Common.Components.Keywords
{
    public interface IComposite<out TComponent> : IComponent
        where TComponent : IComponent
    {

        IEnumerable<TComponent> GetEnumerableChildren();
        IEnumerable<TComponent> GetEnumerableDescendants();

    }

}
