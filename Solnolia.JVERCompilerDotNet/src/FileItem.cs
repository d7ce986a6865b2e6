/*
 * Represents one entry of the project tree read from a project XML node. It classifies the entry
 * by the extension of its Path attribute, resolves that path against the project file, and keeps a
 * list of lowercased communication-services files. Items link to a parent item. CSFile walks up
 * that chain, so a child without its own entry inherits the nearest ancestor's file.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.FileUtils;

namespace Solnolia.JVERCompilerDotNet
{
    public class FileItem
    {
        public XmlNode ProjectXmlNode { get; private set; }
        protected FileItem m_Parent = null;
        protected string m_sFile = "";
        protected FileType m_Type = FileType.Unknown;

        /// <summary>
        /// Entries are stored lowercased, so the Contains check in AddCSFile compares paths
        /// case-insensitively; index 0 is the file that CSFile reports.
        /// </summary>
        protected List<string> m_listCSFiles = new List<string>();

        public FileItem(XmlNode node, FileItem parent)
        {
            m_Parent = parent;
            ProjectXmlNode = node;
            string sPath = XmlUtils.GetXmlNodeAttribute(ProjectXmlNode, "Path");
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(sPath);
            // The extension loses its dot and is lowercased, so "Main.JVI" yields "jvi"; a path
            // with no extension gives an empty string and is treated as a folder.
            string sExt = fileInfo.Extension.Trim('.').ToLower();

            switch (sExt)
            {
                case "jvi":
                    m_Type = FileType.Mask;
                    break;
                case "jcs":
                    m_Type = FileType.Tags;
                    break;
                case "jrc":
                    m_Type = FileType.Resource;
                    break;
                case "jas":
                    m_Type = FileType.AlarmList;
                    break;
                case "jde":
                    m_Type = FileType.TagDB;
                    break;
                case "":
                    m_Type = FileType.Folder;
                    break;
                // Every other extension lands here, so after construction m_Type is never Unknown
                // and IsValid is always true.
                default:
                    m_Type = FileType.Other;
                    break;
            }
            // Relative paths are resolved against the current project's file, so the project must
            // be loaded before items are built.
            m_sFile = JetFileUtils.MakeAbsolutePath(ProjectMgr.This.ProjectFile, sPath, false);
            if (m_Type == FileType.Mask)
            {
                // Only masks read CommServicesPath; the resolved path is lowercased so it matches
                // entries added later through AddCSFile.
                string sCSFile = XmlUtils.GetXmlNodeAttribute(node, "CommServicesPath");
                if (sCSFile.Length > 0)
                {
                    m_listCSFiles.Add(JetFileUtils.MakeAbsolutePath(ProjectMgr.This.ProjectFile, sCSFile, false).ToLower());
                }
            }
        }

        public bool IsValid
        {
            get
            {
                return m_Type != FileType.Unknown;
            }
        }

        public FileItem Parent
        {
            get
            {
                return m_Parent;
            }
        }

        public String FilePath
        {
            get
            {
                return m_sFile;
            }
        }

        public string CSFile
        {
            get
            {
                if (m_listCSFiles.Count > 0)
                {
                    return m_listCSFiles[0];
                }
                else
                {
                    // With no entry of its own, the lookup recurses through the parents and
                    // returns the nearest ancestor's first file, or an empty string at the root.
                    if (m_Parent != null)
                    {
                        return m_Parent.CSFile;
                    }
                }
                return "";
            }
        }

        public List<string> CSFiles
        {
            get
            {
                // Returns the internal list itself, so changes made by the caller bypass the
                // lowercasing and duplicate check of AddCSFile.
                return m_listCSFiles;
            }
        }

        public FileType FileType
        {
            get
            {
                return m_Type;
            }
        }

        public void AddCSFile(string sCSFile)
        {
            string sCSFileLower = sCSFile.ToLower();
            if (!m_listCSFiles.Contains(sCSFileLower))
            {
                m_listCSFiles.Add(sCSFileLower);
            }
        }
    }
}
