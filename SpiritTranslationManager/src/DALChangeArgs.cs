/*
 * Pairs a ChangeType with a table name in one public-field value; neither field is validated.
 */
using System;

namespace Spirit.TranslationManager
{
    public class DALChangeArgs
    {
        public ChangeType Type;
        public string TableName;

        public DALChangeArgs(ChangeType type, string tableName)
        {
            this.Type = type;
            this.TableName = tableName;
        }
    }
}
