/*
 * Mutable event data for an IP address entry, each class tied to one field by its FieldIndex. The
 * public class carries a field's text, and the two internal ones carry either text or the Action,
 * Direction and Selection values for ceding focus.
 */
using System;

namespace Solnolia.Controls.ViewClasses.JVIPAddressControl
{
    /// <summary>
    /// Public, unlike the other two, so it is the only one usable outside this assembly.
    /// </summary>
    public class FieldChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Defaults to 0 until the raiser sets it; no range is checked.
        /// </summary>
        private int _fieldIndex = 0;
        private string _text;

        public int FieldIndex
        {
            get { return _fieldIndex; }
            set { _fieldIndex = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
    }

    internal class CedeFocusEventArgs : EventArgs
    {
        private int _fieldIndex;
        private Action _action;
        private Direction _direction;
        private Selection _selection;

        public int FieldIndex
        {
            get { return _fieldIndex; }
            set { _fieldIndex = value; }
        }

        public Action Action
        {
            get { return _action; }
            set { _action = value; }
        }

        public Direction Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public Selection Selection
        {
            get { return _selection; }
            set { _selection = value; }
        }
    }

    internal class TextChangedEventArgs : EventArgs
    {
        private int _fieldIndex;
        private string _text;

        public int FieldIndex
        {
            get { return _fieldIndex; }
            set { _fieldIndex = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
    }
}
