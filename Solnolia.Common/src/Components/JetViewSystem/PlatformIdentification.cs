using System;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.Common.Components.JetViewSystem
{
    /// <summary>
    /// Superclass for the platformIdentificaltion
    /// </summary>
    public static class PlatformIdentification
    {
        /// <summary>
        /// Returns true if the given pf type is a jver type
        /// </summary>
        /// <param name="ePlatformType">Displaymode</param>
        /// <param name="bIncludeSTXS">Include the STX S platform</param>
        /// <returns>Returns true if the given enum is a JVER type</returns>
        public static bool IsJVERPlatform(PlatformType ePlatformType, bool bIncludeSTXS)
        {
            var jVER = ePlatformType.Equals(PlatformType.pfJVER_PC)
                       || ePlatformType.Equals(PlatformType.pfJVER_CE)
                       || ePlatformType.Equals(PlatformType.pfJVER_STX_PC)
                       || ePlatformType.Equals(PlatformType.pfJVER_STX_CE);
            if (bIncludeSTXS)
                jVER |= ePlatformType.Equals(PlatformType.pfJVER_STX_S);

            return jVER;
        }

        /// <summary>
        /// Returns true if the given pf type is a jver CE platform
        /// </summary>
        /// <param name="ePlatformType">Displaymode</param>
        /// <param name="bIncludeSTXS">Include the STX S platform</param>
        /// <returns>Returns true if the given enum is a JVER CE type</returns>
        public static bool IsJVERCEPlatform(PlatformType ePlatformType, bool bIncludeSTXS)
        {
            var jVERCE = ePlatformType.Equals(PlatformType.pfJVER_CE)
                        || ePlatformType.Equals(PlatformType.pfJVER_STX_CE);
            if (bIncludeSTXS)
                jVERCE |= ePlatformType.Equals(PlatformType.pfJVER_STX_S);

            return jVERCE;
        }

        /// <summary>
        /// Returns true if the given pf type is an ISO platform
        /// </summary>
        /// <param name="ePlatformType">Displaymode</param>
        /// <param name="bIncludeSTXS">Include the STX S platform</param>
        /// <returns>Returns true if the given enum is an ISO type</returns>
        public static bool IsISOPlatform(PlatformType ePlatformType, bool bIncludeSTXS)
        {
            var isISO = ePlatformType.Equals(PlatformType.pfISO_11783_6_L3_2004)
                        || ePlatformType.Equals(PlatformType.pfISO_11783_6_L4_2009) || ePlatformType.Equals(PlatformType.pfISO_11783_6_L5_2010);
            if (bIncludeSTXS)
                isISO |= ePlatformType.Equals(PlatformType.pfJVER_STX_S);

            return isISO;
        }

        /// <summary>
        /// Returns true if the given pf type is an STX platform
        /// </summary>
        /// <param name="ePlatformType">Displaymode</param>
        /// <param name="bIncludeSTXS">Include the STX S platform</param>
        /// <returns>Returns true if the given enum is an STX type</returns>
        public static bool IsSTXPlatform(PlatformType ePlatformType, bool bIncludeSTXS)
        {
            var isSTX = ePlatformType.Equals(PlatformType.pfJVER_STX_PC)
                        || ePlatformType.Equals(PlatformType.pfJVER_STX_CE);
            if (bIncludeSTXS)
                isSTX |= ePlatformType.Equals(PlatformType.pfJVER_STX_S);

            return isSTX;
        }
    }
}
