#region File Description
/*****************************************************************
 * This class is derived from the EventViewModel. It only        *
 * overwrites the GetChildren - method.                          *
 *****************************************************************/
#endregion File Description

#region Using Directives

using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Solnolia.Controls.TreeListView.Tree;
using Solnolia.JVDotNetApplications.AlarmService;
using Solnolia.JVDotNetApplications.AlarmService.View_Classes;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems;

#endregion Using Directives

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.Dialogs
{

    /// <summary>
    /// This class is derived from the EventViewModel. It only
    /// overwrites the GetChildren - method.
    /// </summary>
    [ComVisible(false)]
    public class AlarmControlEventViewModel: EventViewModel
    {

        #region Methods (1) 

        // Public Methods (1) 

        /// <summary>
        /// AlarmControlEventViewModel
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="asFile">The as file.</param>
        public AlarmControlEventViewModel(EventView view, AlarmServiceFile asFile)
                : base(view,asFile)
        {
        }

        /// <summary>
        /// gets the children of a node of the intern tree and 
        /// returns them in an IEnumerable
        /// </summary>
        /// <param name="treePath">The treepath from the TreeModelView.</param>
        /// <returns>A IEnumerable with the children</returns>
        public override IEnumerable GetChildren(TreePath treePath)
        {
            if(treePath == null || treePath.IsEmpty())
            {
                yield break;
            }
            TreeCompositeBaseItem composite = treePath.LastNode as TreeCompositeBaseItem;
            if(composite == null || composite.Children == null || composite.Children.Count < 1)
            {
                yield break;
            }
            foreach(TreeBaseItem item in composite.Children)
            {
                if(item == null || !item.TreeNodeVisible)
                {
                    continue;
                }
                yield return item;
            }
        }

        #endregion Methods 
    }
}
