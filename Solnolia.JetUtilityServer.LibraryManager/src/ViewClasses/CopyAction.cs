/*
 * Answers to a copy: cancel it, or save both, replace or discard, each for one item or for all.
 */
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;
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
