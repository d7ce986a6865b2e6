namespace Solnolia.Common.Components.CompilerUtils
{
    using System;
    using Solnolia.Common.Components.Generics;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Built accepted format, by enclosing the input string in quotes (if not already)
    /// </summary>
    [ComVisible(true), Guid("B371719E-D826-410D-BEC0-9E3FD09C5E70"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStxConformTokenString
    {
        /// <summary>
        /// Input can be given unformatted without quotes.
        /// The formatted output string is quoted (continues as well across lines)
        /// as expected by others expecting a correct syntax including strings.
        /// </summary>
        /// <param name="unformatted"></param>
        /// <returns></returns>
        string Build(string unformatted);
    }
}
