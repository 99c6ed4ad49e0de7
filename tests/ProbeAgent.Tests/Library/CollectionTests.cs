/*
 * Tests the shared collection helpers: the observable hash set's event order and its guard against
 * changes made from its own handlers, a single Reset for a bulk add, lambda-based comparers used
 * by both generic and non-generic sorts and by Distinct, reference-only equality, and
 * case-insensitive equality of ADDomainModel names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obrotro.Console.Common;
using Xunit;

namespace ProbeAgent.Tests.Library
{
    public class CollectionTests
    {
        [Fact]
        public void ObservableSetReportsEachEffectiveChange()
        {
            var set = new ObservableHashSet<string>(StringComparer.OrdinalIgnoreCase);
            var log = new List<string>();
            set.PropertyChanged += (s, e) => log.Add(e.PropertyName);
            // Null NewItems or OldItems concatenate as empty text, so a clear logs "Reset:".
            set.CollectionChanged += (s, e) => log.Add(e.Action + ":" + e.NewItems?[0] + e.OldItems?[0]);

            Assert.True(set.Add("a"));
            // "A" duplicates "a" under OrdinalIgnoreCase and "b" is absent, so these two calls
            // return false and raise no events.
            Assert.False(set.Add("A"));
            Assert.False(set.Remove("b"));
            Assert.True(set.Remove("a"));
            set.Clear();

            Assert.Equal(new[] { "Count", "Add:a", "Count", "Remove:a", "Count", "Reset:" }, log);
        }

        [Fact]
        public void ObservableSetRejectsChangesFromItsOwnHandlerButRecovers()
        {
            var set = new ObservableHashSet<int>();
            // The handler only adds while Count is 1, i.e. during Add(1); that add throws, yet 1
            // stays in the set. Add(3) then succeeds because Count is 2 and the handler does
            // nothing, leaving {1, 3}.
            set.CollectionChanged += (s, e) => { if (set.Count == 1) set.Add(2); };

            Assert.Throws<InvalidOperationException>(() => set.Add(1));
            Assert.True(set.Add(3));
            Assert.Equal(new[] { 1, 3 }, set.OrderBy(x => x));
        }

        [Fact]
        public void AddRangeRaisesOneReset()
        {
            var list = new ObrotroObservableCollection<int> { 1 };
            var actions = new List<string>();
            list.CollectionChanged += (s, e) => actions.Add(e.Action.ToString());

            // The bulk add raises one Reset rather than one Add per item.
            list.AddRange(new[] { 2, 3 });
            list.Add(4);

            Assert.Equal(new[] { 1, 2, 3, 4 }, list);
            Assert.Equal(new[] { "Reset", "Add" }, actions);
        }

        [Fact]
        public void LambdaComparersDriveSortingAndLookups()
        {
            var byLength = new LambdaComparer<string>((x, y) => x.Length.CompareTo(y.Length));
            var generic = new List<string> { "ccc", "a", "bb" };
            generic.Sort(byLength);
            var plain = new ArrayList { "ccc", "a", "bb" };
            // ArrayList.Sort takes the non-generic IComparer, so one LambdaComparer drives both
            // sorts.
            plain.Sort(byLength);
            Assert.Equal(new[] { "a", "bb", "ccc" }, generic);
            Assert.Equal(generic, plain.Cast<string>());

            var sameLength = new LambdaEqualityComparer<string>((x, y) => x.Length == y.Length, x => x.Length);
            // Distinct keeps the first item of each length, so "b" is dropped as equal to "a".
            Assert.Equal(new[] { "a", "bb" }, new[] { "a", "b", "bb" }.Distinct(sameLength));

            // new string builds a separate instance equal in value to "x"; the reference comparer
            // still counts two entries.
            string one = "x", two = new string('x', 1);
            Assert.Equal(2, new HashSet<object>(new[] { one, two }, ObjectReferenceEqualityComparer.Instance).Count);
        }

        [Fact]
        public void DomainNamesDifferingInCaseAreOneSetEntry()
        {
            // The HashSet relies on ADDomainModel's own equality, so one entry means names are
            // compared ignoring case.
            var domains = new HashSet<ADDomainModel> { new ADDomainModel { Name = "corp" }, new ADDomainModel { Name = "CORP" } };
            Assert.Single(domains);
        }
    }
}
