using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;
using Solnolia.Controls.DataClasses;
using Solnolia.JVDotNetApplications.JetTagDB.CompilerHelper;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems
	{
	/// <summary>
	/// Use this for Tag-Control-Designer Controls or TagDB-Tags
	/// </summary>
	[ComVisible(false)]
	public class TagValue : ValueItem, IEquatable<TagValue>
		{
		#region Consts and Readonly Fields

		public const string XmlTypeName = "Tag";

		public const string DisplayTypeName = "Tag";

		#endregion

		#region Properties

		private Project Project
			{
			get;
			set;
			}

		/// <summary>Source of this tag-> [namepsace.]path</summary>
		public string Source
			{
			get;
			protected set;
			}

		/// <summary>Name of this tag</summary>
		public string Name
			{
			get;
			protected set;
			}

		/// <summary>Namespace the TagDB tag belongs to</summary>
		public string Namespace
			{
			get;
			protected set;
			}

		/// <summary>Is this something out of the TagDB</summary>
		public bool IsTagDbTag
			{
			get;
			protected set;
			}

		/// <summary>The path for the JdeCompiler</summary>
		public string JdePath
			{
			get
				{
				if (IsTagDbTag)
					return Namespace + "." + Name;

				return Name;
				}
			}

		public override object Value
			{
			get { return JdePath; }
			}

		public override bool IsStaticValue
			{
			get { return false; }
			}

		public override string DisplayName
			{
			get { return DisplayTypeName; }
			}

		public override string TypeName
			{
			get { return XmlTypeName; }
			}

		#endregion

		#region Construction

		public TagValue()
			{
			}

		#endregion

		#region Instance Methods

		#region Static Creation

		public static TagValue Create(JVTag jvTag, Project project)
			{
			TagValue tag = Create(jvTag.Source, project);
			if (tag == null)
				return null;

			// Name wont be set through project parsing
			if (!tag.IsTagDbTag)
				tag.Name = jvTag.Name;

			return tag;
			}

		/// <summary>
		/// Creates a Tagvalue from a String-Represenation e.g.
		/// <para>Tag: Container1.Element1</para>
		/// <para>Tag: MyNamespace.Path1.Tag2</para>
		/// </summary>
		/// <returns>The newly created TagValue</returns>
		public static TagValue Create(string text, Project project)
			{
			// Sanity check
			if (string.IsNullOrWhiteSpace(text))
				return null;

			if (project == null)
				Trace.WriteLine("TagValue.Create -> No project!");

			// create empty container
			var tagValue = new TagValue
				               {
					               Project = project
				               };

			// Is text itself a tag?
			if (TagValidator.IsTag(text))
				{
				if (!tagValue.InitFromTag(text))
					return null;

				return tagValue;
				}

			string value;
			// Is this TagValue ?
			if (CheckTypeInfo(text, DisplayTypeName, out value))
				{
				// value is Tag?
				if (TagValidator.IsTag(value))
					{
					if (!tagValue.InitFromTag(value))
						return null;

					return tagValue;
					}

				// value must be TagDB-Mgr Source
				if (tagValue.InitFromTagDbMgrName(value))
					return tagValue;
				}

			Trace.WriteLine("TagValue.Create -> Failed to create Tag from: " + text);

			// Everything failed -> Escape route return null
			return null;
			}

		#endregion

		#region Additional Typeinformation

		public override string ToString()
			{
			if (IsTagDbTag)
				return base.ToString();

			return DisplayName + TypeSeparator + Name;
			}

		#endregion

		#region Initialization

		/// <summary>
		/// Inits a Tag from a given text
		/// </summary>
		/// <param name="text">String rep. of TagSource tag.Name </param>
		/// <returns>success-Flag</returns>
		private bool InitFromTag(string text)
			{
			// Communication or TagDB-Mgr tag?
			if (TagDbTagValidator.IsTagDbSource(text))
				return InitFromTagDbSource(text);

			return CommServiceTagValidator.IsCommunicationServiceSource(text)
					&& InitFromCommunicationSource(text);
			}

		/// <summary>
		/// Inits a Tag from a given text
		/// </summary>
		/// <param name="text">String rep. of TagSource tag.Name </param>
		/// <returns>success-Flag</returns>
		private bool InitFromCommunicationSource(string text)
			{
			Match myMatch = CommServiceTagValidator.CommunicationServiceSourceValidator.Match(text);
			if (myMatch.Success)
				{
				Source = text;
				Name = text;
				return true;
				}

			Trace.WriteLine("TagValue.InitFromTag -> Text: " + text + " is  NO Communication Source");
			return false;
			}

		/// <summary>
		/// Inits a Tag from a given text -> TagDB-Mgr-Namespace-TagName_LocalizedString
		/// </summary>
		/// <param name="text">String rep. of TagSource tag</param>
		/// <returns>success-Flag</returns>
		private bool InitFromTagDbSource(string text)
			{
			Match myMatch = TagDbTagValidator.TagDbSourceValidator.Match(text);
			if (!myMatch.Success)
				{
				Trace.WriteLine("TagValue.InitFromTag -> Text: " + text + " is  NO TagDb Source");
				return false;
				}

			IsTagDbTag = true;

			// Get the namespace from the tag source e.g. this is the root project namespace
			Group nsGroup = TagDbTagValidator.GetNamespaceGroup(myMatch);
			if (nsGroup == null || !nsGroup.Success)
				{
				Trace.WriteLine("TagValue.InitFromTagDbMgrSource -> Text: " + text + " Found no namesspace");
				return false;
				}

			// Get the name from tag source -> namespace removed
			Group tagGroup = TagDbTagValidator.GetNameGroup(myMatch);
			if (tagGroup == null || !tagGroup.Success)
				{
				Trace.WriteLine("TagValue.InitFromTagDbMgrSource -> Text: " + text + " Found no TagDescription");
				return false;
				}

			Namespace = nsGroup.Value;
			Name = tagGroup.Value;

			// Convert TagDB tag to tag source
			Source = CommServiceTagValidator.FromTagDbSource(Namespace, Name);

			if (string.IsNullOrWhiteSpace(Namespace) || string.IsNullOrWhiteSpace(Name))
				Trace.WriteLine("TagValue.InitFromTagDbMgrSource -> Text: " + text + " Failed to init Tag");

			return !string.IsNullOrWhiteSpace(Namespace) && !string.IsNullOrWhiteSpace(Name);
			}

		private bool InitFromTagDbMgrName(string value)
			{
			if (Project == null)
				return false;

			var item = Project.FindTagDbItemFromPath(value);

			if (item != null)
				{
				item.ComputeItem();

				IsTagDbTag = true;
				Namespace = item.Scope.Name;
				Name = item.GetFullTreePathName(false);
				Source = CommServiceTagValidator.FromTagDbSource(Namespace, Name);
				return true;
				}

			Trace.WriteLine("TagValue.InitFromTagDbMgrName -> Failed to find TagDBitem: " + value);
			return false;
			}

		#endregion

		#region Comparison and Copy

		/// <summary>
		/// Compares for equality
		/// </summary>
		public bool Equals(TagValue other)
			{
			// Sanity check
			if (ReferenceEquals(null, other))
				return false;

			// Same references means Equals is true
			if (ReferenceEquals(this, other))
				return true;

			// first compare base class
			if (base.Equals(other))
				{
				// Compare all other members too
				if (other.IsTagDbTag.Equals(IsTagDbTag))
					if (Equals(other.Name, Name))
						return Equals(other.Namespace, Namespace);
				}

			return false;
			}

		/// <summary>
		/// Compare two objects for equality
		/// </summary>
		public override bool Equals(object obj)
			{
			// Sanity check
			if (ReferenceEquals(null, obj))
				return false;

			// Same references means Equals is true
			if (ReferenceEquals(this, obj))
				return true;

			// don't compare derived classes!!
			return Equals(obj as TagValue);
			}

		public override int GetHashCode()
			{
			unchecked
				{
				int result = base.GetHashCode();
				result = (result * 397) ^ (Name != null ? Name.GetHashCode() : 0);
				result = (result * 397) ^ (Namespace != null ? Namespace.GetHashCode() : 0);
				result = (result * 397) ^ IsTagDbTag.GetHashCode();
				return result;
				}
			}

		#endregion

		#region Xml

		public override void ReadXml(XmlNode myNode)
			{
			base.ReadXml(myNode);

			var xmlElement = myNode as XmlElement;
			if (xmlElement == null)
				throw new InvalidCastException("XmlNode to XmlElement!");

			// Extract the path from the xml node

			// normal comm source path
			if (!InitFromTag(xmlElement.GetAttribute("Value")))
				throw new XmlException("Invalid xml source");

			if (!IsTagDbTag)
				{
				// Namespace name
				string nameText = xmlElement.GetAttribute("Name", xmlElement.NamespaceURI);
				if (!string.IsNullOrWhiteSpace(nameText))
					Name = nameText;
				}
			}

		public override XmlElement WriteXml(XmlNode parentNode)
			{
			XmlElement myNode = base.WriteXml(parentNode);
			if (myNode == null)
				return null;

			myNode.SetAttribute("Value", Convert.ToString(Source, CultureInfo.InvariantCulture));

			// Add the Namespace name -> Info only, no functionality
			if (!IsTagDbTag)
				myNode.SetAttribute("Name", Name);

			return myNode;
			}

		public override ValueItem Clone()
			{
			var newValue = Create(Source, Project);
			newValue.Name = Name;

			return newValue;
			}

		#endregion

		#endregion
		}
	}
