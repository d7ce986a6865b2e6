/*
 * Holds a parameter's name and type as two public strings, which default to null.
 */
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERProjectConverterDotNet.Resources;
using Solnolia.JVERProjectConverterDotNet.Utils;
using Solnolia.JVERProjectConverterDotNet.XMLConverter;


namespace Solnolia.JVERProjectConverterDotNet.Singletons
{
	internal struct CJVConditionalParam
	{
		public string m_strParamName;
		public string m_strParamType;
	}
}
