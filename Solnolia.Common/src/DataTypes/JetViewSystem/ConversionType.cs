/*
 * Combinable conversion flags. Each member is a distinct bit, so compressObjectPool (4) |
 * conversionDialog (64) gives 68, and none is 0.
 */
namespace Solnolia.Common.DataTypes.JetViewSystem
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true), Flags]
    public enum ConversionType
    {
        none = 0,
        noneOOProjectsToOOProjects = 1,
        removeDeploymentFromProjectFile = 2,
        compressObjectPool = 4,
        errorInvalidFile = 8,
        updateISODeviceConfiguration = 16,
        updateISOPolygonAndLinePoints = 32,
        conversionDialog = 64,
    }
}
