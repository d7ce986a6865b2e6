using System;

namespace Solnolia.JVDotNetApplications.Dialogs.CommandParamSelection
{
    /// <summary>
    /// Selects the tag or OP variable a command writes to; the same page and result as the read tag
    /// dialog under its own title.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DlgSelectWriteTag : DlgSelectReadTag
    {
        public DlgSelectWriteTag(Guid guidProject)
            : base(guidProject)
        {
        }

        public override string Text
        {
            get { return "Write Tag/Variable"; }
        }
    }
}
