/*
 * Configuration kinds. unknown is 0, so it is the default value.
 */
namespace Solnolia.Common.DataTypes.JetViewSystem
{
    public enum EnumAppConfig
    {
        unknown,
        JVSDebug,
        JVSRelease,
        ISODebug,
        ISORelease,
    }
}
