/*
 * Builds a debug label "DeclaringType.MethodName" for a delegate, or "<NULL>" for null; a method
 * without a declaring type gets a leading dot.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Obrotro.Console.Common
{
    public static class DelegateExtensions
    {
        // just use for debug display purposes
        public static string GetDisplayName(this Delegate thisDelegate)
        {
            if (thisDelegate == null) return "<NULL>";

            MethodInfo mi = thisDelegate.Method;

            return (mi.DeclaringType?.ToString() + "." + mi.Name);
        }
    }
}
