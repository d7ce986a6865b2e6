using System;
using System.Security;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Reflection;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems
	{
	public class DynamicValue : ValueItem, IEquatable<DynamicValue>
		{
		#region Consts and Readonly Fields

		internal const string XmlTypeName = "Dynamic";

		#endregion

		#region Fields

		private string _valueDisplayName;

		private string _valueTypeDisplayName;

		private string _valueTypeName;

		#endregion

		#region Properties

		internal static Type[] DynamicTypes
			{
			get;
			set;
			}

		public object DynValue
			{
			get;
			set;
			}

		public override object Value
			{
			get { return DynValue; }
			}

		public override bool IsStaticValue
			{
			get { return true; }
			}

		#endregion

		#region Construction

		static DynamicValue()
			{
			// Init available types
			DynamicTypes = new[] { typeof(ActiveEventDynamic) };
			}

		#endregion

		#region Instance Methods

		#region Query members of this object

		public override string TypeName
			{
			get { return XmlTypeName; }
			}

		public override string ToString()
			{
			return GetValueDisplayName();
			}

		#endregion

		#region Static Creation Methods

		/// <summary>
		/// Create a DynamicValue from a valuetext e.g. ActiveEventDynamic: ResourceErrorCode
		/// </summary>
		/// <returns>A new instance if successfull otherwise null</returns>
		internal static DynamicValue Create(string text)
			{
			// Sanity check
			if (string.IsNullOrWhiteSpace(text))
				return null;

			// Is this text a bsic valueItem ?
			string valueText;
			string typeInfo;

			if (SplitTypedString(text, out typeInfo, out valueText))
				{
				// get the correct type
				Type valueType = GetValueType(typeInfo);
				if (valueType == null)
					return null;

				// convert the text value to the correct type
				var val = JVConvert.ChangeType(valueText, valueType);

				if (val == null)
					return null;

				// create a new DynamicValue 
				return new DynamicValue { DynValue = val };
				}

			return null;
			}

		private static Type GetValueType(string text)
			{
			// Sanity check
			if (string.IsNullOrWhiteSpace(text))
				return null;

			// Compare with value types
			foreach (Type myType in DynamicTypes)
				{
				// Name comparison
				if (string.Equals(text, myType.ToDisplayName(), StringComparison.OrdinalIgnoreCase))
					return myType;

				// description name comparison
				if (string.Equals(text, myType.ToDescription(), StringComparison.OrdinalIgnoreCase))
					return myType;
				}

			return null;
			}

		internal static DynamicValue CreateActiveEventDynamic(ActiveEventDynamic dynamic)
			{
			if (dynamic == ActiveEventDynamic.None)
				return null;

			return new DynamicValue { DynValue = dynamic };
			}

		#endregion

		#region Dynamic frontend member

		public string GetValueDisplayName()
			{
			if (string.IsNullOrWhiteSpace(_valueDisplayName))
				_valueDisplayName = GetValueTypeDisplayName() + TypeSeparator + DynValue.ToDisplayName();

			return _valueDisplayName;
			}

		public string GetValueTypeDisplayName()
			{
			if (string.IsNullOrWhiteSpace(_valueTypeDisplayName))
				_valueTypeDisplayName = GetValueType().ToDisplayName();

			return _valueTypeDisplayName;
			}

		public string GetValueTypeName()
			{
			if (string.IsNullOrWhiteSpace(_valueTypeName))
				_valueTypeName = GetValueType().ToDescription();

			return _valueTypeName;
			}

		public Type GetValueType()
			{
			return DynValue.GetType();
			}

		#endregion

		#region Xml and Copy

		/// <summary>
		/// Creates an Xml stream.
		/// </summary>
		/// <param name="parentNode">The parent document</param>
		/// <returns>XML Document</returns>
		public override XmlElement WriteXml(XmlNode parentNode)
			{
			XmlElement myNode = base.WriteXml(parentNode);

			// add type information
			myNode.SetAttribute("Type", GetValueTypeName());

			return myNode;
			}

		/// <summary>
		/// Reads the value from a Xml document.
		/// </summary>
		/// <param name="myNode">Node to parse</param>
		public override void ReadXml(XmlNode myNode)
			{
			base.ReadXml(myNode);

			var xmlElement = myNode as XmlElement;
			if (xmlElement == null)
				throw new InvalidCastException("XmlNode to XmlElement!");

			string typeName = xmlElement.GetAttribute("Type");
			if (string.IsNullOrWhiteSpace(typeName))
				throw new XmlSyntaxException("Missing Atribute 'Type'");

			// Extract the value type
			Type myValueType = GetValueType(typeName);
			if (myValueType == null)
				throw new ApplicationException("cannot get Type from Name: " + typeName);

			// convert the value form text to the correct one
			string valueText = xmlElement.GetAttribute("Value");
			DynValue = JVConvert.ChangeType(valueText, myValueType);

			if (DynValue == null)
				throw new ApplicationException("cannot convert " + valueText + " to Type: " + typeName);
			}

		public override ValueItem Clone()
			{
			return new DynamicValue { DynValue = Value };
			}

		#endregion

		/// <summary>
		/// Compares for equality
		/// </summary>
		public bool Equals(DynamicValue other)
			{
			// Sanity check
			if (ReferenceEquals(null, other))
				return false;

			// Same references means Equals is true
			if (ReferenceEquals(this, other))
				return true;

			// compare 
			return base.Equals(other) && Equals(other.DynValue, DynValue);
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
			return Equals(obj as DynamicValue);
			}

		public override int GetHashCode()
			{
			unchecked
				{
				int result = base.GetHashCode();
				result = (result * 397) ^ (DynValue != null ? DynValue.GetHashCode() : 0);
				return result;
				}
			}

		#endregion
		}
	}
