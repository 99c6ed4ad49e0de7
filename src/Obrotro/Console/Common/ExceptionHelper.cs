using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Obrotro.Console.Common.Properties;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Various helper methods that enrich exception display.
    /// </summary>
    public static class ExceptionHelper
    {
        /// <summary>
        /// Tag to indicate support URL.
        /// </summary>
        public const string SupportUrlTag = "Obrotro_SupportUrl";

        /// <summary>
        /// Tag to indicate suppression of error details.
        /// </summary>
        public const string SuppressErrorDetailsTag = "Obrotro_SuppressErrorDetails";

        /// <summary>
        /// Tag to indicate the error source.
        /// </summary>
        public const string ErrorSourceTag = "Error Source";

        /// <summary>
        /// Studio display name.
        /// </summary>
        public const string StudioDisplayName = "Obrotro Studio";

        /// <summary>
        /// Suppress the error details on display.
        /// </summary>
        /// <param name="exception"></param>
        public static void SuppressErrorDetails(this System.Exception exception)
        {
            // A null exception fails here instead of failing later, when the details dialog reads
            // Data.
            if (exception == null) { throw new System.ArgumentNullException("exception"); }

            // Only a boolean true under this key hides details. SuppressDetailsOnTaggedExceptions
            // ignores any other value.
            exception.Data[SuppressErrorDetailsTag] = true;
        }

        /// <summary>
        /// Attaches a support URL to the error.
        /// </summary>
        /// <param name="exception">The exception to tag.</param>
        /// <param name="supportUrl">The support URL to attach.</param>
        /// <param name="suppressErrorDetails">Indicates whether error details should be suppressed. Defaults to false.</param>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "This method is actually validating the arguments.")]
        public static void AttachSupportUrl(this System.Exception exception, System.Uri supportUrl, bool suppressErrorDetails = false)
        {
            if (exception == null) { throw new System.ArgumentNullException("exception"); }
            if (supportUrl == null) { throw new System.ArgumentNullException("supportUrl"); }

            // This overwrites any URL attached earlier. ExtractSupportUrl reads it back only if
            // the stored value is still a Uri.
            exception.Data[SupportUrlTag] = supportUrl;
            if (suppressErrorDetails)
            {
                exception.SuppressErrorDetails();
            }
        }

        /// <summary>
        /// Returns a short, simplified description of the exception.
        /// </summary>
        /// <param name="exception">The exception to describe.</param>
        /// <returns>A short description if available, otherwise the stock exception Message property.</returns>
        public static string GetFriendlyExceptionMessage(System.Exception exception)
        {
            // Generators see the root cause, not a TargetInvocationException or
            // ObrotroAggregateException wrapper. Passing null throws here, because
            // UnwrapException calls GetType.
            exception = ExceptionHelper.UnwrapException(exception);
            // The query is lazy, so FirstOrDefault stops at the first non-null message and later
            // generators never run. Registration order is therefore priority order.
            Func<System.Exception, string>[] generators;
            lock (Locker)
            {
                generators = ExceptionHelper.MessageGenerators.ToArray();
            }
            IEnumerable<string> messages =
                (from gen in generators select gen(exception));
            // With no generators registered (the default), this is the Message of the unwrapped
            // exception.
            return messages.FirstOrDefault(message => message != null) ?? exception.Message;
        }

        /// <summary>
        /// Returns a long description of the exception.
        /// </summary>
        /// <param name="exception">The exception to describe.</param>
        /// <returns>A long description.</returns>
        public static string GetExceptionDetails(System.Exception exception)
        {
            // Held while the generator list is enumerated, so a concurrent Register call cannot
            // change the list during the walk.
            lock (Locker)
            {
                bool isFirst = true;
                StringBuilder sb = new StringBuilder();
                // Walks the full InnerException chain, wrappers included, not the unwrapped root.
                // The first heading is Exception and every later one is InnerException.
                while (exception != null)
                {
                    sb.AppendLine(isFirst ? CommonResources.ExceptionHelper_Exception : CommonResources.ExceptionHelper_InnerException);

                    IEnumerable<string> innerDetails =
                        from gen in ExceptionHelper.DetailsGenerators select gen(exception);
                    // Generators that return null are skipped. An empty string is kept and shows
                    // up as one padded blank line.
                    foreach (string detail in innerDetails.Where(message => message != null))
                    {
                        AppendIndented(sb, detail, indent: 4);
                    }

                    exception = exception.InnerException;
                    isFirst = false;
                }

                string all = sb.ToString();
                // The headings are always appended, so null comes back only when the input
                // exception was null.
                return string.IsNullOrEmpty(all) ? null : all;
            }
        }

        /// <summary>
        /// Gets the secured exception details.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>
        /// The secured exception details.
        /// </returns>
        public static string GetExceptionSecureDetail(System.Exception exception)
        {
            // Only string-keyed Data entries are emitted here, never messages or stack traces. An
            // exception with no such entries gets no heading at all.
            bool isFirst = true;
            StringBuilder sb = new StringBuilder();
            while (exception != null)
            {
                string exceptionName = isFirst ? CommonResources.ExceptionHelper_Exception : CommonResources.ExceptionHelper_InnerException;
                string exceptionData = ExceptionDataGenerator(exception);
                if (!string.IsNullOrEmpty(exceptionData))
                {
                    sb.AppendLine(exceptionName);
                    AppendIndented(sb, exceptionData, indent: 4);
                }

                exception = exception.InnerException;
                // This is cleared even when the outer exception printed nothing, so the first
                // visible heading can be InnerException.
                isFirst = false;
            }

            string all = sb.ToString();
            return !string.IsNullOrEmpty(all) ? all : null;
        }

        /// <summary>
        /// Returns a URL for the Learn More LinkButton.
        /// </summary>
        /// <param name="exception">The exception to describe.</param>
        /// <returns>Learn more URL or null.</returns>
        public static System.Uri GetLearnMoreUrl(System.Exception exception)
        {
            exception = ExceptionHelper.UnwrapException(exception);
            // ExtractSupportUrl is always first, so a URL attached with AttachSupportUrl wins over
            // any registered generator.
            Func<System.Exception, System.Uri>[] generators;
            lock (Locker)
            {
                generators = ExceptionHelper.LearnMoreUrlGenerators.ToArray();
            }
            foreach (Func<System.Exception, System.Uri> generator in generators)
            {
                try
                {
                    System.Uri generatedUrl = generator(exception);
                    if (generatedUrl != null)
                    {
                        return generatedUrl;
                    }
                }
                catch
                { /* do nothing */ }
            }

            return null;
        }

        /// <summary>
        /// Indicates that unwrapping should stop when this type of exception is encountered.
        /// </summary>
        /// <typeparam name="T">The wrapper exception that is extracted as the root exception.</typeparam>
        public static void RegisterWrapperException<T>() where T : System.Exception
        {
            lock (Locker)
            {
                // Duplicates are ignored by the set. UnwrapException matches the exact type, so
                // subclasses of T are not unwrapped.
                WrapperExceptionTypes.Add(typeof(T));
            }
        }

        /// <summary>
        /// Registers helper method that generates the friendly messages for exceptions.
        /// </summary>
        /// <param name="generator">The generator method.</param>
        public static void RegisterExceptionMessageGenerator(Func<System.Exception, string> generator)
        {
            lock (Locker)
            {
                if (generator == null) { throw new System.ArgumentNullException("generator"); }

                // No de-duplication here, so registering the same delegate twice adds it twice.
                MessageGenerators.Add(generator);
            }
        }

        /// <summary>
        /// Registers helper method that generates the exception details.
        /// </summary>
        /// <param name="generator">The generator method.</param>
        public static void RegisterExceptionDetailsGenerator(Func<System.Exception, string> generator)
        {
            lock (Locker)
            {
                if (generator == null) { throw new System.ArgumentNullException("generator"); }

                DetailsGenerators.Add(generator);
            }
        }

        /// <summary>
        /// Registers helper method that generates the exception anonymous details.
        /// </summary>
        /// <param name="generator">The generator method.</param>
        public static void RegisterExceptionAnonymousMultipleDetailsGenerator(Func<System.Exception, IList<KeyValuePair<string, string>>> generator)
        {
            lock (Locker)
            {
                if (generator == null) { throw new System.ArgumentNullException("generator"); }

                // The set rejects delegates already registered, so the list keeps a single copy.
                if (AnonymousDetailsGeneratorSet.Add(generator))
                {
                    AnonymousDetailsGenerators.Add(generator);
                }
            }
        }

        /// <summary>
        /// Registers helper method that generates the exception anonymous details.
        /// </summary>
        /// <param name="generator">The generator method.</param>
        public static void RegisterExceptionAnonymousDetailsGenerator(Func<System.Exception, KeyValuePair<string, string>?> generator)
        {
            if (generator == null) { throw new System.ArgumentNullException("generator"); }

            bool isFirst;
            lock (Locker)
            {
                // De-duplication has to use the caller's delegate. The wrapping lambda below is a
                // new object on each call and would never compare equal.
                isFirst = AnonymousSingleDetailsGeneratorSet.Add(generator);
            }

            if (isFirst)
            {
                // This runs outside the lock above. The nested call takes the lock itself.
                RegisterExceptionAnonymousMultipleDetailsGenerator(exception =>
                    {
                        KeyValuePair<string, string>? data = generator(exception);
                        // A null pair becomes a null list, which GetExceptionAnonymousDetails
                        // drops.
                        return data == null ? null : new[] { data.Value };
                    });
            }
        }

        /// <summary>
        /// Registers helper method that generates the learn more url.
        /// </summary>
        /// <param name="generator">The generator method.</param>
        public static void RegisterLearnMoreUrlGenerator(Func<System.Exception, System.Uri> generator)
        {
            lock (Locker)
            {
                if (generator == null) { throw new System.ArgumentNullException("generator"); }

                LearnMoreUrlGenerators.Add(generator);
            }
        }

        /// <summary>
        /// Gets the original inner exception (excluding wrapper exceptions).
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>Inner exception.</returns>
        public static System.Exception GetOriginalInnerException(System.Exception exception)
        {
            return ExceptionHelper.UnwrapException(exception);
        }

        /// <summary>
        /// Checks if Details of the Exception thrown should be shown in the new Unhandled Exception Dialog.
        /// </summary>
        /// <param name="exception">The errorModel.</param>
        /// <returns>True: If Details should be shown. False: otherwise.</returns>
        public static bool ShouldShowDetails(System.Exception exception)
        {
            // Details are shown only if no suppressor returns true. Only the given exception is
            // tested, not its inner ones, and null throws in SuppressDetailsOnTaggedExceptions.
            return DetailsSuppression
                .All(func => !func(exception));
        }

        /// <summary>
        /// Gets the anonymous exception details to be sent for error telemetry.
        /// </summary>
        /// <param name="exception">The errorModel.</param>
        /// <returns>
        /// Returns a list of string, string based key-value pair which may contain class name,
        /// method info, etc. Or empty list for anonymity/privacy..
        /// </returns>
        public static IList<KeyValuePair<string, string>> GetExceptionAnonymousDetails(System.Exception exception)
        {
            // Pairs are flattened in registration order, and null or empty lists are dropped. With
            // nothing registered, the result is an empty list.
            Func<System.Exception, IList<KeyValuePair<string, string>>>[] generators;
            lock (Locker)
            {
                generators = AnonymousDetailsGenerators.ToArray();
            }
            return
                generators
                .Select(anonymousDetailsGenerator => anonymousDetailsGenerator(exception))
                .Where(details => details != null && details.Any())
                .SelectMany(details => details)
                .ToList();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "In the process of spliting this file.")]
        private static List<Func<System.Exception, System.Uri>> CreateLearnMoreUrlGenerators()
        {
            return new List<Func<System.Exception, System.Uri>>
            {
                ExtractSupportUrl
            };
        }

        private static System.Uri ExtractSupportUrl(System.Exception e)
        {
            // Returns null when no URL was attached or when the stored value is not a Uri.
            if (!e.Data.Contains(SupportUrlTag))
            {
                return null;
            }

            return e.Data[SupportUrlTag] as System.Uri;
        }

        private static void AppendIndented(StringBuilder sb, string str, int indent)
        {
            string padding = new string(' ', indent);

            // Both CRLF and LF give one indented line each. Example with indent 4: "a\r\nb\r\n"
            // gives "    a", "    b" and a trailing "    " line.
            foreach (string line in str.Split('\n'))
            {
                sb.Append(padding);
                sb.AppendLine(line.Replace("\r", ""));
            }
        }

        private static HashSet<Type> CreateWrappers()
        {
            // Exceptions of these types are skipped when looking for the root exception.
            return new HashSet<Type>
            {
                typeof(System.Reflection.TargetInvocationException),
                typeof(ObrotroAggregateException)
            };
        }

        private static List<Func<System.Exception, string>> CreateDetailsGenerators()
        {
            // Order of the detail blocks: Data entries, then the COM HResult, then the stack
            // trace.
            return new List<Func<System.Exception, string>>
            {
                (ExceptionDataGenerator),
                (ComExceptionDetailsGenerator),
                (StackTraceGenerator)
            };
        }

        private static IList<Func<System.Exception, IList<KeyValuePair<string, string>>>> CreateAnonymousGenerators()
        {
            return new List<Func<System.Exception, IList<KeyValuePair<string, string>>>> { };
        }

        private static string ExceptionDataGenerator(System.Exception arg)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object key in arg.Data.Keys)
            {
                // Entries with keys that are not strings are left out. The result is an empty
                // string, not null, when there are none.
                string strKey = key as string;
                if (strKey != null)
                {
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} : {1}", strKey, arg.Data[strKey]));
                }
            }

            return sb.ToString();
        }

        private static string StackTraceGenerator(System.Exception arg)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("StackTrace: ");
            sb.Append(arg.GetType().FullName);
            sb.Append(" ");
            sb.AppendLine(arg.Message);
            // StackTrace is null for an exception that was never thrown, and then only a line
            // break is written.
            sb.AppendLine(arg.StackTrace);
            return sb.ToString();
        }

        private static string ComExceptionDetailsGenerator(System.Exception arg)
        {
            COMException exc = arg as COMException;
            if (exc == null)
            {
                return null;
            }

            // ErrorCode is the HRESULT as a signed int, printed in decimal.
            return string.Format(CultureInfo.InvariantCulture, "HResult: {0}\n", exc.ErrorCode);
        }

        internal static System.Exception UnwrapException(System.Exception exception)
        {
            // Unwrapping stops at the first type that is not a wrapper, or at a wrapper without an
            // inner exception, which is then returned itself. Example: TargetInvocationException →
            // ObrotroAggregateException → IOException yields the IOException.
            while (WrapperExceptionTypes.Contains(exception.GetType()))
            {
                System.Exception innerExc = exception.InnerException;
                if (innerExc == null)
                {
                    break;
                }
                else
                {
                    exception = innerExc;
                }
            }

            return exception;
        }

        private static bool SuppressIHideErrorDetails(System.Exception ex)
        {
            IHideErrorDetails hideErrorDetails = ex as IHideErrorDetails;
            return hideErrorDetails != null && hideErrorDetails.HideErrorDetails;
        }

        private static IList<Func<System.Exception, bool>> CreateDetailsSuppressors()
        {
            return new List<Func<System.Exception, bool>>
            {
                SuppressIHideErrorDetails,
                SuppressDetailsOnTaggedExceptions
            };
        }

        private static bool SuppressDetailsOnTaggedExceptions(System.Exception exception)
        {
            if (exception.Data.Contains(SuppressErrorDetailsTag))
            {
                // A non-bool value, such as the string "true", does not suppress.
                bool?val = exception.Data[SuppressErrorDetailsTag] as bool?;
                return val != null && true == val;
            }

            return false;
        }

        private static readonly HashSet<System.Type> WrapperExceptionTypes = ExceptionHelper.CreateWrappers();
        /// <summary>
        /// Empty at start, so friendly messages fall back to Exception.Message until a generator is
        /// registered.
        /// </summary>
        private static readonly IList<Func<System.Exception, string>> MessageGenerators = new List<Func<System.Exception, string>>();
        private static readonly IList<Func<System.Exception, string>> DetailsGenerators = ExceptionHelper.CreateDetailsGenerators();
        private static readonly IList<Func<System.Exception, IList<KeyValuePair<string, string>>>> AnonymousDetailsGenerators = ExceptionHelper.CreateAnonymousGenerators();
        private static readonly IList<Func<System.Exception, System.Uri>> LearnMoreUrlGenerators = ExceptionHelper.CreateLearnMoreUrlGenerators();
        private static readonly IList<Func<System.Exception, bool>> DetailsSuppression = ExceptionHelper.CreateDetailsSuppressors();
        private static readonly HashSet<Func<System.Exception, KeyValuePair<string, string>?>> AnonymousSingleDetailsGeneratorSet = new HashSet<Func<System.Exception, KeyValuePair<string, string>?>>();
        private static readonly HashSet<Func<System.Exception, IList<KeyValuePair<string, string>>>> AnonymousDetailsGeneratorSet = new HashSet<Func<System.Exception, IList<KeyValuePair<string, string>>>>();
        private static readonly object Locker = new object();
    }
}
