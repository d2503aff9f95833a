/*
 * A serializable exception with no data of its own. The protected constructor restores it from
 * serialization data, and the public one builds a default instance.
 */
namespace CrtImplementationDetails
{
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        // Methods
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }
}
