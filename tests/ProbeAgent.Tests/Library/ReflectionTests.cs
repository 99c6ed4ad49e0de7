/*
 * Checks three reflection helpers. They build a pack URI assembly reference from a type, read
 * property names and types out of lambda expressions, and filter out enum members marked with
 * UnknownValue.
 */
using System;
using System.Linq;
using Obrotro.Console.Common;
using Obrotro.Console.Common.Attributes;
using Xunit;

namespace ProbeAgent.Tests.Library
{
    public class ReflectionTests
    {
        /// <summary>
        /// Unknown carries the marker attribute, so it is the member the filter removes.
        /// </summary>
        public enum Shade { [UnknownValue] Unknown, Red, Blue }

        private sealed class Node { public Node Next; public int Size { get; set; } }

        [Fact]
        public void PackUriNamesAssemblyVersionAndToken()
        {
            var version = typeof(PackUriHelpers).Assembly.GetName().Version;
            // An assembly without a public key token yields only its name and version. A
            // strong-named one adds its token after another semicolon.
            Assert.Equal("/Obrotro.Console.Common;v" + version, PackUriHelpers.GetPackUriDllReference(typeof(PackUriHelpers)));
            Assert.Equal("/mscorlib;v4.0.0.0;b77a5c561934e089", PackUriHelpers.GetPackUriDllReference(typeof(object)));
        }

        [Fact]
        public void PropertyNamesComeFromMemberAccessOnly()
        {
            var node = new Node { Next = new Node() };
            Assert.Equal("Size", ReflectionUtilities.GetPropertyName<Node>(x => x.Size));
            // A conversion wrapped around the member access is looked through, so the cast to long
            // still yields Size.
            Assert.Equal("Size", ReflectionUtilities.GetPropertyName((Node x) => (long)x.Size));
            Assert.Equal(typeof(int), ReflectionUtilities.GetPropertyType<Node>(x => x.Size));
            // Next is a field, not a property, so no property type is found and null comes back.
            Assert.Null(ReflectionUtilities.GetPropertyType<Node>(x => x.Next));
            // The qualified name keeps the captured variable's name and the full access path.
            Assert.Equal("node.Next.Size", ReflectionUtilities.GetQualifiedPropertyName(() => node.Next.Size));
            // Method calls are not member access and are rejected, whether the lambda captures a
            // variable or takes a parameter.
            Assert.Throws<NotSupportedException>(() => ReflectionUtilities.GetPropertyName(() => node.ToString()));
            Assert.Throws<NotSupportedException>(() => ReflectionUtilities.GetPropertyName<Node>(x => x.ToString()));
        }

        [Fact]
        public void UnknownEnumMembersAreFilteredOut()
        {
            // Passing true drops members marked unknown, while the default call returns all three.
            Assert.Equal("Red,Blue", string.Join(",", EnumExtensions.GetTypedValues<Shade>(true)));
            Assert.Equal(3, EnumExtensions.GetTypedValues<Shade>().Count());
            Assert.True(Shade.Unknown.IsUnknownValue());
            Assert.False(Shade.Red.IsUnknownValue());
        }
    }
}
