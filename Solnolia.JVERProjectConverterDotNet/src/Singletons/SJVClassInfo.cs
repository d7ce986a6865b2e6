/*
 * Pairs a template name with a new class name in two public string fields.
 */
namespace Solnolia.JVERProjectConverterDotNet.Singletons
{
    struct SJVClassInfo
    {
        public string m_strTemplateName;
        public string m_strNewClassName;
    }
}
