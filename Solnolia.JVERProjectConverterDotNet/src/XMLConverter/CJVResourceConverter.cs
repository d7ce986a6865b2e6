/*
 * Converts one resource file. Each include path is pointed at the converted copy of the included
 * file, umlauts and ß in resource IDs are replaced, and the document is saved. Includes are
 * matched against the new-to-old file map held by the shared CJVConversionDataManager; if that
 * fails, a file of the same name in the new working directory is used. A static helper works on
 * files on disk: after conversion it strips includes between files that the main resource file
 * includes. Two properties read the language list and read or write the default language.
 */
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERProjectConverterDotNet.Resources;
using Solnolia.JVERProjectConverterDotNet.Singletons;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Solnolia.JVERProjectConverterDotNet.XMLConverter
{
	internal class CJVResourceConverter : CJVBaseConverter
	{
		#region Construction

		public CJVResourceConverter(SJVConverterInitialData initialData) : base(initialData, JVConversionItem.Resource)
		{
			// Instance() is called without a reset, so this converter sees the resource files
			// already registered for the current conversion.
			m_conversionDataManager = CJVConversionDataManager.Instance();
		}


		/// <summary>
		/// Include resolution runs before the ID rewrite. Any exception stops the remaining steps,
		/// is logged and traced, and leaves the result false.
		/// </summary>
		public override bool Convert()
		{
			bool bSucceeded = false;

			Log(JVMessagetype.Start);
			try
			{
				// resolve linked items
				ResolveLinkedItems();

				// convert mutated vowels
				ReplaceAllMutatedVowels(false);

				bSucceeded = true;
			}
			catch (Exception e)
			{
				Log(JVMessagetype.Exception, e.ToString());
				Trace.WriteLine(e.ToString());
			}
			finally
			{
				// This runs even after an exception, so a partly converted document is still
				// written. That is why the vowel pass is told not to save.
				SaveDocument();
			}

			Log(JVMessagetype.Stop);

			return bSucceeded;
		}
		#endregion


		#region Overwridden abstract methods
		protected override void ResolveLinkedItems()
		{
			// Seeds the list with both names of this file in upper case. The include pass adds to
			// it, but the list is not used after that pass returns.
			var listIncludedResources = new List<string>
				{
					NewFullFileName.ToUpper(CultureInfo.InvariantCulture),
					OldFullFileName.ToUpper(CultureInfo.InvariantCulture)
				};

			ResolveResourceIncludes(ref listIncludedResources);
		}
		#endregion


		#region Methods
		/// <summary>
		/// Rewrites the include paths so that they point to the converted resource files
		/// </summary>
		void ResolveResourceIncludes(ref List<string> listIncludedResources)
		{
			if (listIncludedResources != null)
			{
				XmlNodeList nodeListIncludes = Document.GetElementsByTagName(ResXML.INCLUDE);
				if (nodeListIncludes != null)
				{
					foreach (XmlNode nodeInclude in nodeListIncludes)
					{
						try
						{
							bool bFound = false;
							// The path text is the first child of the PATH element. An include
							// without one throws here and is skipped by the catch below, so its
							// text stays as it was.
							string strInclude = nodeInclude.SelectSingleNode(ResXML.PATH).FirstChild.Value;
							// The path is made absolute against the old working directory and
							// upper-cased to match the upper-case old paths that AddResourceFile
							// stores. For example, '..\Shared\Globals' under C:\Old\Proj becomes
							// C:\OLD\SHARED\GLOBALS.
							strInclude = Path.GetFullPath(Path.Combine(OldWorkingDirectory, strInclude)).ToUpper(CultureInfo.InvariantCulture);

							// look for the converted resource file
							var listNewResourceFiles = m_conversionDataManager.NewResourceFiles;
							foreach (string strNewResourceFile in listNewResourceFiles)
							{
								string strOldResourceFile = m_conversionDataManager.GetOldResourceFile(strNewResourceFile);
								// Both sides are upper case, so the match ignores letter case. The
								// first registered file that matches wins.
								if (strOldResourceFile.Equals(strInclude))
								{
									strInclude = JetFileUtils.RelativePathTo(NewWorkingDirectory, strNewResourceFile);
									bFound = true;
									break;
								}
							}

							// GetFiles with a bare file name searches only the top level of the
							// new working directory, not its subfolders.
							if (!bFound)
							{
								// search the file in the new working directory
								var dirInfoWorkingDir = new DirectoryInfo(NewWorkingDirectory);
								var fileInfoInclude = new FileInfo(strInclude);
								FileInfo[] arrFoundFiles = dirInfoWorkingDir.GetFiles(fileInfoInclude.Name);
								if (arrFoundFiles.Length > 0)
								{
									// Exactly one match is used. Several matches log an error and
									// no match passes silently; both leave the absolute upper-case
									// old path in place.
									if (arrFoundFiles.Length == 1)
									{
										strInclude = JetFileUtils.RelativePathTo(NewWorkingDirectory, arrFoundFiles[0].FullName);
									}
									else
									{
										Log(JVMessagetype.Error, string.Format(ResErrMsg.CANNOT_RESLOVE_RESOURCE_INCLUDE, strInclude));
									}
								}
							}

							// The value is written back in every case, so an unresolved include
							// ends up holding the absolute upper-case old path rather than its
							// original text.
							nodeInclude.SelectSingleNode(ResXML.PATH).FirstChild.Value = strInclude;
							if (!listIncludedResources.Contains(strInclude))
							{
								listIncludedResources.Add(strInclude);
							}
						}
						catch (Exception e)
						{
							Log(JVMessagetype.Exception, e.ToString());
							Trace.WriteLine(e.ToString());
						}
					}
				}
			}
		}


		/// <summary>
		/// Removes first level cyclic dependencies e.g. MainDocument <--> Globals
		/// </summary>
		public static void RemoveFirstLevelCyclicDependencies(XmlDocument workspaceDocument, SJVConverterInitialData sInitialData)
		{
			// The workspace converter calls this after both project passes. Each project's folder
			// is the directory part of its PATH attribute, taken under the new workspace
			// directory.
			XmlNodeList nodeListProjects = workspaceDocument.GetElementsByTagName(Solnolia.Common.DataTypes.Resources.ResXML.PROJECT);
			foreach( XmlNode node in nodeListProjects )
			{
				string strWorkingDirectory = Path.GetDirectoryName(node.Attributes.GetNamedItem(ResXML.PATH).Value);
				strWorkingDirectory = Path.Combine(sInitialData.NewWorkspaceDir, strWorkingDirectory);

				// load MainDocument
				var docMainJRC = new XmlDocument();
				if (docMainJRC != null)
				{
					var listIncludeFiles = new List<string>();
					if (listIncludeFiles != null)
					{
						// load MainDocument
						string strMainJRCPath = Path.Combine(strWorkingDirectory, Solnolia.Common.DataTypes.Resources.ResFile.FILE_MAINJRC);
						if (File.Exists(strMainJRCPath))
						{
							docMainJRC.Load(strMainJRCPath);

							// Collects the main file's include paths exactly as written, without
							// resolving them.
							string strXPath = string.Format("descendant::{0}/{1}/{2}", ResXML.INCLUDES, ResXML.INCLUDE, ResXML.PATH);
							XmlNodeList nodeListIncludes = docMainJRC.SelectNodes(strXPath);
							foreach (XmlNode nodeInclude in nodeListIncludes)
							{
								string strInclude = nodeInclude.InnerText;
								listIncludeFiles.Add(strInclude);
							}

							// load included files
							foreach (string strInclude in listIncludeFiles)
							{
								var inclDocument = new XmlDocument();
								if (inclDocument != null)
								{
									string strFullPath = Path.Combine(strWorkingDirectory, strInclude);
									if (File.Exists(strFullPath))
									{
										inclDocument.Load(strFullPath);

										// For each included file, this removes any include that
										// points at a file the main file also includes, matched on
										// exact path text. Only the first matching include per
										// path is removed. For example, if the main file includes
										// A and B, and B includes A, then B's include of A is
										// dropped.
										foreach (string strCyclicDependency in listIncludeFiles)
										{
											string strInclXPath = string.Format("descendant::{0}/{1}[{2}={3}]", ResXML.INCLUDES, ResXML.INCLUDE, 
											                                    ResXML.PATH, XmlUtils.ToXPathLiteral(strCyclicDependency));
											XmlNode nodeInclude = inclDocument.SelectSingleNode(strInclXPath);
											if (nodeInclude != null)
											{
												nodeInclude.ParentNode.RemoveChild(nodeInclude);
											}
										}
										// Each included file is saved again, even when nothing was
										// removed.
										XmlUtils.SaveFormatted(inclDocument, strFullPath);
									}
								}
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Upper- and lower-case umlauts and ß all become upper-case pairs, and every other
		/// character is left as is. For example, 'Größe' becomes 'GrOESSe'.
		/// </summary>
		public static string ReplaceMutatedVowels(string strResourceID)
		{
			StringBuilder strbldConverted = new StringBuilder(strResourceID);
			strbldConverted.Replace("Ä", "AE");
			strbldConverted.Replace("ä", "AE");
			strbldConverted.Replace("Ö", "OE");
			strbldConverted.Replace("ö", "OE");
			strbldConverted.Replace("Ü", "UE");
			strbldConverted.Replace("ü", "UE");
			strbldConverted.Replace("ß", "SS");

			return strbldConverted.ToString();
		}


		/// <summary>
		/// Rewrites the ID attribute of each RESOURCE under RESOURCES. Resources without an ID are
		/// left alone.
		/// </summary>
		public void ReplaceAllMutatedVowels(bool bSaveDocument)
		{
			string strXPath = string.Format("descendant::{0}/{1}",
			                                ResXML.RESOURCES, ResXML.RESOURCE);

			XmlNodeList nodeListResources = Document.SelectNodes(strXPath);
			foreach (XmlNode nodeResource in nodeListResources)
			{
				XmlNode attributeID = nodeResource.Attributes.GetNamedItem(ResXML.ID);
				if (attributeID != null)
				{
					attributeID.Value = ReplaceMutatedVowels(attributeID.Value);
				}
			}

			if (bSaveDocument)
			{
				SaveDocument();
			}
		}
		#endregion


		#region Properties
		/// <summary>
		/// Builds a fresh list from every LANGUAGE element. It is empty when there are none, and
		/// null when any element lacks NAME or LOCALEID.
		/// </summary>
		public List<SJVResourceLanguage> Languages
		{
			get
			{
				try
				{
					// create the list
					var listLanguages = new List<SJVResourceLanguage>();

					// parse the document
					XmlNodeList nodeListLanguages = Document.GetElementsByTagName(ResXML.LANGUAGE);
					if (nodeListLanguages != null)
					{
						foreach (XmlNode nodeLanguage in nodeListLanguages)
						{
							// parse the values
							var sLanguage = new SJVResourceLanguage();

							sLanguage.m_strLanguageName = nodeLanguage.Attributes.GetNamedItem(ResXML.NAME).Value;
							sLanguage.m_strLocaleID = nodeLanguage.Attributes.GetNamedItem(ResXML.LOCALEID).Value;

							// add the language
							listLanguages.Add(sLanguage);
						}
					}

					// exit
					return listLanguages;
				}
				catch (Exception e)
				{
					Log(JVMessagetype.Exception, e.ToString());
					System.Diagnostics.Trace.WriteLine(e.ToString());
				}

				// This line is reached only after an exception, so callers get null rather than a
				// partial list.
				return null;
			}
		}


		public int DefaultLanguage
		{
			get
			{
				try
				{
					XmlNode nodeLanguages = Document.DocumentElement.SelectSingleNode(ResXML.LANGUAGES);
					return int.Parse(nodeLanguages.Attributes.GetNamedItem(ResXML.DEFAULT).Value);
				}
				catch (Exception e)
				{
					Log(JVMessagetype.Exception, e.ToString());
					System.Diagnostics.Trace.WriteLine(e.ToString());
				}

				// A missing node or attribute, or non-numeric text, is logged and read as 0, which
				// looks the same as a stored 0.
				return 0;
			}
			set
			{
				try
				{
					XmlNode nodeLanguages = Document.DocumentElement.SelectSingleNode(ResXML.LANGUAGES);
					// Only an existing attribute is overwritten. If it is missing, the exception
					// is logged and no attribute is added.
					nodeLanguages.Attributes.GetNamedItem(ResXML.DEFAULT).Value = value.ToString();
				}
				catch (Exception e)
				{
					Log(JVMessagetype.Exception, e.ToString());
					System.Diagnostics.Trace.WriteLine(e.ToString());
				}
			}
		}
		#endregion


		#region Member variables
		private CJVConversionDataManager m_conversionDataManager;
		#endregion
	}
}
