/*
 * Lists display templates in a single-select list view and reports selection changes through
 * SelectedDisplayChanged. It also shows a template's description as a tooltip once the mouse has
 * rested on its item. MouseMove remembers the hovered item in toolTipItem and starts the timer. On
 * a tick, the tooltip is shown if the pointer is still over that item and it has a description;
 * toolTipItem is then cleared, so the tooltip appears once per hover. Moving off the items or
 * leaving the list stops the timer and hides the tooltip.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Solnolia.Common.JetViewSystem.Display;

namespace Solnolia.Controls.UserControls
{
  public partial class UCDisplayListView : UserControl
  {
    /// <summary>
    /// Timer interval in milliseconds; the tooltip can appear no sooner than the first tick after
    /// the mouse reaches an item.
    /// </summary>
    private const int toolTipReshowDelayInterval = 1500;
    /// <summary>
    /// Milliseconds a shown tooltip stays visible before Show hides it.
    /// </summary>
    private const int toolTipDisplayInterval = 5000;

    private ToolTip toolTip;
    private Timer toolTipTimer;
    /// <summary>
    /// Item the pointer last moved over. It is cleared when the tooltip shows or the pointer
    /// leaves, and a null value makes the next tick stop the timer.
    /// </summary>
    private DisplayListViewItem toolTipItem;

    /// <summary>
    /// Initializes a new instance of the <see cref="UCDisplayListView" /> class.
    /// </summary>
    public UCDisplayListView()
    {
      //Set Up Tooltip and Timer
      this.InitializeComponent();
      this.InitializeTooltip();
    }

    /// <summary>
    /// Initializes the tooltip.
    /// </summary>
    private void InitializeTooltip()
    {
      this.toolTip = new System.Windows.Forms.ToolTip();
      this.toolTip.Active = true;

      this.toolTipTimer = new System.Windows.Forms.Timer();
      this.toolTipTimer.Interval = toolTipReshowDelayInterval;
      this.toolTipTimer.Tick += this.OnTooltipTimer_Tick;
      // The timer and tooltip are created here rather than in the designer's components container,
      // so this handler is what releases them.
      this.Disposed += (sender, e) => { this.toolTipTimer.Dispose(); this.toolTip.Dispose(); };

      this.listViewDisplays.MouseMove += this.listViewDisplays_MouseMove;
      this.listViewDisplays.MouseLeave += this.listViewDisplays_MouseLeave;
      this.listViewDisplays.SelectedIndexChanged += this.listViewDisplays_SelectedIndexChanged;
    }

    /// <summary>
    /// Raises the <see cref="E:Load"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
    }

    /// <summary>
    /// Sets the display templates.
    /// </summary>
    /// <param name="displays">The displays.</param>
    public void SetDisplayTemplates(List<JVDisplayTemplate> displays)
    {
      this.listViewDisplays.MultiSelect = false;
      // The image list is static on DisplayListViewItem, so every instance of this control shares
      // it. Items are appended without clearing, so a second call lists the templates again.
      this.listViewDisplays.LargeImageList = DisplayListViewItem.m_ImageList;
      foreach (var display in displays)
      {
        var itemToAdd = DisplayListViewItem.CreateDisplayListViewItem(display);
        itemToAdd.Selected = false;
        this.listViewDisplays.Items.Add(itemToAdd);
      }
    }

    /// <summary>
    /// Gets the selected display template.
    /// </summary>
    /// <returns></returns>
    public JVDisplayTemplate GetSelectedDisplayTemplate()
    {
      if (this.listViewDisplays.SelectedItems.Count > 0)
      {
        //only 1 item can be selected (multi select off)
        var selectedItem = this.listViewDisplays.SelectedItems[0] as DisplayListViewItem;
        return selectedItem.DisplayTemplate;
      }
      return null;
    }

    public event Action<JVDisplayTemplate> SelectedDisplayChanged;

    private void listViewDisplays_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Handlers receive null when the change leaves no item selected.
      if (this.SelectedDisplayChanged != null)
      {
        SelectedDisplayChanged(this.GetSelectedDisplayTemplate());
      }
    }

    #region Tooltip/Timer

    /// <summary>
    /// Called when [tooltip timer_ tick].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">
    /// The <see cref="EventArgs"/> instance containing the
    /// event data.
    /// </param>
    private void OnTooltipTimer_Tick(object sender, EventArgs e)
    {
      try
      {
        if (this.toolTipItem == null)
        {
          this.toolTipTimer.Stop();
          this.toolTip.Hide(this.listViewDisplays);
          return;
        }
        // MousePosition is in screen coordinates; converting it finds the item now under the
        // pointer, which can differ from toolTipItem.
        System.Drawing.Point mousePosition = this.listViewDisplays.PointToClient(System.Windows.Forms.Control.MousePosition);
        var mouseOverItem = this.listViewDisplays.GetItemAt(mousePosition.X, mousePosition.Y);
        // If the pointer left the item or the description is empty, the timer keeps running and
        // the next tick checks again.
        if (mouseOverItem != null && mouseOverItem.Equals(this.toolTipItem) && !string.IsNullOrEmpty(this.toolTipItem.DisplayTemplate.Description))
        {
          // Shifts the tooltip right and down by the cursor size less 5 pixels; a 32x32 cursor at
          // (100, 40) places it at (127, 67).
          var position2 = new System.Drawing.Point(mousePosition.X + this.Cursor.Size.Width - 5,
                                                   mousePosition.Y + this.Cursor.Size.Height - 5);
          var toolTipText = this.toolTipItem.DisplayTemplate.Description;
          this.toolTip.ToolTipTitle = this.toolTipItem.DisplayTemplate.Name;
          this.toolTipTimer.Stop();
          // Clearing the item stops the tooltip from repeating until a later MouseMove records an
          // item again.
          this.toolTipItem = null;
          this.toolTip.Show(toolTipText, this.listViewDisplays, position2, toolTipDisplayInterval);
        }
      }
      catch (Exception)
      {
        // Any exception while checking or showing the tooltip just stops the cycle and hides the
        // tooltip.
        this.toolTipTimer.Stop();
        this.toolTip.Hide(this.listViewDisplays);
      }
    }
    void listViewDisplays_MouseLeave(object sender, EventArgs e)
    {
      this.toolTipTimer.Stop();
      this.toolTipItem = null;
      this.toolTip.Hide(this.listViewDisplays);
    }
    private void listViewDisplays_MouseMove(object sender, MouseEventArgs e)
    {
      var mouseMoveItem = this.listViewDisplays.GetItemAt(e.X, e.Y);
      // The check is on the exact type, so items of a subclass of DisplayListViewItem get no
      // tooltip either.
      if (mouseMoveItem == null || !mouseMoveItem.GetType().Equals(typeof(DisplayListViewItem)))
      {
        this.toolTipTimer.Stop();
        this.toolTipItem = null;
        this.toolTip.Hide(this.listViewDisplays);
      }
      else
      {
        DisplayListViewItem overItem = mouseMoveItem as DisplayListViewItem;
        if (overItem.DisplayTemplate == null)
        {
          this.toolTipTimer.Stop();
          this.toolTipItem = null;
          this.toolTip.Hide(this.listViewDisplays);
        }
        else
        {
          this.toolTipItem = overItem;
          // Start does nothing while the timer is already running, so continued movement does not
          // push back the next tick.
          this.toolTipTimer.Start();
        }
      }
    }

    #endregion
  }
}
