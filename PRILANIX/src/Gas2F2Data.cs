using System;
using System.Xml;
using System.Data.OleDb;

namespace PRILANIX
{
    /// <summary>
    /// Get and set manual parameters of a gas for a specific method country for a specific ipcc category, for a specific gas
    /// Note: this is ised in fluorinated gases category 2F2
    /// </summary>
    public class Gas2F2Data : IGas2FData
    {
        /// <summary>
        /// Constructor for gas2f2 data for a specific country, for a specific ipcc category, for a specific gas
        /// </summary>
        public Gas2F2Data(Country country, IpccCategory ipccCategory, Gas gas)
        {
            // Load runs after all three keys are set, because it returns with defaults when any
            // key is null.
            this.Country        = country;
            this.IpccCategory   = ipccCategory;
            this.Gas            = gas;
            this.Load();
        }

        /// <summary>
        /// Load XML Node of this 
        /// </summary>
        /// <param name="data">XML node </param>
        public Gas2F2Data(XmlNodeList data)
        {
            // Nil-marked elements are skipped and keep their defaults; this constructor does not
            // read the database.
            foreach (XmlNode node in data)
            {
                switch (node.LocalName)
                {
                    case "countryCode":
                        this.Country = Managers.MngCountry.GetItem(node.InnerText);
                        break;
                    case "ipccCode":
                        this.IpccCategory = Managers.MngIpccCategory.GetItem(node.InnerText);
                        break;
                    case "gasId":
                        this.Gas = Managers.MngGas.GetItem(Convert.ToInt16(node.InnerText));
                        break;
                    case "introYear":
                        if (node.Attributes["xsi:nil"] != null)
                            break;
                        this.IntroYear = Convert.ToInt16(node.InnerText);
                        break;
                    case "efFirstYear":
                        if (node.Attributes["xsi:nil"] != null)
                            break;
                        this.EmissionFactorFirstYear = Convert.ToDouble(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "efOtherYear":
                        if (node.Attributes["xsi:nil"] != null)
                            break;
                        this.EmissionFactorOtherYear = Convert.ToDouble(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                }
            }
        }
        #region General Information
        /// <summary>
        /// Country chosen for this method
        /// </summary>
        public Country Country { get; set; }

        /// <summary>
        /// IpccCategory chosen for this method
        /// </summary>
        public IpccCategory IpccCategory { get; set; }

        /// <summary>
        /// Gas chosen for this method
        /// </summary>
        public Gas Gas { get; set;}
        #endregion

        #region Manual parameters
        /// <summary>
        /// Introductory year of the gas, in null, then gas is never introduced
        /// </summary>
        public short? IntroYear { get; set; }

        /// <summary>
        /// emission factor for first year of the gas
        /// </summary>
        public double EmissionFactorFirstYear { get; set; }

        /// <summary>
        /// emission factor for second year onwards of the gas
        /// </summary>
        public double EmissionFactorOtherYear { get; set; }

        /// <summary>
        /// loads this data structure with manual parameters from database
        /// </summary>
        public void Load()
        {
            // Reset first, so a missing row or null column does not leave old values behind.
            this.IntroYear  = null;
            this.EmissionFactorFirstYear = 0.0;
            this.EmissionFactorOtherYear = 0.0;
            
            // Without all three keys there is no row to look up.
            if (IpccCategory == null || Country == null || Gas == null)
                return;

            // database comes here
            OleDbCommand    cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader rd  = null;

            // ======Load the manual txt input elements too=========
            string cmdText = "SELECT intro_year, ef_first_year, ef_other_year ";
            cmdText += "FROM gas_2F2_data WHERE ";
            cmdText += "country_code = ? AND ";
            cmdText += "ipcc_code = ? AND ";
            cmdText += "gas_id = " + Gas.Id.ToString();
            cmd.CommandText = cmdText;
            // Positional parameters must be added in the same order as the "?" placeholders:
            // country, then category.
            cmd.Parameters.AddWithValue("country_code", Country.Code ?? string.Empty);
            cmd.Parameters.AddWithValue("ipcc_code", IpccCategory.IpccCode ?? string.Empty);
            rd = cmd.ExecuteReader();

            // Only the first matching row is read.
            if (rd.Read())
            {
                    // intro_year
                if (rd["intro_year"] != System.DBNull.Value)
                    IntroYear = (short)rd["intro_year"];
                    // ef_first_year
                if (rd["ef_first_year"] != System.DBNull.Value)
                    EmissionFactorFirstYear = (double)rd["ef_first_year"];
                    // ef_other_year
                if (rd["ef_other_year"] != System.DBNull.Value)
                    EmissionFactorOtherYear = (double)rd["ef_other_year"];
            }

            rd.Close();
        }

        /// <summary>
        /// Saves manual parameters to database based from this data structure
        /// </summary>
        public void Save()
        {
            if (IpccCategory == null || Country == null || Gas == null)
                return;

            // database comes here
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            // database comes here
            try
            {
                // We always need the substance gases to exist so there is always something to update
                string cmdText = "UPDATE gas_2F2_data SET ";
                if (IntroYear != null)
                    cmdText += "intro_year = " + IntroYear.ToString() + ", ";
                else
                    cmdText += "intro_year = NULL, ";

                // Invariant culture keeps the decimal point independent of the locale in the SQL
                // text.
                cmdText += "ef_first_year = " + Utilities.ToCultureInvariantString(EmissionFactorFirstYear) + ", ";
                cmdText += "ef_other_year = " + Utilities.ToCultureInvariantString(EmissionFactorOtherYear) + " ";
                cmdText += "WHERE ";
                cmdText += "gas_id = "         + Gas.Id.ToString() + " AND ";
                cmdText += "country_code = ? AND ";
                cmdText += "ipcc_code = ?";
                cmd.CommandText = cmdText;
                cmd.Parameters.AddWithValue("country_code", Country.Code ?? string.Empty);
                cmd.Parameters.AddWithValue("ipcc_code", IpccCategory.IpccCode ?? string.Empty);
                int numrows = cmd.ExecuteNonQuery();

                // Update-then-insert: zero affected rows means the row does not exist yet. The
                // reused parameters line up with the two "?" in the insert.
                if (numrows == 0)
                {
                    cmdText = "INSERT INTO gas_2F2_data (gas_id, country_code, ipcc_code, intro_year, ";
                    cmdText += "ef_first_year, ef_other_year) VALUES (";
                    cmdText += Gas.Id.ToString() + ", ?, ?, ";
                    if (IntroYear != null)
                        cmdText += IntroYear.ToString() + ", ";
                    else
                        cmdText += "NULL, ";

                    cmdText += Utilities.ToCultureInvariantString(EmissionFactorFirstYear) + ", ";
                    cmdText += Utilities.ToCultureInvariantString(EmissionFactorOtherYear) + ")";
                    cmd.CommandText = cmdText;
                    cmd.ExecuteNonQuery();

                }

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Creates an xml element from this data structure
        /// </summary>
        /// <param name="xmlDoc">xml document holding information</param>
        /// <returns>Xml Element holding this data structure</returns>
        public XmlElement ToXmlElement(XmlDocument xmlDoc)
        {
            if (IpccCategory == null || Country == null || Gas == null)
                return null;

            XmlElement xmlRoot = null;
            XmlElement xmlNode = null;

            string schemaInstance = "http://www.w3.org/2001/XMLSchema-instance";

            xmlRoot = xmlDoc.CreateElement("fGas2F2Data");

            xmlNode = xmlDoc.CreateElement("countryCode");
            xmlNode.InnerText = Country.Code;
            xmlRoot.AppendChild(xmlNode);

            xmlNode = xmlDoc.CreateElement("ipccCode");
            xmlNode.InnerText = IpccCategory.IpccCode;
            xmlRoot.AppendChild(xmlNode);

            xmlNode = xmlDoc.CreateElement("gasId");
            xmlNode.InnerText = Gas.Id.ToString();
            xmlRoot.AppendChild(xmlNode);

            // When IntroYear is null, both emission factors are also written as nil, so reading
            // back leaves them at zero.
            xmlNode = xmlDoc.CreateElement("introYear");
            if (this.IntroYear != null)
                xmlNode.InnerText = this.IntroYear.ToString();
            else
                xmlNode.SetAttribute("nil", schemaInstance, "true");
            xmlRoot.AppendChild(xmlNode);

            xmlNode = xmlDoc.CreateElement("efFirstYear");
            if (this.IntroYear != null)
                xmlNode.InnerText = Utilities.ToCultureInvariantString(this.EmissionFactorFirstYear);
            else
                xmlNode.SetAttribute("nil", schemaInstance, "true");
            xmlRoot.AppendChild(xmlNode);

            xmlNode = xmlDoc.CreateElement("efOtherYear");
            if (this.IntroYear != null)
                xmlNode.InnerText = Utilities.ToCultureInvariantString(this.EmissionFactorOtherYear);
            else
                xmlNode.SetAttribute("nil", schemaInstance, "true");
            xmlRoot.AppendChild(xmlNode);


            return xmlRoot;
        }
        #endregion
    }
}
