using System;
using Solnolia.Common.Components.Reflection;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate
{
    /// <summary>
    /// Definition of VariablesDecl.xsd->DataModelXMLTags.RegisterDataTypes element which my
    /// enum definition STXItemType should have
    /// </summary>
    [ComVisible(false)]
    public static class RegisterDataTypeDefinitions
    {
        /// <summary>
        /// Element name of the this element
        /// </summary>
        public const string ElementName = "RegisterDataTypes";

        /// <summary>
        /// Attribute name of RegisterDB identifier
        /// </summary>
        public const string ControllerDataTypeAttributeName = "DataType";

        /// <summary>
        /// Attribute name  to give a answer if such a element needs its own size attrbute
        /// </summary>
        public const string SizeAttributeName = "Size";

        /// <summary>
        /// Attribute name  to give a answer if such a element needs different display name for write access
        /// </summary>
        public const string DisplayNameAttribute = "DisplayName";

        /// <summary>
        /// Attribute name  to give a answer if such a element should be responsible for iterating into subnodes
        /// </summary>
        public const string IsLeafAttributeName = "IsLeaf";

        /// <summary>
        /// Default value of DisplayName.
        /// </summary>
        public const string DefaultDisplayNameValue = "STXItemType";
    }

    /// <summary>
    /// Register Standard types for the TargetAccess-> controller access
    /// </summary>
    [ComVisible(false)]
    public enum STXItemType
    {
        None = 0,
        Flag,
        Bool,
        Bit,
        Int,
        Float,
        String,
        Input,
        Output,
        Scope,
        Struct,
        Bits,
        Array
    }
}
