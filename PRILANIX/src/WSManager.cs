/*
 * Maps worksheet names and XML element names to worksheet objects, and caches each worksheet it
 * hands out so the same object comes back on every later request. The static constructor builds a
 * code list from the table in initializerWSCode and adds two secondary indexes, one per kind of
 * name. CreateWSByName and CreateWSByXmlElementName check their own dictionary first. On a miss
 * they look up the matching WSCode and store the worksheet in both dictionaries, so either method
 * later returns it without another lookup. RelatedWorksheets lazily builds the list of related
 * worksheets, and an inventory-year event asks each of them to refresh its target list.
 */
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using Infragistics;

namespace PRILANIX {
    class WSManager {
        
        /// <summary>
        /// Command factory taken from the DatabaseManager singleton when the type initializes; it
        /// is read once and not refreshed later.
        /// </summary>
        static ICommandFactory CmdFactory { get; set; }

        /// <summary>
        /// Command executor taken from the same DatabaseManager singleton at type initialization,
        /// alongside CmdFactory.
        /// </summary>
        static CommandExecutor CmdExecutor { get; set; }

        /// <summary>
        /// Cache of worksheets keyed by each worksheet's WorksheetName. Both creation methods add
        /// to it, so it stays in step with dictXmlElements and holds only worksheets that have been
        /// requested at least once.
        /// </summary>
        static Dictionary<string, IWorksheet> dictWorksheets { get; set; }

        /// <summary>
        /// Cache of the same worksheet objects as dictWorksheets, keyed by WorksheetXmlElementName
        /// instead. CreateWSByXmlElementName reads it first, and both creation methods write to it.
        /// </summary>
        static Dictionary<string, IWorksheet> dictXmlElements { get; set; }

        /// <summary>
        /// Backing list for RelatedWorksheets. The static constructor leaves it null, so the first
        /// read of RelatedWorksheets is what fills it.
        /// </summary>
        static IList<IWorksheetRelated> lstWorksheetsRelated { get; set; }


        /// <summary>
        /// Code list of every known worksheet entry, searchable through the "WSName" and
        /// "WSXmlName" secondary indexes created in the static constructor. Only this class can
        /// replace it, but callers can read it and use its indexes directly.
        /// </summary>
        public static ICodeListManager<WSCode, string> MngWSNeutralName { get; private set; }

        /// <summary>
        /// Runs once, on first use of any static member of WSManager. DatabaseManager.Instance and
        /// SharedItems.Instance must be usable at that moment. If this constructor throws, the
        /// runtime raises TypeInitializationException and WSManager stays unusable for the rest of
        /// the application domain.
        /// </summary>
        static WSManager() {
            // Reading DatabaseManager.Instance here forces that singleton to exist before any
            // worksheet can be created or looked up.
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;
            // Both dictionaries must exist before the code list is built or any creation method
            // runs, because every Create call reads them before doing anything else.
            dictWorksheets = new Dictionary<string, IWorksheet>();
            dictXmlElements = new Dictionary<string, IWorksheet>();

            // initializerWSCode is handed over as a method group rather than called here, so the
            // table is built whenever CodeListManager chooses to invoke it.
            MngWSNeutralName = new CodeListManager<WSCode, string>(initializerWSCode);
            // Index name and column list are both "WSName". The GetItem calls below pass one key
            // value in their object array, matching the single column listed here. The next line
            // follows the same pattern for "WSXmlName".
            MngWSNeutralName.CreateSecondaryIndex("WSName", false, new string[] { "WSName" });
            MngWSNeutralName.CreateSecondaryIndex("WSXmlName", false, new string[] { "WSXmlName" });

            // The handler is attached to the Inventory object that is current while the type
            // initializes. It is not detached anywhere in this class, so it stays registered for
            // the life of the process.
            SharedItems.Instance.CurrentInventory.InventoryYearChanged += new Inventory.InventoryYearEventHandler(CurrentInventory_InventoryYearChanged);
        }

        /// <summary>
        /// Refreshes the target lists of the related worksheets whenever the inventory year
        /// changes. Reading RelatedWorksheets here may create the related worksheet on the spot if
        /// nothing has asked for it yet.
        /// </summary>
        private static void CurrentInventory_InventoryYearChanged(object obj, InventoryYearEventArgs args) {
            //Workaround to the problem of creation of singleton targetValue selection lists before 
            //changes in inventory year tables of which the selection lists depend
            foreach (IWorksheetRelated ws in RelatedWorksheets) {
                // The inventory and country are read from SharedItems at the time the event fires,
                // not taken from the event arguments.
                ws.UpdateIpccCodeTargetList(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            }
        }

        /// <summary>
        /// Lazily built list of worksheets that implement IWorksheetRelated. Only the first read
        /// does any work; every later read returns the same list object.
        /// </summary>
        public static IList<IWorksheetRelated> RelatedWorksheets {
            get {
                // A null list means it has never been built. Once assigned, the list is kept even
                // if it stays empty, so a failed first attempt is not retried.
                if (lstWorksheetsRelated == null) {
                    lstWorksheetsRelated = new List<IWorksheetRelated>();
                    // The name matches the second string of the ws2A4Related entry in
                    // initializerWSCode. This call also caches the worksheet in both dictionaries
                    // as a side effect. The "as" cast gives null if no entry matches or if the
                    // worksheet does not implement IWorksheetRelated.
                    IWorksheetRelated ws = CreateWSByName("worksheet_2A4_related") as IWorksheetRelated;


                    // When the cast or the lookup fails the list stays empty, and
                    // CurrentInventory_InventoryYearChanged then loops over nothing.
                    if (ws != null) { 
                        lstWorksheetsRelated.Add(ws); 
                    }
                }
                // Callers receive the live list itself rather than a copy, so anything they add or
                // remove changes what the year-change handler iterates.
                return lstWorksheetsRelated;
            }
        }

        /// <summary>
        /// A live view of dictWorksheets. It grows as worksheets are created through either method
        /// and lists only those created so far. Enumerating it while a Create call adds an entry
        /// throws InvalidOperationException, as Dictionary does for any change during enumeration.
        /// </summary>
        public static ICollection<IWorksheet> Values { get { return dictWorksheets.Values; } }
        

        /// <summary>
        /// Returns the worksheet for a name, looking it up through the "WSName" index on first
        /// request. An unknown name returns null and caches nothing, so each later call repeats the
        /// index lookup. A null wsName throws ArgumentNullException from ContainsKey.
        /// </summary>
        public static IWorksheet CreateWSByName(string wsName) {

            // Cache check first, so repeated requests skip the code-list lookup. For example, once
            // CreateWSByName has stored a worksheet, CreateWSByXmlElementName called with that
            // worksheet's WorksheetXmlElementName also hits its own cache, because both
            // dictionaries were filled together.
            if (WSManager.dictWorksheets.ContainsKey(wsName)) {

                // The cached object is shared. Every caller asking for this name gets the same
                // instance and sees any state earlier callers left in it.
                return dictWorksheets[wsName];
            }

            // The object array holds one value because the "WSName" index was created over that
            // single column.
            WSCode wsCode = MngWSNeutralName.GetItem("WSName", new object[] {wsName});
            // No matching entry leaves ws null, which skips the caching below and returns null to
            // the caller.
            IWorksheet ws = wsCode != null ? wsCode.WSFactory : null;
            
            // Null results are never cached, so a miss costs a fresh lookup every time.
            if (ws != null) {
                // Keys come from the worksheet's own names, not from the wsName argument. The
                // cache check above therefore hits only when WorksheetName equals the name that
                // was looked up. Dictionary.Add throws ArgumentException if a key is already
                // present, so each name and each XML element name must belong to one worksheet.
                dictWorksheets.Add(ws.WorksheetName, ws);
                // Filling the XML-name cache here lets CreateWSByXmlElementName return this same
                // object without a second lookup.
                dictXmlElements.Add(ws.WorksheetXmlElementName, ws);
            }
            // Returns either the newly cached worksheet or null when the name matched no entry.
            return ws;
        }

        /// <summary>
        /// Mirror of CreateWSByName, keyed by XML element name through the "WSXmlName" index. It
        /// shares both caches, so a worksheet first reached through either method is the one
        /// returned by the other. Unknown names return null without caching, and a null argument
        /// throws ArgumentNullException from ContainsKey.
        /// </summary>
        public static IWorksheet CreateWSByXmlElementName(string xmlElementName) {

            // On a hit the code list is not consulted at all. A worksheet created earlier by name
            // is found here through its WorksheetXmlElementName key.
            if (WSManager.dictXmlElements.ContainsKey(xmlElementName)) {

                // Same shared instance that CreateWSByName returns for this worksheet's
                // WorksheetName.
                return dictXmlElements[xmlElementName];
            }

            // One key value, matching the single column of the "WSXmlName" index created in the
            // static constructor.
            WSCode wsCode = MngWSNeutralName.GetItem("WSXmlName", new object[] { xmlElementName });
            // No match yields null, which skips caching and is returned unchanged.
            IWorksheet ws = wsCode != null ? wsCode.WSFactory : null;

            // Only non-null worksheets are stored, so misses are looked up again on the next call.
            if (ws != null) {
                // Same key rules as in CreateWSByName but with the dictionaries filled in the
                // opposite order. Both are keyed by the worksheet's own names, and Add throws if
                // either key already exists.
                dictXmlElements.Add(ws.WorksheetXmlElementName, ws);
                dictWorksheets.Add(ws.WorksheetName, ws);
            }
            // Returns the cached worksheet or null when no entry matched.
            return ws;
        }



        /// <summary>
        /// Builds the full table of worksheet entries that MngWSNeutralName indexes. Each entry
        /// holds three strings and a lambda that constructs one worksheet class from two names.
        /// Lookups compare these strings exactly, so adding a worksheet means adding an entry here,
        /// with strings that no other entry uses. GetItem returns a single WSCode per key, so a
        /// duplicate could only ever make one of the matching entries reachable.
        /// </summary>
        private static IEnumerable<WSCode> initializerWSCode() {
            // A fresh list is built on every call, so each invocation produces new WSCode objects.
            IList<WSCode> all = new List<WSCode>();
            // Each lambda forwards its two string arguments unchanged to the worksheet
            // constructor. The names a worksheet ends up with therefore come from whoever invokes
            // the lambda, not from the strings written in the entry.
            all.Add(new WSCode("ws1A", "worksheet_1A", "worksheet1A", (string wsName, string wsXmlName) => { return new ws1A(wsName, wsXmlName); }));
            all.Add(new WSCode("ws1A3a_t2", "worksheet_1A3a_t2", "worksheet1A3aT2", (string wsName, string wsXmlName) => { return new ws1A3a_T2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws1A3a_2_t2", "worksheet_1A3a_2_t2", "worksheet1A3a2T2", (string wsName, string wsXmlName) => { return new ws1A3a_2_T2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws1A3bvi", "worksheet_1A3bvi", "worksheet1A3bvi", (string wsName, string wsXmlName) => { return new ws1A3bvi(wsName, wsXmlName); }));
                                        
            all.Add(new WSCode("ws1B1_1", "worksheet_1B1_1", "worksheet1B11", (string wsName, string wsXmlName) => { return new ws1B1_1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws1B1_2", "worksheet_1B1_2", "worksheet1B12", (string wsName, string wsXmlName) => { return new ws1B1_2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws1B1_3", "worksheet_1B1_3", "worksheet1B13", (string wsName, string wsXmlName) => { return new ws1B1_3(wsName, wsXmlName); }));
            all.Add(new WSCode("ws1B2", "worksheet_1B2", "worksheet1B2", (string wsName, string wsXmlName) => { return new ws1B2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws1C", "worksheet_1C", "worksheet1C", (string wsName, string wsXmlName) => { return new ws1C(wsName, wsXmlName); }));
                                        
            all.Add(new WSCode("ws2A1", "worksheet_2A1", "worksheet2A1", (string wsName, string wsXmlName) => { return new ws2A1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2A1_t2", "worksheet_2A1_t2", "worksheet2A1T2", (string wsName, string wsXmlName) => { return new ws2A1_T2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2A2", "worksheet_2A2", "worksheet2A2", (string wsName, string wsXmlName) => { return new ws2A2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2A2_t2", "worksheet_2A2_t2", "worksheet2A2T2", (string wsName, string wsXmlName) => { return new ws2A2_T2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2A3", "worksheet_2A3", "worksheet2A3", (string wsName, string wsXmlName) => { return new ws2A3(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2A4", "worksheet_2A4", "worksheet2A4", (string wsName, string wsXmlName) => { return new ws2A4(wsName, wsXmlName); }));
            // RelatedWorksheets requests this entry through its second string, so both that string
            // and the class's IWorksheetRelated implementation must stay as they are for the
            // year-change refresh to reach it.
            all.Add(new WSCode("ws2A4Related", "worksheet_2A4_related", "worksheet2A4Related", (string wsName, string wsXmlName) => { return new ws2A4Related(wsName, wsXmlName); }));
                                        
            all.Add(new WSCode("ws2B1", "worksheet_2B1", "worksheet2B1", (string wsName, string wsXmlName) => { return new ws2B1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B2", "worksheet_2B2", "worksheet2B2", (string wsName, string wsXmlName) => { return new ws2B2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B2_t2", "worksheet_2B2_t2", "worksheet2B2T2", (string wsName, string wsXmlName) => { return new ws2B2_T2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B3", "worksheet_2B3", "worksheet2B3", (string wsName, string wsXmlName) => { return new ws2B3(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B3_t2", "worksheet_2B3_t2", "worksheet2B3T2", (string wsName, string wsXmlName) => { return new ws2B3_T2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B4", "worksheet_2B4", "worksheet2B4", (string wsName, string wsXmlName) => { return new ws2B4(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B4_t2", "worksheet_2B4_t2", "worksheet2B4T2", (string wsName, string wsXmlName) => { return new ws2B4_T2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B5a", "worksheet_2B5a", "worksheet2B5a", (string wsName, string wsXmlName) => { return new ws2B5a(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B5b", "worksheet_2B5b", "worksheet2B5b", (string wsName, string wsXmlName) => { return new ws2B5b(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B5c", "worksheet_2B5c", "worksheet2B5c", (string wsName, string wsXmlName) => { return new ws2B5c(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B6", "worksheet_2B6", "worksheet2B6", (string wsName, string wsXmlName) => { return new ws2B6(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B6_t2", "worksheet_2B6_t2", "worksheet2B6T2", (string wsName, string wsXmlName) => { return new ws2B6_T2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B7", "worksheet_2B7", "worksheet2B7", (string wsName, string wsXmlName) => { return new ws2B7(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B8a", "worksheet_2B8a", "worksheet2B8a", (string wsName, string wsXmlName) => { return new ws2B8a(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B8b", "worksheet_2B8b", "worksheet2B8b", (string wsName, string wsXmlName) => { return new ws2B8b(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B8c", "worksheet_2B8c", "worksheet2B8c", (string wsName, string wsXmlName) => { return new ws2B8c(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B8d", "worksheet_2B8d", "worksheet2B8d", (string wsName, string wsXmlName) => { return new ws2B8d(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B8e", "worksheet_2B8e", "worksheet2B8e", (string wsName, string wsXmlName) => { return new ws2B8e(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B8f", "worksheet_2B8f", "worksheet2B8f", (string wsName, string wsXmlName) => { return new ws2B8f(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B9", "worksheet_2B9", "worksheet2B9", (string wsName, string wsXmlName) => { return new ws2B9(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B9a_t2", "worksheet_2B9a_t2", "worksheet2B9aT2", (string wsName, string wsXmlName) => { return new ws2B9a_T2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2B9ab", "worksheet_2B9ab", "worksheet2B9ab", (string wsName, string wsXmlName) => { return new ws2B9ab(wsName, wsXmlName); }));
                                        
            all.Add(new WSCode("ws2C", "worksheet_2C", "worksheet2C", (string wsName, string wsXmlName) => { return new ws2C(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2C3_t2", "worksheet_2C3_t2", "worksheet2C3T2", (string wsName, string wsXmlName) => { return new ws2C3_T2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2C4_t2", "worksheet_2C4_t2", "worksheet2C4T2", (string wsName, string wsXmlName) => { return new ws2C4_T2(wsName, wsXmlName); }));
                                        
            all.Add(new WSCode("ws2D", "worksheet_2D", "worksheet2D", (string wsName, string wsXmlName) => { return new ws2D(wsName, wsXmlName); }));
                                        
            all.Add(new WSCode("ws2E", "worksheet_2E", "worksheet2E", (string wsName, string wsXmlName) => { return new ws2E(wsName, wsXmlName); }));
            // This entry and the next share the "ws2E_manager" prefix but are separate entries
            // with separate classes. Each is found only by its own exact strings.
            all.Add(new WSCode("ws2E_manager", "worksheet_2E_manager", "worksheet2EManager", (string wsName, string wsXmlName) => { return new ws2E_Manager(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2E_manager_bp", "worksheet_2E_manager_bp", "worksheet2EManagerBp", (string wsName, string wsXmlName) => { return new ws2E_Manager_BP(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2E_t2a", "worksheet_2E_t2a", "worksheet2ET2A", (string wsName, string wsXmlName) => { return new ws2E_T2A(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2E_t2a_bpg", "worksheet_2E_t2a_bpg", "worksheet2ET2ABPG", (string wsName, string wsXmlName) => { return new ws2E_T2A_BPG(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2E_t2b", "worksheet_2E_t2b", "worksheet2ET2B", (string wsName, string wsXmlName) => { return new ws2E_T2B(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2E_t2b_bpg", "worksheet_2E_t2b_bpg", "worksheet2ET2BBPG", (string wsName, string wsXmlName) => { return new ws2E_T2B_BPG(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2E4_t2", "worksheet_2E4_t2", "worksheet2E4T2", (string wsName, string wsXmlName) => { return new ws2E4_T2(wsName, wsXmlName); }));
                                        
            all.Add(new WSCode("ws2F1", "worksheet_2F1", "worksheet2F1", (string wsName, string wsXmlName) => { return new ws2F1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2F2", "worksheet_2F2", "worksheet2F2", (string wsName, string wsXmlName) => { return new ws2F2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2F3", "worksheet_2F3", "worksheet2F3", (string wsName, string wsXmlName) => { return new ws2F3(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2F456", "worksheet_2F456", "worksheet2F456", (string wsName, string wsXmlName) => { return new ws2F456(wsName, wsXmlName); }));
            // Here the first string has no underscore while the second string and the class name
            // keep "6_2". Only the exact text of each string matches in a lookup.
            all.Add(new WSCode("ws2F62", "worksheet_2F6_2", "worksheet2F62", (string wsName, string wsXmlName) => { return new ws2F6_2(wsName, wsXmlName); }));
                                        
            all.Add(new WSCode("ws2G1c_t2", "worksheet_2G1c_t2", "worksheet2G1cT2", (string wsName, string wsXmlName) => { return new ws2G1c_T2(wsName, wsXmlName); }));
            // Entry order in this list does not affect lookups, which go through the secondary
            // indexes by exact string. This is why ws2G1c_t2 can sit before ws2G1.
            all.Add(new WSCode("ws2G1", "worksheet_2G1", "worksheet2G1", (string wsName, string wsXmlName) => { return new ws2G1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2G2a", "worksheet_2G2a", "worksheet2G2a", (string wsName, string wsXmlName) => { return new ws2G2a(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2G2a_t2", "worksheet_2G2a_t2", "worksheet2G2aT2", (string wsName, string wsXmlName) => { return new ws2G2a_T2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2G2b", "worksheet_2G2b", "worksheet2G2b", (string wsName, string wsXmlName) => { return new ws2G2b(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2G2b_t2", "worksheet_2G2b_t2", "worksheet2G2bT2", (string wsName, string wsXmlName) => { return new ws2G2b_T2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2G2c1", "worksheet_2G2c1", "worksheet2G2c1", (string wsName, string wsXmlName) => { return new ws2G2c1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2G2c2", "worksheet_2G2c2", "worksheet2G2c2", (string wsName, string wsXmlName) => { return new ws2G2c2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2G2c3", "worksheet_2G2c3", "worksheet2G2c3", (string wsName, string wsXmlName) => { return new ws2G2c3(wsName, wsXmlName); }));
            all.Add(new WSCode("ws2G3", "worksheet_2G3", "worksheet2G3", (string wsName, string wsXmlName) => { return new ws2G3(wsName, wsXmlName); }));
                                        


            // Chapter 3 Agriculture , Forestry , and Other Land Use Emissions 

            all.Add(new WSCode("ws3ACalculations", "worksheet_3A_calculations", "worksheet3ACalculations", (string wsName, string wsXmlName) => { return new ws3ACalculations(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3A1", "worksheet_3A1", "worksheet3A1", (string wsName, string wsXmlName) => { return new ws3A1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3A2CH4", "worksheet_3A2_CH4", "worksheet3A2CH4", (string wsName, string wsXmlName) => { return new ws3A2CH4(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3A2", "worksheet_3A2", "worksheet3A2", (string wsName, string wsXmlName) => { return new ws3A2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3ANApplied", "worksheet_3A_napplied", "worksheet3ANApplied", (string wsName, string wsXmlName) => { return new ws3ANApplied(wsName, wsXmlName); }));
                                        
            // Unlike most entries, the second and third strings here lack the "worksheet" prefix,
            // so requests must use "3B_matrix" or "3BMatrix" exactly.
            all.Add(new WSCode("ws3BMatrix", "3B_matrix", "3BMatrix", (string wsName, string wsXmlName) => { return new ws3BMatrix(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3BAET", "worksheet_3B_AET", "worksheet3BAET", (string wsName, string wsXmlName) => { return new ws3BAET(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3BAAT", "worksheet_3B_AAT", "worksheet3BAAT", (string wsName, string wsXmlName) => { return new ws3BAAT(wsName, wsXmlName); }));
                                        
            all.Add(new WSCode("ws3B1_1", "worksheet_3B1_1", "worksheet3B11", (string wsName, string wsXmlName) => { return new ws3B1_1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B1_2", "worksheet_3B1_2", "worksheet3B12", (string wsName, string wsXmlName) => { return new ws3B1_2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B1_3", "worksheet_3B1_3", "worksheet3B13", (string wsName, string wsXmlName) => { return new ws3B1_3(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B1_4", "worksheet_3B1_4", "worksheet3B14", (string wsName, string wsXmlName) => { return new ws3B1_4(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B1_5", "worksheet_3B1_5", "worksheet3B15", (string wsName, string wsXmlName) => { return new ws3B1_5(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B1_6", "worksheet_3B1_6", "worksheet3B16", (string wsName, string wsXmlName) => { return new ws3B1_6(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B1_7", "worksheet_3B1_7", "worksheet3B17", (string wsName, string wsXmlName) => { return new ws3B1_7(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B2_1", "worksheet_3B2_1", "worksheet3B21", (string wsName, string wsXmlName) => { return new ws3B2_1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B2_2", "worksheet_3B2_2", "worksheet3B22", (string wsName, string wsXmlName) => { return new ws3B2_2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B2_3", "worksheet_3B2_3", "worksheet3B23", (string wsName, string wsXmlName) => { return new ws3B2_3(wsName, wsXmlName); }));
            
            all.Add(new WSCode("ws3B2_4", "worksheet_3B2_4", "worksheet3B24", (string wsName, string wsXmlName) => { return new ws3B2_4(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B2_4_GL", "worksheet_3B2_4_GL", "worksheet3B24GL", (string wsName, string wsXmlName) => { return new ws3B2_4_GL(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B2_5", "worksheet_3B2_5", "worksheet3B25", (string wsName, string wsXmlName) => { return new ws3B2_5(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B2_6", "worksheet_3B2_6", "worksheet3B26", (string wsName, string wsXmlName) => { return new ws3B2_6(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B3_1", "worksheet_3B3_1", "worksheet3B31", (string wsName, string wsXmlName) => { return new ws3B3_1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B3_2", "worksheet_3B3_2", "worksheet3B32", (string wsName, string wsXmlName) => { return new ws3B3_2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B3_3", "worksheet_3B3_3", "worksheet3B33", (string wsName, string wsXmlName) => { return new ws3B3_3(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B3_4", "worksheet_3B3_4", "worksheet3B34", (string wsName, string wsXmlName) => { return new ws3B3_4(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B3_5", "worksheet_3B3_5", "worksheet3B35", (string wsName, string wsXmlName) => { return new ws3B3_5(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B4_1", "worksheet_3B4_1", "worksheet3B41", (string wsName, string wsXmlName) => { return new ws3B4_1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B4_2", "worksheet_3B4_2", "worksheet3B42", (string wsName, string wsXmlName) => { return new ws3B4_2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B4_3", "worksheet_3B4_3", "worksheet3B43", (string wsName, string wsXmlName) => { return new ws3B4_3(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B4_4", "worksheet_3B4_4", "worksheet3B44", (string wsName, string wsXmlName) => { return new ws3B4_4(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B4_5", "worksheet_3B4_5", "worksheet3B45", (string wsName, string wsXmlName) => { return new ws3B4_5(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B4_6", "worksheet_3B4_6", "worksheet3B46", (string wsName, string wsXmlName) => { return new ws3B4_6(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B5_1", "worksheet_3B5_1", "worksheet3B51", (string wsName, string wsXmlName) => { return new ws3B5_1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B5_2", "worksheet_3B5_2", "worksheet3B52", (string wsName, string wsXmlName) => { return new ws3B5_2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B5_2_GL", "worksheet_3B5_2_GL", "worksheet3B52GL", (string wsName, string wsXmlName) => { return new ws3B5_2_GL(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B5_3", "worksheet_3B5_3", "worksheet3B53", (string wsName, string wsXmlName) => { return new ws3B5_3(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B5_4", "worksheet_3B5_4", "worksheet3B54", (string wsName, string wsXmlName) => { return new ws3B5_4(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B6_1", "worksheet_3B6_1", "worksheet3B61", (string wsName, string wsXmlName) => { return new ws3B6_1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B6_1_GL", "worksheet_3B6_1_GL", "worksheet3B61GL", (string wsName, string wsXmlName) => { return new ws3B6_1_GL(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B6_2", "worksheet_3B6_2", "worksheet3B62", (string wsName, string wsXmlName) => { return new ws3B6_2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3B6_3", "worksheet_3B6_3", "worksheet3B63", (string wsName, string wsXmlName) => { return new ws3B6_3(wsName, wsXmlName); }));
                                        
            all.Add(new WSCode("ws3C1_1", "worksheet_3C1_1", "worksheet3C11", (string wsName, string wsXmlName) => { return new ws3C1_1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3C1_2", "worksheet_3C1_2", "worksheet3C12", (string wsName, string wsXmlName) => { return new ws3C1_2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3C1_3", "worksheet_3C1_3", "worksheet3C13", (string wsName, string wsXmlName) => { return new ws3C1_3(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3C2", "worksheet_3C2", "worksheet3C2", (string wsName, string wsXmlName) => { return new ws3C2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3C3", "worksheet_3C3", "worksheet3C3", (string wsName, string wsXmlName) => { return new ws3C3(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3C4_1", "worksheet_3C4_1", "worksheet3C41", (string wsName, string wsXmlName) => { return new ws3C4_1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3C4_2", "worksheet_3C4_2", "worksheet3C42", (string wsName, string wsXmlName) => { return new ws3C4_2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3C4_3", "worksheet_3C4_3", "worksheet3C43", (string wsName, string wsXmlName) => { return new ws3C4_3(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3C5_1", "worksheet_3C5_1", "worksheet3C51", (string wsName, string wsXmlName) => { return new ws3C5_1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3C5_2", "worksheet_3C5_2", "worksheet3C52", (string wsName, string wsXmlName) => { return new ws3C5_2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3C6_1", "worksheet_3C6_1", "worksheet3C61", (string wsName, string wsXmlName) => { return new ws3C6_1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3C6_2", "worksheet_3C6_2", "worksheet3C62", (string wsName, string wsXmlName) => { return new ws3C6_2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3C7", "worksheet_3C7", "worksheet3C7", (string wsName, string wsXmlName) => { return new ws3C7(wsName, wsXmlName); }));
                                        
            // Both strings here use a parameters name rather than the worksheet_ pattern, while
            // the class name still follows the 3D1 numbering.
            all.Add(new WSCode("ws3D1_Params", "hwp_parameters", "hwpParameters", (string wsName, string wsXmlName) => { return new ws3D1_Params(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3D1_Data", "worksheet_3D1_data", "worksheet3D1Data", (string wsName, string wsXmlName) => { return new ws3D1_Data(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3D1_V1A", "worksheet_3D1_v1a", "worksheet3D1V1A", (string wsName, string wsXmlName) => { return new ws3D1_V1A(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3D1_V1B", "worksheet_3D1_v1b", "worksheet3D1V1B", (string wsName, string wsXmlName) => { return new ws3D1_V1B(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3D1_SCA", "worksheet_3D1_sca", "worksheet3D1SCA", (string wsName, string wsXmlName) => { return new ws3D1_SCA(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3D1_V2A", "worksheet_3D1_v2a", "worksheet3D1V2A", (string wsName, string wsXmlName) => { return new ws3D1_V2A(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3D1_V2B", "worksheet_3D1_v2b", "worksheet3D1V2B", (string wsName, string wsXmlName) => { return new ws3D1_V2B(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3D1_PA", "worksheet_3D1_pa", "worksheet3D1PA", (string wsName, string wsXmlName) => { return new ws3D1_PA(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3D1_V3", "worksheet_3D1_v3", "worksheet3D1V3", (string wsName, string wsXmlName) => { return new ws3D1_V3(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3D1_V4", "worksheet_3D1_v4", "worksheet3D1V4", (string wsName, string wsXmlName) => { return new ws3D1_V4(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3D1_V5", "worksheet_3D1_v5", "worksheet3D1V5", (string wsName, string wsXmlName) => { return new ws3D1_V5(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3D1_AFA", "worksheet_3D1_afa", "worksheet3D1AFA", (string wsName, string wsXmlName) => { return new ws3D1_AFA(wsName, wsXmlName); }));
            all.Add(new WSCode("ws3D1_Results", "worksheet_3D1_results", "worksheet3D1Results", (string wsName, string wsXmlName) => { return new ws3D1_Results(wsName, wsXmlName); }));
                                        




            // Chapter 4 Waste

            all.Add(new WSCode("ws4A_Params", "waste_parameters", "wasteParameters", (string wsName, string wsXmlName) => { return new ws4A_Params(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4A_MCF", "worksheet_4A_MCF", "worksheet4AMCF", (string wsName, string wsXmlName) => { return new ws4A_MCF(wsName, wsXmlName); }));
            // The third string does not repeat the second without underscores as most entries do,
            // so any XML-name lookup for this worksheet must use "worksheet4AActivityData".
            all.Add(new WSCode("ws4A_MSW", "worksheet_4A_MSW", "worksheet4AActivityData", (string wsName, string wsXmlName) => { return new ws4A_MSW(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4A_Deposit", "worksheet_4A_deposit", "worksheet4ADeposit", (string wsName, string wsXmlName) => { return new ws4A_Deposit(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4A_Calc", "worksheet_4A_calc", "worksheet4ACalc", (string wsName, string wsXmlName) => { return new ws4A_Calc(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4A_Recovery", "worksheet_4A_recovery", "worksheet4ARecovery", (string wsName, string wsXmlName) => { return new ws4A_Recovery(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4A_Results", "worksheet_4A_results", "worksheet4AResults", (string wsName, string wsXmlName) => { return new ws4A_Results(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4A_StoredC", "worksheet_4A_storedC", "worksheet4AStoredC", (string wsName, string wsXmlName) => { return new ws4A_StoredC(wsName, wsXmlName); }));
            // The first and third strings use lowercase "hwp" while the class is ws4A_HWP. Lookups
            // depend only on the strings, never on the class name.
            all.Add(new WSCode("ws4A_hwp", "worksheet_4A_hwp", "worksheet4Ahwp", (string wsName, string wsXmlName) => { return new ws4A_HWP(wsName, wsXmlName); }));
                                        
            all.Add(new WSCode("ws4B", "worksheet_4B", "worksheet4B", (string wsName, string wsXmlName) => { return new ws4B(wsName, wsXmlName); }));
                                        
            all.Add(new WSCode("ws4C1_1", "worksheet_4C1_1", "worksheet4C11", (string wsName, string wsXmlName) => { return new ws4C1_1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4C1_2", "worksheet_4C1_2", "worksheet4C12", (string wsName, string wsXmlName) => { return new ws4C1_2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4C2_1", "worksheet_4C2_1", "worksheet4C21", (string wsName, string wsXmlName) => { return new ws4C2_1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4C2_2", "worksheet_4C2_2", "worksheet4C22", (string wsName, string wsXmlName) => { return new ws4C2_2(wsName, wsXmlName); }));
                                        
            all.Add(new WSCode("ws4D1_Tow", "worksheet_4D1_Tow", "worksheet4D1Tow", (string wsName, string wsXmlName) => { return new ws4D1_Tow(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4D1_EF", "worksheet_4D1_EF", "worksheet4D1EF", (string wsName, string wsXmlName) => { return new ws4D1_EF(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4D1_Emissions", "worksheet_4D1_Emissions", "worksheet4D1Emissions", (string wsName, string wsXmlName) => { return new ws4D1_Emissions(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4D1_t2", "worksheet_4D1_t2", "worksheet4D1T2", (string wsName, string wsXmlName) => { return new ws4D1_T2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4D1_eff1", "worksheet_4D1_eff1", "worksheet4D1Eff1", (string wsName, string wsXmlName) => { return new ws4D1_eff1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4D1_eff2", "worksheet_4D1_eff2", "worksheet4D1Eff2", (string wsName, string wsXmlName) => { return new ws4D1_eff2(wsName, wsXmlName); }));
                                        
            all.Add(new WSCode("ws4D2_1", "worksheet_4D2_1", "worksheet4D21", (string wsName, string wsXmlName) => { return new ws4D2_1(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4D2_2", "worksheet_4D2_2", "worksheet4D22", (string wsName, string wsXmlName) => { return new ws4D2_2(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4D2_3", "worksheet_4D2_3", "worksheet4D23", (string wsName, string wsXmlName) => { return new ws4D2_3(wsName, wsXmlName); }));
            all.Add(new WSCode("ws4D2_t2", "worksheet_4D2_t2", "worksheet4D2T2", (string wsName, string wsXmlName) => { return new ws4D2_T2(wsName, wsXmlName); }));


            // This entry and the next sit outside the numbered groups but are registered and
            // looked up in exactly the same way as the others.
            all.Add(new WSCode("wsOther", "worksheet_other", "worksheetOther", (string wsName, string wsXmlName) => { return new wsOther(wsName, wsXmlName); }));
            all.Add(new WSCode("wsReduction", "worksheet_reduction", "worksheetReduction", (string wsName, string wsXmlName) => { return new wsReduction(wsName, wsXmlName); }));
            // The returned list is handed to CodeListManager, which builds its indexes over every
            // entry added above.
            return all;
        }

        /// <summary>
        /// Describes a creator that takes two strings and returns an IWorksheet, the same shape as
        /// the lambdas in the table above.
        /// </summary>
        private delegate IWorksheet dlgWSCreator(string ipccName, string xmlName);


    }
}
