namespace Solnolia.JVERProjectConverterDotNet.JVER2STX
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Solnolia.Common.DataTypes.Resources;
    using Solnolia.JVERProjectConverterDotNet;
    using Solnolia.JVERProjectConverterDotNet.Resources;
    using Solnolia.JVERProjectConverterDotNet.Singletons;

    /// <summary>
    /// The <see cref="CommServicesConverter"/> class.
    /// It encapsulates the commService functionality for JVER2STX
    /// </summary>
    internal class CommServicesConverter
    {
        /// <summary>
        /// The conversion logger field
        /// </summary>
        private CJVConversionLogger _conversionLogger;

        /// <summary>
        /// Gets or sets the project
        /// </summary>
        private Project Project
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets all tags data stored in all datatables in all CommServices
        /// </summary>
        private DataTable DataTableAllTags
        {
            get;
            set;
        }

        /// <summary>
        /// The rows to delete list field
        /// </summary>
        private List<DataRow> _rowsToDelete = new List<DataRow>();

        /// <summary>
        /// The resolved commServices dictionary field
        /// </summary>
        private Dictionary<CommService, int> _resolvedCommServiecs = new Dictionary<CommService, int>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CommServicesConverter"/> class.
        /// </summary>
        /// <param name="projectFullFilePath">The project full file path</param>
        internal CommServicesConverter(string projectFullFilePath)
        {
            this.DataTableAllTags = new DataTable();
            this.LoadProject(projectFullFilePath);
            this._conversionLogger = CJVConversionLogger.Instance();
        }

        /// <summary>
        /// Loads the project
        /// </summary>
        /// <param name="projectFullFilePath">The project full file path</param>
        private void LoadProject(string projectFullFilePath)
        {
            this.Project = new Project(projectFullFilePath);
        }

        /// <summary>
        /// Saves the current Project
        /// </summary>
        internal void Save()
        {
            this.Project.Save();
        }

        /// <summary>
        /// Converts the commService tags.
        /// It iterates over all commSerice datatables to store all tags in one single global datatable.
        /// When tags are detected, that already exist in the global datatable:
        /// - it checks wether the tag is used inside any mask.
        /// - If the tag is used, the tag shpuld be renamed with a systematic approuch
        /// </summary>
        internal void ConvertTags()
        {
            // create dictionary with all tag names that already exist for fastster access
            this.DataTableAllTags.PrimaryKey = new DataColumn[]
            {
                DataTableAllTags.Columns.Add(ResXML.NAME) // the name column is part of the primary key
            };
            this.DataTableAllTags.Columns.Add(ResXML.SERVERLABEL);
            this.DataTableAllTags.Columns.Add(ResXML.SOURCE);
            this.DataTableAllTags.Columns.Add(ResXML.ACTIVE);
            this.DataTableAllTags.Columns.Add(ResXML.UPDATE_INTERVAL_MS);
            this.DataTableAllTags.Columns.Add(ResXML.COMMSERVICESPATH);

            DataRow newValidRow;
            DataRow existingRow;

            foreach (Mask mask in this.Project.Masks.Values)
            {
                this._conversionLogger.Log(JVConversionItem.CommService, JVMessagetype.StartCheck, mask.MaskPath, string.Empty, string.Empty);
                foreach (CommService commService in mask.MaskCommServices.Values)
                {
                    // is CommService already resolved by a previous mask?
                    if (!this._resolvedCommServiecs.ContainsKey(commService))
                    {
                        this._resolvedCommServiecs.Add(commService, 0);
                        this._rowsToDelete.Clear();

                        this._conversionLogger.Log(JVConversionItem.CommService, JVMessagetype.StartCheck, commService.CommServicePath, string.Empty, string.Empty);
                        foreach (DataRow commServiceRow in commService.CommServiceData.Tables[ResXML.TAG].Rows)
                        {
                            // create new row to store tag data
                            newValidRow = this.DataTableAllTags.NewRow();
                            newValidRow.SetField(ResXML.NAME, commServiceRow.Field<string>(ResXML.NAME));
                            newValidRow.SetField(ResXML.SERVERLABEL, commService.GetServerLabelForTagRow(commServiceRow));
                            newValidRow.SetField(ResXML.SOURCE, commService.GetPropertyForTagRow(commServiceRow, ResXML.SOURCE));
                            newValidRow.SetField(ResXML.ACTIVE, commService.GetPropertyForTagRow(commServiceRow, ResXML.ACTIVE));
                            newValidRow.SetField(ResXML.UPDATE_INTERVAL_MS, commService.GetUpdateIntervallForTagRow(commServiceRow));
                            newValidRow.SetField(ResXML.COMMSERVICESPATH, commService.CommServicePath);

                            try
                            {
                                this.DataTableAllTags.Rows.Add(newValidRow);
                            }
                            catch (ConstraintException)
                            {
                                existingRow = this.DataTableAllTags.Select(string.Format("[{0}] = '{1}'", ResXML.NAME, EscapeFilterValue(commServiceRow.Field<string>(ResXML.NAME)))).First();
                                switch (this.DetermineTagConversionAction(existingRow, newValidRow))
                                {
                                    case TagConversionAction.deleteTag:
                                        this.DeleteTag(existingRow, newValidRow, commServiceRow, commService);
                                        break;
                                    case TagConversionAction.renameTag:
                                        this.RenameTag(commServiceRow.Field<string>(ResXML.NAME), newValidRow, commServiceRow, commService);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }

                        // delete rows, which was required
                        foreach (DataRow row in this._rowsToDelete)
                        {
                            row.Delete();
                        }

                        this._conversionLogger.Log(JVConversionItem.CommService, JVMessagetype.StopCheck, string.Empty, string.Empty, string.Empty);
                    }
                }

                this._conversionLogger.Log(JVConversionItem.CommService, JVMessagetype.StopCheck, string.Empty, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Determines the tag conversion action.
        /// </summary>
        /// <param name="existingRow">The data row that exists in the current <c>DataTableAllTags</c></param>
        /// <param name="newRow">The conflicting row that shall be added to the current <c>DataTableAllTags</c></param>
        /// <returns>Returns the tag conversion action</returns>
        private TagConversionAction DetermineTagConversionAction(DataRow existingRow, DataRow newRow)
        {
            bool serversMatch = existingRow.Field<string>(ResXML.SERVERLABEL).Equals(newRow.Field<string>(ResXML.SERVERLABEL), System.StringComparison.OrdinalIgnoreCase);
            bool tagSourcesMatch = existingRow.Field<string>(ResXML.SOURCE).Equals(newRow.Field<string>(ResXML.SOURCE), System.StringComparison.OrdinalIgnoreCase);

            if (tagSourcesMatch)
            {
                if (serversMatch)
                {
                    return TagConversionAction.deleteTag;
                }
            }

            return TagConversionAction.renameTag;
        }

        /// <summary>
        /// Deletes the tag.
        /// update attributes
        /// select row with highet update intervall
        /// - the row with the higher update interall is marked to be deleted
        /// - store the rows to be deleted in a list
        /// - they can only be deleted after iterating over all tags
        /// </summary>
        /// <param name="existingRow">the existing row</param>
        /// <param name="newRow">The new row</param>
        /// <param name="commServiceRow">The commService row</param>
        /// <param name="commService">The commService</param>
        private void DeleteTag(DataRow existingRow, DataRow newRow, DataRow commServiceRow, CommService commService)
        {
            string activeState = this.GetHighestAciveState(existingRow, newRow);

            int existingUpdateIntervall = System.Convert.ToInt32(existingRow.Field<string>(ResXML.UPDATE_INTERVAL_MS));
            int newUpdateIntervall = System.Convert.ToInt32(newRow.Field<string>(ResXML.UPDATE_INTERVAL_MS));

            // update Property for all masks in Project
            this.Project.SetActivePropertyForTagRow(existingRow, activeState);

            string message;
            if (existingUpdateIntervall >= newUpdateIntervall)
            {
                // the existingRow has a higher (or equal) updateIntervall
                // primary key is ResXML.NAME. Therefore we have to delete the accessing row (with the hightest updatIntervall) and add the row with the lower intervall
                message = string.Format(ResMsg.TAG_DELETED, existingRow.Field<string>(ResXML.NAME), existingRow.Field<string>(ResXML.COMMSERVICESPATH));
                this._conversionLogger.Log(JVConversionItem.CommService, JVMessagetype.Message, message);

                // delete from project 
                this.Project.DeleteCommserviceRow(existingRow);

                // delete from local
                existingRow.Delete();

                // update activity state (in case the "higher Intervall" CommService is active in general)
                newRow.SetField(ResXML.ACTIVE, activeState);

                // add to Datatable with single row entries
                this.DataTableAllTags.Rows.Add(newRow);
                message = string.Format(ResMsg.PROPERTIES_FOR_TAG, newRow.Field<string>(ResXML.NAME), newRow.Field<string>(ResXML.COMMSERVICESPATH), ResXML.ACTIVE, newRow.Field<string>(ResXML.ACTIVE), ResXML.UPDATE_INTERVAL_MS, newRow.Field<string>(ResXML.UPDATE_INTERVAL_MS));
                this._conversionLogger.Log(JVConversionItem.CommService, JVMessagetype.Message, message);
            }
            else
            {
                // the newRow has a higher updateIntervall
                message = string.Format(ResMsg.TAG_DELETED, commServiceRow.Field<string>(ResXML.NAME), commService.CommServicePath);
                this._conversionLogger.Log(JVConversionItem.CommService, JVMessagetype.Message, message);
                this._rowsToDelete.Add(commServiceRow);

                // update activity state (propagation)
                existingRow.SetField(ResXML.ACTIVE, activeState);

                message = string.Format(ResMsg.PROPERTIES_FOR_TAG, existingRow.Field<string>(ResXML.NAME), existingRow.Field<string>(ResXML.COMMSERVICESPATH), ResXML.ACTIVE, existingRow.Field<string>(ResXML.ACTIVE), ResXML.UPDATE_INTERVAL_MS, existingRow.Field<string>(ResXML.UPDATE_INTERVAL_MS));
                this._conversionLogger.Log(JVConversionItem.CommService, JVMessagetype.Message, message);
            }
        }

        /// <summary>
        /// Gets the highest aactive state.
        /// It is determined by active == auto && existingAactiveState = true => activeState = true
        /// Otherwise the active state is propagated
        /// </summary>
        /// <param name="existingRow">the existing row</param>
        /// <param name="newRow">The new row</param>
        /// <returns>Returns the most valid active state</returns>
        private string GetHighestAciveState(DataRow existingRow, DataRow newRow)
        {
            string existingAactiveState = existingRow.Field<string>(ResXML.ACTIVE);
            string activeState = newRow.Field<string>(ResXML.ACTIVE);
            if (activeState.Equals(bool.TrueString, System.StringComparison.OrdinalIgnoreCase))
            {
                return true.ToString();
            }

            if (activeState.Equals(ResXML.AUTO, System.StringComparison.OrdinalIgnoreCase))
            {
                if (existingAactiveState.Equals(bool.TrueString, System.StringComparison.OrdinalIgnoreCase))
                {
                    return bool.TrueString;
                }

                return ResXML.AUTO;
            }

            // in this case the active state is false. Therefore it does not matter wether cross refs are correct or not
            return existingAactiveState;
        }

        /// <summary>
        /// Renames the tag.
        /// </summary>
        /// <param name="tagName">Name of the tag.</param>
        /// <param name="newRow">The new row.</param>
        /// <param name="commServiceRow">The commService row.</param>
        /// <param name="commService">The commService.</param>
        private void RenameTag(string tagName, DataRow newRow, DataRow commServiceRow, CommService commService)
        {
            // propose new tag name: oldName_Counter
            // must not exist in amy jvs and any commServices
            string newTagName = null;
            int increment = 0;
            bool generateName = true;
            while (generateName)
            {
                newTagName = string.Format("{0}_{1}", tagName, increment);
                generateName = this.TagNameExists(newTagName) || commService.TagNameExists(newTagName);
                increment++;
            }

            // rename tag at original position
            commServiceRow.SetField(ResXML.NAME, newTagName);

            // rename tag in new only temp datatable
            newRow.SetField(ResXML.NAME, newTagName);
            this.DataTableAllTags.Rows.Add(newRow);
            string message = string.Format(ResMsg.TAG_RENAMED, tagName, newTagName, newRow.Field<string>(ResXML.COMMSERVICESPATH));
            this._conversionLogger.Log(JVConversionItem.CommService, JVMessagetype.Message, message);

            // rename tag in masks
            this.Project.RenameTagInMasks(tagName, newTagName, commService);
        }

        /// <summary>
        /// Determines whether tag name exists in global tags
        /// </summary>
        /// <param name="tagName">Name of the tag to be checked.</param>
        /// <returns>
        /// Returns wether the tag name exists in global tags or not
        /// </returns>
        internal bool TagNameExists(string tagName)
        {
            DataRow[] rows = this.DataTableAllTags.Select(string.Format("[{0}] = '{1}'", ResXML.NAME, EscapeFilterValue(tagName)));
            return rows.Length > 0;
        }

        /// <summary>
        /// Escapes a value for use inside a quoted data table filter expression.
        /// </summary>
        /// <param name="value">The value to escape.</param>
        /// <returns>Returns the escaped value</returns>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
