/*
 * COM-visible deployment targets with explicit values 0 to 2. IDeploymentOptions.GetTargetType
 * returns one of these.
 */
using Solnolia.Common.Components.Reflection;
using System.Runtime.InteropServices;

namespace Solnolia.Common.DataTypes.Properties
{
    [ComVisible(true)]
    public enum DeploymentTargetType
    {
        [EnumDescription("Filesystem")]
        eFilesystem = 0,
        [EnumDescription("ActiveSync")]
        eActiveSync = 1,
        [EnumDescription("FTP")]
        eFTP = 2
    }

}
