namespace Solnolia.JVERProjectConverterDotNet.Resources
{
    /// <summary>
    /// Product versions that bound each conversion: a project written from LOWER up to, not including,
    /// UPPER needs it. They are the versions the workspace model accepts (2.3.0.974), opens without
    /// conversion (3.0.1.1868) and writes (3.3.6.2966).
    /// </summary>
    internal static class ResProductVersions
    {
        internal const string NONEOOPROJECTSTOOOPROJECTS_LOWER = "2.3.0.974";
        internal const string NONEOOPROJECTSTOOOPROJECTS_UPPER = "3.0.1.1868";
        internal const string REMOVEDEPLOYMENTFROMPROJECTFILE_LOWER = "3.0.1.1868";
        internal const string REMOVEDEPLOYMENTFROMPROJECTFILE_UPPER = "3.3.6.2966";
        internal const string UPDATEISODEVICECONFIGURATION_LOWER = "3.0.1.1868";
        internal const string UPDATEISODEVICECONFIGURATION_UPPER = "3.3.6.2966";
        internal const string UPDATEISOPOLYGONANDLINEPOINTS_UPPER = "3.3.6.2966";
    }
}
