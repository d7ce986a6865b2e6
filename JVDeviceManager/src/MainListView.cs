/*
 * Main list of forms. The constructor builds a 32x32 image list from embedded icons: the default
 * icon comes first, then one icon per form in MainForm.m_formCollection, in collection order. The
 * encoder's OK action becomes a synthetic Return key press, so the ListView activates the focused
 * item. OnItemActivate then raises SelectNewItem with the text of each activated item.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace JVDeviceManager
{
    class MainListView : JVListView
    {
        public delegate void SelectNewItemEventHandler(object sender, SelectNewItemEventArgs e);

        /// <summary>
        /// Backing delegate for the SelectNewItem event; the explicit add and remove accessors
        /// combine handlers into it.
        /// </summary>
        SelectNewItemEventHandler SelectNewItemEvent;

        public event SelectNewItemEventHandler SelectNewItem
        {
            add { SelectNewItemEvent += value; }
            remove { SelectNewItemEvent -= value; }
        }

        private Icon GetIcon(string IconName)
        {
            // Builds "<assembly name>.Icons.<IconName>.ico". If loading that resource throws, the
            // Default icon is loaded instead, and a failure there propagates to the caller.
            string resourceName = Assembly.GetExecutingAssembly().GetName().Name + ".Icons." + IconName + ".ico";
            try
            {
                return new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName));
            }
            catch (System.Exception)
            {
                resourceName = Assembly.GetExecutingAssembly().GetName().Name + ".Icons.Default.ico";
                return new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName));
            }
        }

        public MainListView()
        {
            // With TwoClick, activation needs a second click or the Return key that is sent for
            // OK.
            this.Activation = ItemActivation.TwoClick;
            ImageList _largeImageList = new ImageList();
            _largeImageList.Images.Clear();
            _largeImageList.ImageSize = new Size(32, 32);
            try
            {
                // Index 0 holds the default icon, so the form at collection position i uses image
                // index i + 1.
                _largeImageList.Images.Add(GetIcon("Default"));
                foreach (FormCollection.FormDescription aForm in MainForm.m_formCollection.Forms)
                {
                    #region Select image from ressource file
                    _largeImageList.Images.Add(GetIcon(aForm.IconName));
                    #endregion
                }
            }
            catch (System.Exception ex)
            {
                // A failure stops any further icons from being added; the images added so far are
                // kept and assigned below.
                JVMessageBox.Show(ex.Message);
            }
            this.LargeImageList = _largeImageList;
        }

        protected override bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
        {
            switch (e.Action)
            {
                case RotaryEncoderManager.action.OK:
                    // OK
                    if (e.OldState != RotaryEncoderManager.state.NotFocused)
                    {
                        // Sends Return only when the list already had focus, then returns true, so
                        // the base handler never sees OK.
                        RotaryEncoderManager.keybd_event(VK_Code.VK_RETURN, 0, 4, 0);
                        RotaryEncoderManager.keybd_event(VK_Code.VK_RETURN, 0, 6, 0);
                    }
                    return true;
                case RotaryEncoderManager.action.Left:
                    //handled by base class
                    break;
                case RotaryEncoderManager.action.Right:
                    //handled by base class
                    break;
                case RotaryEncoderManager.action.Enter:
                    //handled by base class
                    break;
                case RotaryEncoderManager.action.EnterInput:
                    //handled by base class
                    break;
                case RotaryEncoderManager.action.LeaveInput:
                    //handled by base class
                    break;
                case RotaryEncoderManager.action.ValueDown:
                    //handled by base class
                    break;
                case RotaryEncoderManager.action.ValueUp:
                    //handled by base class
                    break;
                case RotaryEncoderManager.action.Cancel:
                    //handled by base class
                    break;
            }
            return base.processRotaryEncoder(sender, e);
        }

        protected override void OnItemActivate(EventArgs e)
        {
            base.OnItemActivate(e);
            
            foreach (int index in this.SelectedIndices)
            {
                // Each selected MainListViewItem raises the event once with its own text; any
                // other item type throws NotImplementedException.
                if (this.Items[index] is MainListViewItem)
                {
                    // With no subscribers the delegate is null and no event is raised.
                    if (SelectNewItemEvent != null)
                    {
                        SelectNewItemEventArgs newItemArgs = new SelectNewItemEventArgs(this.Items[index].Text);
                        SelectNewItemEvent(this, newItemArgs);
                    }
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
        }
    }
}
