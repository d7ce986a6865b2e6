/*
 * Base for one settings page. It keeps a parameter record whose fields are exposed read-only
 * through the getters below, the child pages that nest under it, the UserControl that shows it,
 * and a change notifier. The tree control walks SubPages when the page is added, calling LoadData
 * once at that point and SaveData when saving. It docks PropertyPageControl into its page area
 * when the page is selected.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.Properties;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.Controls.PropertyPageTree
{
    public abstract class PropertyPageBase
    {
        private UserControl m_UserControl;
        private PropertiesDotNetParameter m_sPropertiesDotNetParameter;
        /// <summary>
        /// Starts empty and is never replaced, so SubPages is never null; pages added after this
        /// page went into the tree do not appear there, since the tree reads the list only while
        /// adding.
        /// </summary>
        private List<PropertyPageBase> m_listSubPages = new List<PropertyPageBase>();
        private PropertyChangedNotifier m_PropertyChangedNotifier;

        public abstract void LoadData();
        public abstract void SaveData();
        public abstract void ValidateData();
        /// <summary>
        /// Serves as node text and node name; SelectPropertyPage finds pages by this value, taking
        /// the first match.
        /// </summary>
        public abstract string PropertyPageName { get; }

        protected PropertyPageBase(PropertiesDotNetParameter sPropertiesDotNetParameter)
        {
            this.m_sPropertiesDotNetParameter = sPropertiesDotNetParameter;
        }

        public void AddSubPage(PropertyPageBase subPage)
        {
            this.m_listSubPages.Add(subPage);
        }

        public List<PropertyPageBase> SubPages
        {
            get
            {
                return this.m_listSubPages;
            }
        }

        /// <summary>
        /// Has to be set before the page is selected in the tree, which adds and docks this
        /// control.
        /// </summary>
        public UserControl PropertyPageControl
        {
            set
            {
                this.m_UserControl = value;
            }
            get
            {
                return this.m_UserControl;
            }
        }

        public bool HasResource
        {
            get
            {
                return this.m_sPropertiesDotNetParameter.m_bHasResource;
            }
        }

        public WorkspaceItemType DocType
        {
            get
            {
                return this.m_sPropertiesDotNetParameter.m_eDocType;
            }
        }

        public PlatformType Platform
        {
            get
            {
                return this.m_sPropertiesDotNetParameter.m_ePlatformID;
            }
        }

        public string ItemID
        {
            get
            {
                return this.m_sPropertiesDotNetParameter.m_strItemID;
            }
        }

        public string ItemPath
        {
            get
            {
                return this.m_sPropertiesDotNetParameter.m_strItemPath;
            }
        }

        public string ProjectPath
        {
            get
            {
                return this.m_sPropertiesDotNetParameter.m_strProjectPath;
            }
        }

        public PropertyChangedNotifier PropertyChangedNotifier
        {
            set
            {
                this.m_PropertyChangedNotifier = value;
            }
            get
            {
                return this.m_PropertyChangedNotifier;
            }
        }
    }
}
