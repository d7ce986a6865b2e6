/*
 * Kinds of fixed value a dialog may accept, numbered from None (0) to AllTypesAllowed (5).
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs
{
    [ComVisible(false)]
    public enum PossibleFixedValTypes
    {
        None = 0,

        String,

        NaturalNumber,

        Number,

        FractionNumber,

        AllTypesAllowed
    }
}
