/*
 * Describes one grid property defined at runtime: its row, name, type, category, optional
 * description and default value, editor and converter type names, and extra attributes. The
 * constructors chain into the six-argument one, which sets every core field, clears Attributes and
 * turns native change notification on. UniqueID joins category and name into the key that value
 * tables use. PropertySpecEventArgs carries a spec together with a value that handlers may
 * replace.
 */
using System;
using System.Drawing.Design;
using System.Reflection;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties
{
    public class PropertySpec
    {
		/// <summary>
		/// Leaves every property at its default, so Name, Category and Row are null and
		/// SendNativeChangeEvent is false.
		/// </summary>
		internal PropertySpec()
		{}
        #region Constructor
		/// <summary>
		/// Construct a PropertySpec
		/// </summary>
		/// <param name="row"></param>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <param name="category"></param>
        public PropertySpec(Row row, string name, Type type, string category)
            : this(row, name, type, category, null, null)
		{
		}

		/// <summary>
		/// Construct a PropertySpec with Description
		/// </summary>
		/// <param name="row"></param>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <param name="category"></param>
		/// <param name="description"></param>
        public PropertySpec(Row row, string name, Type type, string category, string description)
            : this(row, name, type, category, description, null)
		{
		}

		/// <summary>
		/// Construct a PropertySpec with Description and default value
		/// </summary>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <param name="category"></param>
		/// <param name="description"></param>
		/// <param name="defaultValue"></param>
        public PropertySpec(Row row, string name, Type type, string category, string description, object defaultValue)
		{
			Row = row;
			Name = name;
			Type = type;  
			Category = category;
			Description = description;
			DefaultValue = defaultValue;
			// Starting with no attributes lets AddAttribute build the array on its first call.
			Attributes = null;

            //by default any changes to the property spec should be notified
            SendNativeChangeEvent = true;
		}

		/// <summary>
		/// Construct a PropertySpec with Description and default value and a custom editor
		/// </summary>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <param name="category"></param>
		/// <param name="description"></param>
		/// <param name="defaultValue"></param>
		/// <param name="editor"></param>
		public PropertySpec(Row row, string name, Type type, string category, string description, object defaultValue, string editor, string typeConverter)
            : this(row, name, type, category, description, defaultValue)
		{
			EditorTypeName = editor;
			ConverterTypeName = typeConverter;

            //by default any changes to the property spec should be notified
            SendNativeChangeEvent = true;
		}
        #endregion

		/// <summary>
		/// Gets or sets the attributes.
		/// </summary>
		/// <value>The attributes.</value>
        public System.Attribute[] Attributes
        { get; set; }

		/// <summary>
		/// Append an attribute to the Attributes array
		/// </summary>
		/// <param name="newAttribute"></param>
        public void AddAttribute(System.Attribute newAttribute)
		{
			if (newAttribute == null)
				throw new ArgumentNullException("newAttribute");

			// The array is never grown in place: each call copies into a new array one longer, so
			// an array read earlier from Attributes keeps its old contents.
			System.Attribute[] a = Attributes;
			System.Attribute[] n = null;

			if (a == null)
			{
				n = new Attribute[] { newAttribute };
			}
			else
			{
				n = new Attribute[a.Length + 1];
				a.CopyTo(n, 0);
				n[a.Length] = newAttribute;
			}

			Attributes = n;
		}

		/// <summary>
		/// Gets or sets the category.
		/// </summary>
		/// <value>The category.</value>
        public string Category
        { get; internal set; }

        public string ConverterTypeName
        { get; internal set; }

        public object DefaultValue
        { get; internal set; }

        public string Description
        { get; internal set; }

        public string EditorTypeName
        { get; internal set; }

        public string Name
        { get; internal set; }

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>The type.</value>
        public Type Type
        { get; set; }

        /// <summary>
        /// For category "Motor" and name "Speed" the key is "Motor.Speed". A null category gives
        /// ".Speed", and two specs with the same category and name share one key.
        /// </summary>
        public string UniqueID
        {
            get { return Category + "." + Name; }
        }

        public Row Row
        { get; internal set; }

        public bool SendNativeChangeEvent
        { get; set; }
        /// <summary>
        /// No constructor sets this, so it starts false while SendNativeChangeEvent starts true.
        /// </summary>
        public bool SendManagedChangeEvent
        { get; set; }
        public object Tag
        { get; set; }
    }

    /// <summary>
    /// Adds a PropertyInfo and a DataObject. It has only the implicit parameterless constructor, so
    /// row, name and category stay unset and both new properties start null.
    /// </summary>
    public class ManagedPropertySpec : PropertySpec
    {
        public PropertyInfo Property
        { get; set; }
        public object DataObject
        { get; set; }
    }

    public class PropertySpecEventArgs : EventArgs
	{
        private PropertySpec property;
        private object val;

        public PropertySpecEventArgs(PropertySpec property, object val)
		{
			this.property = property;
			this.val = val;
		}

        public PropertySpec Property
        {
            get { return property; }
        }

        /// <summary>
        /// Settable so a handler can supply the value: PropertyTable fills it on get and reads it
        /// back on set.
        /// </summary>
        public object Value
        {
            get { return val; }
            set { val = value; }
        }
	}
}
