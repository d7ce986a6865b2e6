/*
 * ListView that a rotary encoder can drive. Its RotaryEncoderManager raises processRotaryEncoder.
 * There, turning the encoder moves selection and focus one item at a time, and entering or leaving
 * input sets or clears focus on the first selected item; all other actions are left alone. When
 * the list gets focus with nothing selected, it selects the first item, so the encoder always has
 * a starting point.
 */
using System;
using System.Windows.Forms;
                    
namespace JVDeviceManager
{
    public class JVListView : ListView
    {
        protected RotaryEncoderManager m_rotMgr;

        public JVListView()
        {
            m_rotMgr = new RotaryEncoderManager(this, null);
            m_rotMgr.processRotaryEncoder +=
                new RotaryEncoderManager.ProcessRotaryEncoderEventHandler(processRotaryEncoder);
        }

        /// <summary>
        /// Returns false for every action; a derived list overrides this and can return true for
        /// actions it consumes.
        /// </summary>
        protected virtual bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
        {
            switch (e.Action)
            {
                case RotaryEncoderManager.action.EnterInput:
                    // SelectedIndices is empty when nothing is selected, so this check guards the
                    // [0] lookup.
                    if (SelectedIndices.Count > 0)
                    {
                        int index = SelectedIndices[0];
                        if (index >= 0)
                        {
                            Items[index].Focused = true;
                        }
                    }
                    break;
                case RotaryEncoderManager.action.LeaveInput:
                    if (SelectedIndices.Count > 0)
                    {
                        int index = SelectedIndices[0];
                        if (index >= 0)
                        {
                            Items[index].Focused = false;
                        }
                    }
                    break;
                case RotaryEncoderManager.action.ValueDown:
                    {
                        ListViewItem li = FocusedItem;
                        // ValueDown moves to the previous index and stops at the first item: with
                        // focus on index 2, the item at index 1 becomes selected, focused and
                        // scrolled into view.
                        if (li != null && li.Index > 0)
                        {
                            this.Items[li.Index - 1].Selected = true;
                            this.Items[li.Index - 1].Focused = true;
                            EnsureVisible(li.Index - 1);
                        }
                        break;
                    }
                case RotaryEncoderManager.action.ValueUp:
                    {
                        ListViewItem li = FocusedItem;
                        // ValueUp moves to the next index and stops at the last item; in a
                        // three-item list with focus on index 2, nothing happens.
                        if (li != null && li.Index < Items.Count - 1)
                        {
                            this.Items[li.Index + 1].Selected = true;
                            this.Items[li.Index + 1].Focused = true;
                            EnsureVisible(li.Index + 1);
                        }
                        break;
                    }
                case RotaryEncoderManager.action.Left:
                    //handled by base
                    break;
                case RotaryEncoderManager.action.Right:
                    //handled by base
                    break;
                case RotaryEncoderManager.action.Enter:
                    //handled by base
                    break;
                case RotaryEncoderManager.action.OK:
                    //handled by base
                    break;
                case RotaryEncoderManager.action.Cancel:
                    //handled by base
                    break;
            }
            return false;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            SelectedIndexCollection col = this.SelectedIndices;
            if (col.Count == 0 && this.Items.Count > 0)
            {
                this.Items[0].Selected = true;
            }
            base.OnGotFocus(e);
        }

    }
}
