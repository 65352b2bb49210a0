// Stand-in for Microsoft.ApplicationBlocks.ExceptionManagement.BaseApplicationException
// (Microsoft's Exception Management Application Block is not served by any registry).
// Only what CalteNor.PSWSBaseException calls.
using System;
using System.Runtime.Serialization;

namespace Microsoft.ApplicationBlocks.ExceptionManagement
{
    [Serializable]
    public class BaseApplicationException : ApplicationException
    {
        public BaseApplicationException(string message) : base(message) { }

        public BaseApplicationException(string message, Exception inner) : base(message, inner) { }

        protected BaseApplicationException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
