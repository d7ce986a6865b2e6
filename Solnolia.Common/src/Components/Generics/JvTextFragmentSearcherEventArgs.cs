/*
 * Carries a search result to event handlers: the item array, index array and text fragment are
 * fixed at construction, and AsyncDataObject alone can be set afterwards.
 */
using System;

namespace Solnolia.Common.Components.Generics
{
    public class JvTextFragmentSearcherEventArgs<T> : EventArgs
    {
        public T[] Items { get; private set; }
        public int[] Indexes { get; private set; }
        public string TextFragment { get; private set; }
        public object AsyncDataObject { get; set; }

        public JvTextFragmentSearcherEventArgs(T[] itemList, int[] indexList, string textFragment)
        {
            Items = itemList;
            Indexes = indexList;
            TextFragment = textFragment;
        }
    }
}
