/*
 * Holds the settings given to each converter: the conversion type and item, version strings, old
 * and new directory paths, the item name, start page, step and the owning project converter.
 * Because it is a struct, reading it from a property yields a copy, and a changed copy must be
 * assigned back to take effect, as the device converter does with ConversionItem.
 */
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERProjectConverterDotNet.Singletons;

namespace Solnolia.JVERProjectConverterDotNet.XMLConverter
{
    /// <summary>
    /// Initial data handed to each converter
    /// </summary>
    internal struct SJVConverterInitialData
    {
        public ConversionType ConversionType { get; set; }

        public JVConversionItem ConversionItem { get; set; }

        public string JVSProductVersion { get; set; }

        public string OldProductVersion { get; set; }

        public string OldWorkspaceDir { get; set; }

        public string OldWorkingDir { get; set; }

        public string OldMaskDir { get; set; }

        public string NewWorkspaceDir { get; set; }

        public string NewWorkingDir { get; set; }

        public string NewMaskDir { get; set; }

        public string Name { get; set; }

        public string OldResourcePath { get; set; }

        public string StartPage { get; set; }

        public int ConversionStep { get; set; }

        public CJVERProjectConverter ProjectConverterDotNet { get; set; }
    }
}
