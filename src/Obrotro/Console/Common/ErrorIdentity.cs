using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Identifying information for an error, either a complete error Id or raw information to derive one from
    /// </summary>
    public sealed class ErrorIdentity
    {
        /// <summary>
        /// Identity must not be null. The factory methods below are the only way to create an
        /// instance.
        /// </summary>
        private ErrorIdentity(string identity, bool isErrorId)
        {
            if (identity == null)
            {
                throw new ArgumentNullException("identity");
            }
            Identity = identity;
            IsErrorId = isErrorId;
        }

        /// <summary>
        /// Use this when the helper already knows the final ID, which is then returned without
        /// hashing.
        /// </summary>
        public static ErrorIdentity ErrorIdentityFromErrorId(string errorId)
        {
            return new ErrorIdentity(errorId, true);
        }

        /// <summary>
        /// Use this when the helper supplies text that should be hashed into an ID.
        /// </summary>
        public static ErrorIdentity ErrorIdentityFromRawIdentityInformation(string identifyingInfo)
        {
            return new ErrorIdentity(identifyingInfo, false);
        }

        public string Identity { get; private set; }

        public bool IsErrorId { get; private set; }
    }
}
