/*
 * Represents one category of a coded hierarchy and answers questions about it against an OleDb
 * database. Each category maps tier ids to worksheet (table) names, and its current tier picks
 * which of those sheets apply: tier 0 lists always apply. Methods count the category's rows for
 * the shared current inventory, walk up or down the parent chain through Managers.MngIpccCategory
 * to find data stored under related codes, and load land-conversion ids and selectable tiers. A
 * per-category map of descendant codes to sheet names is cached and dropped whenever a related
 * category's tier is set. ChangeTier asks every sheet before it stores a new tier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using PRILANIX;

namespace PRILANIX
{
    public class IpccCategory : IIndexedItem<string>, IVisitorElement
    {
        #region css relativas a los Ipcc's especiales ('bunkers' y 'total') y de 'Reference Approach'

        /// <summary>
        /// Built through the parameterless constructor, so creating it also runs initialization,
        /// which reads tier 0 from Managers.MngTier. GetFullNameWithPadding recognises the code
        /// "bunkers" and prints only the name for it.
        /// </summary>
        public static readonly IpccCategory Bunkers = new IpccCategory()
        {
            IpccCode  = "bunkers",
            IpccName  = "International Bunkers",
            IpccLevel = 0,
            MemoItem  = "Y",
            Aggregated= "Y",
            Final     = "N"
        };

        /// <summary>
        /// Like Bunkers but MemoItem keeps its default "N". The code "total" is the other code
        /// GetFullNameWithPadding prints without a code prefix.
        /// </summary>
        public static readonly IpccCategory Total = new IpccCategory()
        {
            IpccCode   = "total",
            IpccName   = "Total National Emissions and Removals",
            Final      = "N",
            IpccLevel  = 0,
            Aggregated = "Y"
        };

        /// <summary>
        /// Its code is the one the worksheet export writes for the reference approach record. Only
        /// the code, the name and the energy group are set, and everything else keeps the defaults
        /// from initialization.
        /// </summary>
        public static readonly IpccCategory ReferenceApproach = new IpccCategory()
        {
            IpccCode = "1.A - Reference Approach",
            IpccName = "1.A - Reference Approach",
            Group = "energy"
        };

        #endregion

        #region Variables de instancia

        #region variables relacionadas con la taula 'prilanix'
      
        /// <summary>
        /// The string fields below are trimmed when set through their properties, but
        /// initialization assigns them directly, so a code passed to the constructor is stored
        /// untrimmed.
        /// </summary>
        private string ipcc_code;
        private string ipcc_parent;
        private string ipcc_name;
        private short ipcc_level;
        private short ipcc_ord;
        /// <summary>
        /// Holds "Y" or "N"; IsOther compares with exactly "Y", so any other text, including "y",
        /// reads as false.
        /// </summary>
        private string ipcc_other;
        /// <summary>
        /// Same "Y"/"N" rule as ipcc_other, read by IsFinal.
        /// </summary>
        private string final;

        /// campo 'EF_source'
        private string ef_source;

        /// Conjunto de worksheets asociadas a esta categoria i a sus conjuntos de tiers
        private Dictionary<short, IList<string>> dictWorksheets;

        /// <summary>
        /// Also served as the "Group" secondary index; ReferenceApproach sets it to "energy".
        /// </summary>
        private string group;

        /// Tier actual de la categoria, por el que se mostrara el inventario
        private Tier currentTier;
            
        /// Tiers que pueden usarse para el IpccCategory
        private List<Tier> availableTiers;           

        /// <summary>
        /// memo_item and aggregated follow the same exact-"Y" rule, read by IsMemoItem and
        /// IsAggregated.
        /// </summary>
        private string memo_item;
        private string aggregated;

        #endregion

        #region variables relacionadas con la taula 'ipcc_template'

        /// Nota que sale a la derecha. No es editable por el usuario. Estan almacenadas las referencias textuales.
        private string legend;

        /// Descripción de la actividad, campo 'Activity_Description'
        private string activity_description;

        /// Unidad de la actividad, campo 'Activity_Unit'
        private string activity_unit;

        /// Conversión de la actividad
        private double activity_conversion;

        /// Taula en la que se guardan los datos de la actividad, campo 'Activity_Table'
        private string activity_table;

        /// Código que define cuando se utilizan dedterminadas notas.
        private string notation_key;

        #endregion

        #region variables particulares de 3.B Land Conversion

        /// <summary>
        /// Cache of descendant code to usable sheet names, null until getChildIpccCodesAWorksheets
        /// builds it. Only descendants with at least one usable sheet get a key.
        /// </summary>
        Dictionary<string, IList<string>>dictICWS;
        /// <summary>
        /// Both ids start at -1, meaning no conversion data; FillLandTypeConversionData replaces
        /// them only when a matching row exists.
        /// </summary>
        int landTypeIdInitial;
        int landTypeIdFinal;

        #endregion

        #endregion

        #region Propiedades

        #region Util

        /// <summary>
        /// Looks up a translated message by numeric id; the only caller here is the error message
        /// in ChangeTier.
        /// </summary>
        private static string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }

        #endregion

        #region Constructores y initializers

        /// <summary>
        /// Both constructors attach the shared SharedItems instance and reset every field; this one
        /// leaves the code empty, as the static instances then set it through the trimming setter.
        /// </summary>
        public IpccCategory()
        {
            this.ShrItems = SharedItems.Instance;
            initialization(string.Empty);
        }

        public IpccCategory(string ipcc_code)
        {
            this.ShrItems = SharedItems.Instance;
            initialization(ipcc_code);
        }

        /// <summary>
        /// Source of CurrentInventory, whose id filters every count query.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        #endregion

        #region Accesors y modificadors

        /// <summary>
        /// The setter calls Trim, so a null value is not accepted and throws
        /// NullReferenceException.
        /// </summary>
        public string IpccCode 
        {
            get { return ipcc_code; }
            set { ipcc_code = value.Trim(); }
        }

        /// <summary>
        /// Removes every dot from the code, e.g. "1.A.1" becomes "1A1"; a code without dots comes
        /// back unchanged.
        /// </summary>
        public string IpccCodeShort
        {
            get { return String.Concat(this.IpccCode.Split('.')); }
        }

        public string IpccParent
        {
            get { return ipcc_parent; }
            set { ipcc_parent = value.Trim(); }
        }

        public string IpccName
        {
            get { return ipcc_name; }
            set { ipcc_name = value.Trim(); }
        }

        public short IpccLevel
        {
            get { return ipcc_level; }
            set { ipcc_level = value; }
        }

        public short IpccOrder
        {
            get { return ipcc_ord; }
            set { ipcc_ord = value; }
        }

        public string IpccOther
        {
            get { return ipcc_other; }
            set { ipcc_other = value.Trim(); }
        }

        /// <summary>
        /// The "Y"/"N" flag behind IsFinal, trimmed on set.
        /// </summary>
        public string Final
        {
            get { return final; }
            set { final = value.Trim(); }
        }

        public bool IsOther
        {
            get { return ipcc_other == "Y"; }
        }

        public bool IsFinal
        {
            get { return final == "Y"; }
        }

        public string EmissionFactorSource
        {
            get { return ef_source; }
            set { ef_source = value.Trim(); }
        }

        /// <summary>
        /// Code and name joined by " - ", e.g. code "1.A" and name "X" give "1.A - X"; ToString
        /// returns this too.
        /// </summary>
        public string FullName
        {
            get { return ipcc_code + " - " + ipcc_name; }
        }

        /// <summary>
        /// Builds a new list on every call, so callers get a read-only snapshot. For example, with
        /// {0: [A], 2: [B, A]} and current tier 2 the result is [A, B]; with current tier 1 it is
        /// [A]. Order follows the dictionary's enumeration and each name's first appearance.
        /// </summary>
        public IList<string> Worksheets
        {
            get
            {
                List<string> worksheets = new List<string>();

                //seleccionamos primero solo las worksheets indep. del tier y las del tier actual.
                foreach (var pair in this.dictWorksheets)
                {
                    // Key 0 marks tier-independent sheets, which are included whatever the current
                    // tier is.
                    if ((pair.Key == 0) || (pair.Key == this.CurrentTier.Id))
                    {
                        foreach (string ws in pair.Value)
                        {
                            if (!(worksheets.Contains(ws)))
                            {
                                worksheets.Add(ws);
                            }
                        }
                    }
                } 
                return worksheets.AsReadOnly();
            }
        }

        /// Worksheets de todos los tiers
        /// 
        public IList<string> AllWorksheets
        {
            // Union over every tier key, ignoring the current tier; ChangeTier uses it so sheets
            // of the outgoing and incoming tiers are all consulted.
            get
            {
                List<string> worksheets = new List<string>();

                foreach (var pair in this.dictWorksheets)
                {
                    foreach (string ws in pair.Value)
                    {
                        if (!(worksheets.Contains(ws)))
                        {
                            worksheets.Add(ws);
                        }
                    }
                }
                return worksheets.AsReadOnly();
            }
        }
        
        /// Añade un wheorksheet en el dicionario de worksheets
        public void AddWorksheet(short tierId, string wsName)
        {
            // The first sheet for a tier creates its list. Adding a name already present for that
            // tier stores it twice, but Worksheets and AllWorksheets drop repeats when reading.
            if (!this.dictWorksheets.ContainsKey(tierId))
            {
                this.dictWorksheets.Add(tierId, new List<string>() { wsName});
            }
            else
            {
                this.dictWorksheets[tierId].Add(wsName);
            }
        }

        /// Devuelve si la worksheet es indep. del tier o no
        public bool IsTierIndependentWorksheet(string worksheet)
        {
            // Needs at least one AddWorksheet call with tier 0 beforehand, otherwise the indexer
            // throws KeyNotFoundException.
            return this.dictWorksheets[0].Contains(worksheet);
        }

        public string Group
        {
            get { return group; }
            set { group = value.Trim(); }
        }

        /// <summary>
        /// Setting this only changes the in-memory tier, and with it what Worksheets returns, plus
        /// cache invalidation; storing the tier in the database happens in ChangeTier.
        /// </summary>
        public Tier CurrentTier
        {
            get { return currentTier; }
            set
            {
                currentTier = value;

                //provisional, se libera para que se vuelva a incializar al pedirse
                if (Managers.MngIpccCategory != null)
                {
                    // Any category whose cached child map holds this code, or that is an ancestor
                    // of this category, drops that cache, because the map's sheet lists depend on
                    // each child's tier. The cache is rebuilt on the next call to
                    // getChildIpccCodesAWorksheets.
                    Managers.MngIpccCategory.LoopAndExecute((IpccCategory ipcc) =>
                    {
                        // Inside the lambda, ipcc_code is this category's code, not the looped
                        // one's. The ancestor test also reaches ancestors whose map lacks this
                        // code, since fillDictICWS leaves out children without a usable sheet.
                        if (ipcc.dictICWS != null && (ipcc.dictICWS.ContainsKey(ipcc_code) || this.isDescendantOf(ipcc.IpccCode)))
                        {
                            // Clearing and then nulling makes the next
                            // getChildIpccCodesAWorksheets call rebuild the map from the database.
                            ipcc.dictICWS.Clear();
                            ipcc.dictICWS = null;
                        }                    
                    });
                }
            }
        }

        /// <summary>
        /// Follows parent codes upward through the category manager until one equals the given
        /// code. If a parent is blank or the manager returns null, the walk ends with false. For
        /// example, with parents "1.A.1" → "1.A" → "1", asking for "1" matches on the second step.
        /// </summary>
        private bool isDescendantOf(string ancestorCode)
        {
            IpccCategory cat = this;
            while (cat != null && !string.IsNullOrEmpty(cat.ipcc_parent))
            {
                if (cat.ipcc_parent == ancestorCode)
                {
                    return true;
                }
                cat = Managers.MngIpccCategory.GetItem(cat.ipcc_parent);
            }
            return false;
        }

        /// <summary>
        /// Loaded from the database on first access only. Later calls return the same mutable list,
        /// so database changes made afterwards are not picked up.
        /// </summary>
        public List<Tier> AvailableTiers
        {
            get
            {
                if (this.availableTiers == null)
                {
                    fillAvailableTiers();
                }
                return this.availableTiers;
            }
        }

        public string MemoItem
        {
            get { return memo_item; }
            set { memo_item = value.Trim(); }
        }

        public string Aggregated
        {
            get { return aggregated; }
            set { aggregated = value.Trim(); }
        }

        /// <summary>
        /// Unlike the code fields, these template properties store the value as given, with no
        /// trimming.
        /// </summary>
        public string Legend
        {
            get { return legend; }
            set { legend = value; }
        }

        /// Descripción de la actividad, campo 'Activity_Description'
        /// 
        public string ActivityDescription
        {
            get { return activity_description; }
            set { activity_description = value; }
        }

        /// Unidad de la actividad, campo 'Activity_Unit'
        /// 
        public string ActivityUnit
        {
            get { return activity_unit; }
            set { activity_unit = value; }
        }

        /// Conversión de la actividad
        /// 
        public double ActivityConversion
        {
            get { return activity_conversion; }
            set { activity_conversion = value; }
        }

        /// Taula en la que se guardan los datos de la actividad, campo 'Activity_Table'
        /// 
        public string ActivityTable
        {
            get { return activity_table; }
            set { activity_table = value; }
        }

        /// Código que define cuando se utilizan dedterminadas notas.
        /// 
        public string NotationKey
        {
            get { return notation_key; }
            set { notation_key = value; }
        }

        public bool IsMemoItem
        {
            get { return this.memo_item == "Y"; }
        }

        /// Devuelve si esta categoria puede aggregarse con otras o si debe usarse todo su aggregado
        public bool IsAggregated
        {
            // Same exact-"Y" test as IsMemoItem, on the aggregated flag.
            get { return this.aggregated == "Y"; }
        }

        #region nuevo para land conversion

        public int LandTypeIdInitial
        {
            get { return landTypeIdInitial; }
            set { landTypeIdInitial = value; }
        }

        public int LandTypeIdFinal
        {
            get { return landTypeIdFinal; }
            set { landTypeIdFinal = value; }
        }

        /// <summary>
        /// True while either id is still -1, e.g. right after construction or when
        /// FillLandTypeConversionData found no row for this code.
        /// </summary>
        public bool LandTypeConversionDataEmpty
        {
            get { return landTypeIdInitial ==-1 || landTypeIdFinal == -1; }
        }

        #endregion

        #endregion

        /// <summary>
        /// Resets every field to its default. The worksheet map starts empty, so Worksheets is
        /// empty until AddWorksheet is called, and dictICWS starts null, so the descendant map is
        /// built on first request.
        /// </summary>
        private void initialization(string ipccCode)
        {
            this.ipcc_code = ipccCode;
            this.ipcc_parent = "";
            this.ipcc_name = "";
            this.ipcc_level = -1;
            this.ipcc_ord = -1;
            this.ipcc_other = "N";
            this.final = "N";

            this.ef_source = "";

            this.dictWorksheets = new Dictionary<short, IList<string>>();
            this.group = "";
            // Tier 0 is the same id the worksheet map uses for tier-independent sheets, so a new
            // category shows only those sheets.
            this.currentTier = Managers.MngTier.GetItem(0);
            this.memo_item = "N";
            this.aggregated = "N";

            this.legend = "";
            this.activity_description = "";
            this.activity_unit = "";
            this.activity_conversion = 1.0;
            this.activity_table = "";
            this.notation_key = "";

            this.dictICWS = null;
            this.landTypeIdInitial = -1;
            this.landTypeIdFinal = -1;
        }

        #endregion

        /// <summary>
        /// Adds three spaces for every level from startLevel up to this level, inclusive. Start 1
        /// and level 3 give three steps, or 9 spaces; equal levels give 3 spaces; a level below
        /// startLevel gives "".
        /// </summary>
        public string getPadding(short startLevel)
        {
            string padding = "";
             
            for (short i = startLevel; i <= this.ipcc_level; i++)
            {
                padding += "   ";
            }
            return padding;
        }

        /// <summary>
        /// For example, start 1, level 2, code "1.A", name "N", legend "L" and showLegend true give
        /// six spaces and "1.A - N L". An empty legend still adds the separating space.
        /// </summary>
        public string GetFullNameWithPadding(short start_level, bool showLegend)
        {
            string fulls = this.getPadding(start_level);

            if (this.ipcc_code != "bunkers" && this.ipcc_code != "total")
            {
                fulls = fulls + this.ipcc_code + " - " + this.ipcc_name;
            }
            else
            {
                fulls = fulls + this.ipcc_name;
            }

            if (showLegend)
            {
                fulls = fulls + " " + this.legend;
            }

            return fulls;
        }

        /// <summary>
        /// Top-level categories return their own name. Otherwise the text before the first dot is
        /// looked up as the sector, e.g. "1.A.1" looks up "1". When no such category exists the
        /// result is empty.
        /// </summary>
        public string GetSectorName()
        {
            if (ipcc_level == 0)
            {
                return IpccName;
            }

            string sectorName = string.Empty;            
            string[] sectorCode = this.IpccCode.Split('.');
            if (sectorCode.Length >= 1)                
            {
                IpccCategory sectorCategory = Managers.MngIpccCategory.GetItem(sectorCode[0]);
                if (sectorCategory != null)
                {
                    sectorName = sectorCategory.IpccName;         
                }
            }            
            return sectorName;
        }

        /// <summary>
        /// Levels 0 and 1 return their own name. Deeper codes look up their first two segments,
        /// e.g. "2.B.3.a" looks up "2.B". A code with fewer than two segments, or an unknown
        /// prefix, yields an empty string.
        /// </summary>
        public string GetCategoryName()
        {
            if (ipcc_level <= 1)
            {
                return this.IpccName;
            }

            string categoryName = string.Empty;
            string[] categoryCode = this.IpccCode.Split('.');
            if (categoryCode.Length >= 2)
            {
                IpccCategory categoryShrt = Managers.MngIpccCategory.GetItem($"{categoryCode[0]}.{categoryCode[1]}");
                if (categoryShrt != null)
                {
                    categoryName = categoryShrt.IpccName;
                }
            }
            return categoryName;
        }

        /// <summary>
        /// Rellena las variables de instancia con los datos guardados en la BD
        /// </summary>
        public void FillLandTypeConversionData()
        {
            // Reads from ipcc_3B_conversion by code. The casts to int need integer columns or they
            // throw InvalidCastException.
            OleDbCommand sComm = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader sReader = null;
            try
            {                
                string sComText;
                sComText = "SELECT land_type_id_initial, land_type_id_final FROM ipcc_3B_conversion WHERE ";
                sComText = sComText + "ipcc_code = ?";
                sComm.CommandText = sComText;
                sComm.Parameters.AddWithValue("@ipcc_code", this.ipcc_code);

                sReader = sComm.ExecuteReader();
                // Only the first matching row is used; without a row both ids keep their current
                // values.
                if (sReader.Read())
                {
                    this.landTypeIdInitial = (int)sReader["land_type_id_initial"];
                    this.landTypeIdFinal = (int)sReader["land_type_id_final"];
                }
                sReader.Close();
            }
            catch (Exception ex)
            {
                // Closes the reader before the exception propagates to the caller.
                if (sReader != null && !sReader.IsClosed)
                sReader.Close();            
                throw ex;
            }
        }

        /// <summary>
        /// Cuenta los registros de la categoria en las worksheets del tier actual para el inventario actual
        /// </summary>
        public int GetDataCount()
        {
            // Runs one count query per current-tier sheet with the same command and adds the
            // results. For example, 3 rows in A plus 2 in B give 5. With no sheets the loop never
            // runs and 0 is returned.
            OleDbCommand sComm = new OleDbCommand("", DatabaseManager.Instance.Connection);
            string sComText;
            int dataCount = 0;
            try
            {
                foreach (string ws in this.Worksheets)
                {
                    sComText = "SELECT count(*) FROM " + ws + " WHERE ";
                    sComText = sComText + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                    sComText = sComText + "ipcc_code = ?";

                    sComm.CommandText = sComText; 
                    // Parameters are cleared each time so the single placeholder keeps exactly one
                    // bound value; otherwise the command would carry an extra value on every later
                    // pass.
                    sComm.Parameters.Clear();
                    sComm.Parameters.AddWithValue("@ipcc_code", this.IpccCode);
                    dataCount += (int)sComm.ExecuteScalar();
                }
                return dataCount;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Checks the schema first, so any sheet name can be passed. A missing table, or one
        /// without inventory_id or ipcc_code columns, counts as 0 instead of failing the query.
        /// </summary>
        private int GetDataCount(string worksheet)
        {
            OleDbCommand sComm = new OleDbCommand("", DatabaseManager.Instance.Connection);
            string sComText;
            int dataCount = 0;
            
            try
            {
                // The third restriction of the OleDb Columns schema is the table name, so only
                // that table's columns come back.
                object[] restrictions = new object[] { null, null, worksheet };

                DataTable colTable = DatabaseManager.Instance.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns,restrictions);

                if(colTable.Rows.Count == 0)//no existe la tabla
                {
                    return 0;
                }
                // Column 3 of the Columns schema is COLUMN_NAME. Making it the key lets Rows.Find
                // look columns up by name.
                colTable.PrimaryKey = new DataColumn[] {colTable.Columns[3]};                

                //si no existe la columna 'inventory_id' o la columna 'ipcc_code'
                if (colTable.Rows.Find("inventory_id") == null || colTable.Rows.Find("ipcc_code") == null )
                    return 0;


                sComText = "SELECT count(*) FROM " + worksheet + " WHERE ";
                sComText = sComText + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                sComText = sComText + "ipcc_code = ?";

                sComm.CommandText = sComText;
                sComm.Parameters.AddWithValue("@ipcc_code", this.IpccCode);
                dataCount = (int)sComm.ExecuteScalar();
                return dataCount;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Looks for rows stored under any descendant code, first checking each direct child's rows
        /// in this category's current sheets. With no sheets here it returns false before any
        /// query.
        /// </summary>
        public bool HasDataAtDisaggregatedLevel()
        {
            if (this.Worksheets.Count == 0)
            {
                return false;
            }

            OleDbCommand sComm = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader sReader = null;
            try
            {
                string sComText;
                sComText = "SELECT ipcc_code FROM prilanix WHERE ";
                sComText = sComText + "ipcc_parent = ?";
                                
                sComm.CommandText = sComText;
                sComm.Parameters.AddWithValue("@ipcc_parent", this.ipcc_code);
                sReader = sComm.ExecuteReader();
                while (sReader.Read())
                {
                    // The child's rows are counted in this category's sheets, not the child's.
                    IpccCategory ipcc = Managers.MngIpccCategory.GetItem((string)sReader["ipcc_code"]);
                    foreach (string ws in this.Worksheets)
                    {
                        if (ipcc.GetDataCount(ws) > 0)
                        {
                            return true;
                        }
                    }
                    // The recursion uses the child's own current-tier sheets and its own children,
                    // so each level searches its own tables.
                    if (ipcc.HasDataAtDisaggregatedLevel())
                    {
                        return true;
                    }
                }
                sReader.Close();
                return false;
            }
            catch (Exception ex)
            {
                if (sReader != null && !sReader.IsClosed)
                    sReader.Close();  
                throw ex;
            }           
        }

        /// <summary>
        /// Mirror of HasDataAtDisaggregatedLevel in the other direction: it checks whether a parent
        /// has rows in this category's current sheets, then asks that parent the same question
        /// about its own parent.
        /// </summary>
        public bool HasDataAtAggregatedLevel()
        {
            if (this.Worksheets.Count == 0)
            {
                return false;
            }

            // The walk upward stops with false at a top-level category (blank parent) or when the
            // parent is one of the three listed codes.
            if (this.ipcc_parent == "1.C.1" || this.ipcc_parent == "1.C.2" || this.ipcc_parent == "2.B" || this.ipcc_parent == "")
            {
                return false;
            }

            try
            {
                // The parent's rows are counted in this category's sheets; the recursive call then
                // uses the parent's own current-tier sheets.
                IpccCategory ipccParent = Managers.MngIpccCategory.GetItem(this.ipcc_parent);
                foreach (string ws in this.Worksheets)
                {
                    if (ipccParent.GetDataCount(ws) > 0)
                    {
                        return true;
                    }
                }

                if (ipccParent.HasDataAtAggregatedLevel())
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// Devuelve un dict con el ipccCode y una lista de worksheets de las categorias inferiores
        /// Usar el dict es mas rápido que usar repeatedly este método.
        public  Dictionary<string, IList<string>> getChildIpccCodesAWorksheets(bool includeParent)
        {
            // A new dictionary is returned each call. The descendant lists are the cached list
            // objects themselves, so changing them alters the cache, while the parent entry is a
            // fresh copy of Worksheets.
            Dictionary<string, IList<string>> codes = new Dictionary<string, IList<string>>();

            if (includeParent)
            {
                List<string> worksheetsParent = new List<string>();
                worksheetsParent.AddRange(Worksheets);

                codes.Add(this.IpccCode, worksheetsParent);
            }

            // The descendant map is built once and cached. It is reset to null when any descendant
            // category changes tier. The parent entry is added outside the cache, so it
            // always uses the current tier's sheets.
            if (dictICWS == null)
            {
                dictICWS = new Dictionary<string, IList<string>>();
                fillDictICWS(this.IpccCode);
            }

            foreach (var pair in dictICWS)
            {
                codes.Add(pair.Key, pair.Value);
            }
           return codes;       
        }

        /// <summary>
        /// One query per level of the tree, then a recursive call for each child, so the map ends
        /// up holding descendants at every depth. The left join gives one row per child and sheet,
        /// plus a row with null sheet fields for children without any sheet.
        /// </summary>
        private void fillDictICWS(string ipccParent)
        {
            OleDbCommand sComm = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader sReader = null;
            string sComText = "SELECT i.ipcc_code, i.tier_id AS ipcc_tier_id, w.worksheet, w.tier_id AS ws_tier_id FROM prilanix i LEFT OUTER JOIN ipcc_worksheet_ass w ON i.ipcc_code = w.ipcc_code WHERE ";
            sComText += "i.ipcc_parent = ?";
            // Every child row is read. A sheet is used only when it is tier-independent (0) or
            // for the child's own stored tier. Children with no usable sheet still get recursed
            // into, but are not added to the map.
            sComm.CommandText = sComText;            
            sComm.Parameters.AddWithValue("@ipcc_parent", ipccParent);

            sReader = sComm.ExecuteReader();
            string ipccCodeToAdd = string.Empty;
            string worksheetCodeToAdd = string.Empty;
            // A child with several sheets appears in several rows; the set makes each child
            // recurse only once per call.
            HashSet<string> visitedChildren = new HashSet<string>();

            while (sReader.Read())
            {
                ipccCodeToAdd = (string)sReader["ipcc_code"];
                // Convert.ToString turns a DBNull into an empty string. For example, a sheet tier
                // "0" always matches; "2" matches only when the child's stored tier is "2"; a null
                // sheet tier never matches. The comparison uses the tier stored in prilanix, not
                // CurrentTier in memory.
                string wsTier = Convert.ToString(sReader["ws_tier_id"]);
                bool tierMatches = wsTier == "0" || (wsTier != string.Empty && wsTier == Convert.ToString(sReader["ipcc_tier_id"]));
                worksheetCodeToAdd = (sReader["worksheet"] != System.DBNull.Value && tierMatches) ? (string)sReader["worksheet"] : string.Empty;

                //recursion
                if (visitedChildren.Add(ipccCodeToAdd))
                {
                    this.fillDictICWS(ipccCodeToAdd);
                }

                //tratamiento del dict
                if (!string.IsNullOrEmpty(worksheetCodeToAdd))
                {
                    // Entries are created only for the first usable sheet of a child, and a sheet
                    // name already listed is not added again.
                    if (!this.dictICWS.ContainsKey(ipccCodeToAdd))
                    {
                        this.dictICWS.Add(ipccCodeToAdd, new List<string>());
                    }
                    var ws = this.dictICWS[ipccCodeToAdd];

                    if (!ws.Contains(worksheetCodeToAdd))
                    {
                        ws.Add(worksheetCodeToAdd);
                    }
                }
            }
            sReader.Close();
        }

        /// <summary>
        /// TIER
        /// </summary>
        private void fillAvailableTiers()
        {
            // Each ipcc_tier_ass row for this code adds the matching tier from the tier manager.
            // The list is assigned before the query runs, so after an exception the field is
            // non-null and AvailableTiers does not query again.
            OleDbCommand sComm = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader sReader = null;
            availableTiers = new List<Tier>();
            try
            {
                string sComText = "SELECT tier_id FROM ipcc_tier_ass WHERE ipcc_code=?";
                sComm.CommandText = sComText;
                sComm.Parameters.AddWithValue("@ipcc_code", this.IpccCode);

                sReader = sComm.ExecuteReader();
                while (sReader.Read())
                {
                    // The boxed value is unboxed straight to short, so tier_id must be a 16-bit
                    // integer column or the cast throws InvalidCastException.
                    availableTiers.Add(Managers.MngTier.GetItem((short)sReader["tier_id"]));
                }
                sReader.Close();
            }
            finally
            {
                if (sReader != null && !sReader.IsClosed)
                    sReader.Close();
            }
        }
        /// <summary>
        /// TIER
        /// </summary>
        public bool ChangeTier(Tier tier)
        {
            // Asking for the tier already current returns true with no worksheet calls and no
            // database write.
            if (this.CurrentTier == tier)
            {
                return true;
            }
            try
            {
                bool result = true;

                // Each sheet of every tier is asked with the code, old tier id and new tier id.
                // The &= operator still evaluates every call after one returns false, so all
                // sheets are asked, and any single false vetoes the change.
                foreach (string ws in this.AllWorksheets)
                {
                    PRILANIX.IWorksheet sheet = WSManager.CreateWSByName(ws);
                    result &= sheet.OnBeforeTierChanged(this.IpccCode, this.CurrentTier.Id, tier.Id);

                }
                if (!result)
                {
                    return false;   
                }


                // The command joins the database manager's current transaction. The update runs
                // before CurrentTier is set, so a descendant map rebuilt after invalidation reads
                // the new stored tier.
                OleDbCommand sComm = new OleDbCommand("", DatabaseManager.Instance.Connection);
                // Joins the transaction of a worksheet-data import, as OleDb requires.
                ((System.Data.Common.DbCommand)sComm).Transaction = DatabaseManager.Instance.Transaction;
                string sComText = "UPDATE prilanix SET tier_id=" + tier.Id + " WHERE ipcc_code=?";
                sComm.CommandText = sComText;
                sComm.Parameters.AddWithValue("@ipcc_code", this.IpccCode);
                sComm.ExecuteNonQuery();

                this.CurrentTier = tier;
                return true;
            }
            catch (Exception e)
            {
                // Any exception from a sheet or from the update lands here: the user sees the
                // error and false is returned. CurrentTier keeps its old value because the
                // assignment is the last step.
                MessageBox.Show(getText(1742) + " " + getText(90) + " " + e.Message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        public override string ToString()
        {
            return FullName;
        }

        /// <summary>
        /// Two categories are equal when their codes match, so new IpccCategory("bunkers") equals
        /// Bunkers; null or any other type gives false.
        /// </summary>
        public override bool Equals(Object obj)
        {

            if (!(obj is IpccCategory))
            {
                return false;
            }
            if (((IpccCategory)obj).IpccCode == ipcc_code)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the code alone, matching Equals, so equal categories land in the same hash
            // bucket.
            return ipcc_code.GetHashCode();
        }

        /// <summary>
        /// The code is the primary key the category manager uses in its GetItem lookups.
        /// </summary>
        public string PrimaryIndex
        {
            get { return IpccCode; }
        }

        /// <summary>
        /// Recognises exactly "Parent", "Group" and "IpccCode", case-sensitively. Any other name,
        /// empty or null throws ArgumentOutOfRangeException.
        /// </summary>
        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            if (string.IsNullOrEmpty(secondaryIndexName))
            {
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");
            }

            switch (secondaryIndexName)
            {
                case "Parent" :
                    return IpccParent;
                case "Group" :
                    return Group;
                case "IpccCode" :
                    return IpccCode;
                default:
                    break;
            }
            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        /// <summary>
        /// Hands this category back to the visitor, which picks its own overload for IpccCategory.
        /// </summary>
        public void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

}
