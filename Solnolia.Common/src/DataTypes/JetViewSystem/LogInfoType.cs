/*
 * COM-visible log message kinds with explicit values 0 to 6. InfoUnknown is 0, which makes it the
 * default.
 */
namespace Solnolia.Common.DataTypes.JetViewSystem
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum LogInfoType
    {
        InfoUnknown = 0,
        InfoNormal = 1,
        InfoWarning = 2,
        InfoError = 3,
        InfoFinished = 4,
        InfoAbortion = 5,
        InfoDebug = 6,
    }
}
