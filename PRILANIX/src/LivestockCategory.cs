/*
 * Holds one livestock category record with change tracking, where OriginalValue is a StateCrate
 * holding the state that IsDirty compares against and Reset restores from. A new category starts
 * with -1 identifiers, empty strings and zero pieces, and gets its own StateCrate. CreateSnapshot
 * refreshes the stored state from the current values. Reproduce, RestoreValues and the copy
 * constructor all go through the private copy, which moves the five data properties from one
 * instance to another.
 */
using System;

namespace PRILANIX
{
    public partial class LivestockCategory : IIndexedItem<int>, IVersionControl<LivestockCategory>, IReproduceable<LivestockCategory>, IContentComparator<LivestockCategory>
    {
        public int Id { get; set; }
        public int LivestockCategoryId { get; set; }
        public string LivestockCategoryName { get; set; }
        public string Description { get; set; }
        public int Pieces { get; set; }

        public LivestockCategory Instance => this;

        public LivestockCategory()
        {
            Id = -1;
            LivestockCategoryId = -1;
            LivestockCategoryName = string.Empty;
            Description = string.Empty;
            Pieces = 0;
            OriginalValue = new StateCrate<LivestockCategory>(this);
        }

        /// <summary>
        /// Copies the five data properties but sets OriginalValue to null, so a copy carries no
        /// snapshot state of its own, and IsDirty, Reset and CreateSnapshot all read OriginalValue.
        /// </summary>
        public LivestockCategory(LivestockCategory original)
        {
            copy(original, this);
            OriginalValue = null;
        }

        public int PrimaryIndex => Id;

        /// <summary>
        /// No secondary index is defined: a null or empty name and every other name both throw
        /// ArgumentOutOfRangeException, and only the message differs.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
            {
                throw new ArgumentOutOfRangeException(@"secondaryIndexName", @"Value cannot be null or empty string");
            }
            throw new ArgumentOutOfRangeException(@"secondaryIndexName", @"Unable to find identifier");
        }


        public StateCrate<LivestockCategory> OriginalValue { get; private set; }
        public bool IsDirty => OriginalValue.IsDirty(this);

        /// <summary>
        /// Resets instance using OriginalValue.
        /// </summary>
        public void Reset()
        {
            OriginalValue.RestoreFromOriginal(this);            
        }

        public void CreateSnapshot()
        {
            OriginalValue.CreateSnapshot(this);
        }

        /// <summary>
        /// Goes through the copy constructor, so the returned object has OriginalValue set to null.
        /// </summary>
        public LivestockCategory Reproduce()
        {
            var retObj = new LivestockCategory(this);

            return retObj;
        }

        /// <summary>
        /// public interface for restoring all contained properties
        /// </summary>
        /// <param name="source"></param>
        public void RestoreValues(LivestockCategory source)
        {
            copy(source, this);
        }

        /// <summary>
        /// private implementation of RestoreValues().
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        private void copy(LivestockCategory source, LivestockCategory target)
        {
            target.Id = source.Id;
            target.LivestockCategoryId = source.LivestockCategoryId;
            target.LivestockCategoryName = source.LivestockCategoryName;
            target.Description = source.Description;
            target.Pieces = source.Pieces;
        }

        
        /// <summary>
        /// Compares only content fields and leaves Id out, so two records with different Ids but
        /// equal Pieces, LivestockCategoryId, Description and LivestockCategoryName count as equal;
        /// once a field differs, the &amp;&amp; chain stops evaluating the rest.
        /// </summary>
        public bool EqualContent(LivestockCategory item2Compare)
        {
            var bRetVal = true;
            bRetVal = bRetVal && (Pieces == item2Compare.Pieces);
            bRetVal = bRetVal && (LivestockCategoryId == item2Compare.LivestockCategoryId);            
            bRetVal = bRetVal && (Description == item2Compare.Description);
            bRetVal = bRetVal && (LivestockCategoryName == item2Compare.LivestockCategoryName);
            return bRetVal;
        }
    }
}
