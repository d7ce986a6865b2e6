/*
 * Shows the deployable languages in a grid and records which locale IDs the user chose not to
 * deploy. SetData parses the comma-separated "not to deploy" IDs into a lookup and adds one row
 * per Language element of the XML. Each row is checked unless its locale ID is in that lookup. The
 * default language is always checked and locked. ReadLanguagesNotToDeploy rebuilds the
 * comma-separated list from the unchecked rows and stores it in LanguagesNotToDeploy. The
 * cell-change handler calls it, so the property follows the grid.
 */
namespace Solnolia.JVDotNetApplications.Dialogs.Properties {
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml;

    [ComVisible(false)]
    internal partial class UCLanguagesToDeploy : UserControl {
        #region public members
        /// <summary>
        /// Holds the result of the last ReadLanguagesNotToDeploy call and stays null until it has
        /// run.
        /// </summary>
        public string LanguagesNotToDeploy { get; private set; }

        public UCLanguagesToDeploy() {
            InitializeComponent();
            // panels don't have designable texts
            this.Text = "Select Deploy Languages";
        }

        /// <summary>
        /// A fresh lookup is made on each call, but rows are only added and never removed, so a
        /// second call adds the languages to the grid again.
        /// </summary>
        public void SetData(string strXmlResourceLanguageInfo, string strLanguagesNotToDeploy) {
            // create 'not to deploy' dictionary
            this.m_LanguagesNotToDeployDictionary = new Dictionary<string, string>();
            // fill 'to deploy' datagridview
            this.AddLanguages2DataGridViewLanguagesToDeploy(strXmlResourceLanguageInfo, strLanguagesNotToDeploy);
        }
        #endregion

        #region private members 
        /// <summary>
        /// Used as a set of locale IDs; key and value are the same string.
        /// </summary>
        private Dictionary<string, string> m_LanguagesNotToDeployDictionary;

        private void m_DataGridViewLanguagesToDeploy_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            // create string 'not to deploy' anew
            this.ReadLanguagesNotToDeploy();
        }

        public string ReadLanguagesNotToDeploy() { 
            // create string 'not to deploy' anew
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            DataGridViewRowCollection datarows = this.m_DataGridViewLanguagesToDeploy.Rows;
            foreach(DataGridViewRow datarow in datarows) {
                // Checkbox values are compared as text with "False", so only rows whose Deploy
                // cell holds false are collected.
                if (datarow.Cells[0].Value.ToString() == false.ToString()) {
                    sb.Append(datarow.Cells[2].Value);
                    sb.Append(',');
                }
            }
            this.LanguagesNotToDeploy = sb.ToString();
            // Example: with 1031 and 1036 unchecked and 1033 checked, the builder holds
            // "1031,1036," and trimming the trailing comma gives "1031,1036".
            this.LanguagesNotToDeploy = this.LanguagesNotToDeploy.TrimEnd(new char[] { ','});
            return this.LanguagesNotToDeploy;
        }
        
        private void AddLanguages2DataGridViewLanguagesToDeploy(string strXmlResourceLanguageInfo, string strLanguagesNotToDeploy) {
            char[]   achDelimiter = { ',' };
            // Empty entries are dropped, so "1031,,1036" yields just "1031" and "1036".
            string[] astrTemp     = strLanguagesNotToDeploy.Split(achDelimiter, StringSplitOptions.RemoveEmptyEntries);
            if (this.m_LanguagesNotToDeployDictionary != null) {
                foreach(string strTemp in astrTemp) {
                    // Dictionary.Add throws on a repeated key, so an input such as "1031,1031"
                    // makes SetData fail.
                    this.m_LanguagesNotToDeployDictionary.Add(strTemp, strTemp);
                }
                XmlDocument xmlDocument = new XmlDocument();
                if (xmlDocument != null) {
                    // LoadXml throws on text that is not well-formed XML, and no rows are added
                    // then.
                    xmlDocument.LoadXml(strXmlResourceLanguageInfo);
                    XmlNodeList nodeListForLanguages = xmlDocument.SelectNodes("descendant::Language");
                    if (nodeListForLanguages == null) return;
                    foreach (XmlNode nodeLanguage in nodeListForLanguages) {
                        this.AddLanguage2DataGridViewLanguagesToDeploy(nodeLanguage);
                    }
                }
            }
        }

        private void AddLanguage2DataGridViewLanguagesToDeploy(XmlNode nodeLanguage) {
            if (nodeLanguage != null) {
                string strLanguageName   = nodeLanguage.Attributes.GetNamedItem("Name").Value;
                string strLanguageLocale = nodeLanguage.Attributes.GetNamedItem("LocaleID").Value;
                // Only the exact text "1" marks the default language; any other value counts as
                // not default.
                bool bLanguageDefault = nodeLanguage.Attributes.GetNamedItem("IsDefault").Value.Equals("1");
                // A row starts checked unless its locale ID was listed as not to deploy.
                bool bChecked = !this.m_LanguagesNotToDeployDictionary.ContainsKey(strLanguageLocale);

                // Rows.Add with no arguments appends an empty row and returns its index, which the
                // next lines fill by column position: Deploy, Language, LocaleID, Default.
                int iDataGridViewIndex = this.m_DataGridViewLanguagesToDeploy.Rows.Add();
                this.m_DataGridViewLanguagesToDeploy.Rows[iDataGridViewIndex].Cells[0].Value = bChecked;
                this.m_DataGridViewLanguagesToDeploy.Rows[iDataGridViewIndex].Cells[1].Value = strLanguageName;
                this.m_DataGridViewLanguagesToDeploy.Rows[iDataGridViewIndex].Cells[2].Value = strLanguageLocale;
                if (bLanguageDefault) {
                    // Activate the default language and give it an asterisk
                    this.m_DataGridViewLanguagesToDeploy.Rows[iDataGridViewIndex].Cells[3].Value = "*";
                    // The default language is checked even when it was listed as not to deploy,
                    // and locking the cell keeps it out of every rebuilt list.
                    this.m_DataGridViewLanguagesToDeploy.Rows[iDataGridViewIndex].Cells[0].Value = true;
                    this.m_DataGridViewLanguagesToDeploy.Rows[iDataGridViewIndex].Cells[0].ReadOnly = true;
                }
            }
        }
        #endregion
    }
}
