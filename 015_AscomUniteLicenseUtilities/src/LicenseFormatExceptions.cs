/*
 * Defines the four exception types raised while reading and querying licenses. Each has the usual
 * message, inner-exception and serialization constructors. None adds fields of its own, so
 * GetObjectData only defers to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.License.Utilities
{
    /// <summary>
    /// Thrown by ValidateSoftwareType when no product in the license has the requested software
    /// type.
    /// </summary>
    [Serializable]
    public class SoftwareTypeMissingException : Exception
    {
        public SoftwareTypeMissingException()
        {
        }

        public SoftwareTypeMissingException(string message) : base(message)
        {
        }

        public SoftwareTypeMissingException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data; serializable exceptions need this
        /// constructor to deserialize.
        /// </summary>
        protected SoftwareTypeMissingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }

    /// <summary>
    /// Thrown by GetLicenseValue when the matching product has not passed ValidateSoftwareType.
    /// </summary>
    [Serializable]
    public class SoftwareTypeNotValidatedException : Exception
    {
        public SoftwareTypeNotValidatedException()
        {
        }

        public SoftwareTypeNotValidatedException(string message) : base(message)
        {
        }

        public SoftwareTypeNotValidatedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected SoftwareTypeNotValidatedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }

    /// <summary>
    /// Thrown for a PDF without a marked license block, a missing License root, an unsupported
    /// version, or a Key without a name.
    /// </summary>
    [Serializable]
    public class InvalidLicenseFormatException : Exception
    {
        public InvalidLicenseFormatException()
        {
        }

        public InvalidLicenseFormatException(string message) : base(message)
        {
        }

        public InvalidLicenseFormatException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidLicenseFormatException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }

    /// <summary>
    /// Thrown when the signature over LicenseData does not verify, including when the public key
    /// resource is missing.
    /// </summary>
    [Serializable]
    public class InvalidLicenseSignatureException : Exception
    {
        public InvalidLicenseSignatureException()
        {
        }

        public InvalidLicenseSignatureException(string message) : base(message)
        {
        }

        public InvalidLicenseSignatureException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidLicenseSignatureException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
