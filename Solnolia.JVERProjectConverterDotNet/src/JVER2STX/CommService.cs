/*
 * Loads a communication-service XML file into a DataSet, recursively loads the files it includes,
 * and offers lookups and one edit on tag rows before writing the file back. The constructor
 * registers services in two shared dictionaries: commServices for the current load, and
 * projectCommServices as a project-wide cache whose existing instance is reused for a path it
 * already holds. Tag lookups walk the DataSet's parent and child relations and pick values by row
 * and column position.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using Solnolia.JVERProjectConverterDotNet.Resources;
using Solnolia.Common.DataTypes.Resources;
namespace Solnolia.JVERProjectConverterDotNet.JVER2STX
{
    class CommService
    {
        internal DataSet CommServiceData { get; set; }
        internal string CommServicePath { get; private set; }
        private string ParentPath { get; set; }

        /// <summary>
        /// The file is read even when the cache already holds an instance for this path, and its
        /// includes are resolved either way.
        /// </summary>
        internal CommService(string path, string parentPath, Dictionary<string, CommService> commServices, Dictionary<string, CommService> projectCommServices)
        {
            this.CommServicePath = path;
            this.ParentPath = parentPath;
            this.CommServiceData = new DataSet(ResJVER2STX.COMMSERVICEDATA);
            this.CommServiceData.ReadXml(this.CommServicePath);
            if (!commServices.ContainsKey(this.CommServicePath))
            {
                if (projectCommServices.ContainsKey(this.CommServicePath))
                {
                    commServices.Add(this.CommServicePath, projectCommServices[this.CommServicePath]);
                }
                else
                {
                    commServices.Add(this.CommServicePath, this);
                    projectCommServices.Add(this.CommServicePath, this);
                }                
                
            }
            this.ResolveIncludes(commServices, projectCommServices);
        }

        private void ResolveIncludes(Dictionary<string, CommService> commServices, Dictionary<string, CommService> projectCommServices)
        {
            string useTag = ResJVER2STX.PATH_TEXT;
            // A PATH table, read through its PATH_TEXT column, is used first. Failing that, an
            // INCLUDES table is read through its PATH column; with neither table there is nothing
            // to resolve.
            DataTable pathsTable = this.CommServiceData.Tables.Contains(ResXML.PATH) ? this.CommServiceData.Tables[ResXML.PATH] : null;
            if (null == pathsTable)
            {
                useTag = ResXML.PATH;
                pathsTable = this.CommServiceData.Tables.Contains(ResXML.INCLUDES) ? this.CommServiceData.Tables[ResXML.INCLUDES] : null;
                if (null == pathsTable)
                {
                    return;
                }
            }
            foreach (DataRow row in pathsTable.Rows)
            {
                // Includes resolve against ParentPath, which is passed unchanged to every nested
                // service. A nested service registers itself before resolving its own includes, so
                // this check stops reloading and endless recursion.
                if (!commServices.ContainsKey(Path.Combine(this.ParentPath, row.Field<string>(useTag))))
                {
                    CommService service = new CommService(Path.Combine(this.ParentPath, row.Field<string>(useTag)), this.ParentPath, commServices, projectCommServices);
                }
            }
        }

        internal string GetUpdateIntervallForTagRow(DataRow row)
        {
            // The group ID comes from the tag's parent row; for example, group 5 gives a filter
            // comparing GROUP_ID to '5' in the properties table.
            string filter = string.Format("[{0}] = '{1}'", ResJVER2STX.GROUP_ID, row.GetParentRow(ResJVER2STX.GROUP_TAG).Field<int>(ResJVER2STX.GROUP_ID));
            int PropertiesID = this.CommServiceData.Tables[ResXML.PROPERTIES].Select(filter).First().Field<int>(ResJVER2STX.PROPERTIES_ID);
            filter = string.Format("[{0}] = '{1}'", ResJVER2STX.PROPERTIES_ID, PropertiesID);
            // First() throws if no property of that group has the update-interval name; the result
            // is column 0 of the matching row.
            DataRow row2 = this.CommServiceData.Tables[ResXML.PROPERTY].Select(filter).Where(r => r.Field<string>(ResXML.NAME).Equals(ResXML.UPDATE_INTERVAL_MS, StringComparison.OrdinalIgnoreCase)).First();
            return row2.ItemArray[0].ToString();
        }

        internal string GetServerLabelForTagRow(DataRow row)
        {
            //Tag->TagGroup->Groups->Group
            return row.GetParentRow(ResJVER2STX.GROUP_TAG).GetParentRow(ResJVER2STX.GROUPS_GROUP).GetParentRow(ResJVER2STX.SERVICE_GROUPS).ItemArray[2].ToString();
        }

        internal string GetPropertyForTagRow(DataRow row, string tagName)
        {
            //TagGroup->TagProperty->Property
            DataRow[] propList = row.GetChildRows(ResJVER2STX.TAG_PROPERTY);
            // Properties are chosen by position among the child rows: the first for SOURCE and the
            // fourth for ACTIVE. ElementAt throws if there are fewer rows.
            if (tagName.Equals(ResXML.SOURCE, StringComparison.OrdinalIgnoreCase))
            {                
                return propList.ElementAt(0).ItemArray[0].ToString();
            }
            else if (tagName.Equals(ResXML.ACTIVE, StringComparison.OrdinalIgnoreCase))
            {
                return propList.ElementAt(3).ItemArray[0].ToString();
            }
                       
            return string.Empty;
        }

        internal void SetActivePropertyForTagRow(DataRow row, string propertyValue)
        {
            DataRow[] propList = row.GetChildRows(ResJVER2STX.TAG_PROPERTY);  
            // Writes to the same fourth child row that GetPropertyForTagRow reads for ACTIVE; the
            // change reaches disk only through Save.
            propList.ElementAt(3).SetField<string>(ResXML.VALUE, propertyValue);            
        }

        internal void Save()
        {
            // Overwrites the file this service was loaded from.
            this.CommServiceData.WriteXml(this.CommServicePath);
        }


        internal bool TagNameExists(string tagName)
        {
            // Single quotes are doubled to fit DataTable filter syntax, so a'b becomes a''b. A
            // null name formats as an empty string and matches tags with an empty name.
            string filter = string.Format("[{0}] = '{1}'", ResXML.NAME, null == tagName ? tagName : tagName.Replace("'", "''"));
            DataRow[] tagRow = this.CommServiceData.Tables[ResXML.TAG].Select(filter);
            return tagRow.Length > 0;
        }

    }
}
