/*
 * Gives key and target names fixed int codes; only keyTextImage is zero, the enum's default value.
 */
namespace Solnolia.JVERProjectConverterDotNet.Utils
{
    enum JVResourceKeyPropertyID : int
    {
        keyTextImage = 0x0,
        targetBackground = 0x10034,
        targetText = 0x113A1,
        targetImage = 0x113D2,
        targetInpuDlgLabel = 0x113DB
    }
}
