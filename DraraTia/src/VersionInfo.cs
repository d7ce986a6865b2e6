namespace DraraTia
{
   public class VersionInfo
   {
      /// <summary>
      /// Consts are compiled into callers, so other assemblies need rebuilding after edits.
      /// </summary>
      public const string ProductVersion = "1.8.0.3412";
      public const string Companyname  = "Northwind Systems, Germany";
      public const string Copyright = "Copyright (c) 2013, Northwind Systems";
   }
}
