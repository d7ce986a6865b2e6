using System;

namespace Solnolia.Common.Components.Generics
{
    public interface ITypedCloneable<ItemType>
    {
        /// <summary>
        /// Id of all handlers, which don't need cast. Reused by
        /// factories enabeling relfection with ICloneable to get
        /// an instance of the same dynamic type. The alternative (?)
        /// is to have each type in the hierarchy reimplemting the
        /// solution.
        /// </summary>
        ItemType Clone();
    }
}
