/*
 * Builds a classic ContextMenu from the items of a ContextMenuStrip, copying text, name, tag and
 * enabled state and recursing into drop-down items so submenus keep their nesting.
 * CreateContextMenuFromMenuStrip fills a new menu. UpdateContextMenuFromStrip disposes and clears
 * the existing items of a given menu, then fills it again. Both hand one onClick handler to every
 * copied item except separators, so that handler receives clicks from all of them.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Common.Components.Extensions;


namespace Solnolia.Controls
{
   public static class ContextMenuHelper
   {

      /// <summary>
      /// Adds nothing when the parent or the collection is null or empty. This also ends each level
      /// of recursion at an item that has no drop-down items.
      /// </summary>
      private static void CreateContexMenuFromStrip(Menu parentMenu, ToolStripItemCollection toolStripItems, EventHandler onClick)
      {
         if (parentMenu == null)
         {
            return;
         }
         if (toolStripItems == null)
         {
            return;
         }

         if (toolStripItems.Count < 1)
         {
            return;
         }

         foreach (ToolStripItem item in toolStripItems)
         {
            MenuItem newItem;
            // A separator becomes a MenuItem with the text "-", which the classic menu draws as a
            // divider line; it gets no click handler.
            if (item is ToolStripSeparator)
            {
               // seperator
               newItem = new MenuItem("-") { Enabled = item.Enabled };
            }
            else
            {
               // normal item
               newItem = new MenuItem
                            {
                               Text = item.Text,
                               Name = item.Name,
                               Tag = item.Tag,
                               Enabled = item.Enabled
                            };
               if (onClick != null)
                  newItem.Click += onClick;
            }

            parentMenu.MenuItems.Add(newItem);

            // Only ToolStripMenuItem carries DropDownItems; its copies are added under newItem, so
            // the submenu keeps its place.
            ToolStripMenuItem _item = item as ToolStripMenuItem;

            if (_item != null)
            {
               CreateContexMenuFromStrip(newItem, _item.DropDownItems, onClick);
            }
         }
      }

      public static ContextMenu CreateContextMenuFromMenuStrip(ContextMenuStrip contextMenuStrip, EventHandler onClick, EventHandler onMenuPopup = null)
      {
         if (contextMenuStrip == null)
         {
            return null;
         }

         var newContextMenu = new ContextMenu();
         if (onMenuPopup != null)
         {
            newContextMenu.Popup += onMenuPopup;
         }

         CreateContexMenuFromStrip(newContextMenu,contextMenuStrip.Items, onClick);
         return newContextMenu;      
      }

      public static void UpdateContextMenuFromStrip(ContextMenu contextMenu, ContextMenuStrip contextMenuStrip, EventHandler onClick, EventHandler onMenuPopup = null)
      {
         if (contextMenu == null)
         {
            return;
         }
         if (contextMenuStrip == null)
         {
            return;
         }

         if (onMenuPopup != null)
         {
            // Removing before adding keeps repeated updates with the same handler from subscribing
            // it twice; removing a handler that is not attached does nothing.
            contextMenu.Popup -= onMenuPopup;
            contextMenu.Popup += onMenuPopup;
         }

         // ToArray takes a snapshot, so disposing items does not disturb the collection while it
         // is walked; Clear then empties it before the rebuild.
         contextMenu.MenuItems.OfType<IDisposable>().ToArray().Execute(item => item.Dispose());
         contextMenu.MenuItems.Clear();
         CreateContexMenuFromStrip(contextMenu, contextMenuStrip.Items, onClick);
      }
      
   }
}
