using System.Windows.Forms.VisualStyles;
using JetControlsLib.Properties;
using System.Windows.Forms;
using JetControlsLib;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;

namespace Solnolia.JetUtilityServer.LibraryManager.ViewClasses
{
    internal enum CopyAction
    {
        CancelCopy,
        SaveBothSingle,
        SaveBothAll,
        ReplaceSingle,
        ReplaceAll,
        DiscardSingle,
        DiscardAll,
    }
}
