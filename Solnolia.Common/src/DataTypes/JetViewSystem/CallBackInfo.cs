/*
 * COM-visible codes that select which information request a callback serves. The values are
 * explicit and are seen across the COM boundary, so renumbering a member changes what external
 * callers receive.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Common.DataTypes.JetViewSystem
{
    [ComVisible(true)]
    public enum CallBackInfo
    {
        InfoCheckImageType = 1,

        InfoGetEventAttributeValues = 2,

        InfoIsComponentEnabled = 3,

        InfoIsEnabled = 4,
        InfoCsQueryNode = 5,
        InfoCsQueryNodes = 6,
        InfoCheckFont = 7,
        InfoCheckLineStyle = 8,
        InfoCheckHatchStyle = 9,
        InfoCheckDynamic = 10,
        InfoGetCsTemplatePath = 11,
        
        // is undefined: 12
        InfoGetAttribute = 13,
        InfoConvertPlatformId = 14,
        InfoGetKeyCode = 15,
        InfoGetIdentifierFromClass = 16,
    }
}
