/*
 * Declares three enums whose members all carry explicit, consecutive integer values from zero, so
 * each member's number stays fixed even if members are reordered.
 */
using System;

namespace Solnolia.JVERProjectConverterDotNet.Singletons
{
    /// <summary>
    /// ctUndefined is 0, the default for any enum field, so an unset field of this type reads as
    /// undefined.
    /// </summary>
    enum JVClassType
    {
        ctUndefined = 0,
        ctDataMask = 1,
        ctLine = 2,
        ctRectangle = 3,
        ctEllipse = 4,
        ctPolygon = 5,
        ctText = 6,
        ctImage = 7,
        ctButton = 8,
        ctEdit = 9,
        ctCheckbox = 10,
        ctListbox = 11,
        ctCombobox = 12,
        ctGroup = 13,
        ctFrame = 14,
        ctXYGraph = 15,
        ctGrid = 16,
        ctMeter = 17,
        ctArc = 18,
        ctMacro = 19,
        ctFontAttributes = 20,
        ctLineAttributes = 21,
        ctFillAttributes = 22,
        ctProxy = 23,
        ctDummy_MaskImage = 24,
    }

    /// <summary>
    /// The blank lines only group members visually; the numbering still runs without a gap from 0
    /// to 16.
    /// </summary>
    enum JVConversionItem
    {
        Converter = 0,
        Mask = 1,
        ObjectpoolWriter = 2,
        ObjectPoolCompressor = 3,
        PageID = 4,
        Project = 5,
        Resource = 6,
        Utility = 7, 
        Workspace = 8,
        Hardware = 9,
        JVERDevice = 10,
        JVERDevicePC = 11,
        JVERDeviceCE = 12,

        ResourceConsistencyCheck = 13,

        ISODevice = 14,
        ObjectPool = 15,
        CommService = 16,
    }

    /// <summary>
    /// Members are listed alphabetically, and their values follow that order from 0 to 11.
    /// </summary>
    enum JVMessagetype
    {
        Enumerate = 0,
        Error = 1,
        ErrorSolution = 2,
        Exception = 3,
        Message = 4,
        NewLine = 5,
        Result = 6,
        Start = 7,
        StartCheck = 8,
        Stop = 9,
        StopCheck = 10,
        Warning = 11,
    }
}
