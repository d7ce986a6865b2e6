using System;

namespace Solnolia.Common.ProductVersionInfo
{
    public class VersionInfo
    {
        /// <summary>
        /// current product version
        /// </summary>
        public const string ProductVersion = "3.3.6.2966";


        /// <summary>
        /// name of the manufacturer
        /// </summary>
        public const String Companyname = "Solnolia AG, Germany";


        /// <summary>
        /// copyright ownder and date end
        /// </summary>
        public const String Copyright = "Copyright (c) 2013, Solnolia AG";


        /// <summary>
        /// name of the product
        /// </summary>
        public const String Product = "JetViewSoft";

        

    }
}
