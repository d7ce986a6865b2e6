namespace Solnolia.JVWorkspace
{
    /// <summary>
    /// A language of a resource file (//Languages/Language): its name and locale id.
    /// </summary>
    public class JVResourceLanguage
    {
        public JVResourceLanguage(string name, int localeId)
        {
            Name = name;
            LocaleId = localeId;
        }

        public string Name { get; private set; }

        public int LocaleId { get; private set; }
    }
}
