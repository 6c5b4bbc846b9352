/*
 * Keeps a set of items keyed by their primary index and lets callers build named secondary indexes
 * that map a composite key, an array of values, to the list of items carrying it. The constructor
 * fills the primary dictionary from a loader. CreateSecondaryIndex reads each item's identifiers
 * for the requested field names, optionally passes them through a resolver, and groups the items
 * under a SecondaryIndexKey. AttachValueToSecondaryIndex instead files single items under keys the
 * caller supplies. Lookups and the LoopAndExecute family find a key's list and return or act on
 * its items, throwing ArgumentOutOfRangeException when the named index is absent, while
 * AddCodeListItem rebuilds field-based indexes after each insertion.
 */
using System;
using System.Collections.Generic;

namespace PRILANIX
{
    /// <summary>
    /// The class constraint on T makes default(T), which the GetItem overloads return on a miss,
    /// equal to null.
    /// </summary>
    public class CodeListManager<T, PI_T> : ICodeListManager<T, PI_T>
        where T : class, IIndexedItem<PI_T>
    {
        /// <summary>
        /// Called exactly once, by the constructor; every item it yields is stored under its own
        /// PrimaryIndex.
        /// </summary>
        public delegate IEnumerable<T> dlgDataLoader();

        #region member variabels

        /// <summary>
        /// Maps one item to its secondary key; a null return leaves the item out of the index
        /// entirely, because fillSecondaryIndex skips it.
        /// </summary>
        private delegate SecondaryIndexKey dlgMultiValueSecondaryIndexCategorizer(T item, dlgSecondaryIndexKeyResolver resolver);


        /// <summary>
        /// An identity resolver that also serves as a marker: indexes created by
        /// AttachValueToSecondaryIndex store this very instance, and AddCodeListItem compares
        /// against it so it does not rebuild them from item fields.
        /// </summary>
        private static dlgSecondaryIndexKeyResolver s_noResolver = delegate(string name, object value) { return value; };

        /// <summary>
        /// Keyed by item.PrimaryIndex for loaded items, but by whatever key the caller passes for
        /// items added through AddCodeListItem.
        /// </summary>
        private Dictionary<PI_T, T> PrimaryIdx { get; set; }
        /// <summary>
        /// Entries here are only added or removed; rebuilds clear and refill the inner IndexValues
        /// dictionary in place.
        /// </summary>
        private Dictionary<string, CrateSecondaryIndexValues> SecondaryIdxs { get; set; }

        #endregion member variables


        #region constructors & generle methods

        public CodeListManager(dlgDataLoader dataLoader)
        {
            PrimaryIdx = new Dictionary<PI_T, T>();
            SecondaryIdxs = new Dictionary<string, CrateSecondaryIndexValues>();
            // Dictionary.Add throws ArgumentException if two loaded items share a PrimaryIndex, so
            // the loader must yield unique keys.
            foreach (T item in dataLoader())
                PrimaryIdx.Add(item.PrimaryIndex, item);
        }

        #endregion constructors & generle methods
        

        #region Index manage
        public void CreateSecondaryIndex(string secondaryIndexName, bool allowDuplicates, params string[] secondaryIndexKeys)
        {
            // This identity resolver is a separate anonymous method, so it does not equal
            // s_noResolver, and AddCodeListItem refreshes the index it creates.
            this.CreateSecondaryIndex(secondaryIndexName, allowDuplicates, delegate(string name, object value) { return value; }, secondaryIndexKeys);
        }

        public void CreateSecondaryIndex(string secondaryIndexName, bool allowDuplicates, dlgSecondaryIndexKeyResolver resolver, params string[] secondaryIndexKeys)
        {
            // The key names are captured by the categorizer closure rather than passed on as the
            // trailing params, so the stored PartialSecondaryIndexNames array is empty for indexes
            // created this way.
            this.CreateSecondaryIndex(secondaryIndexName, allowDuplicates, resolver, delegate(T item, dlgSecondaryIndexKeyResolver keyResolver) { return item2SecondaryIndex(item, keyResolver, secondaryIndexKeys); });
        }

        private void CreateSecondaryIndex(string secondaryIndexName, bool allowDuplicates, dlgSecondaryIndexKeyResolver resolver, dlgMultiValueSecondaryIndexCategorizer categorizer, params string[] secIdxKeys)
        {
            // An empty primary index is refused, so no secondary index can be built before at
            // least one item is loaded or added.
            if (this.PrimaryIdx.Count == 0)            
                throw new ArgumentException("Unable to create secondary index, primary index does not exist");
            
            if (this.SecondaryIdxs.ContainsKey(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Index with same name already exists");


            // The index is filled before it is registered, so if the categorizer throws, no
            // half-built index is left under the name.
            CrateSecondaryIndexValues secIdxValues = new CrateSecondaryIndexValues(allowDuplicates, secIdxKeys, resolver);
            fillSecondaryIndex(secIdxValues.IndexValues, secIdxValues.AllowDuplicates, resolver, categorizer);

            this.SecondaryIdxs.Add(secondaryIndexName, secIdxValues);

        }

        private SecondaryIndexKey item2SecondaryIndex(T item, dlgSecondaryIndexKeyResolver resolver, params string[] secondaryIndexKeyNames)
        {
            // Example: key names {"Code","Ws"} give a two-element key holding the item's
            // identifiers for Code and then Ws, each passed through the resolver when one is
            // given; the order of the names sets the order of the values.
            object[] kIndexes = new object[secondaryIndexKeyNames.Length];

            int iLoc = 0;

            if (resolver == null)
            {
                foreach (string name in secondaryIndexKeyNames)
                {
                    kIndexes[iLoc++] = item.getSecondaryIndexIdentifier(name);
                }
            }
            else
            {
                foreach (string name in secondaryIndexKeyNames)
                {
                    kIndexes[iLoc++] = resolver(name, item.getSecondaryIndexIdentifier(name));
                }
            }

            return new SecondaryIndexKey(kIndexes);
        }


        private object[] SecondaryKeyIndex2ObjectArray(SecondaryIndexKey secondaryIndexKey)
        {
            return secondaryIndexKey.SecondaryIndexValues;
        }


        public void RemoveSecondaryIndex(string secondaryIndexName)
        {
            if (this.SecondaryIdxs.ContainsKey(secondaryIndexName))
                this.SecondaryIdxs.Remove(secondaryIndexName);
            else
                throw new ArgumentOutOfRangeException(string.Format("Secondary Index: {0} does not exist", secondaryIndexName));
        }

        private void fillSecondaryIndex(Dictionary<SecondaryIndexKey, IList<T>> secIndex, bool allowDuplicates, dlgSecondaryIndexKeyResolver resolver, dlgMultiValueSecondaryIndexCategorizer categorizer)
        {
            SecondaryIndexKey kIndex = null;

            foreach (T item in PrimaryIdx.Values)
            {
                kIndex = categorizer(item, resolver);
                if (kIndex != null)
                {
                    // The first item met for a key always goes in; later items with an equal key
                    // are added only when duplicates are allowed, so without duplicates the item
                    // kept depends on the primary dictionary's enumeration order.
                    if (!secIndex.ContainsKey(kIndex))
                        secIndex.Add(kIndex, new List<T>());
                    else if (!allowDuplicates)
                        continue;

                    secIndex[kIndex].Add(item);
                }
            }
        }


        /// <summary>
        /// Files one existing item under a caller-given key and creates the index with s_noResolver
        /// on first use; the key values are stored as given and the item's fields are never read.
        /// </summary>
        public void AttachValueToSecondaryIndex(string secondaryIndexName, PI_T pi_item, bool allowMultipleValues, string[] secondaryIndexKeyNames, params object[] secondaryIndexKeyValues)
        {
            if (this.PrimaryIdx.Count == 0)
                throw new ArgumentException("Unable to create secondary index, primary index does not exist");

            if(!this.PrimaryIdx.ContainsKey(pi_item))
                throw new ArgumentOutOfRangeException("Item is not member of indexable collection");

            
            // allowMultipleValues is fixed into the index only when this call creates it; the
            // duplicate check below uses each call's own argument, not the stored AllowDuplicates.
            if(!this.SecondaryIdxs.ContainsKey(secondaryIndexName))
                this.SecondaryIdxs.Add(secondaryIndexName,
                    new CrateSecondaryIndexValues(allowMultipleValues, secondaryIndexKeyNames, s_noResolver));


            Dictionary<SecondaryIndexKey, IList<T>> refSecIdx  = SecondaryIdxs[secondaryIndexName].IndexValues;
            SecondaryIndexKey kIndex = new SecondaryIndexKey(secondaryIndexKeyValues);
            
            // Example: attaching item A under ("x") and then item B under ("x") with
            // allowMultipleValues false leaves only A; with true the list becomes A, B, and
            // attaching A twice lists it twice.
            if (!refSecIdx.ContainsKey(kIndex))
                refSecIdx.Add(kIndex, new List<T>());
            else if (!allowMultipleValues)
                return;

            refSecIdx[kIndex].Add(this.PrimaryIdx[pi_item]);
        }

        #endregion Index manage



        #region Item Manipulation Methods


        /// <summary>
        /// The caller passes the key here, and it is used as given rather than read from
        /// item.PrimaryIndex. Every secondary index built from the items' fields is rebuilt after
        /// the add so that it includes the new item; an index filled by AttachValueToSecondaryIndex
        /// keeps its entries.
        /// </summary>
        public void AddCodeListItem(PI_T pi_key, T item)
        {
            if(PrimaryIdx.ContainsKey(pi_key))
                throw new ArgumentException("Unable to have more then one item in primary index");

            PrimaryIdx.Add(pi_key, item);

            // Each rebuild changes only an index's inner dictionary, not SecondaryIdxs itself, so
            // enumerating its Keys here stays valid.
            foreach (string idxName in this.SecondaryIdxs.Keys)
                if (this.SecondaryIdxs[idxName].Resolver != s_noResolver)
                    RefreshSecondaryIndex(idxName);
        }


        /// <summary>
        /// Performs the same clear-and-refill as the public overload, but with a categorizer chosen
        /// by the caller, and reuses the index's stored duplicate rule and resolver.
        /// </summary>
        private void RefreshSecondaryIndex(string secondaryIndexName, dlgMultiValueSecondaryIndexCategorizer categorizer)
        {
            if (this.SecondaryIdxs.ContainsKey(secondaryIndexName))
            {
                this.SecondaryIdxs[secondaryIndexName].IndexValues.Clear();
                this.fillSecondaryIndex(this.SecondaryIdxs[secondaryIndexName].IndexValues, SecondaryIdxs[secondaryIndexName].AllowDuplicates, SecondaryIdxs[secondaryIndexName].Resolver, categorizer);
            }
            else
                throw new ArgumentOutOfRangeException(string.Format("Secondary Index: {0} does not exist", secondaryIndexName));
        }
        public void RefreshSecondaryIndex(string secondaryIndexName) 
        {
            dlgMultiValueSecondaryIndexCategorizer categorizer = null;

            if (this.SecondaryIdxs.ContainsKey(secondaryIndexName))
            {
                this.SecondaryIdxs[secondaryIndexName].IndexValues.Clear();

                Dictionary<SecondaryIndexKey, IList<T>> target = SecondaryIdxs[secondaryIndexName].IndexValues;
                bool dups = SecondaryIdxs[secondaryIndexName].AllowDuplicates;
                dlgSecondaryIndexKeyResolver idxResolver = SecondaryIdxs[secondaryIndexName].Resolver;

                // categorizer is always null here, so the index is rebuilt from the single item
                // field whose name equals the index name, not from the key names it was created
                // with.
                if (categorizer == null)
                    categorizer = delegate(T item, dlgSecondaryIndexKeyResolver resolver) { return item2SecondaryIndex(item, resolver, new string[] { secondaryIndexName }); };

                this.fillSecondaryIndex(target, dups, idxResolver, categorizer);
            }
            else
                throw new ArgumentOutOfRangeException(string.Format("Secondary Index: {0} does not exist", secondaryIndexName));
        }


        #endregion Item Manipulation Methods


        #region Item retrieval Methods


        public T GetItem(PI_T primaryIndex)
        {
            if (PrimaryIdx.ContainsKey(primaryIndex))
                return PrimaryIdx[primaryIndex];

            return default(T);
        }
        public T GetItem(string secondaryIndexName, params object[] secondaryIndexValues)
        {
            if (this.SecondaryIdxs.ContainsKey(secondaryIndexName))
            {
                Dictionary<SecondaryIndexKey, IList<T>> refSecIdx = SecondaryIdxs[secondaryIndexName].IndexValues;
                SecondaryIndexKey kIndex = new SecondaryIndexKey(secondaryIndexValues);

                // Only the first item of the key's list is returned; a missing key gives null,
                // while a missing index throws.
                if (refSecIdx.ContainsKey(kIndex))
                    return refSecIdx[kIndex][0];
            }
            else
                throw new ArgumentOutOfRangeException(string.Format("Secondary Index: {0} does not exist", secondaryIndexName));
            
            return default(T);
        }
        public IEnumerable<T> GetItems(string secondaryIndexName, object secondaryIndexValue)
        {
            IList<T> retList = new List<T>();

            // The value is wrapped into a one-element key, so only indexes with single-value keys
            // can match; the array binds to the params object[] overload in its normal form, which
            // loops without sorting.
            LoopAndExecute(secondaryIndexName, delegate(T item) { retList.Add(item); }, new object[] { secondaryIndexValue });

            return retList;
        }

        /// <summary>
        /// Flattens every key's list in dictionary order; an item filed under several keys, or
        /// attached twice, appears once per occurrence.
        /// </summary>
        public IEnumerable<T> getItems(string secondaryIndexName)
        {
            if (this.SecondaryIdxs.ContainsKey(secondaryIndexName))
            {
                IList<T> allmatches = new List<T>();

                foreach (IList<T> list in this.SecondaryIdxs[secondaryIndexName].IndexValues.Values)
                {
                    foreach (T item in list)
                        allmatches.Add(item);
                }

                return allmatches;
            }
            else
                throw new ArgumentOutOfRangeException(string.Format("Secondary Index: {0} does not exist", secondaryIndexName));
        }
        public IEnumerable<T> GetItems()
        {
            // Returns the dictionary's live value collection, not a copy, so adding an item while
            // a caller enumerates it makes the enumerator throw.
            return this.PrimaryIdx.Values;
        }
        
        #endregion Item retrieval Methods



        #region looping

        public void LoopAndExecute(Action<T> action)
        {
            // Enumerates the dictionary directly, so the action must not add items; the comparer
            // overload iterates a copy instead.
            foreach (T item in this.PrimaryIdx.Values)
                action(item);
        }

        public void LoopAndExecute(Action<T> action, IComparer<T> comparer)
        {
            // Copying first lets the action add items without invalidating the loop, and a null
            // comparer keeps dictionary order. List.Sort is unstable, so items the comparer ranks
            // equal may come out in any order.
            List<T> lstHlp = new List<T>(this.PrimaryIdx.Values);
            if (comparer != null)
                lstHlp.Sort(comparer);

            foreach (T item in lstHlp)
                action(item);
        }


        public void LoopAndExecute(string secondaryIndexName, Action<T>action, params object[][]secondaryIndexKeyValues)
        {
            // Each element is one complete key, and keys are handled one after another, so an item
            // filed under two of the given keys is visited twice.
            foreach(object[] elm in secondaryIndexKeyValues)            
                LoopAndExecute(secondaryIndexName, action, elm);            
        }

        public void LoopAndExecute(string secondaryIndexName, Action<T> action, IComparer<T> comparer, params object[][] secondaryIndexKeyValues)
        {
            // Sorting applies within each key's items only; the keys themselves are processed in
            // the order given.
            foreach (object[] elm in secondaryIndexKeyValues)
                LoopAndExecute(secondaryIndexName, action, comparer, elm);
        }

        public void LoopAndExecute(string secondaryIndexName, Action<T> action, params object[] secondaryIndexValues)
        {
            LoopAndExecute(secondaryIndexName, action, (IComparer<T>)null, secondaryIndexValues);
        }

        public void LoopAndExecute(string secondaryIndexName, Action<T> action, IComparer<T> comparer, params object[] secondaryIndexValues)
        {
            if (this.SecondaryIdxs.ContainsKey(secondaryIndexName))
            {
                Dictionary<SecondaryIndexKey, IList<T>> refSecIdx = SecondaryIdxs[secondaryIndexName].IndexValues;
                // A missing key runs the action on nothing, whereas a missing index throws.
                SecondaryIndexKey kIndex = new SecondaryIndexKey(secondaryIndexValues);

                if (refSecIdx.ContainsKey(kIndex))
                {
                    // Iterating a copy means the action may attach more items under this key
                    // without breaking the loop.
                    List<T> lstHlp = new List<T>(refSecIdx[kIndex]);
                    if (comparer != null)                    
                        lstHlp.Sort(comparer);
                    
                    foreach (T item in lstHlp)
                    {
                        action(item);
                    }
                }
            }
            else
                throw new ArgumentOutOfRangeException(string.Format("Secondary Index: {0} does not exist", secondaryIndexName));

        
        }

        public void LoopSecondaryIndexKeys(string secondaryIndexName, Action<object[]> action)
        {
            if (this.SecondaryIdxs.ContainsKey(secondaryIndexName))
            {
                foreach (KeyValuePair<SecondaryIndexKey, IList<T>> keyValPair in this.SecondaryIdxs[secondaryIndexName].IndexValues)
                {
                    // The array passed to the action is the key's own storage, not a copy, so
                    // writing to it changes a key already stored in the dictionary along with its
                    // hash.
                    action(SecondaryKeyIndex2ObjectArray(keyValPair.Key));
                }
            }
            else
                throw new ArgumentOutOfRangeException(string.Format("Secondary Index: {0} does not exist", secondaryIndexName));

        }

        #endregion looping



        #region miscellaneaus

        public bool Exist(string secondaryIndexName)
        {
            return this.SecondaryIdxs.ContainsKey(secondaryIndexName);
        }


        #endregion miscellaneaus



        #region nested class
        
        /// <summary>
        /// A value-based composite key: two keys are equal when they hold the same number of values
        /// and each pair matches by object.Equals.
        /// </summary>
        private class SecondaryIndexKey
        {
            private object[] arrSecondIndexValues;
            public SecondaryIndexKey(params object[] secondIndexValues)
            {
                // Copies the values so that later changes to the caller's array do not alter a key
                // already used in a dictionary.
                arrSecondIndexValues = new object[secondIndexValues.Length];
                int iCnt = 0;
                foreach (object item in secondIndexValues)
                    arrSecondIndexValues[iCnt++] = item;
            }
            public object[] SecondaryIndexValues { get { return arrSecondIndexValues; } }


            public override bool Equals(object obj)
            {
                if (!(obj is SecondaryIndexKey))
                    return false;

                SecondaryIndexKey key = (SecondaryIndexKey)obj;

                if (this.arrSecondIndexValues.Length != key.arrSecondIndexValues.Length)
                    return false;

                // object.Equals defers to the value type's own Equals, so a boxed int 1 and a
                // boxed long 1 differ, and a lookup must pass values of the same types the index
                // stored.
                for (int i = 0; i < arrSecondIndexValues.Length; i++)                
                    if (!object.Equals(this.arrSecondIndexValues[i], key.arrSecondIndexValues[i]))
                        return false;
                

                return true;
            }

            public override int GetHashCode()
            {
                // Each value's hash is written as decimal text and the texts are joined before
                // hashing, with null contributing "0". With ints, (1, 23) and (12, 3) both give
                // "123", so they share a hash and Equals tells them apart.
                string tmp = string.Empty;
                foreach (object item in this.arrSecondIndexValues)
                    tmp += (item == null ? 0 : item.GetHashCode()).ToString();

                return tmp.GetHashCode();
            }
        }

        /// <summary>
        /// Holds the settings and contents of one secondary index: its duplicate rule, its
        /// resolver, the key names it was given and its key-to-items map.
        /// </summary>
        private class CrateSecondaryIndexValues
        {
            public bool AllowDuplicates { get; set; }
            public dlgSecondaryIndexKeyResolver Resolver { get; set; }
            public string[] PartialSecondaryIndexNames { get; set; }
            /// <summary>
            /// A public field whose dictionary is cleared and refilled but never replaced, so
            /// references taken from it stay current.
            /// </summary>
            public Dictionary<SecondaryIndexKey, IList<T>> IndexValues;

            public CrateSecondaryIndexValues(bool allowDuplicates, string[] partialSecondaryIndexNames, dlgSecondaryIndexKeyResolver resolver)
            {
                AllowDuplicates = allowDuplicates;
                PartialSecondaryIndexNames = partialSecondaryIndexNames;
                Resolver = resolver;
                IndexValues = new Dictionary<SecondaryIndexKey, IList<T>>();
            }

        }
        #endregion nested class
    }
}
