using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Contracts.Workspace
{
    /// <summary>
    /// Enum, to define which repository means 
    /// tree view or handling in general
    /// </summary>
    [ComVisible(true)]
    public enum ViewType
    {
        Any = 0,
        Workspace,
        Hardware,
        All,
        LanguageList,
        Resource
    }

    /// <summary>
    /// Enum, to define a special update hint, 
    /// how the Tree should be updated
    /// </summary>
    [ComVisible(true)]
    public enum ViewUpdateHint
    {
        WorkspaceLoaded = 0,
        WorkspaceClosed,
        Refresh,
        RefreshChildren,
        RefreshWholeCaption
    };

    /// <summary>
    /// Contract of view 
    /// </summary>
    [ComVisible(false)]
    public interface IJVView : IWin32Window
    {
        /// <summary>
        /// Returns the corresponding view type of the tree
        /// </summary>
        /// <returns></returns>
        ViewType GetViewType();

        /// <summary>
        /// If the tab-listener is visible
        /// </summary>
        /// <returns></returns>
        bool IsVisible();

        /// <summary>
        /// UpdateView fuction of tree, will be called from model, after loading 
        /// or closing a workspace.
        /// </summary>
        /// <param name="hint"></param>
        void UpdateView(ViewUpdateHint hint);

        void RefreshObject(int ptrObject, ViewUpdateHint hint);

        void RefreshObject2(Guid guidObject, ViewUpdateHint hint);

        /// <summary>
        /// UnConditional redraw of the whole view
        /// </summary>
        void Redraw();

        /// <summary>
        /// Redraws an item
        /// </summary>
        /// <param name="item"></param>
        void RedrawItem(IJVItemBase item);

        /// <summary>
        /// Select an item of the tree-view
        /// </summary>
        /// <param name="selectedItem"></param>
        ///
        void SelectItem(IJVItemBase selectedItem);

        /// <summary>
        /// Returns the selected item
        /// </summary>
        /// <returns></returns>
        IJVItemBase GetSelectedItem();

        /// <summary>
        /// Returns the selected node index of the tree
        /// </summary>
        /// <returns></returns>
        int GetSelectItemNodeIndex();

        /// <summary>
        /// Collapses all items in the tree-view
        /// </summary>
        void OnCollapseAll();

        /// <summary>
        /// Collapses all items in the tree-view but this
        /// </summary>
        void OnCollapseAllButThis(IJVItemBase sender);

        /// <summary>
        /// Expands all items in the tree-view
        /// </summary>
        void Expand(IJVItemBase sender, bool bComplete);

        void OnItemAdded(IJVItemBase item);

        void OnItemRemoved(IJVItemBase itemParent, IJVItemBase itemNewSelection);

        void SetShowTooltip(bool value);

        bool GetShowTooltip();


    }
}
