using System;
using System.Collections.Generic;

namespace PRILANIX
{
    public class Values<TValue>
    {
        /// <summary>
        /// Get/set the possibility of adding duplicate items
        /// </summary>
        public bool EnableDuplicates { get; set; }
        /// <summary>
        /// Gets the list of items
        /// </summary>
        public IList<TValue> Items { get; private set; }
        
        /// <summary>
        /// Initializes a <see cref="Values{TValue}"/>
        /// </summary>
        public Values(bool enableDuplicates)
        {
            EnableDuplicates = enableDuplicates;
            Items = new List<TValue>();
        }

        /// <summary>
        /// When duplicates are disabled, a repeated item (by Equals) throws ArgumentException and
        /// the list is left unchanged.
        /// </summary>
        public void Add(TValue item)
        {
            if (EnableDuplicates)
            {
                Items.Add(item);
                return;
            }

            if (Items.Contains(item))
            {
                throw new ArgumentException("Collection contains item");
            }
            Items.Add(item);
        }
    }
    /// <summary>
    /// Generic class for storing keyed instances. They are stored as a two way dependency: group -> values; values -> groups
    /// </summary>
    public class GroupManager<TKey, TValue>
    {
        #region Data Members
        /// <summary>
        /// Holds a list of groups: key - group name; value - list of items in that group
        /// </summary>
        private Dictionary<TKey, Values<TValue>> dictGroups;
        /// <summary>
        /// The collection that holds all the items from all the groups
        /// </summary>
        private IList<TValue> listItems;
        #endregion

        #region Representation

        /// <summary>
        /// Initializes an empty instance of this class.
        /// </summary>
        public GroupManager()
        {
            dictGroups = new Dictionary<TKey, Values<TValue>>();
            this.listItems = new List<TValue>();
        }
        #endregion

        #region Setting instances

        /// <summary>
        /// Creates an empty group by specifying if the container enables duplicates
        /// </summary>
        /// <param name="group"></param>
        /// <param name="enableDuplicateItems"></param>
        public void AddGroup(TKey group, bool enableDuplicateItems)
        {
            // Dictionary.Add throws ArgumentException if the group key already exists.
            dictGroups.Add(group, new Values<TValue>(enableDuplicateItems));
        }

        /// <summary>
        /// Add an item to the list of all items
        /// </summary>
        /// <param name="item"></param>
        private void add2Items(TValue item)
        {
            // The overall list never holds duplicates, even when a group allows them.
            if(!listItems.Contains(item))
            {
                listItems.Add(item);
            }
        }

        /// <summary>
        /// Adds an item to a specified group
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="groupItem"></param>
        public void AddItem2Group(TKey groupName, TValue groupItem)
        {
            if (!dictGroups.ContainsKey(groupName))
            {
                throw new ArgumentOutOfRangeException("Unable to find group: " + groupName);
            }

            // The group add runs first, so an item it rejects as a duplicate never reaches the
            // overall list.
            dictGroups[groupName].Add(groupItem);

            add2Items(groupItem);
        }

        /// <summary>
        /// Adds a set of items to a specified group
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="groupItems"></param>
        public void AddItems2Group(TKey groupName, ICollection<TValue> groupItems)
        {
            if(!dictGroups.ContainsKey(groupName))
            {
                throw new ArgumentOutOfRangeException("Unable to find group: " + groupName);                
            }

            // Items are added one at a time, so a duplicate in the middle leaves the earlier items
            // added to both the group and the overall list.
            foreach(TValue item in groupItems)
            {
                dictGroups[groupName].Add(item);
                add2Items(item);
            }
        }
        #endregion

        #region Getting instances

        /// <summary>
        /// Gets the items from a specified group
        /// </summary>
        /// <param name="groupName"></param>
        /// <returns>The items from that group</returns>
        public IList<TValue> this[TKey groupName]
        {
            get
            {
                if (!dictGroups.ContainsKey(groupName))
                {
                    throw new ArgumentOutOfRangeException("Unable to find group: " + groupName);
                }
                // Returns the live list, so changes made by the caller bypass the duplicate check.
                return (dictGroups[groupName].Items);
            }
        }

        #endregion

        #region Action oriented modifications

        /// <summary>
        /// Executes an action on all items from a specified group
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="action"></param>
        public void ExecuteAction(TKey groupName, Action<TValue> action)
        {
            if (!dictGroups.ContainsKey(groupName))
            {
                throw new ArgumentOutOfRangeException("Unable to find group: " + groupName);
            }

            foreach (TValue item in this[groupName])
            {
                action(item);
            }
        }

        /// <summary>
        /// Executes an action on each item
        /// </summary>
        /// <param name="action">Action to be executed for each item</param>
        public void ExecuteAction(Action<TValue> action)
        {
            // Visits each distinct item once, even if it belongs to several groups.
            foreach (TValue item in listItems)
            {
                action(item);
            }
        }

        /// <summary>
        /// Executes an action on items from a group A that are not in the group B
        /// </summary>
        /// <param name="action"></param>
        /// <param name="groupNameA"></param>
        /// <param name="groupNameB"></param>
        public void ExecuteAction(Action<TValue> action, TKey groupNameA, TKey groupNameB)
        {
            if(!dictGroups.ContainsKey(groupNameA))
            {
                throw new ArgumentOutOfRangeException("Unable to find group: " + groupNameA);
            }

            if (!dictGroups.ContainsKey(groupNameB))
            {
                throw new ArgumentOutOfRangeException("Unable to find group: " + groupNameB);
            }

            foreach(TValue item in this[groupNameA])
            {
                // Membership is tested by Equals with a linear search of group B for each item.
                if(!this[groupNameB].Contains(item))
                {
                    action(item);
                }
            }
        }
        #endregion
    }
}
