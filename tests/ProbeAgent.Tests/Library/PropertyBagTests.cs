/*
 * Covers change-tracking storage. It tests a file model that raises notifications, a property bag
 * whose Set reports whether the stored value really changed, a tracker that returns new values
 * only when they differ, and a per-group item counter. Each test records PropertyChanged names or
 * return values to show that equal writes stay silent and only real differences count.
 */
using System;
using System.Collections.Generic;
using Obrotro.Console.Common;
using Xunit;

namespace ProbeAgent.Tests.Library
{
    public class PropertyBagTests
    {
        [Fact]
        public void ModelNotifiesChangesAndClonesApart()
        {
            var model = new FileNameAndContentModel("a.txt", "text");
            var names = new List<string>();
            model.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            // The clone is taken before any edits, and the later edits on each side do not show up
            // on the other, so the copy holds its own values.
            var clone = (FileNameAndContentModel)model.Clone();
            clone.FileName = "b.txt";
            model.Content = "new";
            // Setting the same content twice raises PropertyChanged only once, and edits on the
            // clone do not reach handlers on the original.
            model.Content = "new";

            Assert.Equal(new[] { "Content" }, names);
            Assert.Equal("a.txt", model.FileName);
            Assert.Equal("text", clone.Content);
        }

        [Fact]
        public void SetReportsOnlyRealChanges()
        {
            var bag = new PropertyBag();
            // A missing key counts as holding the type's default value, so storing 0 is not a
            // change.
            Assert.False(bag.Set("n", 0));
            Assert.True(bag.Set("n", 1));
            Assert.False(bag.Set("n", 1));
            // Equality also takes the type into account: a boxed long 1 differs from the stored
            // int 1.
            Assert.True(bag.Set<object>("n", 1L));
            Assert.True(bag.Set("s", "x"));
            // Strings compare by value, so an equal string built separately is not a change. Two
            // empty lists are separate instances, so the second Set still counts as a change.
            Assert.False(bag.Set("s", new string('x', 1)));
            Assert.True(bag.Set("l", new List<int>()));
            Assert.True(bag.Set("l", new List<int>()));
            Assert.Equal(7, bag.Get("missing", 7));
            // Get does not convert: reading the int stored under 'n' as a string throws instead of
            // returning a default.
            Assert.Throws<InvalidCastException>(() => bag.Get<string>("n"));
        }

        [Fact]
        public void DuplicateClearsExtrasAndCopiesDifferences()
        {
            var target = new PropertyBag();
            target.Set("gone", "old");
            target.Set("zero", 0);
            target.Set("same", 5);
            var source = new PropertyBag();
            source.Set("same", 5);
            source.Set("added", "new");
            var names = new List<string>();
            target.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            // Duplicate clears keys that the source lacks and copies only values that differ.
            // 'gone' is cleared and 'added' is copied, 'same' already matches, and clearing
            // 'zero', which holds the default, raises no event.
            target.Duplicate(source);

            Assert.Equal(new[] { "gone", "added" }, names);
            Assert.Null(target.Get<string>("gone"));
            Assert.Equal("new", target.Get<string>("added"));
        }

        [Fact]
        public void ChangeTrackerReturnsAndAppliesOnlyDifferences()
        {
            var tracker = new ChangeTracker();
            var applied = new List<object>();
            // NewValueIfDifferent returns null when the old and new values match, including two
            // null nullables, and leaves Changed false.
            Assert.Null(tracker.NewValueIfDifferent(3, 3));
            Assert.Null(tracker.NewValueIfDifferentAndSet("a", "a", applied.Add));
            Assert.Null(tracker.NewValueIfDifferent((Guid?)null, null));
            Assert.False(tracker.Changed);

            Assert.Equal("B", tracker.NewValueIfDifferentAndSet("b", "B", applied.Add));
            var id = Guid.NewGuid();
            // A null old value against a real one counts as a change: the setter callback gets the
            // new value and Changed becomes true.
            Assert.Equal(id, tracker.NewValueIfDifferentAndSet(null, id, g => applied.Add(g)));
            Assert.Equal(4, tracker.NewValueIfDifferentAndSet(3, 4, v => applied.Add(v)));
            Assert.True(tracker.Changed);
            Assert.Equal(new object[] { "B", id, 4 }, applied);
        }

        [Fact]
        public void GroupTrackerCountsUntilTheGroupEmpties()
        {
            // The comparer makes group keys case-insensitive, so 'g' and 'G' are the same group.
            var tracker = new ItemsInGroupTracker<string, object>(StringComparer.OrdinalIgnoreCase);
            Assert.True(tracker.AddItemToGroup("g", "x"));
            // AddItemToGroup returns true only for the group's first item; adding the same item
            // again still raises the count to 2.
            Assert.False(tracker.AddItemToGroup("G", "x"));
            Assert.Equal(2, tracker.ItemsCountInGroup("g"));
            Assert.False(tracker.RemoveItemFromGroup("g", "x"));
            // Removal returns true only when the last item leaves, and removing from an emptied
            // group throws.
            Assert.True(tracker.RemoveItemFromGroup("g", "x"));
            Assert.False(tracker.GroupHasItems("g"));
            Assert.Throws<InvalidOperationException>(() => tracker.RemoveItemFromGroup("g", "x"));
        }
    }
}
