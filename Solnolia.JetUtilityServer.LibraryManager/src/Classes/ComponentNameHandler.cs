using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Solnolia.JetUtilityServer.LibraryManager.Classes
{
    /// <summary>
    /// Names of library components: which are valid, and a free one where the preferred is taken.
    /// </summary>
    public static class ComponentNameHandler
    {
        private const string FirstCopyPrefix = "Copy_of_";
        private const string OtherCopyPrefix = "Copy({0})_of_";

        /// <summary>
        /// A name is valid when it is not blank and can stand as a file name and as one step of a component path.
        /// </summary>
        public static bool IsValidComponentName(string name)
        {
            return !string.IsNullOrWhiteSpace(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && !name.Contains(LibraryFileInfo.DefaultComponentPathDelimiter);
        }

        /// <summary>
        /// Returns the preferred name (the fallback where it is blank) when no used name equals it
        /// ignoring case; otherwise Copy_of_name, then Copy(2)_of_name, Copy(3)_of_name and so on.
        /// </summary>
        public static string CheckName(IEnumerable<string> usedNames, string preferredName, string fallbackName)
        {
            var name = string.IsNullOrWhiteSpace(preferredName) ? fallbackName : preferredName;
            var used = new HashSet<string>(usedNames ?? Enumerable.Empty<string>(), StringComparer.CurrentCultureIgnoreCase);
            if (!used.Contains(name)) return name;
            var candidate = FirstCopyPrefix + name;
            for (var counter = 2; used.Contains(candidate); counter++)
            {
                candidate = string.Format(OtherCopyPrefix, counter) + name;
            }
            return candidate;
        }
    }
}
