/*
 * Tests three text helpers. They escape strings as double-quoted PowerShell literals, format
 * resource patterns per language through StringFormaterDesc, and write the enter and exit markers
 * of a LogScope. The fake resource manager puts the culture's two-letter code in front of each
 * pattern, so tests can see which culture was asked for. The recording log keeps only the TraceMsg
 * lines, where the scope markers appear.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using Obrotro.Console.Common;
using Xunit;

namespace ProbeAgent.Tests.Library
{
    public class TextTests
    {
        /// <summary>Answers every id with "lang:" and the id as the pattern.</summary>
        private sealed class FakeResources : ResourceManager
        {
            public override string GetString(string name, CultureInfo culture) =>
                (culture ?? CultureInfo.CurrentUICulture).TwoLetterISOLanguageName + ":" + name;
        }

        /// <summary>Keeps every line written to it.</summary>
        private sealed class RecordingLog : ICommonLog
        {
            public readonly List<string> Lines = new List<string>();
            public void TraceMsg(string m, params object[] a) => Lines.Add(m);
            public void TracePerformance(string m, params object[] a) { }
            public void TraceErr(string m, params object[] a) { }
            public void DebugMsg(string m, params object[] a) { }
            public void TraceEntryExit(string m, params object[] a) { }
            public LogScope EnterLogScope(string n) => new LogScope(this, n, false);
            /// <summary>
            /// NewLogScope passes true and EnterLogScope false. The assertions below show that the
            /// first writes a '::=' marker on entry and the second a '::+' marker.
            /// </summary>
            public LogScope NewLogScope(string n) => new LogScope(this, n, true);
            public LogScope CloneLogScope(Guid id) => new LogScope(this, id);
        }

        [Fact]
        public void EscapedTextAndLocalizedMessagesComeOutAsWritten()
        {
            // The result is wrapped in double quotes, and each $ and " inside it gets a backtick
            // in front.
            Assert.Equal("\"a`$b`\"c\"", PowerShellString.Escape("a$b\"c"));

            var desc = new StringFormaterDesc(new FakeResources(), "{0:N1} left", 1.5);
            // The requested culture drives both the pattern lookup and the number formatting, so
            // German gives a comma as the decimal separator.
            Assert.Equal("de:1,5 left", desc.Format("de"));
            var dict = desc.GenerateMessageDict();
            // The dictionary holds one entry per language in _langList, with the keys in that
            // order.
            Assert.Equal(StringFormaterDesc._langList, dict.Keys);
            Assert.Equal("en:1.5 left", dict["en"]);
        }

        /// <summary>
        /// Each row gives an input and the expected text inside the quotes. Tab, control characters
        /// and NUL become backtick escapes, while backtick, single quote, brackets and typographic
        /// quotes gain a backtick in front.
        /// </summary>
        [Theory]
        [InlineData("a b\tc", "a b`tc")]
        [InlineData("\r\n\a\b\0", "`r`n`a`b`0")]
        [InlineData("`'[x]", "```'`[x`]")]
        [InlineData("\u201Cq\u201D\u201E", "`\u201Cq`\u201D`\u201E")]
        public void EscapeMarksEverySpecialCharacter(string input, string inner)
        {
            Assert.Equal("\"" + inner + "\"", PowerShellString.Escape(input));
        }

        [Fact]
        public void PatternWithoutArgsRendersPlaceholderEmpty()
        {
            // Without arguments the {0} placeholder is rendered as empty; it is neither left in
            // place nor rejected.
            Assert.Equal("en:done", new StringFormaterDesc(new FakeResources(), "done{0}").Format("en"));
            // An unknown language tag fails when the culture is created, with
            // CultureNotFoundException.
            Assert.Throws<CultureNotFoundException>(() => new StringFormaterDesc(new FakeResources(), "x").Format("no-such-tag-x"));
        }

        [Fact]
        public void LogScopeWritesEnterAndExitMarkers()
        {
            var log = new RecordingLog();
            Guid id;
            // The scope id is kept so that CloneLogScope can reopen the same scope below.
            using (var scope = log.NewLogScope("work")) { id = scope.ScopeId; }
            using (log.EnterLogScope("sub")) { }
            using (log.CloneLogScope(id)) { }

            // A new scope writes '::=' on entry and '::-' with its id and name on exit. An entered
            // scope starts with '::+' and a fresh id. A cloned scope writes '::+' with only the id
            // and exits with an empty name.
            Assert.Equal("::=" + id + ":work", log.Lines[0]);
            Assert.Equal("::-" + id + ":work", log.Lines[1]);
            Assert.StartsWith("::+", log.Lines[2]);
            Assert.EndsWith(":sub", log.Lines[3]);
            Assert.Equal(new[] { "::+" + id, "::-" + id + ":" }, log.Lines.GetRange(4, 2));
        }
    }
}
