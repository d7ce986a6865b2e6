using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Solnolia.Common.Components.Generics
{
    /// <summary>
    /// Must be able to initialize a created element by the collection for edit,
    /// or any other operation. The item can be handled by specific parameters
    /// being forwarded by the collection.
    /// </summary>
    public interface IBindableCollection : IBindingList, IList, ICancelAddNew, IRaiseItemChangedEvents
    {
        void Edit (object item);
    }
}
