/*
 * Carries the text of the activated main list item to SelectNewItem handlers; the text is fixed at
 * construction.
 */
using System;

namespace JVDeviceManager
{
    public class SelectNewItemEventArgs : EventArgs
    {
        private string _newItem;

        public SelectNewItemEventArgs(string newItem)
        {
            _newItem = newItem;
        }

        public string NewItem
        {
            get { return _newItem; }
        }
    }
}
