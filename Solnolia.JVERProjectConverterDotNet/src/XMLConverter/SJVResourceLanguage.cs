/*
 * Holds a language name and its locale ID as two public string fields.
 */
using BI = System.Reflection.BindingFlags;

namespace Solnolia.JVERProjectConverterDotNet.XMLConverter
{
    struct SJVResourceLanguage
    {
        public string m_strLanguageName;
        public string m_strLocaleID;
    }
}
