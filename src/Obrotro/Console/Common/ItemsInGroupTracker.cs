/*
 * Counts how many items sit in each group instead of storing the items, so callers learn when a
 * group gains its first item or loses its last. Group keys are matched with the supplied comparer.
 * A group's entry is made on its first add and dropped when its count falls to zero. Items are
 * only checked for null and are never recorded. Adding the same item twice therefore counts twice.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Obrotro.Console.Common
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "In the process of splitting.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "In the process of splitting.")]
    public class ItemsInGroupTracker<TGroup, TItem>
        where TItem: class
    {
        // Ideally this should be a dictionary from itemGroupHeader --> items but items may not implement equals correctly
        private readonly IDictionary<TGroup, GroupInfo> _groupHeaderToInfo;

        public ItemsInGroupTracker()
        : this(EqualityComparer<TGroup>.Default)
        {}
        
        /// <summary>
        /// The comparer decides which keys count as the same group, for example a case-insensitive
        /// string comparer.
        /// </summary>
        public ItemsInGroupTracker(IEqualityComparer<TGroup> groupEqualityComparer)
        {
            if (groupEqualityComparer == null)
            {
                throw new ArgumentNullException("groupEqualityComparer");
            }
            _groupHeaderToInfo = new Dictionary<TGroup, GroupInfo>(groupEqualityComparer);
        }

        /// <returns>true if this is the first item being added to its group</returns>
        public bool AddItemToGroup(TGroup group, TItem item)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // AddItem's result is returned unchanged: true only when this call takes the group's
            // count from 0 to 1.
            return _groupHeaderToInfo.GetWithInit(group, () => new GroupInfo(group)).AddItem(item);
        }

        /// <returns>true if there are no longer any items in the given group</returns>
        public bool RemoveItemFromGroup(TGroup itemGroupHeader, TItem item)
        {
            if (itemGroupHeader == null)
            {
                throw new ArgumentNullException("itemGroupHeader");
            }
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            GroupInfo group;
            // Removing from a group that has no entry throws. The lookups below return false or 0
            // for the same case instead.
            if (!_groupHeaderToInfo.TryGetValue(itemGroupHeader, out group))
            {
                throw new InvalidOperationException("Attempt to remove item not in group");
            }
            bool groupNowEmpty = group.RemoveItem(item);
            // Dropping the entry at zero keeps the count from ever going below zero. After add,
            // add, remove, remove on group A, the counts run 1, 2, 1, 0. The entry is then
            // removed, so a fifth remove throws, and a later add starts again at 1.
            if (groupNowEmpty && group.NumberOfItems == 0)
            {
                _groupHeaderToInfo.Remove(itemGroupHeader);
            }
            return groupNowEmpty;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "In the process of splitting.")]
        public bool GroupHasItems(TGroup group)
        {
            // Unlike add and remove, a null group is answered with false rather than an exception.
            if (group == null)
            {
                return false;
            }

            GroupInfo groupInfo;
            if (!_groupHeaderToInfo.TryGetValue(group, out groupInfo))
            {
                return false;
            }
            return groupInfo.NumberOfItems > 0;
        }

        public int ItemsCountInGroup(TGroup group)
        {
            if (group == null)
            {
                return 0;
            }

            GroupInfo groupInfo;
            if (!_groupHeaderToInfo.TryGetValue(group, out groupInfo))
            {
                return 0;
            }
            return groupInfo.NumberOfItems;
        }

        public void Clear()
        {
            _groupHeaderToInfo.Clear();
        }

        // Container for tracking how many items correspond to a particular unique group key
        private sealed class GroupInfo
        {
            private readonly TGroup _group;
            /// <summary>
            /// Changed only by AddItem and RemoveItem, which take no notice of which item is
            /// passed.
            /// </summary>
            private int _numberOfItems;

            public GroupInfo(TGroup group)
            {
                _group = group;
            }

            public int NumberOfItems
            {
                get
                {
                    return _numberOfItems;
                }
            }

            /// <summary>
            /// Read only by ToString, for debugging output.
            /// </summary>
            private TGroup Group
            {
                get
                {
                    return _group;
                }
            }

            /// <returns>true if this is the first item being added to the group</returns>
            public bool AddItem(TItem item)
            {
                _numberOfItems++;
                return _numberOfItems == 1;
            }

            /// <returns>true if there are no longer any items in this group</returns>
            public bool RemoveItem(TItem item)
            {
                _numberOfItems--;
                // Going from 1 to 0 returns true; going from 3 to 2 returns false.
                return _numberOfItems < 1;
            }

            public override string ToString()
            {
                return string.Format(CultureInfo.CurrentCulture, "Group: {0}, {1} items", Group, NumberOfItems);
            }
        }
    }
}
