using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;

namespace PRILANIX
{
    /// <summary>
    /// The data the whole program shares while a database is open: the chosen inventory, the
    /// country, the GWP table and the inventory years of the database, and the category, worksheet
    /// and gas the worksheets window shows. Each change of a property set here is told through
    /// PropertyChanged with the property's name.
    /// </summary>
    public sealed class SharedItems : INotifyPropertyChanged
    {
        /// <summary>
        /// Base year of the Kyoto Protocol.
        /// </summary>
        private const short KP_BASE_YEAR = 1990;

        private static readonly SharedItems instance = new SharedItems();

        private Country country;
        private IpccCategory ipccCategory;
        private Gas gas;
        private string worksheet;
        private short yearStart;
        private short yearEnd;
        private short yearBaseUA;
        private int firstInventoryYearId;
        private int lastInventoryYearId;

        private SharedItems()
        {
            // CurrentInventory and GwpType are changed in place and never replaced, so the
            // handlers of their events stay attached.
            this.CurrentInventory = new Inventory();
            this.GwpType = new GwpType();
            this.country = new Country();
            this.firstInventoryYearId = -1;
            this.lastInventoryYearId = -1;
        }

        public static SharedItems Instance
        {
            get { return instance; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        /// <summary>
        /// The inventory year the user works on; InventoryId is -1 until one is chosen.
        /// </summary>
        public Inventory CurrentInventory { get; private set; }

        /// <summary>
        /// The GWP table of the database (db_properties.gwp_type_id).
        /// </summary>
        public GwpType GwpType { get; private set; }

        /// <summary>
        /// The country of the database (db_properties.country_code); code "000" when not set.
        /// </summary>
        public Country Country
        {
            get { return this.country; }
            set { this.country = value; OnPropertyChanged("Country"); }
        }

        /// <summary>
        /// The category chosen in the worksheets tree.
        /// </summary>
        public IpccCategory IpccCategory
        {
            get { return this.ipccCategory; }
            set { this.ipccCategory = value; OnPropertyChanged("IpccCategory"); }
        }

        /// <summary>
        /// The gas chosen in the worksheets window.
        /// </summary>
        public Gas Gas
        {
            get { return this.gas; }
            set { this.gas = value; OnPropertyChanged("Gas"); }
        }

        /// <summary>
        /// Name of the worksheet shown in the worksheets window.
        /// </summary>
        public string Worksheet
        {
            get { return this.worksheet; }
            set { this.worksheet = value; OnPropertyChanged("Worksheet"); }
        }

        /// <summary>
        /// First year of the time series (db_properties.start_year).
        /// </summary>
        public short YearStart
        {
            get { return this.yearStart; }
            set { this.yearStart = value; OnPropertyChanged("YearStart"); }
        }

        /// <summary>
        /// Last year of the time series (db_properties.end_year).
        /// </summary>
        public short YearEnd
        {
            get { return this.yearEnd; }
            set { this.yearEnd = value; OnPropertyChanged("YearEnd"); }
        }

        /// <summary>
        /// Base year of the uncertainty and key category analyses (db_properties.base_year).
        /// </summary>
        public short YearBaseUA
        {
            get { return this.yearBaseUA; }
            set { this.yearBaseUA = value; OnPropertyChanged("YearBaseUA"); }
        }

        /// <summary>
        /// Base year of the Kyoto Protocol, marked in the time series charts.
        /// </summary>
        public short YearBaseKP
        {
            get { return KP_BASE_YEAR; }
        }

        /// <summary>
        /// Id of the earliest inventory year of the database; -1 when there is none.
        /// </summary>
        public int FirstInventoryYearId
        {
            get { return this.firstInventoryYearId; }
            set { this.firstInventoryYearId = value; OnPropertyChanged("FirstInventoryYearId"); }
        }

        /// <summary>
        /// Id of the latest inventory year of the database; -1 when there is none.
        /// </summary>
        public int LastInventoryYearId
        {
            get { return this.lastInventoryYearId; }
            set { this.lastInventoryYearId = value; OnPropertyChanged("LastInventoryYearId"); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the shared data of the database just opened: years, country and GWP table from
        /// db_properties, the first and last inventory years; the inventory chosen in a database
        /// opened before is dropped. Call it after the database opens and before the code lists
        /// are loaded (Managers.Initialize), some of which depend on the country.
        /// </summary>
        public void Load()
        {
            Inventory.ResetCache();
            if (this.CurrentInventory.InventoryId != -1)
                this.CurrentInventory.Reset();

            DbCommand cmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
            cmd.CommandText = "SELECT p.country_code, p.gwp_type_id, p.start_year, p.end_year, p.base_year, g.gwp_type_name "
                            + "FROM db_properties p LEFT OUTER JOIN gwp_type g ON p.gwp_type_id = g.gwp_type_id";

            string countryCode = null;
            object gwpTypeId = DBNull.Value;
            string gwpTypeName = string.Empty;
            bool read = false;
            DatabaseManager.Instance.CommandExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // Only the first row counts.
                if (read) return;
                read = true;
                countryCode = rd["country_code"] == DBNull.Value ? null : (string)rd["country_code"];
                gwpTypeId = rd["gwp_type_id"];
                gwpTypeName = rd["gwp_type_name"] == DBNull.Value ? string.Empty : (string)rd["gwp_type_name"];
                this.YearStart = Convert.ToInt16(rd["start_year"]);
                this.YearEnd = Convert.ToInt16(rd["end_year"]);
                this.YearBaseUA = Convert.ToInt16(rd["base_year"]);
            });

            if (gwpTypeId != DBNull.Value)
            {
                // The name first: setting the id raises GwpTypeChanged.
                this.GwpType.GwpTypeName = gwpTypeName;
                this.GwpType.GwpTypeId = Convert.ToInt32(gwpTypeId);
            }

            Country dbCountry = null;
            if (countryCode != null)
            {
                foreach (Country c in new CodeListInitializer().LoadCountries())
                {
                    if (c.Code == countryCode)
                        dbCountry = c;
                }
            }
            this.Country = dbCountry ?? new Country();

            this.FirstInventoryYearId = Inventory.GetFirstInventoryYearId();
            this.LastInventoryYearId = Inventory.GetLastInventoryYearId();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
