using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

using Microsoft.Practices.Unity;

namespace Obrotro.Console.Common
{
    public static class ErrorIdHelper
    {
        /// <summary>
        /// The loop stops after MaxLevels + 1 frames, so at most four frames contribute to an ID.
        /// </summary>
        private const int MaxLevels = 3;

        private static readonly object Locker = new object();
        private static readonly IList<Func<Exception, ErrorIdentity>> ExceptionIdentityHelpers = new List<Func<Exception, ErrorIdentity>>();
        private static readonly HashSet<Type> RegisteredTypesToSkip = GenerateTypesToSkip();

        public static void RegisterExceptionIdentityHelper(Func<Exception, ErrorIdentity> exceptionToIdentity)
        {
            if (exceptionToIdentity == null)
            {
                throw new ArgumentNullException("exceptionToIdentity");
            }
            lock (Locker)
            {
                ExceptionIdentityHelpers.Add(exceptionToIdentity);
            }
        }

        /// <summary>
        /// Not locked, unlike helper registration, so callers should register types before error
        /// IDs are generated.
        /// </summary>
        public static void RegisterStackTraceTypeToIgnore(Type type)
        {
            RegisteredTypesToSkip.Add(type);
        }


        /// <summary>
        /// Generate an error Id for the specified exception. Custom implementations for handling certain exception.  For example
        /// ModelOperationExceptions mean the same thing to us regardless of where they occurred in our stack. In these cases we 
        /// will offload to a registered exception identity helper to check whether we can identify the errorId for this exception in another 
        /// way.
        /// </summary>
        public static string ExceptionToErrorId(IUnityContainer container, Exception exception)
        {
            exception = ExceptionHelper.UnwrapException(exception);
            if (exception == null)
            {
                return GenerateErrorId(container);
            }

            ErrorIdentity errorIdentity = null;

            // Helpers run in registration order and the first non-null result wins. A helper that
            // throws is skipped.
            Func<Exception, ErrorIdentity>[] helpers;
            lock (Locker)
            {
                helpers = ExceptionIdentityHelpers.ToArray();
            }
            foreach (var errorIdentityHelper in helpers)
            {
                try
                {
                    errorIdentity = errorIdentityHelper(exception);
                    if (errorIdentity != null)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    // we don't care, we just don't get an optimized error Id
                }
            }


            string identifyingInfo = null;
            // A complete ID from a helper is returned as given, with no prefix added. Raw
            // information still gets hashed below.
            if (errorIdentity != null)
            {
                if (errorIdentity.IsErrorId)
                {
                    // they uniquely identified the error Id, we will just return it
                    return errorIdentity.Identity;
                }
                identifyingInfo = errorIdentity.Identity;
            }

            if (identifyingInfo == null)
            {
                identifyingInfo = GetErrorIdBaseContent(exception);
            }

            return StringToUniqueId(container, identifyingInfo, GetErrorPrefix(container));
        }

        public static string GetErrorIdBaseContent(Exception exception)
        {
            // we don't want the stack trace and typename part of the message in any stacktrace content
            var stackTrace = new StackTrace(exception);
            // Uses the exception's own stack, so the same failure point produces the same ID on
            // every run.
            return exception.GetType().FullName + GetStackTraceContent(stackTrace, null);
        }

        /// <summary>
        /// Generate an error id, based on unique data.
        /// </summary>
        /// <param name="typesToSkip">Types to skip when determining the call stack of the error id. Note, we will always skip ErrorIdHelper</param>
        public static string GenerateErrorId(IUnityContainer container, params Type[] typesToSkip)
        {
            // Without an exception, the current call stack identifies the error.
            var stackTrace = new StackTrace();
            string identifyingInfo = GetStackTraceContent(stackTrace, typesToSkip);

            return StringToUniqueId(container, identifyingInfo, GetErrorPrefix(container));
        }

        private static string GetErrorPrefix(IUnityContainer container)
        {
            // resolved on each call because it is possible we are throwing an exception before we initialize
            return container.Resolve<IComponentInfo>().ErrorIdPrefix;
        }

        private static string StringToUniqueId(IUnityContainer container, string s, string prefix)
        {
            ICommonLog logger = container.Resolve<ICommonLog>();

            try
            {
                var data = Encoding.UTF8.GetBytes(s);

                byte[] computedHash;
                // Use the native cryto if available because it is ridiculously faster
                try
                {
                    using (SHA256CryptoServiceProvider sha = new SHA256CryptoServiceProvider())
                    {
                        computedHash = sha.ComputeHash(data);
                    }
                }
                catch (Exception e)
                {
                    // Fall back to managed crypto if native fails
                    logger.TraceErr("Error while attempting to generate Unique Id with native crypto:\n{0}", e);
                    var managedSha = new SHA256Managed();
                    computedHash = managedSha.ComputeHash(data);
                }

                // The first four hash bytes are read as a little-endian int. For example, bytes 01
                // 02 03 04 give 0x04030201, formatted as "prefix:04030201".
                int numVal = computedHash[0] | computedHash[1] << 8 | computedHash[2] << 16 | computedHash[3] << 24;

                return string.Format(CultureInfo.InvariantCulture, "{0}:{1:X8}", prefix, numVal);
            }
            catch (Exception e)
            {
                logger.TraceErr("Error while attempting to generate Unique Id:\n{0}", e);
                // A failure here yields null, so callers must handle a null error ID.
                return null;
            }
        }

        private static string GetStackTraceContent(StackTrace stackTrace, IEnumerable<Type> typesToSkip)
        {
            string token = string.Empty;
            StackFrame[] frames = stackTrace.GetFrames();
            if (frames != null)
            {
                var levels = 0;
                // Framework frames and skipped types are ignored, so only application methods
                // shape the ID.
                foreach (MethodBase method in frames.Select(frame => frame.GetMethod()).Where(method => !SkipMethod(method, typesToSkip)))
                {
                    Type typ = method.ReflectedType;
                    token += ":" + (typ != null ? typ.FullName : string.Empty) + "." + method.Name;
                    if (++levels > MaxLevels)
                    {
                        break;
                    }
                }
            }
            return token;
        }

        private static bool SkipMethod(MethodBase method, IEnumerable<Type> typesToSkip)
        {
            var typeForMethod = method.ReflectedType;
            if (typeForMethod == null)
            {
                return false;
            }

            var nameSpace = typeForMethod.Namespace;

            // we skip values registered for skipping
            if (RegisteredTypesToSkip.Contains(typeForMethod))
            {
                return true;
            }

            // we skip values the caller requested we skip
            if (typesToSkip != null && typesToSkip.Contains(typeForMethod))
            {
                return true;
            }

            // always skip the framework libraries
            return nameSpace == null || nameSpace.StartsWith("System", StringComparison.Ordinal) || nameSpace.StartsWith("Microsoft", StringComparison.Ordinal);
        }

        private static HashSet<Type> GenerateTypesToSkip()
        {
            var returnHash = new HashSet<Type>();

            // skip this helper class
            returnHash.Add(typeof(ErrorIdHelper));

            return returnHash;
        }
    }
}
