using System;
using System.Data.OleDb;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
	/// <summary>
	/// Get and set manual parameters of a gas for a specific method country for a specific ipcc category, for a specific gas
	/// Note: this is used in fluorinated gases category 2F3
	/// </summary>
	public class Gas2F3Data : IGas2FData
	{
		/// <summary>
		/// Constructor for gas2f3 data for a specific country, for a specific ipcc category, for a specific gas
		/// </summary>
		public Gas2F3Data(Country country, IpccCategory ipccCategory, Gas gas)
		{
			// Load runs after all three keys are set, because it returns with defaults when any
			// key is null.
			this.Country = country;
			this.IpccCategory = ipccCategory;
			this.Gas = gas;
			this.Load();
		}

		/// <summary>
		/// emission factor in percentage form, divided by 100
		/// </summary>
		public double EmissionFactorFrac
		{
			// EmissionFactor is stored as a percentage, e.g. 5 gives 0.05.
			get { return EmissionFactor / 100; }
		}

		/// <summary>
		/// destroyed value in percentage form, divided by 100
		/// </summary>
		public double DestroyedFrac
		{
			get { return Destroyed / 100; }
		}

		/// <summary>
		/// Load XML Node of this 
		/// </summary>
		/// <param name="data">XML node </param>
		public Gas2F3Data(XmlNodeList data)
		{
			// Elements marked with an xsi:nil attribute are skipped, so their fields keep the type
			// defaults: IntroYear stays null and the numbers stay zero. Unknown element names are
			// ignored. This constructor does not load from the database.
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
					case "growthRate":
						if (node.Attributes["xsi:nil"] != null)
							break;
						this.GrowthRate = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
						break;
					case "lifetime":
						if (node.Attributes["xsi:nil"] != null)
							break;
						this.Lifetime = Convert.ToInt16(node.InnerText);
						break;
					case "efValue":
						if (node.Attributes["xsi:nil"] != null)
							break;
						this.EmissionFactor = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
						break;
					case "destroyed":
						if (node.Attributes["xsi:nil"] != null)
							break;
						this.Destroyed = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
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
		public Gas Gas { get; set; }
		#endregion

		#region Manual parameters
		/// <summary>
		/// Introductory year of the gas, in null, then gas is never introduced
		/// </summary>
		public short? IntroYear { get; set; }

		/// <summary>
		/// Annual growth rate of the gas, for the case of IntroYear not null
		/// </summary>
		public double GrowthRate { get; set; }

		/// <summary>
		/// Lifetime of the gas 
		/// </summary>
		public short Lifetime { get; set; }

		/// <summary>
		/// Emission factor value, for when you have that instead of the annual growth rate
		/// </summary>
		public double EmissionFactor { get; set; }

		/// <summary>
		/// Destroyed value, present in 2F3
		/// </summary>
		public double Destroyed { get; set; }
		#endregion

		/// <summary>
		/// loads this data structure with manual parameters from database
		/// </summary>
		public void Load()
		{
			// Reset first, so a missing row or a null column leaves defaults instead of stale
			// values.
			this.IntroYear = null;
			this.GrowthRate = 0.0;
			this.Lifetime = 0;
			this.EmissionFactor = 0.0;
			this.Destroyed = 0.0;

			// Without all three keys there is no row to look up, and the defaults stay.
			if (IpccCategory == null || Country == null || Gas == null)
				return;

			// database comes here
			OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
			OleDbDataReader rd = null;

			// ======Load the manual txt input elements too=========
			string cmdText = "SELECT intro_year, growth_rate, lifetime, ef_value, destroyed ";
			cmdText += "FROM gas_2F3_data WHERE ";
			cmdText += "country_code = ? AND ";
			cmdText += "ipcc_code = ? AND ";
			// The gas id is numeric and goes into the text; the two codes are bound as parameters.
			cmdText += "gas_id = " + Gas.Id.ToString();
			cmd.CommandText = cmdText;
			// OleDb binds positional "?" parameters in the order they are added, which must match
			// the order in the text: country, then category.
			cmd.Parameters.AddWithValue("country_code", Country.Code ?? string.Empty);
			cmd.Parameters.AddWithValue("ipcc_code", IpccCategory.IpccCode ?? string.Empty);
			rd = cmd.ExecuteReader();

			// Only the first matching row is used.
			if (rd.Read())
			{
				// intro_year
				if (rd["intro_year"] != System.DBNull.Value)
					IntroYear = (short)rd["intro_year"];
				// growth_rate
				if (rd["growth_rate"] != System.DBNull.Value)
					GrowthRate = (double)rd["growth_rate"];
				// lifetime
				if (rd["lifetime"] != System.DBNull.Value)
					Lifetime = (short)rd["lifetime"];
				// ef_value
				if (rd["ef_value"] != System.DBNull.Value)
					EmissionFactor = (double)rd["ef_value"];
				// destroyed
				if (rd["destroyed"] != System.DBNull.Value)
					Destroyed = (double)rd["destroyed"];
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
				string cmdText = "UPDATE gas_2F3_data SET ";
				// Numbers are written with invariant culture so decimal separators do not depend
				// on the user's locale.
				if (IntroYear != null)
					cmdText += "intro_year = " + IntroYear.ToString() + ", ";
				else
					cmdText += "intro_year = NULL, ";
				cmdText += "growth_rate = " + Utilities.ToCultureInvariantString(GrowthRate) + ", ";
				cmdText += "lifetime = " + Lifetime.ToString() + ", ";
				cmdText += "ef_value = " + Utilities.ToCultureInvariantString(EmissionFactor) + ", ";
				cmdText += "destroyed = " + Utilities.ToCultureInvariantString(Destroyed) + " ";
				cmdText += "WHERE ";
				cmdText += "gas_id = " + Gas.Id.ToString() + " AND ";
				// The parameters are bound in the order country, then category, matching the
				// placeholders.
				cmdText += "country_code = ? AND ";
				cmdText += "ipcc_code = ?";
				cmd.CommandText = cmdText;
				cmd.Parameters.AddWithValue("country_code", Country.Code ?? string.Empty);
				cmd.Parameters.AddWithValue("ipcc_code", IpccCategory.IpccCode ?? string.Empty);
				int numrows = cmd.ExecuteNonQuery();

				// No row updated means none exists yet, so one is inserted. The same command
				// object is reused, and its two parameters still match the two "?" in the insert.
				if (numrows == 0)
				{
					cmdText = "INSERT INTO gas_2F3_data (gas_id, country_code, ipcc_code, intro_year, growth_rate, ";
					cmdText += "lifetime, ef_value, destroyed) VALUES (";
					cmdText += Gas.Id.ToString() + ", ?, ?, ";
					if (IntroYear != null)
						cmdText += IntroYear.ToString() + ", ";
					else
						cmdText += "NULL, ";
					cmdText += Utilities.ToCultureInvariantString(GrowthRate) + ", " + Lifetime.ToString() + ", ";
					cmdText += Utilities.ToCultureInvariantString(EmissionFactor) + ", ";
					cmdText += Utilities.ToCultureInvariantString(Destroyed) + ")";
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

			xmlRoot = xmlDoc.CreateElement("fGas2F3Data");

			xmlNode = xmlDoc.CreateElement("countryCode");
			xmlNode.InnerText = Country.Code;
			xmlRoot.AppendChild(xmlNode);

			xmlNode = xmlDoc.CreateElement("ipccCode");
			xmlNode.InnerText = IpccCategory.IpccCode;
			xmlRoot.AppendChild(xmlNode);

			xmlNode = xmlDoc.CreateElement("gasId");
			xmlNode.InnerText = Gas.Id.ToString();
			xmlRoot.AppendChild(xmlNode);

			// Parameter nodes are written as nil whenever IntroYear is null. Reading back then
			// leaves all the other parameters at zero even when they had values.
			xmlNode = xmlDoc.CreateElement("introYear");
			if (this.IntroYear != null)
				xmlNode.InnerText = this.IntroYear.ToString();
			else
				xmlNode.SetAttribute("nil", schemaInstance, "true");
			xmlRoot.AppendChild(xmlNode);

			xmlNode = xmlDoc.CreateElement("growthRate");
			if (this.IntroYear != null)
				xmlNode.InnerText = Utilities.ToCultureInvariantString(this.GrowthRate);
			else
				xmlNode.SetAttribute("nil", schemaInstance, "true");
			xmlRoot.AppendChild(xmlNode);

			xmlNode = xmlDoc.CreateElement("lifetime");
			if (this.IntroYear != null)
				xmlNode.InnerText = this.Lifetime.ToString();
			else
				xmlNode.SetAttribute("nil", schemaInstance, "true");
			xmlRoot.AppendChild(xmlNode);

			xmlNode = xmlDoc.CreateElement("efValue");
			if (this.IntroYear != null)
				xmlNode.InnerText = Utilities.ToCultureInvariantString(this.EmissionFactor);
			else
				xmlNode.SetAttribute("nil", schemaInstance, "true");
			xmlRoot.AppendChild(xmlNode);

			xmlNode = xmlDoc.CreateElement("destroyed");
			if (this.IntroYear != null)
				xmlNode.InnerText = Utilities.ToCultureInvariantString(this.Destroyed);
			else
				xmlNode.SetAttribute("nil", schemaInstance, "true");
			xmlRoot.AppendChild(xmlNode);

			return xmlRoot;
		}

	}
}
