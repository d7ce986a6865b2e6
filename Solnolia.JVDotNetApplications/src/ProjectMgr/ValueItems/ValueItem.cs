using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems
	{
	/// <summary>
	/// Use this for data which is distributed throw the user interface
	/// </summary>
	[ComVisible(false)]
	public abstract class ValueItem : IEquatable<ValueItem>, IDisposable
		{
		#region Consts and Readonly Fields

		public const string TypeSeparator = ": ";

		public static readonly ValueItem Empty = StringValue.Create(string.Empty);

		#endregion

		#region Fields

		protected bool _disposed;

		#endregion

		#region Properties

		public abstract object Value { get; }

		public abstract bool IsStaticValue { get; }

		/// <summary>The name of this object type in xml</summary>
		public virtual string TypeName
			{
			get { return string.Empty; }
			}

		/// <summary>User readable name of this object type</summary>
		public virtual string DisplayName
			{
			get { return string.Empty; }
			}

		#endregion

		#region Interface IDisposable

		/// <summary>free used memory</summary>
		public virtual void Dispose()
			{
			if (!_disposed)
				_disposed = true;
			}

		#endregion

		#region Static Methods

		/// <summary>
		/// Creates an value item from an xml node
		/// </summary>
		/// <exception cref="NotSupportedException">If the overgiven node can not be read</exception>
		public static ValueItem Create(XmlNode myNode)
			{
			// Sanity check
			if (myNode == null)
				throw new NullReferenceException("myNode");

			ValueItem item;

			switch (myNode.Name)
				{
				case "Numeric":
					item = new NumericValue();
					break;

				case "String":
					item = new StringValue();
					break;

				case "Resource":
					item = new ResourceValue();
					break;

				case TagValue.XmlTypeName:
					item = new TagValue();
					break;

				case DynamicValue.XmlTypeName:
					item = new DynamicValue();
					break;

				default:
					throw new NotSupportedException("Overgiven node not supported: " + myNode.Name);
				}

			item.ReadXml(myNode);

			return item;
			}

		/// <summary>
		/// Converts a passed text in the form "TypeName: 1" to the correct
		/// <see cref="ValueItem"/> -> e.g. NumericValue Create(string value)
		/// </summary>
		/// <returns>
		/// The selected ValueItem with initialized value or null if failed
		/// </returns>
		public static ValueItem Create(string text, Project project)
			{
			// Sanity check
			if (string.IsNullOrWhiteSpace(text))
				return null;

			if (project == null)
				Trace.WriteLine("ValueItem::Create --> No project available");

			ValueItem myValueItem;

			if (HasTypeInfo(text))
				{
				// Is text a TagValue or StxTree item?
				myValueItem = TagValue.Create(text, project);
				if (myValueItem != null)
					return myValueItem; // yes -> create success :)

				myValueItem = ResourceValue.Create(text); // Is it a ResourceValue ?
				if (myValueItem != null)
					return myValueItem; // yes -> create success :)

				myValueItem = DynamicValue.Create(text); // Is it a DynamicValue ?
				if (myValueItem != null)
					return myValueItem; // yes -> create success :)
				}

			myValueItem = NumericValue.Create(text); // can it be a NumericValue ?
			if (myValueItem != null)
				return myValueItem; // yes -> create success :)

			myValueItem = StringValue.Create(text); // Is it a simple StringValue ?
			return myValueItem; // create success or not -> we don't care any longer
			}

		#endregion

		#region Methods

		public override string ToString()
			{
			if (Value == null)
				return string.Empty;

			return DisplayName + TypeSeparator + Value;
			}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Checks whether the given text contains type information
		/// </summary>
		protected static bool HasTypeInfo(string text)
			{
			// Sanity check
			if (string.IsNullOrWhiteSpace(text))
				return false;

			return text.IndexOf(TypeSeparator) > 1;
			}

		/// <summary>
		/// Checks whether the given string informations match
		/// a Type-Value scheme and return the value
		/// </summary>
		protected static bool CheckTypeInfo(string text, string typeInfo, out string value)
			{
			// Has Type-Value-Text the type information?
			if (text.StartsWith(typeInfo + TypeSeparator))
				{
				value = text.Substring(typeInfo.Length + TypeSeparator.Length - 1).Trim();

				// Has Type-Value-Text a value?
				return !string.IsNullOrWhiteSpace(value);
				}

			value = null;
			return false;
			}

		/// <summary>
		/// Splits a text that has a TYPE: Value structure
		/// <para>e.g. NumericValue: 1 wil be split into NumericValue and 1</para>
		/// </summary>
		/// <param name="text">The text to split e.g. NumericValue: 1</param>
		/// <param name="typeInfo"></param>
		/// <param name="value"></param>
		/// <returns>Success</returns>
		protected static bool SplitTypedString(string text, out string typeInfo, out string value)
			{
			typeInfo = null;
			value = null;

			// Sanity check
			if (string.IsNullOrWhiteSpace(text))
				return false;

			int typeSeperatorIndex = text.IndexOf(TypeSeparator);
			if (typeSeperatorIndex < 0)
				{
				value = text;
				return true;
				}

			// -> No Type-Value-Text or not enough space for seperator
			if (typeSeperatorIndex < 1 || typeSeperatorIndex >= text.Length - ValueItem.TypeSeparator.Length)
				return false;

			// Extract the value from the text
			value = text.Substring(typeSeperatorIndex + 1).Trim();

			// Extract the TypeInfo string from the text
			typeInfo = text.Substring(0, typeSeperatorIndex).Trim();

			// Has Type-Value-Text a value?
			return !string.IsNullOrWhiteSpace(value);
			}

		/// <summary>
		/// Writes this object into xml
		/// </summary>
		public virtual XmlElement WriteXml(XmlNode parentNode)
			{
			// Sanity check
			if (parentNode == null || parentNode.OwnerDocument == null)
				throw new ArgumentNullException("parentNode");

			var node = parentNode.OwnerDocument.CreateElement(TypeName);
			parentNode.AppendChild(node);

			node.SetAttribute("Value", Convert.ToString(Value, CultureInfo.InvariantCulture));

			return node;
			}

		/// <summary>
		/// Reads the value from Xml
		/// </summary>
		public virtual void ReadXml(XmlNode myNode)
			{
			// Sanity check
			if (myNode == null)
				throw new ArgumentNullException("myNode");
			}

		/// <summary>
		/// Clone this object.
		/// </summary>
		/// <returns>A new Value object</returns>
		public virtual ValueItem Clone()
			{
			return null;
			}

		/// <summary>
		/// Compares for equality
		/// </summary>
		public bool Equals(ValueItem other)
			{
			// Sanity check
			if (ReferenceEquals(null, other))
				return false;

			// Same references means Equals is true
			if (ReferenceEquals(this, other))
				return true;

			// Compare two objects
			return GetType().Equals(other.GetType()) && Equals(Value, other.Value);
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
			return obj.GetType().Equals(GetType())
				   && Equals((ValueItem)obj);
			}

		public override int GetHashCode()
			{
			return Value == null
				       ? 0
				       : Value.GetHashCode();
			}
		#endregion
		}
	}
