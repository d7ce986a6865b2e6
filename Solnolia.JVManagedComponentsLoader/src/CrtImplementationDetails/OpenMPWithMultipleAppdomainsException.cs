/*
 * Declares a serializable exception type with no extra data; the protected constructor restores
 * the base Exception state on deserialization.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace CrtImplementationDetails
{
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        // This constructor is needed for serialization.
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public OpenMPWithMultipleAppdomainsException() { }
    }
}
