using System;

namespace Solnolia.JetUtilityServer.LibraryManager
{
    /// <summary>
    /// What the caller tells the library manager about itself: the window that owns the dialogs,
    /// the author and company of new components and the path separator it shows.
    /// </summary>
    public class JvsContext
    {
        public IntPtr JvsHwnd { get; set; }

        public string Author { get; set; }

        public string Company { get; set; }

        public string PathSeparator { get; set; }
    }
}
