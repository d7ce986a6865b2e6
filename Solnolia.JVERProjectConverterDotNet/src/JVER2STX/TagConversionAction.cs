/*
 * Lists the two actions a tag conversion can take: delete or rename.
 */
namespace Solnolia.JVERProjectConverterDotNet.JVER2STX
{
	internal enum TagConversionAction
	{
		deleteTag,
		renameTag
	}
}
