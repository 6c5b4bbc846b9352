/*
 * Pairs a worksheet's neutral name, display name and XML element name with a factory delegate.
 * Instances can sit in a code list manager keyed by neutral name and be found through the WSName
 * or WSXmlName secondary indexes, with the worksheet itself built on demand.
 */
using System;
using System.Windows.Forms;

namespace PRILANIX
{
    /// <summary>
    /// This class is used inside the PI-SI dictionary. So, IWorksheet is not declared as child of IIndexedItem,
    /// because Equals-and-GetHashCode would take an infinite recursive loop.
    /// /// </summary>
    public class WSCode : IIndexedItem<string>
    {
        public string NeutralName { get; set; }
        public string WSName { get; set; }
        public string WSXmlName { get; set;}
        private dlgWSCreator wsCreator { get; set; }
        /// <summary>
        /// Calls the creator on every read with the current WSName and WSXmlName, so later changes
        /// to those names reach it; nothing is cached here.
        /// </summary>
        public IWorksheet WSFactory { get { return wsCreator(WSName, WSXmlName); } }

        public delegate IWorksheet dlgWSCreator(string ipccName, string xmlName);

        public WSCode(string neutralName, string wsName, string wsXmlName, dlgWSCreator wsFactoryMethod)
        {
            NeutralName = neutralName;
            WSName = wsName;
            WSXmlName = wsXmlName;
            wsCreator = wsFactoryMethod;
        }

        #region IIndexedItem<string> Members

        public string PrimaryIndex
        {
            get { return NeutralName; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName)) throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");
            // Matching is exact and case-sensitive: only "WSName" and "WSXmlName" resolve, and any
            // other name falls through to the throw.
            switch (secondaryIndexName)
            {
                case "WSName": return WSName;
                case "WSXmlName": return WSXmlName;
            }
            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }
        #endregion
    }
}
