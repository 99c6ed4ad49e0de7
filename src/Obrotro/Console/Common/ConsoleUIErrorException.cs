/*
 * Exception carrying a Details string and an optional custom UI object for display, with Details
 * written to and read back from serialization data under the name of the Details property.
 * HideErrorDetails starts out true.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// An error occurred that we do not expect, and which we are not wrapping. Expose the results to the UI
    /// </summary>
    [Serializable]
    public class ConsoleUIErrorException : Exception, IHideErrorDetails
    {
        private bool _hideErrorDetails = true;

        public ConsoleUIErrorException() { }

        protected ConsoleUIErrorException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
            // Reads back the value GetObjectData stores under the same property-name key, so both
            // sides have to keep using ReflectionUtilities.GetPropertyName on Details.
            Details = serializationInfo.GetString(ReflectionUtilities.GetPropertyName(() => Details));
        }

        public ConsoleUIErrorException([Localizable(true)] string message) : base(message) { }

        public ConsoleUIErrorException([Localizable(true)] string message, Exception innerException) : base(message, innerException) { }

        public string Details { get; set; }
        public object CustomErrorUI { get; set; }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            info.AddValue(ReflectionUtilities.GetPropertyName(() => Details), Details);
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Returns null for any exception that isn't a ConsoleUIErrorException, including a null
        /// argument, because the as-cast then yields null.
        /// </summary>
        public static string GenerateDetails(Exception exception)
        {
            var consoleUIErrorException = exception as ConsoleUIErrorException;

            return consoleUIErrorException == null ? null : consoleUIErrorException.Details;
        }

        public bool HideErrorDetails
        {
            get { return _hideErrorDetails; }
            set { _hideErrorDetails = value; }
        }
    }
}
