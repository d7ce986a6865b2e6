/*
 * Static holder for alarm service naming constants, plus nested enums for dialog modality and
 * VisuVarModes.
 */
using Solnolia.Common.Components.Reflection;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    [ComVisible(false)]
    public static class AlarmServiceConstantValues
    {
        public const string AlarmCommServiceNamePart = "AlarmService_";

        public const string AlarmCommGroupNamePart = "PF_";

        public const string AlarmCommServiceFileExtension = "_AS";

        /// <summary>
        /// Equals AlarmCommServiceFileExtension followed by ".jcs".
        /// </summary>
        public const string AlarmCommServiceFileNameExtension = "_AS.jcs";

        [ComVisible(false)]
        public enum DialogMode
        {
            [EnumDescription("None")]
            No = 0,

            [EnumDescription("Modal")]
            Modal,

            [EnumDescription("Non-Modal")]
            NotModal
        }

        [ComVisible(false)]
        public enum VisuVarModes
        {
            No = 0,

            Yes_SetAlarmText,

            Yes_SetAcknowledgeText,

            /// <summary>
            /// Yes_SetBoth is 3, the bitwise OR of the two single modes, although the enum has no
            /// Flags attribute.
            /// </summary>
            Yes_SetBoth
        }
    }
}
