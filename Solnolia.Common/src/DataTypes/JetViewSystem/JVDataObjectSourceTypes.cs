/*
 * Constant strings naming drag-and-drop data formats, plus the opening and closing markers of a
 * JVS-Control element.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.Common.DataTypes.JetViewSystem
{
    [ComVisible(false)]
    [Serializable]
    public struct JVDataObjectSourceTypes
    {
        public const string JVSDataObjectFormat = "JetViewSoft-DragInfo-XML";
        public const string JVSDataObjectFormatManaged = "JetViewSoft-DragInfo-Managed-XML";
        public const string JVSDataObjectFormatItemBase = "JetViewSoft-DragInfo-Workspace-ItemBase";
        /// <summary>
        /// The start marker stops before '&gt;', so it is also a prefix of an opening tag that
        /// carries attributes.
        /// </summary>
        public const string JVSControlDataStart = "<JVS-Control";
        public const string JVSControlDataEnd = "</JVS-Control>";

        public const string LibMgrDataObjectFormat = "LibMgrClientDataObject";
    }

}
