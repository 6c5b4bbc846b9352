/*
 * Defines a DataTable for translations that keeps each neutral text beside its translated text,
 * with their IDs, the language ID and two remarks. The constructor builds seven columns; all of
 * them are required except RemarkNT. addRow fills one row by column name and adds it at once, so
 * Rows.Add rejects a row that lacks any required value.
 */
using System;
using System.Data;

namespace Spirit.TranslationManager
{
    public class TranslationTable : DataTable
    {
        public TranslationTable()
        {
            initialize();
        }

        private void initialize()
        {
            this.Clear();
            this.Columns.Clear();

            DataColumn myColumn = null;

            myColumn = new DataColumn("ID", System.Type.GetType("System.Int32"));
            myColumn.AllowDBNull = false;
            this.Columns.Add(myColumn);

            myColumn = new DataColumn("IDLang", System.Type.GetType("System.Int32"));
            myColumn.AllowDBNull = false;
            this.Columns.Add(myColumn);

            myColumn = new DataColumn("IDNeutralText", System.Type.GetType("System.Int32"));
            myColumn.AllowDBNull = false;
            this.Columns.Add(myColumn);

            myColumn = new DataColumn("NeutralText", System.Type.GetType("System.String"));
            myColumn.AllowDBNull = false;
            myColumn.Caption = "Neutral text";
            this.Columns.Add(myColumn);
            
            // RemarkNT is the only column that accepts null.
            myColumn = new DataColumn("RemarkNT", System.Type.GetType("System.String"));
            myColumn.AllowDBNull = true;
            myColumn.Caption = "Remark";
            this.Columns.Add(myColumn);
            
            myColumn = new DataColumn("TranslatedText", System.Type.GetType("System.String"));
            myColumn.AllowDBNull = false;
            myColumn.Caption = "Translated text";
            this.Columns.Add(myColumn);
            
            // RemarkTT is required even though it is also a remark, so a translation needs at
            // least an empty string here.
            myColumn = new DataColumn("RemarkTT", System.Type.GetType("System.String"));
            myColumn.AllowDBNull = false;
            myColumn.Caption = "Remark";
            this.Columns.Add(myColumn);
        }

        /// <summary>
        /// The parameter order differs from the column order, since IDNeutralText comes fifth here
        /// but is the third column; assignment is by name, so the order of the arguments matters
        /// and the order of the columns does not.
        /// </summary>
        public void addRow(int ID, int IDLang, string neutralText, string remarkNT, int IDNeutralText, string translatedText, string remarkTT)
        {
            DataRow newRow = this.NewRow();
            newRow["ID"] = ID;
            newRow["IDLang"] = IDLang;
            newRow["IDNeutralText"] = IDNeutralText;
            newRow["NeutralText"] = neutralText;
            newRow["RemarkNT"] = remarkNT;
            newRow["TranslatedText"] = translatedText;
            newRow["RemarkTT"] = remarkTT;

            this.Rows.Add(newRow);
        }
    }
}
