using System;

namespace Obrotro.Console.Common.Attributes
{
    /// <summary>
    /// Marks an enum member that stands for an unknown value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UnknownValueAttribute : Attribute
    {
    }
}
