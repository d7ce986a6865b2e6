/*
 * Declares a resource manager contract for looking up items in the active language, and a flags
 * enum for classifying those items.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Security.Permissions;

namespace Solnolia.JetComponentFactory.Managed.Resources
{
	// interface for resource managers
    
    public interface IResourceManager
    {
        string GetActiveLanguage();
        System.Collections.ObjectModel.Collection<ResourceItem> GetActiveResourceItems();
        /// <summary>
        /// The filter is typed as any Enum; ResourceItemType values combine, so Text | Image is 3.
        /// </summary>
        System.Collections.ObjectModel.Collection<ResourceItem> GetActiveResourceItemsWithType(System.Enum typeFlag);
        bool IsInitialized();
        bool ResourceIDExists(string resourceID);
        ResourceItem GetActiveResource(string resourceId);
    }
    
    [Flags()]
    public enum ResourceItemType
    {
        None = 0,
        Text = 1,
        Image = 2,
        Other = 4,
        /// <summary>
        /// 0xFF sets the low eight bits, covering Text, Image and Other.
        /// </summary>
        ALL = 0xFF
    }
}
