/*
 * Maps workspace tree items to the images shown beside them in a tree view. GetIcon first matches
 * the exact runtime type of an item against a fixed set of hardware, simulation, controller,
 * display and object item types. Any other item goes to GetWorkspaceItemIcon, which switches on
 * its ItemType. That choice is then refined by the file item's link flag and mask type, the owning
 * project's start page and resource settings, and the parent's active communication service. Both
 * methods are static, keep no state, and return null for a null item.
 */
using System.Drawing;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem;
using Solnolia.JVWorkspace;
using Solnolia.JVWorkspaceView.Properties;

namespace Solnolia.JVWorkspaceView.WorkspaceController {
    /// <summary>
    /// Holds only static members, so callers use it without creating an instance.
    /// </summary>
    public class TreeViewIconMgr {
        #region Public Methods

        /// <summary>
        /// Get the Icon of a item by it's type.
        /// </summary>
        /// <param name="item">The item of which the icon should be returned.</param>
        /// <returns>An image representing the type of the item.</returns>
        public static Image GetIcon(JVItemBase item) {
            if (null == item) {
                return null;
            }

            // The tests compare GetType with == rather than using is. A subclass of one of these
            // types therefore does not match here and falls through to the workspace-item lookup
            // below.
            if (item.GetType() == typeof(JVHardwareItem)) {
                return Resources.Hardware;
            }

            if(item.GetType() == typeof(JVSimulationItem)) {
                return Resources.Simulation;
            }

            if(item.GetType() == typeof(JVControllerListItem)) {
                return Resources.ControllerList;
            }

            if(item.GetType() == typeof(JVControllerItem)) {
                return Resources.Controller;
            }

            if(item.GetType() == typeof(JVDisplayListItem)) {
                return Resources.DisplayList;
            }

            if(item.GetType() == typeof(JVDisplayItem)) {
                return Resources.Display;
            }

            if(item.GetType() == typeof(JVObjectItem)) {
                // Object items carry their own icon, so it is returned as the item supplies it,
                // null included.
                return (item as JVObjectItem).ObjectIcon;
            }

            // Items that are not JVWorkspaceItemBase become null through the as cast, so this call
            // returns null for them.
            return GetWorkspaceItemIcon(item as JVWorkspaceItemBase);
        }

        protected static Image GetWorkspaceItemIcon(JVWorkspaceItemBase item) {
            if (null == item) {
                return null;
            }
            Image img = null;

            // Null when the item is not a file item; in that case the Page, HTML, Image and
            // Resource cases leave img null.
            JVFileItem fileItem = item as JVFileItem;
            switch (item.ItemType) {
            case WorkspaceItemType.Workspace:
                img = Resources.Workspace;
                break;
            case WorkspaceItemType.Project:
                img = Resources.Project;
                break;
            case WorkspaceItemType.VisuFolder:
                img = Resources.Visualisation;
                break;
            case WorkspaceItemType.Page:
                if(fileItem != null) {
                    // Working-set masks are checked before the environment test. They get the
                    // working-set icon whether or not the soft environment is active, and never a
                    // start-page variant.
                    if (fileItem.MaskType == MaskType.WorkingSet) {
                        img = fileItem.IsLink ? Resources.WorkingsetLnk : Resources.Workingset;
                            }
                    else if (JVEnvironment.IsJetViewSoft) {
                        // In the soft environment, every other mask type shares one icon family.
                        // It differs only by whether the page is the project's start page and
                        // whether it is a link.
                        if (fileItem.Project.IsStartPage(fileItem)) {
                            img = fileItem.IsLink ? Resources.MaskActiveLnk : Resources.MaskActive;
                        }
                        else {
                            img = fileItem.IsLink ? Resources.MaskLnk : Resources.Mask;
                        }
                    }
                    else {
                        // Outside the soft environment, the icon depends on the mask type, and no
                        // link variant is chosen. A mask type not listed here leaves img null.
                        switch (fileItem.MaskType) {
                            case MaskType.AlarmMask:
                                img = fileItem.Project.IsStartPage(fileItem) ? Resources.AlarmMaskActive : Resources.AlarmMask;
                                break;
                            case MaskType.DataMask:
                                img = fileItem.Project.IsStartPage(fileItem) ? Resources.DataMaskActive : Resources.DataMask;
                                break;
                            case MaskType.SoftKeyMask:
                                img = Resources.SoftkeyMask;
                                break;
                            case MaskType.WindowMask:
                                img = Resources.SoftkeyMask;
                                break;
                            case MaskType.Simulation:
                                img = Resources.DataMask;
                                break;
                        }
                    }                              
                }
                break;        
            case WorkspaceItemType.Objects:
                img = Resources.Objects;
                break;                          
            case WorkspaceItemType.HTML:
                if(fileItem != null) {
                    img = fileItem.IsLink ? Resources.HtmlLnk : Resources.Html;
                }
                break;            
            case WorkspaceItemType.Image:
                if(fileItem != null) {
                    img = fileItem.IsLink ? Resources.ImageLnk : Resources.Image;                    
                }
                break;           
            case WorkspaceItemType.Folder:
                img = Resources.CloseFolder;
                break;        
            case WorkspaceItemType.Resource:
                if(fileItem != null) {
                    // The order of these tests decides which icon wins. For example, a file that
                    // is the hardware item's ResourceItem, and for which IsResource is also true,
                    // shows HardwareResource because that test comes first. A system resource
                    // beats both.
                    if(fileItem.Project.IsSystemResource(fileItem)) {
                        img = Resources.SystemResource;
                    }
                    else if(fileItem.Project.HardwareItem.ResourceItem == fileItem) {
                        img = Resources.HardwareResource;
                    }
                    else if (fileItem.Project.IsResource(fileItem)) {
                        img = fileItem.IsLink ? Resources.ResourceActiveLnk : Resources.ResourceActive;                   
                    } else  {
                        img = fileItem.IsLink ? Resources.ResourceLnk : Resources.Resource;
                    }
                }
                break;                  
            case WorkspaceItemType.CommServices:
                // If the parent is not a workspace item, the cast gives null. The plain service
                // icon is then used without asking anything about active services.
                JVWorkspaceItemBase commserviceParent = item.Parent as JVWorkspaceItemBase;
                if (commserviceParent != null) {
                    if (commserviceParent.ItemType == WorkspaceItemType.Folder) {
                        // Set when the folder holds any file item whose MaskType is not Unknown;
                        // other children do not affect it.
                        bool hasLangRes = false;
                        //Check if the folder contains files other than communication services
                        foreach (JVItemBase sitem in commserviceParent.Items) {
                            JVFileItem commserviceItem = sitem as JVFileItem;
                            if (commserviceItem != null) {
                                if (commserviceItem.MaskType != MaskType.Unknown) {
                                    hasLangRes = true;
                                    break;
                                }
                            }
                        }
                        // Only when such a file is present does the folder's active service decide
                        // the icon. A folder holding only files of Unknown mask type shows every
                        // service with the inactive icon.
                        if (hasLangRes) {
                            if (fileItem.IsLink) {
                                img = commserviceParent.IsActiveCommService(fileItem) ? Resources.CommServiceActiveLnk : Resources.CommServiceLnk;
                            }
                            else {
                                img = commserviceParent.IsActiveCommService(fileItem) ? Resources.CommServiceActive : Resources.CommService;
                            }
                        }
                        else {
                            img = fileItem.IsLink ? Resources.CommServiceLnk : Resources.CommService;
                        }
                    }
                    else {
                        // A parent that is not a folder always takes part in the active-service
                        // check, with no scan of its children.
                        if (fileItem.IsLink) {
                            img = commserviceParent.IsActiveCommService(fileItem) ? Resources.CommServiceActiveLnk : Resources.CommServiceLnk;
                        }
                        else {
                            img = commserviceParent.IsActiveCommService(fileItem) ? Resources.CommServiceActive : Resources.CommService;
                        }
                    }
                }
                else {
                    img = fileItem.IsLink ? Resources.CommServiceLnk : Resources.CommService;
                }
                break;            
            case WorkspaceItemType.Other:
                img = Resources.OtherFile;
                break;           
            case WorkspaceItemType.CodeComponent:
                img = fileItem.IsLink ? Resources.CodeComponentLnk : Resources.CodeComponent;
                break;           
            case WorkspaceItemType.TagDBFile:
                img = fileItem.IsLink ? Resources.TagDBLnk : Resources.TagDB;
                break;            
            case WorkspaceItemType.CodeComponentHeader:
                img = fileItem.IsLink ? Resources.CodeComponentHeaderLnk : Resources.CodeComponentHeader;
                break;           
            case WorkspaceItemType.JavaScript:
                img = fileItem.IsLink ? Resources.ScriptLnk : Resources.Script;
                break;            
            default:
                // Any ItemType not listed above shows the generic other-file icon, or its link
                // variant for links.
                img = fileItem.IsLink ? Resources.OtherFileLnk : Resources.OtherFile;
                break;
            }
            // Null when the matching case set nothing, for example a page whose mask type matched
            // no branch.
            return img;
        }
        #endregion
    }
}
