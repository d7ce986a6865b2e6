using System;
using System.Collections.Generic;

namespace JVDeviceManager.FileOpenSave
{
    /// <summary>
    /// Represents one file filter (description/filter pair)
    /// </summary>
    public class FileFilter
    {
        private string m_Description;
        private string m_FilterPattern;
        private string m_Extension;

        public FileFilter(string Filter)
        {

            // Split the filter
            string[] items = Filter.Split("|".ToCharArray());
            if (items.Length == 2)
            {
                Description = items[0];
                FilterPattern = items[1];
            }
        }

        private string GetExtensionFromFilterPattern(string value)
        {
            if (value.Length > 2)
            {
                return value.Remove(0, 1);
            }
            return "";

        }

        /// <summary>
        /// Gets or sets the description for the file filter
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// Gets or sets the filter pattern
        /// </summary>
        public string FilterPattern
        {
            get { return m_FilterPattern; }
            set
            {
                m_FilterPattern = value;
                Extension = GetExtensionFromFilterPattern(value);

            }
        }

        /// <summary>
        /// Gets or sets the extension
        /// </summary>
        public string Extension
        {
            get { return m_Extension; }
            set { m_Extension = value; }
        }


    }

    /// <summary>
    /// Represents an aggregate of FileFilter. Using this class, a user
    /// can set the filter string directly. The class will parse the filter
    /// and create the corresponding FileFilter objects.
    /// </summary>
    public class FilterString
    {
        public System.Collections.Generic.List<FileFilter> FilterCollection = new System.Collections.Generic.List<FileFilter>();

        public FilterString(string FilterString)
        {

            // Split the string
            string[] fItems = FilterString.Split("|".ToCharArray());
            int index = 0;
            string filter = "";
            foreach (string item in fItems)
            {
                if (index == 0)
                {
                    filter = item + "|";
                    index++;
                }
                else
                {
                    filter += item;
                    index = 0;
                    FilterCollection.Add(new FileFilter(filter));
                }
            }
        }

    }
}
