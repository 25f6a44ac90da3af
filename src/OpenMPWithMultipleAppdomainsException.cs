/*
 * Exception type with no members beyond those of the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace TreeLibrary
{
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        public OpenMPWithMultipleAppdomainsException() { }
        /// <summary>
        /// Serialization constructor that lets the formatter rebuild the exception from
        /// SerializationInfo.
        /// </summary>
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
