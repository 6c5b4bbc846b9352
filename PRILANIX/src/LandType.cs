/*
 * Exports and imports the land type section of an XML file and defines the land type record that a
 * code list manager indexes by Id and by Type. Export writes a record/landTypes element with the
 * current country code, the custom types of each land type with a known abbreviation, the two area
 * worksheets and the current country's soil carbon reference rows. Import walks the landTypes
 * subtree and hands each section to the matching custom land type class, worksheet or the soil
 * carbon reader. It also replaces the afolu_soc_ref rows and finally swaps Managers.MngLandType
 * for a freshly loaded manager. The static import tables and flags are shared by every LandType
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    public partial class LandType : IIndexedItem<int>
    {
        /// <summary>
        /// Tables for land type ids during import, one per land category key 1 to 6. They are
        /// cleared at the start of every import.
        /// </summary>
        public static IDictionary<int, IDictionary<int, int>> LandTypeImportIds = new Dictionary<int, IDictionary<int, int>>{ 
                                                                                                                              { 1, new Dictionary<int, int>() }, 
                                                                                                                              { 2, new Dictionary<int, int>() },
                                                                                                                              { 3, new Dictionary<int, int>() },
                                                                                                                              { 4, new Dictionary<int, int>() },
                                                                                                                              { 5, new Dictionary<int, int>() }, 
                                                                                                                              { 6, new Dictionary<int, int>() } };
        public static string LandTypeImportCountryCode = "";
        /// <summary>
        /// Static and process-wide; XmlImport here neither reads nor resets these flags, so their
        /// values carry over from one import to the next.
        /// </summary>
        public static bool CopyAETProcessed = false;
        public static bool CopyAATProcessed = false;

        /// <summary>
        /// Returned as PrimaryIndex; the constructor starts it at -1.
        /// </summary>
        public int Id { get; set; }
        public string Type { get; set; }
        public string IpccCode { get; set; }
        /// <summary>
        /// Chooses the XML element name in xmlExport; only FL, CL, GL, WL, SM and OL are exported.
        /// </summary>
        public string Abbr { get; set; }
        public bool EnabledCustomTypes { get; set; }

        /// <summary>
        /// The setter is private, so only the constructor assigns the list, but callers can still
        /// add to or remove from the list through the getter.
        /// </summary>
        private IList<ICustomLandType> m_listCustomLandType;
        public IList<ICustomLandType> ListCustomLandType
        {
            get
            {
                return m_listCustomLandType;
            }

            private set
            {
                m_listCustomLandType = value;
            }
        }

        /// <summary>
        /// Strings start empty rather than null, so ToString and the "Type" secondary index never
        /// return null for a fresh item.
        /// </summary>
        public LandType()
        {
            Id = -1;
            Type = string.Empty;
            IpccCode = string.Empty;
            Abbr = string.Empty;
            this.ListCustomLandType = new List<ICustomLandType>();
        }

        /// <summary>
        /// Linear search that returns the first custom type with a matching Id, or null when none
        /// matches.
        /// </summary>
        public ICustomLandType GetCustomLandType(int customLandTypeId)
        {
            foreach (ICustomLandType t in this.ListCustomLandType)
                if (t.Id == customLandTypeId)
                    return t;

            return null;
        }

        /// <summary>
        /// Writes record/landTypes containing the current country code, each land type's custom
        /// types, both area worksheets and the soil carbon reference rows.
        /// </summary>
        public static void XmlExport(System.Xml.XmlElement xmlRootElement)
        {
            System.Xml.XmlElement recordElement = xmlRootElement.OwnerDocument.CreateElement("record");
            System.Xml.XmlElement landTypesElement = xmlRootElement.OwnerDocument.CreateElement("landTypes");
            // The country code is the first child so that XmlImport, which reads the first
            // following countryCode, gets this one and not the one nested in socRefTable.
            System.Xml.XmlElement countryCodeElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
            countryCodeElement.InnerText = SharedItems.Instance.Country.Code;
            landTypesElement.AppendChild(countryCodeElement);
            
            // Land types whose abbreviation is not one of the six known ones add nothing to the
            // output.
            foreach (LandType landType in Managers.MngLandType.GetItems())
                landType.xmlExport(landTypesElement);

            // The "as" cast yields null when the worksheet cannot be created or has another type,
            // and that section is then left out without error.
            ws3BAET ws1 = WSManager.CreateWSByName("worksheet_3B_AET") as ws3BAET;
            if (ws1 != null) ws1.XmlExport(landTypesElement);

            ws3BAAT ws2 = WSManager.CreateWSByName("worksheet_3B_AAT") as ws3BAAT;
            if (ws2 != null) ws2.XmlExport(landTypesElement);

            xmlExportSocRef(landTypesElement);

            // The record is attached to the root only after all its children are built.
            recordElement.AppendChild(landTypesElement);

            xmlRootElement.AppendChild(recordElement);
        }

        /// <summary>
        /// Only the six known abbreviations are exported; any other land type writes nothing.
        /// </summary>
        private void xmlExport(System.Xml.XmlElement xmlRootElement)
        {
            System.Xml.XmlElement collectionElement = null;

            switch (this.Abbr)
            {
                case "FL":
                    collectionElement = xmlRootElement.OwnerDocument.CreateElement("forestLand");
                    break;
                case "CL":
                    collectionElement = xmlRootElement.OwnerDocument.CreateElement("cropland");
                    break;
                case "GL":
                    collectionElement = xmlRootElement.OwnerDocument.CreateElement("grassland");
                    break;
                case "WL":
                    collectionElement = xmlRootElement.OwnerDocument.CreateElement("wetland");
                    break;
                case "SM":
                    collectionElement = xmlRootElement.OwnerDocument.CreateElement("settlement");
                    break;
                case "OL":
                    collectionElement = xmlRootElement.OwnerDocument.CreateElement("otherland");
                    break;
            }

            // An unknown abbreviation ends here, so its custom types are not written at all.
            if (collectionElement == null) return;

            foreach (ICustomLandType customLandType in this.ListCustomLandType)
                customLandType.XmlExport(collectionElement);

            xmlRootElement.AppendChild(collectionElement);
        }

        /// <summary>
        /// Exports the afolu_soc_ref rows for the current country only. A NULL soc_ref is written
        /// as an empty element with xsi:nil="true", so it stays distinct from zero.
        /// </summary>
        private static void xmlExportSocRef(System.Xml.XmlElement xmlRootElement)
        {
            ICommandFactory cmdFactory = DatabaseManager.Instance.CommandFactory;
            CommandExecutor cmdExecutor = DatabaseManager.Instance.CommandExecutor;
            System.Data.Common.DbCommand cmd = cmdFactory.getDbCommand();

            string cmdText = string.Empty;
            // The XML Schema instance namespace, used for the nil attribute that marks a NULL
            // soc_ref.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            XmlElement t1Element = null;
            XmlElement t2Element = null;
            XmlElement socRefElement = xmlRootElement.OwnerDocument.CreateElement("socRefTable");

            // The table carries its own country code, which xmlImportSocRef uses for the inserted
            // rows.
            t1Element = xmlRootElement.OwnerDocument.CreateElement("countryCode");
            t1Element.InnerText = SharedItems.Instance.Country.Code;
            socRefElement.AppendChild(t1Element);

            cmdText = "SELECT climate_region_id, soil_type_id, soc_ref ";
            cmdText += "FROM afolu_soc_ref WHERE ";
            cmdText += "country_code = ?";

            cmd.CommandText = cmdText;
            // The single "?" placeholder takes this value by position, so only the current
            // country's rows are read.
            addParameter(cmd, SharedItems.Instance.Country.Code);
            cmdExecutor.executeReader(cmd, delegate(System.Data.IDataRecord rd)
                {
                    // One socRefRecord per row, holding climateRegionId, soilTypeId and socRef in
                    // that order.
                    t2Element = xmlRootElement.OwnerDocument.CreateElement("socRefRecord");

                    t1Element = xmlRootElement.OwnerDocument.CreateElement("climateRegionId");
                    t1Element.InnerText = rd["climate_region_id"].ToString();
                    t2Element.AppendChild(t1Element);

                    t1Element = xmlRootElement.OwnerDocument.CreateElement("soilTypeId");
                    t1Element.InnerText = rd["soil_type_id"].ToString();
                    t2Element.AppendChild(t1Element);

                    t1Element = xmlRootElement.OwnerDocument.CreateElement("socRef");
                    // The value is written culture-invariant so that import can parse it with
                    // InvariantCulture.
                    if (rd["soc_ref"] != DBNull.Value) t1Element.InnerText = Utilities.ToCultureInvariantString(rd["soc_ref"]);
                    else t1Element.SetAttribute("nil", schemaInstanceURI, "true");
                    t2Element.AppendChild(t1Element);

                    socRefElement.AppendChild(t2Element);
                });

            xmlRootElement.AppendChild(socRefElement);
        }

        /// <summary>
        /// Replaces the imported country's soil carbon rows with the file's rows and imports custom
        /// land types and area tables, then rebuilds the land type manager.
        /// </summary>
        public static void XmlImport(System.Xml.XmlReader xmlReader )
		{
			// The subtree reader stops at the end of the landTypes element, so the loop below
			// cannot read past this section.
			System.Xml.XmlReader landTypesReader = xmlReader.ReadSubtree();
			System.Xml.XmlReader subTree;

            // Import country code and clear existing land type ids
			landTypesReader.ReadToFollowing("countryCode");
			// Reads from the outer reader, which is positioned on the same node as the subtree
			// reader.
			string impCountryCode = xmlReader.ReadString();
            // Clearing before any section is read keeps ids from a previous import from mixing
            // with this one.
            foreach (KeyValuePair<int, IDictionary<int, int>> p in LandTypeImportIds)
                p.Value.Clear();

            // Delete existing afolu_soc_ref records.
            deleteSocRef(impCountryCode);

            // Reads every node, nested ones included; elements whose names match no case, such as
            // the countryCode already read, are passed over.
            while (landTypesReader.Read())
			{
                if (landTypesReader.NodeType == System.Xml.XmlNodeType.Element)
				{
					switch (landTypesReader.LocalName)
					{
						case "forestLand":
							subTree = landTypesReader.ReadSubtree();
							CustomLandTypeForest.XmlImport(subTree);
							break;

						case "cropland":
							subTree = landTypesReader.ReadSubtree();
							CustomLandTypeCropland.XmlImport(subTree);
							break;

						case "grassland":
							subTree = landTypesReader.ReadSubtree();
							CustomLandTypeGrassland.XmlImport(subTree);
							break;

						case "wetland":
							subTree = landTypesReader.ReadSubtree();
							CustomLandTypeWetland.XmlImport(subTree);
							break;

						case "settlement":
							subTree = landTypesReader.ReadSubtree();
							CustomLandTypeSettlement.XmlImport(subTree);
							break;

						case "otherland":
							subTree = landTypesReader.ReadSubtree();
							CustomLandTypeOtherLand.XmlImport(subTree);
							break;

                        case "areaEntryTable":
                            ws3BAET wsAET = WSManager.CreateWSByName("worksheet_3B_AET") as ws3BAET;
                            // When the worksheet cannot be created, its subtree is not consumed
                            // and the loop reads into its children, none of which match a case.
                            if(wsAET != null)
                            {
                                subTree = landTypesReader.ReadSubtree();
                                wsAET.XmlImport(subTree);
                            }
                            break;

                        case "annualAreaTable":
                            ws3BAAT wsAAT = WSManager.CreateWSByName("worksheet_3B_AAT") as ws3BAAT;
                            if (wsAAT != null)
                            {
                                subTree = landTypesReader.ReadSubtree();
                                wsAAT.XmlImport(subTree);
                            }
                            break;

                        case "socRefTable":
                            // Runs after deleteSocRef, so the inserted rows replace the old ones
                            // instead of adding to them.
                            xmlImportSocRef(landTypesReader.ReadSubtree());
                            break;
					}
				}
            }
            // Reload land types
            CodeListInitializerAfolu initAfolu = new CodeListInitializerAfolu();
            // Built only after all sections are imported, so the new manager loads the data as the
            // import left it; the old manager and its indexes are dropped.
            Managers.MngLandType = new CodeListManager<LandType, int>(initAfolu.LandTypeInitializer);
            // The index name must match the "Type" case in getSecondaryIndexIdentifier, or
            // building the index throws.
            Managers.MngLandType.CreateSecondaryIndex("Type", false, new string[] { "Type" });
		}

        private static void deleteSocRef(string countryCode)
        {
            ICommandFactory cmdFactory = DatabaseManager.Instance.CommandFactory;
            CommandExecutor cmdExecutor = DatabaseManager.Instance.CommandExecutor;
            System.Data.Common.DbCommand cmd = cmdFactory.getDbCommand();

            string cmdText = string.Empty;
            // The country code fills the one positional placeholder; with no matching rows the
            // delete affects nothing.
            cmdText = "DELETE FROM afolu_soc_ref WHERE country_code = ?";
            cmd.CommandText = cmdText;
            addParameter(cmd, countryCode);

            cmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Inserts one row per socRefRecord under the country code given in the table. A record's
        /// values carry over from the previous record when an element is missing.
        /// </summary>
        private static void xmlImportSocRef(System.Xml.XmlReader xmlReader)
        {
            ICommandFactory cmdFactory = DatabaseManager.Instance.CommandFactory;
            CommandExecutor cmdExecutor = DatabaseManager.Instance.CommandExecutor;
            System.Data.Common.DbCommand cmd = cmdFactory.getDbCommand();

            string cmdText = string.Empty;
            xmlReader.ReadToFollowing("countryCode");
            string impCountryCode = xmlReader.ReadString();
            string climateRegionId = "";
            string soilTypeId = "";
            // Holds the text "NULL" when the record marks soc_ref as nil, and the numeric text
            // otherwise.
            string socRef = "";

            while (xmlReader.Read())
            {
                // Only socRefRecord elements lead to an insert; the table's countryCode and any
                // other element are skipped.
                if (xmlReader.NodeType == System.Xml.XmlNodeType.Element && xmlReader.LocalName == "socRefRecord")
                {
                    // Reading the record through its own subtree keeps the child switch from
                    // running into the next record.
                    System.Xml.XmlReader subTree = xmlReader.ReadSubtree();

                    while (subTree.Read())
                    {
                        if (subTree.NodeType == System.Xml.XmlNodeType.Element)
                        {
                            switch (subTree.LocalName)
                            {
                                case "climateRegionId":
                                    climateRegionId = subTree.ReadString();
                                    break;

                                case "soilTypeId":
                                    soilTypeId = subTree.ReadString();
                                    break;

                                case "socRef":
                                    // The attribute is looked up by its prefixed name, so it must
                                    // use the xsi prefix as written by export.
                                    if (subTree.GetAttribute("xsi:nil") == "true") socRef = "NULL";
                                    else socRef = subTree.ReadString();
                                    break;

                            }
                        }
                    }

                    cmdText = "INSERT INTO afolu_soc_ref (country_code, climate_region_id, soil_type_id, soc_ref) VALUES (";
                    cmdText += "?, ?, ?, ?)";
                    cmd.CommandText = cmdText;
                    // The same command is reused for every record, and addParameter only appends,
                    // so without clearing the second insert would carry eight parameters for four
                    // placeholders.
                    cmd.Parameters.Clear();
                    addParameter(cmd, impCountryCode);
                    // A missing or non-numeric id throws here, and rows already inserted stay.
                    addParameter(cmd, int.Parse(climateRegionId, CultureInfo.InvariantCulture));
                    addParameter(cmd, int.Parse(soilTypeId, CultureInfo.InvariantCulture));
                    // The sentinel becomes DBNull; other text is parsed with InvariantCulture, so
                    // "12.5" gives 12.5, and a comma counts as a group separator, so "12,5" gives
                    // 125.
                    addParameter(cmd, socRef == "NULL" ? (object)DBNull.Value : double.Parse(socRef, CultureInfo.InvariantCulture));
                    cmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Adds a positional parameter; OleDb matches "?" placeholders by order, not by name. Null
        /// is sent as DBNull.
        /// </summary>
        private static void addParameter(System.Data.Common.DbCommand cmd, object value)
        {
            System.Data.Common.DbParameter param = cmd.CreateParameter();
            // The provider infers the parameter type from the value, so callers pass already
            // converted int and double values.
            param.Value = value ?? (object)DBNull.Value;
            cmd.Parameters.Add(param);
        }

        #region IIndexedItem Members

        public int PrimaryIndex
        {
            // The manager keys items by this value, so two land types with the same Id collide in
            // the primary index.
            get { return this.Id; }
        }

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            // Null or empty names raise ArgumentOutOfRangeException, not ArgumentNullException,
            // matching the unknown-name case below.
            if(string.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            switch(secondaryIndexName)
            {
                // "Type" is the only supported secondary index, the one XmlImport creates on the
                // rebuilt manager.
                case "Type":
                    return this.Type;

                default:
                    throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
            }
        }

        #endregion

        public override string ToString()
        {
            // Shows the type name, which is empty for an item built by the parameterless
            // constructor.
            return this.Type;
        }
    }
}
