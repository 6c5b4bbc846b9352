/*
 * Helpers for a DataTable: one undoes pending edits by rejecting changes row by row, and the other
 * reports whether any row is not Unchanged.
 */
using System.Data;

namespace PRILANIX
{
    internal static class TableUtilities
    {
        public static void DiscardChanges(DataTable table)
        {
            DataRow current = null;
            for (int i = 0; i < table.Rows.Count; ++i)
            {
                current = table.Rows[i];

                switch (current.RowState)
                {
                    case DataRowState.Added:
                        // Rejecting an Added row removes it from Rows, so the index steps back to
                        // visit the row that slides into its place.
                        --i;

                        // Remove added rows
                        current.RejectChanges();
                        break;
                    case DataRowState.Deleted:
                        current.RejectChanges();
                        break;
                    case DataRowState.Modified:
                        current.RejectChanges();
                        break;
                }
            }
        }

        public static bool HasDirtyData(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Unchanged) return true;
            }

            return false;
        }
    }
}
