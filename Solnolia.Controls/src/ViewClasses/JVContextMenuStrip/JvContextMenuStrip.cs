/*
 * Wraps a ContextMenuStrip so its items can also drive a classic ContextMenu, built and refreshed
 * through ContextMenuHelper. Clicks and pop-ups of that menu are forwarded as the MenuItemClicked
 * and BeforeContextMenuOpened events. CreateContextMenu must run before UpdateContextMenu, since
 * it stores the menu that the update works on. DisableCmdKeys and EnableCmdKeys form a pair: the
 * first stashes each top-level menu item's shortcut and clears it, and the second puts the
 * shortcuts back. While disabled, item clicks and command keys are swallowed, and one lock guards
 * the flag and the stash across these methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Solnolia.Controls.ViewClasses.JVContextMenuStrip
{
    /// <summary>
    /// Abstract, so only derived menus can be created; both constructors just pass through to
    /// ContextMenuStrip.
    /// </summary>
    public abstract class JvContextMenuStrip : ContextMenuStrip
    {
        private readonly object gate = new object();

        /// <summary>
        /// Parallel lists: the shortcut at index i in toolStripItemShortcuts belongs to the item at
        /// index i here, so both are always added to and removed from together.
        /// </summary>
        private List<ToolStripMenuItem> toolStripItems = new List<ToolStripMenuItem>();
        private List<Keys> toolStripItemShortcuts = new List<Keys>();
        /// <summary>
        /// True between a DisableCmdKeys call and the next EnableCmdKeys call; OnItemClicked and
        /// ProcessCmdKey both read it.
        /// </summary>
        private bool cmdKeysDisabled = false;


        #region Constructors (2)

        /// <summary>
        /// Initializes a new instance of the <see cref="JvContextMenuStrip"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        protected JvContextMenuStrip(IContainer container)
            : base(container)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JvContextMenuStrip"/> class.
        /// </summary>
        protected JvContextMenuStrip()
            : base()
        {

        }

        #endregion


        /// <summary>
        /// Holds the menu from the last CreateContextMenu call; UpdateContextMenu refreshes this
        /// instance rather than building a new one.
        /// </summary>
        private ContextMenu ContextMenu { get; set; }


        #region CreateContextMenu Method

        /// <summary>
        /// Creates the context menu.
        /// </summary>
        /// <returns></returns>
        public ContextMenu CreateContextMenu()
        {
            ContextMenu = ContextMenuHelper.CreateContextMenuFromMenuStrip(this, OnContextMenuItemClicked, OnContextMenuPopup);
            return ContextMenu;
        }

        #endregion


        #region UpdateContextMenu Method

        /// <summary>
        /// Updates the context menu.
        /// </summary>
        public void UpdateContextMenu()
        {
            // Passes null in place of the pop-up handler, unlike CreateContextMenu.
            ContextMenuHelper.UpdateContextMenuFromStrip(ContextMenu, this, OnContextMenuItemClicked, null);
        }

        #endregion


        #region MenuItemClicked event

        /// <summary>
        /// MenuItemClicked Event
        /// </summary>
        public event Action<MenuItem> MenuItemClicked;

        /// <summary>
        /// Called when [command item clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected virtual void OnContextMenuItemClicked(object sender, EventArgs args)
        {
            if (MenuItemClicked != null)
            {
                // Receivers get null if the sender is not a MenuItem.
                MenuItemClicked(sender as MenuItem);
            }
        }

        #endregion


        #region BeforeContextMenuOpened event

        /// <summary>
        /// BeforeContextMenuOpened Event
        /// </summary>
        public event Action BeforeContextMenuOpened;

        /// <summary>
        /// Called when [context menu popup].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected virtual void OnContextMenuPopup(object sender, EventArgs args)
        {
            if (BeforeContextMenuOpened != null)
            {
                BeforeContextMenuOpened();
            }
        }

        #endregion


        #region DisableCmdKeys Method

        /// <summary>
        /// Disables the CMD keys.
        /// </summary>
        public void DisableCmdKeys()
        {
            lock (gate)
            {
                // A second call is a no-op, so the stash from the first call is not overwritten
                // with the already cleared Keys.None values.
                if (cmdKeysDisabled == true)
                {
                    return;
                }
                this.toolStripItems.Clear();
                this.toolStripItemShortcuts.Clear();
                foreach (var o in this.Items)
                {
                    // Only top-level entries of Items are visited, and only ToolStripMenuItem
                    // ones; separators, other item types and nested drop-down items keep their
                    // state.
                    if (o is ToolStripItem)
                    {
                        var item = (ToolStripItem)o;
                        if (item is ToolStripMenuItem)
                        {
                            var menuItem = (ToolStripMenuItem)item;
                            this.toolStripItems.Add(menuItem);
                            this.toolStripItemShortcuts.Add(menuItem.ShortcutKeys);
                            // The shortcut is saved before it is cleared: for example, an item
                            // with Ctrl+S gets Ctrl+S stashed and is then set to Keys.None.
                            menuItem.ShortcutKeys = Keys.None;
                        }
                    }
                }
                cmdKeysDisabled = true;
            }
        }

        #endregion


        #region EnableCmdKeys Method

        /// <summary>
        /// Enables the CMD keys.
        /// </summary>
        public void EnableCmdKeys()
        {
            lock (gate)
            {
                if (cmdKeysDisabled == false)
                {
                    return;
                }
                foreach (var o in this.Items)
                {
                    if (o is ToolStripItem)
                    {
                        var item = (ToolStripItem)o;
                        if (item is ToolStripMenuItem)
                        {
                            var menuItem = (ToolStripMenuItem)item;
                            // Each current item is matched by Equals against the stash; a match
                            // gets its saved shortcut back, and the pair is dropped from both
                            // lists.
                            for (var i = 0; i < toolStripItems.Count; i++)
                            {
                                if (toolStripItems[i] != null && toolStripItems[i].Equals(menuItem))
                                {
                                    menuItem.ShortcutKeys = toolStripItemShortcuts[i];
                                    toolStripItems.RemoveAt(i);
                                    toolStripItemShortcuts.RemoveAt(i);
                                }
                            }
                        }
                    }
                }
                // Leftovers are stashed items no longer found in Items. For example, disabling
                // three items and removing one afterwards leaves a count of 1; such shortcuts are
                // only traced, not restored.
                if (toolStripItems.Count > 0)
                {
                    System.Diagnostics.Trace.WriteLine("Warning!!! The shortcut for " + toolStripItems.Count + " Items cannot enabled again!");
                }
                // The flag resets even when leftovers remain, so a later DisableCmdKeys clears and
                // rebuilds the stash.
                cmdKeysDisabled = false;
            }
        }

        #endregion


        #region OnItemClicked Method

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.ToolStrip.ItemClicked" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.ToolStripItemClickedEventArgs" /> that contains the event data.</param>
        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            lock (gate)
            {
                // While disabled, ItemClicked is not raised at all.
                if (cmdKeysDisabled == false)
                {
                    base.OnItemClicked(e);
                }
            }
        }

        #endregion


        #region ProcessCmdKey Method

        /// <summary>
        /// Processes a command key.
        /// </summary>
        /// <param name="m">A <see cref="T:System.Windows.Forms.Message" />, passed by reference, that represents the Win32 message to process.</param>
        /// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys" /> values that represents the key to process.</param>
        /// <returns>
        /// true if the keystroke was processed and consumed by the control; otherwise, false to allow further processing.
        /// </returns>
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            lock (gate)
            {
                // When disabled, every command key is reported as handled, so it goes no further;
                // otherwise the base decides.
                return cmdKeysDisabled || base.ProcessCmdKey(ref m, keyData);
            }
        }

        #endregion


        /// <summary>
        /// Clicks the top-level item whose shortcut the key is, once update has worked out the items' state; false
        /// when no item has it. The control the menu belongs to calls it while it has the focus: Mono hands a
        /// context menu's shortcut to the first enabled item of any menu in the form, whose state is worked out when
        /// it opens.
        /// </summary>
        public bool PerformShortcut(Keys keyData, Action update)
        {
            ToolStripMenuItem item = Items.OfType<ToolStripMenuItem>().FirstOrDefault(candidate => candidate.ShortcutKeys == keyData);
            if (item == null)
            {
                return false;
            }
            update();
            item.PerformClick();
            return true;
        }

    }
}
