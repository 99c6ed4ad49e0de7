/*
 * Extends RegistryKey so a subkey can be opened in a chosen 32-bit or 64-bit registry view. It
 * calls RegOpenKeyEx from advapi32 with the matching WOW64 access flag, then wraps the native
 * handle it gets back in a managed RegistryKey through that class's non-public constructor. Two
 * small readers turn raw values into a nullable bool or a string, and give null when the value is
 * missing or of another type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace Obrotro.Console.Common
{
    // Simplifies registry query work with an explicit registry view

    public static class RegistryUtilities
    {
        public static RegistryKey OpenSubKey(this RegistryKey key, RegistryView view, string name)
        {
            return key.OpenSubKey(view, name, false);
        }

        public static RegistryKey OpenSubKey(this RegistryKey key, RegistryView view, string name, bool writable)
        {
            NativeMethods.RegistryFlags flags = NativeMethods.RegistryFlags.KEY_READ;
            // Default skips the native path and uses the framework's own OpenSubKey with no view
            // flag. Registry64 and Registry32 add their WOW64 flag to the read access, and any
            // other value throws.
            switch (view)
            {
                case RegistryView.Default:
                    return key.OpenSubKey(name, writable);
                case RegistryView.Registry64:
                    flags |= NativeMethods.RegistryFlags.KEY_WOW64_64_KEY;
                    break;
                case RegistryView.Registry32:
                    flags |= NativeMethods.RegistryFlags.KEY_WOW64_32_KEY;
                    break;
                default:
                    throw new NotImplementedException("Unknown RegistryView");
            }

            if (writable)
            {
                // Write access is added on top of read access, never in place of it.
                flags |= NativeMethods.RegistryFlags.KEY_WRITE;
            }

            IntPtr result;
            // NativeHandle borrows the parent key's raw handle, so the parent must stay open for
            // the length of this call.
            var returnCode = NativeMethods.RegOpenKeyEx(key.NativeHandle(), name, 0, flags, out result);

            if (returnCode == NativeMethods.ReturnCode.ERROR_SUCCESS)
            {
                // On success the returned key owns the new handle and keeps the same writable flag
                // and view.
                return WrapNativeRegistryHandle(result, writable, view);
            }

            // ERROR_FILE_NOT_FOUND - return null per the method spec
            if (returnCode == NativeMethods.ReturnCode.ERROR_FILE_NOT_FOUND)
            {
                return null;
            }

            // A code that has no name in ReturnCode is formatted as its number, so the message
            // still shows which code came back.
            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unknown return code {0} from RegOpenKeyEx", returnCode));
        }

        public static bool? GetBoolValue(this RegistryKey key, string name)
        {
            var value = key.GetValue(name);
            if (value == null)
            {
                return null;
            }

            // Only a boxed int counts, as a DWORD value is stored: 2 gives true and 0 gives false.
            // A string such as "1" or a QWORD value (a boxed long) gives null.
            var intValue = value as int?;
            if (intValue.HasValue)
            {
                return intValue.Value != 0;
            }

            return null;
        }

        public static string GetStringValue(this RegistryKey key, string name)
        {
            // A value that is not a string, such as a DWORD or a multi-string array, comes back as
            // null, the same as a missing value.
            return key.GetValue(name) as string;
        }

        private static IntPtr NativeHandle(this RegistryKey key)
        {
            // DangerousGetHandle returns the handle without adding a reference, so it stays valid
            // only while the key is not disposed.
            return key.Handle.DangerousGetHandle();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Lazy")]
        private static RegistryKey WrapNativeRegistryHandle(IntPtr nativeSubKey, bool writable, RegistryView view)
        {
            // ownsHandle is true, so the handle is closed when this SafeRegistryHandle is
            // released.
            var safeRegistryHandleSubKey = new SafeRegistryHandle(nativeSubKey, true);

            // The view is mapped by member name, so every view passed here needs a member of the
            // same name in Microsoft.Win32.RegistryView, or Enum.Parse throws.
            var nativeView = (Microsoft.Win32.RegistryView)Enum.Parse(typeof(Microsoft.Win32.RegistryView), view.ToString());

            var parameters = new object[] { safeRegistryHandleSubKey, writable, nativeView };
            // The arguments handle, writable and view must match the order of a non-public
            // RegistryKey constructor; if none matches, Activator.CreateInstance throws
            // MissingMethodException.
            return (RegistryKey)Activator.CreateInstance(
                                                                    typeof(RegistryKey),
                                                                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                                                                    null,
                                                                    parameters,
                                                                    null);
        }

        /// <remarks>
        ///     We don't turn on code analysis messages for this because we can't really use FxCop on Windows embedded
        ///     assemblies, so there's no reason to put effort into changing the below
        /// </remarks>
        private static class NativeMethods
        {
            // ReSharper disable InconsistentNaming
            [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
            [SuppressMessage("Microsoft.Interoperability", "CA1415:DeclarePInvokesCorrectly", Justification = "Presumably not enough documenation to allow marshaling of this complex struct")]
            internal static extern ReturnCode RegOpenKeyEx(
                                                                            IntPtr key,
                                                                            string subKeyName,
                                                                            uint ulOptions,
                                                                            RegistryFlags samDesired,
                                                                            out IntPtr subKey);

            // ReSharper restore InconsistentNaming

            // ReSharper disable UnusedMember.Local
            public enum ReturnCode
            {
                ERROR_SUCCESS = 0,
                ERROR_FILE_NOT_FOUND = 2
            }

            // ReSharper restore UnusedMember.Local

            // ReSharper disable UnusedMember.Local
            [Flags]
            public enum RegistryFlags
            {
                KEY_READ = 131097,
                KEY_WRITE = 131078,

                // ReSharper disable InconsistentNaming
                KEY_WOW64_32_KEY = 512,
                KEY_WOW64_64_KEY = 256
            }

            // ReSharper restore UnusedMember.Local
        }
    }
}
