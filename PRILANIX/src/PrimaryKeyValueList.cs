/*
 * Holds primary-key data keyed by database column name. PrimaryKeyValueList stores the key values
 * read for one cell, and PrimaryKeyDefinitionList stores a parameter's key definitions and renders
 * them into SQL fragments.
 */
using System.Collections.Generic;

namespace PRILANIX
{
	public class PrimaryKeyValueList
	{
        #region Data members

        public IDictionary<string, IPrimaryKeyValue> Items
        {
            get;
            set;
        }

        #endregion

        #region Constructor
        
        public PrimaryKeyValueList()
		{
            Items = new Dictionary<string, IPrimaryKeyValue>();
		}
		
		#endregion
		
    }


    public class PrimaryKeyDefinitionList
    {
        #region Data members

        public IDictionary<string, IPrimaryKeyDefinition> Items
        {
            get;
            set;
        }

        #endregion

        #region Constructor
        
        public PrimaryKeyDefinitionList()
		{
            Items = new Dictionary<string, IPrimaryKeyDefinition>();
		}
		
		#endregion

        /// <summary>
        /// Qualifies each key column with the alias and joins them with commas; for alias "t" and
        /// keys a and b the result is "t.a, t.b". An empty list gives an empty string.
        /// </summary>
        public string GetCommaSeparatedFieldList(string tableAlias)
        {
            string query = "";
            string comma = "";

            foreach (KeyValuePair<string, IPrimaryKeyDefinition> item in Items)
            {
                query += comma + tableAlias +"."+ item.Key;
                comma = ", ";
            }

            return query;
        }

        /// <summary>
        /// Returns a new dictionary holding only the definitions whose RestrictionValue is
        /// non-null; GetDistinctListQuery adds an equality condition for each of them.
        /// </summary>
        public IDictionary<string, IPrimaryKeyDefinition> GetPrimaryKeyDefinitionListWithRestrictions()
        {
            IDictionary<string, IPrimaryKeyDefinition> list = new Dictionary<string, IPrimaryKeyDefinition>();

            foreach (KeyValuePair<string, IPrimaryKeyDefinition> item in Items)
            {
                if (item.Value.RestrictionValue != null)
                {
                    list.Add(item);
                }
            }

            return list;
        }
    }

}
