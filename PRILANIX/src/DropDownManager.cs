/*
 * Shows or hides the rows of one band of an UltraDropDown, so that the list offers only the values
 * that are still available. ReInitialize indexes every row of that band by the value in its key
 * column, into two dictionaries: one for all rows and one for the rows currently offered.
 * RefreshAvailable unhides every indexed row. AddToAvailable and RemoveFromToAvailable switch a
 * single row, keeping its Hidden flag and the visible dictionary in step. ReInitialize has to run
 * after the drop-down's rows are loaded, because until then the index is empty and any Add or
 * Remove call throws.
 */
using System;
using System.Collections.Generic;

using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    public class DropDownManager
    {
        private Dictionary<object, UltraGridRow> dictRows { get; set; }
        private Dictionary<object, UltraGridRow> dictVisibleRows { get; set; }
        private UltraDropDown DropDown { get; set; }

        private Int32 BandId { get; set; }
        private String KeyUdd { get; set; }

        public DropDownManager(UltraDropDown udd, String keyUdd, Int32 bandId)
        {
            DropDown   = udd;
            dictRows   = new Dictionary<object, UltraGridRow>();
            dictVisibleRows = new Dictionary<object, UltraGridRow>();

            BandId = bandId;
            KeyUdd = keyUdd;
        }

        public void ReInitialize()
        {
            FillDictionary(KeyUdd);
        }

        private void FillDictionary(String key)
        {
            this.dictRows.Clear();
            this.dictVisibleRows.Clear();

            // If the band has no column with this key, both dictionaries stay empty, and every
            // later Add or Remove call throws ArgumentOutOfRangeException.
            if (!DropDown.DisplayLayout.Bands[BandId].Columns.Exists(key))
            {
                return;
            }

            // Only rows of band BandId are indexed. Two rows with the same key value make
            // Dictionary.Add throw ArgumentException.
            foreach (var item in DropDown.Rows)
            {
                if (item.Band == DropDown.DisplayLayout.Bands[BandId])
                {
                    this.dictRows.Add(item.Cells[key].Value, item);
                    this.dictVisibleRows.Add(item.Cells[key].Value, item);
                }
            }
        }
        public void RefreshAvailable()
        {
            if (this.DropDown == null)
            {
                return;
            }

            this.dictVisibleRows.Clear();

            // Rebuilds the visible set from all indexed rows and unhides each one, so every value
            // is offered again.
            foreach (var variable in this.dictRows)
            {
                variable.Value.Hidden = false;

                this.dictVisibleRows.Add(variable.Key, variable.Value);
            }
        }
        public void AddToAvailable(Object key)
        {
            if (this.DropDown == null)
            {
                return;
            }
            // A key that was never indexed is an error rather than a silent no-op.
            if (!this.dictRows.ContainsKey(key))
            {
                throw new ArgumentOutOfRangeException(string.Format("Unable to find row with key: {0}", key));
            }
            // A row that is already visible is left as it is, so repeated calls are harmless.
            if (!this.dictVisibleRows.ContainsKey(key))
            {
                this.dictVisibleRows.Add(key, dictRows[key]);
                this.dictRows[key].Hidden = false;
            }
        }
        public void RemoveFromToAvailable(Object key)
        {
            // A DBNull key, as an empty cell would give, is ignored instead of being looked up.
            if (this.DropDown == null || key == DBNull.Value)
            {
                return;
            }
            if (!this.dictRows.ContainsKey(key))
            {
                throw new ArgumentOutOfRangeException(string.Format("Unable to find row with key: {0}", key));
            }
            if (this.dictVisibleRows.ContainsKey(key))
            {
                dictVisibleRows.Remove(key);
                this.dictRows[key].Hidden = true;
            }
        }
    }
}
