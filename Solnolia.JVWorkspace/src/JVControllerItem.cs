/*
 * Wraps one controller's JVControllerData as a workspace item backed by a "Hardware" XML element.
 * The constructor subscribes to three events of the data object. Name and property changes are
 * passed on to the item's own listeners only while a project is attached and not loading. The
 * feature query is answered from the project's platform settings. Load reads the element's Name
 * attribute and Properties child into the data, DoSave writes them back, and InitNew prepares a
 * fresh controller in place of Load.
 */
namespace Solnolia.JVWorkspace
{
    using System;
    using Solnolia.Common.Components.ComponentModel;
    using System.Xml;
    using System.ComponentModel;
    using System.Diagnostics;
    using Solnolia.Common.Components.Xml;
    using System.Xml.XPath;
    using Solnolia.Common.JetViewSystem.Hardware;
    using Solnolia.Common.JetViewSystem.Platforms;
    using Solnolia.Common.DataTypes.JetViewSystem;
    using Solnolia.JVWorkspaceModel.Properties;

    [System.Runtime.InteropServices.ComVisible(false)]
    public class JVControllerItem : JVWorkspaceItemBase
    {
        /// <summary>
        /// Created with the item and never reassigned, so every member below works on the same data
        /// object the constructor subscribed to.
        /// </summary>
        readonly JVControllerData _ControllerData = new JVControllerData();
        public JVControllerData ControllerData
        {
            get { return _ControllerData; }
        }

        public String ServiceID_RelativePath
        {
            get
            {
                if (_ControllerData != null)
                {
                    return _ControllerData.ServiceID_RelativePath;
                }
                return String.Empty;
            }
        }

        public override String Name
        {
            get
            {
                // While a project is attached and not loading, the controller name held in the
                // data is the item's name; otherwise the base name is used. The check reads the
                // m_Project field, so it only passes once Project has been read and cached.
                if ((_ControllerData != null) && (m_Project != null) && (!m_Project.IsLoading))
                {
                    return _ControllerData.ControllerName;
                }
                return base.Name;
            }
            set
            {
                if ((_ControllerData != null) && (m_Project != null) && (!m_Project.IsLoading))
                {
                    _ControllerData.ControllerName = value;
                }
                // The base name is always updated, so it keeps a value even when the data is not
                // written.
                base.Name = value;
            }
        }

        public JVControllerItem(JVWorkspaceItemBase parent, String sFilePath, XmlElement ParentXmlNode)
            : base(parent, sFilePath, ParentXmlNode)
        {
            _ControllerData.ControllerNameChangedEvent += ControllerData_ControllerNameChangedEvent;
            _ControllerData.PropertyChanged += _ControllerData_PropertyChanged;
            _ControllerData.OnCanUseAnyController += _ControllerData_OnCanUseAnyController;
        }

        /// <summary>
        /// Answers the data object's question whether any controller may be used: false without a
        /// project, otherwise the platform's CanUseAnyController feature flag.
        /// </summary>
        void _ControllerData_OnCanUseAnyController(object sender, JVControllerDataEventArgs e)
        {
            e.Result = false;
            if (Project != null)
            {
                e.Result = JVPlatformMgr.IsEnabled(Project.Platform, "CommServices/Feature[@Name='CanUseAnyController']");
            }

        }

        void _ControllerData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes raised while the project is loading are dropped, so reading data is not
            // reported as an edit; otherwise they go to the base handler, which passes them on to
            // the project.
            if ((Project == null) || Project.IsLoading)
            {
                return;
            }
            OnPropertyChanged(sender, e);
        }

        void ControllerData_ControllerNameChangedEvent()
        {
            if ((Project == null) || Project.IsLoading)
            {
                return;
            }

            OnItemNameChanged();
        }

        public void InitNew(JVCommServiceTemplate commServiceTemplate, String controllerName)
        {
            // Name is set before the data is initialised; with an attached, non-loading project
            // this also writes ControllerName.
            this.Name = controllerName;
            _ControllerData.InitNew(commServiceTemplate, controllerName);
        }

        public void Load()
        {
            // ParentXmlNode must be a "Hardware" element, else this throws before any state
            // changes. Without a Properties child only the name is loaded.
            if (ParentXmlNode == null || ParentXmlNode.Name != "Hardware")
            {
                throw new ApplicationException("Invalid controller node");
            }
            Name = XmlUtils.ReadAttribute(ParentXmlNode, "Name");
            XmlNode nodeProps = ParentXmlNode.SelectSingleNode("Properties");
            if (nodeProps == null)
            {
                return;
            }
            try
            {
                _ControllerData.Load(nodeProps);
                // The Name attribute of the Hardware element replaces whatever name the Properties
                // data held.
                _ControllerData.ControllerName = Name;
            }
            catch (Exception e)
            {
                Trace.TraceError("Cannot load ControllerData " + e.Message);
                throw;
            }
        }

        public event Action<JVWorkspaceItemBase> ItemNameChangedEvent;

        public void OnItemNameChanged()
        {
            ItemNameChangedEvent?.Invoke(this);
        }

        /// <summary>
        /// Writes the Name and ServiceID attributes, then refills the Properties child. An existing
        /// one is emptied with RemoveAll, which clears its children and attributes, and a missing
        /// one is created. Without an owner document it returns after only the attributes are
        /// written.
        /// </summary>
        public void DoSave(XmlNode parentNode)
        {
            if (parentNode == null)
            {
                return;
            }

            try
            {
                XmlUtils.WriteAttribute(parentNode, "Name", Name);
                XmlUtils.WriteAttribute(parentNode, "ServiceID", ServiceID_RelativePath);
                
                XmlNode propNode = parentNode.SelectSingleNode("Properties");
                if (propNode != null)
                {
                    propNode.RemoveAll();
                }
                else
                {
                    if (parentNode.OwnerDocument == null)
                        return;
                    propNode = parentNode.OwnerDocument.CreateElement("Properties");
                    parentNode.AppendChild(propNode);
                }
                
                try
                {
                    _ControllerData.Save(propNode);
                }
                catch (Exception e)
                {
                    Model.Instance.traceSource.TraceEvent(TraceEventType.Error, 0, "Cannot save hardware data: " + e.Message);
                    // The failure is wrapped here; the outer handler traces it again with the
                    // controller name and rethrows this wrapper.
                    throw new Exception("Cannot save hardware data", e);
                }
            }
            catch (Exception e)
            {
                String sError = string.Format("Error saving controller '{0}'\nErrorMsg: {1}", _ControllerData.ControllerName, e.Message);
                Trace.TraceError(sError);
                throw;
            }
        }
    }
}
