using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// An extended aggregate exception type that collects multiple child exceptions into a single exception object.
    /// </summary>
    [Serializable]
    public class ObrotroAggregateException : Exception
    {
        /// <summary>
        /// Creates a new ObrotroAggregateException
        /// </summary>
        public ObrotroAggregateException()
        {
            // InnerExceptions is never null, whichever constructor is used.
            InnerExceptions =
                new ReadOnlyCollection<Exception>(new Exception[0]);
        }

        /// <summary>
        /// Creates a new ObrotroAggregateException with no inner exceptions
        /// </summary>
        public ObrotroAggregateException(string message)
            : base(message)
        {
            InnerExceptions =
                new ReadOnlyCollection<Exception>(new Exception[0]);
        }

        /// <summary>
        /// Creates a new ObrotroAggregateException with a single inner exceptions
        /// </summary>
        public ObrotroAggregateException(string message, Exception innerException)
            : base(message, innerException)
        {
            // A null inner exception gives an empty list rather than a list holding null.
            InnerExceptions =
                innerException != null
                    ? new ReadOnlyCollection<Exception>(new[]{innerException})
                    : new ReadOnlyCollection<Exception>(new Exception[0]);
        }

        /// <summary>
        /// Creates a new ObrotroAggregateException with multiple inner exceptions
        /// </summary>
        public ObrotroAggregateException(string message, IList<Exception> exceptions)
            : base(
                message,
                exceptions == null
                    ? null
                    : exceptions.FirstOrDefault())
        {
            InnerExceptions =
                exceptions == null
                    ? new ReadOnlyCollection<Exception>(new Exception[0])
                    : new ReadOnlyCollection<Exception>(exceptions.ToArray());
        }

        protected ObrotroAggregateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A payload without this entry, or one of another type, gives an empty collection.
            var inners = info.GetValue("InnerExceptions", typeof(Exception[])) as Exception[];
            InnerExceptions = new ReadOnlyCollection<Exception>(inners ?? new Exception[0]);
        }
        
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            base.GetObjectData(info, context);
            // Stored as an array so that the round trip through the serialization constructor
            // works.
            info.AddValue("InnerExceptions", InnerExceptions.ToArray(), typeof(Exception[]));
        }

        /// <summary>
        /// Gets the collection of inner exceptions that this exception aggregates.
        /// </summary>
        public ReadOnlyCollection<Exception> InnerExceptions { get; private set; }
    }
}
