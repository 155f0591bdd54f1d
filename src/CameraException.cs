/*
 * Carries a camera Status next to the ordinary exception message, so a caller catching it can read
 * which status failed. The parameterless and serialization constructors leave Status at its
 * default value.
 */
using System;
using System.Runtime.Serialization;
using uEye.Defines;


namespace uEye
{
    [Serializable]
    public class CameraException : Exception
    {
        private Status m_ErrorCode;

        public Status Status { get { return m_ErrorCode; } }

        public CameraException()
            : base()
        {
        }

        public CameraException(Status status, string message)
            : base(message)
        {
            this.m_ErrorCode = status;
        }

        public CameraException(Status status, string message, Exception innerException)
            : base(message, innerException)
        {
            this.m_ErrorCode = status;
        }

        protected CameraException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
