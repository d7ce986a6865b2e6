namespace Solnolia.JVERProjectConverterDotNet.JVER2STX
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;
    using Solnolia.Common.Components.Xml;
    using Solnolia.Common.DataTypes.Resources;

    /// <summary>
    /// The <see cref="Mask"/> class.
    /// It encapsulates the XML document <c>MaskData</c>
    /// </summary>
    internal class Mask
    {
        /// <summary>
        /// Gets or sets the xml document
        /// </summary>
        private XDocument MaskData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the file path to the owning mask
        /// </summary>
        internal string MaskPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the relativepath of the mask inside the MaskData property.
        /// </summary>
        private string MaskRelativePath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the all @see CommService , that are used in this mask<seealso cref="CommServiceslist"/>
        /// </summary>
        internal Dictionary<string, CommService> MaskCommServices
        {
            get
            {
                return this._maskCommServices;
            }
        }

        /// <summary>
        /// The mask commServices dictionary field
        /// </summary>
        private Dictionary<string, CommService> _maskCommServices = new Dictionary<string, CommService>();

        /// <summary>
        /// The object ids dictionary field
        /// </summary>
        private Dictionary<string, string> _objectIds = new Dictionary<string, string>();

        /// <summary>
        /// The event macros object ids dictionary field
        /// </summary>
        private Dictionary<string, string> _eventMacrosObjectIds = new Dictionary<string, string>();

        /// <summary>
        /// The event tag property xml nodes dictionary field
        /// </summary>
        private Dictionary<string, List<XElement>> _eventTagPropertyXmlNodes = new Dictionary<string, List<XElement>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Mask"/> class.
        /// An XmlDocument of the mask is created.
        /// Commservices are parsed.
        /// The index of the Tag property is updated.
        /// </summary>
        /// <param name="maskPath">The absolute file path to the mask</param>
        /// <param name="maskRelativePath">The realtive file path to the mask.</param>
        /// <param name="commServicePath">The absolute file path to the commService.</param>
        /// <param name="projectCommServices">The @see CommService , that are already resolved for the project</param>
        internal Mask(string maskPath, string maskRelativePath, string commServicePath, Dictionary<string, CommService> projectCommServices)
        {
            this.MaskPath = maskPath;
            this.MaskRelativePath = maskRelativePath;
            this.MaskData = XDocument.Load(this.MaskPath);

            // needed by the constructor for validating
            CommService commService = new CommService(commServicePath, Path.GetDirectoryName(this.MaskPath), this._maskCommServices, projectCommServices);

            LoadObjectIds();
            LoadEventMacroObjectIds();
            LoadEventTagPropertyNodes();
        }

        /// <summary>
        /// Fills the <c>objectIDs</c> dictionary.
        /// </summary>
        internal void LoadObjectIds()
        {
            // add all ids of objects
            IEnumerable<XElement> xmlNodes = this.MaskData.Root
                                                    .Elements(ResXML.COMPONENTS)
                                                    .Elements(ResXML.COMPONENT)
                                                    .Elements(ResXML.OBJECTS)
                                                    .Elements(ResXML.OBJECT);
            foreach (XElement item in xmlNodes)
            {
                if (!this._objectIds.ContainsKey(item.Attribute(ResXML.JVSID).Value))
                {
                    this._objectIds.Add(item.Attribute(ResXML.JVSID).Value, item.Attribute(ResXML.JVSID).Value);
                }
            }
        }

        /// <summary>
        /// Fills the eventMacroObjectIds dictionary 
        /// </summary>
        internal void LoadEventMacroObjectIds()
        {
            IEnumerable<XElement> objectPoolIds = this.MaskData.Root
                                        .Elements(ResXML.EVENTS)
                                        .Elements(ResXML.EVENT)
                                        .Elements(ResXML.SUBEVENTS)
                                        .Elements(ResXML.EVENT)
                                        .Elements(ResXML.PROPERTY)
                                        .Where(e => e.Attribute(ResXML.NAME).Value.Equals(ResXML.MACROS, System.StringComparison.OrdinalIgnoreCase));

            string objectPoolId;
            // add all ids of objectpools
            foreach (XElement item in objectPoolIds)
            {
                objectPoolId = item.Value;
                if (!this._eventMacrosObjectIds.ContainsKey(objectPoolId))
                {
                    this._eventMacrosObjectIds.Add(objectPoolId, objectPoolId);
                }
            }
        }

        /// <summary>
        /// Loads all xml nodes that wich content containes a tag attribute into the dictionary eventTagPropertyXmlNodes
        /// </summary>
        internal void LoadEventTagPropertyNodes()
        {
            IEnumerable<XElement> tagProperties = this.MaskData.Root
                                        .Elements(ResXML.EVENTS)
                                        .Elements(ResXML.EVENT)
                                        .Elements(ResXML.SUBEVENTS)
                                        .Elements(ResXML.EVENT)
                                        .Elements(ResXML.PROPERTY)
                                        .Where(e => e.Attribute(ResXML.NAME).Value.Equals(ResXML.CONDITIONS, System.StringComparison.OrdinalIgnoreCase));

            string propertyValue;
            int index;
            foreach (XElement item in tagProperties)
            {
                propertyValue = item.Value;
                index = propertyValue.IndexOf(ResXML.TAG + "=", System.StringComparison.OrdinalIgnoreCase);
                if (!index.Equals(-1))
                {
                    propertyValue = propertyValue.Substring(index + 4).Split(',')[0];
                    // add tagname, even if no tag attribute is set. This will make the assignment to the commService (which is found in the same row, in the other datatable) easier
                    // the value of the tag attribute could be the source attribute of the tag
                    if (!this._eventTagPropertyXmlNodes.ContainsKey(propertyValue))
                    {
                        this._eventTagPropertyXmlNodes.Add(propertyValue, new List<XElement>());
                    }

                    this._eventTagPropertyXmlNodes[propertyValue].Add(item);
                }
            }
        }

        /// <summary>
        /// Saves the underlying <c>MaskData XDocumneet</c>
        /// </summary>
        internal void Save()
        {
            XmlUtils.SaveFormatted(this.MaskData, this.MaskPath);
        }

        /// <summary>
        /// Masks the uses comm service.
        /// </summary>
        /// <param name="commService">The commService.</param>
        /// <returns>Returns if the mask uses the given commService or not</returns>
        internal bool MaskUsesCommService(CommService commService)
        {
            return this._maskCommServices.ContainsKey(commService.CommServicePath);
        }

        /// <summary>
        /// Renames the tag.
        /// To do this, the <c>objectPool</c> is searched if containing the owning object Id.
        /// If an owning object is found matching the masks's <c>objectIds</c>, the attribute is updated.
        /// </summary>
        /// <param name="oldTagName">Name of the old tag.</param>
        /// <param name="newTagName">New name of the tag.</param>
        /// <param name="objectPool">The object pool.</param>
        internal void RenameTag(string oldTagName, string newTagName, ObjectPool objectPool)
        {
            RenameTagInMaskEvents(oldTagName, newTagName, objectPool);
            RenameTagInObjectPoolObjectDynamics(oldTagName, newTagName, objectPool);
            RenameTagInObjectPoolMacroes(oldTagName, newTagName, objectPool);
        }

        /// <summary>
        /// Renames the tag in mask events.
        /// if an event tag property is detected, the tag must be set accordingly
        /// the tag could be 
        ///  - left untouched, in case the corresponding cross ref could not beb found
        ///  - renamed in case an event with a tag property exists
        ///    - in any matching mask 
        ///    - in datapoints
        /// </summary>
        /// <param name="oldTagName">Name of the old tag.</param>
        /// <param name="newTagName">New name of the tag.</param>
        /// <param name="objectPool">The object pool.</param>
        private void RenameTagInMaskEvents(string oldTagName, string newTagName, ObjectPool objectPool)
        {
            if (_eventTagPropertyXmlNodes.ContainsKey(oldTagName))
            {
                string propertyValue;
                StringBuilder newPropertyValue;
                string[] expressions;
                int index;
                foreach (XElement item in this._eventTagPropertyXmlNodes[oldTagName])
                {
                    propertyValue = item.Value;
                    newPropertyValue = new StringBuilder();
                    expressions = propertyValue.Split(',');
                    foreach (string expression in expressions)
                    {
                        index = expression.IndexOf(ResXML.TAG + "=", System.StringComparison.OrdinalIgnoreCase);
                        if (index == -1 || !expression.Substring(index + 4).Equals(oldTagName))
                        {
                            // the actual expression contains no tag attribute or another tag
                            // therefore add expression without modification
                            newPropertyValue.Append(expression);
                            newPropertyValue.Append(',');
                        }
                        else
                        {
                            // the actual expression contains the tag that should be renamed
                            newPropertyValue.Append(expression.Substring(0, index));
                            newPropertyValue.Append(string.Format("{0}={1}", ResXML.TAG, newTagName));
                            newPropertyValue.Append(',');
                        }
                    }

                    item.Element(ResXML.VALUE).ReplaceAll(new XCData(newPropertyValue.ToString().TrimEnd(',')));
                }

                List<XElement> renamedNodes = this._eventTagPropertyXmlNodes[oldTagName];
                this._eventTagPropertyXmlNodes.Remove(oldTagName);
                if (this._eventTagPropertyXmlNodes.ContainsKey(newTagName))
                {
                    this._eventTagPropertyXmlNodes[newTagName].AddRange(renamedNodes);
                }
                else
                {
                    this._eventTagPropertyXmlNodes.Add(newTagName, renamedNodes);
                }
            }

            objectPool.RenameTagInMaskEvents(oldTagName, newTagName, this.MaskRelativePath);
        }

        /// <summary>
        /// Renames the tag in object pool object dynamics.
        /// </summary>
        /// <param name="oldTagName">Name of the old tag.</param>
        /// <param name="newTagName">New name of the tag.</param>
        /// <param name="objectPool">The object pool.</param>
        private void RenameTagInObjectPoolObjectDynamics(string oldTagName, string newTagName, ObjectPool objectPool)
        {
            // all objectIds, that got parsed during initialisation
            foreach (string objectId in _objectIds.Keys)
            {
                // search object id only (without object path) to make the search faster
                objectPool.RenameTagInObjectPoolObjectDynamics(oldTagName, newTagName, objectId);
            }
        }

        /// <summary>
        /// Renames the tag in object pool macros.
        /// </summary>
        /// <param name="oldTagName">Name of the old tag.</param>
        /// <param name="newTagName">New name of the tag.</param>
        /// <param name="objectPool">The object pool.</param>
        private void RenameTagInObjectPoolMacroes(string oldTagName, string newTagName, ObjectPool objectPool)
        {
            // all objectPoolIds that got parsed during initialisation
            foreach (string objectPoolId in _eventMacrosObjectIds.Keys)
            {
                objectPool.RenameTagInObjectPoolMacroes(oldTagName, newTagName, objectPoolId);
            }
        }
    }
}
