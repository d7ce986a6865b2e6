namespace Solnolia.JVERProjectConverterDotNet.JVER2STX
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using Solnolia.Common.DataTypes.Resources;

    /// <summary>
    /// The <see cref="Project"/> class.
    /// It holds the masks of a project that use comm services, the comm services they use and the object pool.
    /// </summary>
    internal class Project
    {
        /// <summary>
        /// The comm services of all masks by their full path
        /// </summary>
        private Dictionary<string, CommService> _projectCommServices = new Dictionary<string, CommService>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Project"/> class.
        /// Every mask item with a comm service (its own or the project's) is loaded, and the object pool beside the project.
        /// </summary>
        /// <param name="projectFullFilePath">The project full file path</param>
        internal Project(string projectFullFilePath)
        {
            this.Masks = new Dictionary<string, Mask>(StringComparer.OrdinalIgnoreCase);
            string projectDirectory = Path.GetDirectoryName(projectFullFilePath);
            XElement root = XDocument.Load(projectFullFilePath).Root;
            foreach (XElement item in root.Descendants(ResXML.ITEM))
            {
                string maskPath = (string)item.Attribute(ResXML.PATH);
                string commServicePath = (string)item.Attribute(ResXML.COMMSERVICESPATH) ?? (string)root.Attribute(ResXML.COMMSERVICESPATH);
                if (maskPath == null || !maskPath.EndsWith(ResFile.EXT_JVI, StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(commServicePath))
                {
                    continue;
                }

                string maskFullPath = Path.GetFullPath(Path.Combine(projectDirectory, maskPath));
                if (!this.Masks.ContainsKey(maskFullPath))
                {
                    string commServiceFullPath = Path.GetFullPath(Path.Combine(projectDirectory, commServicePath));
                    this.Masks.Add(maskFullPath, new Mask(maskFullPath, maskPath, commServiceFullPath, this._projectCommServices));
                }
            }

            this.ObjectPool = new ObjectPool(Path.ChangeExtension(projectFullFilePath, ResFile.EXT_JOP));
        }

        /// <summary>
        /// Gets the masks by their full path
        /// </summary>
        internal Dictionary<string, Mask> Masks { get; private set; }

        /// <summary>
        /// Gets or sets the object pool of the project
        /// </summary>
        private ObjectPool ObjectPool { get; set; }

        /// <summary>
        /// Saves the comm services, the masks and the object pool
        /// </summary>
        internal void Save()
        {
            foreach (CommService commService in this._projectCommServices.Values.Distinct())
            {
                commService.Save();
            }

            foreach (Mask mask in this.Masks.Values)
            {
                mask.Save();
            }

            this.ObjectPool.Save();
        }

        /// <summary>
        /// Sets the active property of the tag the row names in the comm service the row names.
        /// </summary>
        /// <param name="row">A row of the converter's table of all tags</param>
        /// <param name="activeState">The active state</param>
        internal void SetActivePropertyForTagRow(DataRow row, string activeState)
        {
            CommService commService = this._projectCommServices[row.Field<string>(ResXML.COMMSERVICESPATH)];
            foreach (DataRow tagRow in this.GetTagRows(commService, row.Field<string>(ResXML.NAME)))
            {
                commService.SetActivePropertyForTagRow(tagRow, activeState);
            }
        }

        /// <summary>
        /// Deletes the tag the row names from the comm service the row names.
        /// </summary>
        /// <param name="row">A row of the converter's table of all tags</param>
        internal void DeleteCommserviceRow(DataRow row)
        {
            CommService commService = this._projectCommServices[row.Field<string>(ResXML.COMMSERVICESPATH)];
            foreach (DataRow tagRow in this.GetTagRows(commService, row.Field<string>(ResXML.NAME)))
            {
                tagRow.Delete();
            }
        }

        /// <summary>
        /// Renames the tag in every mask that uses the comm service, and in the objects of the pool these masks hold.
        /// </summary>
        /// <param name="oldTagName">Name of the old tag.</param>
        /// <param name="newTagName">New name of the tag.</param>
        /// <param name="commService">The comm service that holds the renamed tag.</param>
        internal void RenameTagInMasks(string oldTagName, string newTagName, CommService commService)
        {
            foreach (Mask mask in this.Masks.Values.Where(m => m.MaskUsesCommService(commService)))
            {
                mask.RenameTag(oldTagName, newTagName, this.ObjectPool);
            }
        }

        private DataRow[] GetTagRows(CommService commService, string tagName)
        {
            return commService.CommServiceData.Tables[ResXML.TAG].Select(string.Format("[{0}] = '{1}'", ResXML.NAME, tagName.Replace("'", "''")));
        }
    }
}
