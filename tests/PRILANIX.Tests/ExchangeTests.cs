/*
 * Runs data from a test database through the same export and import steps the application's forms
 * take, then checks that it comes back unchanged in a second database. Several tests build the XML
 * themselves: NewDocument and Append make the document, Save validates and signs it, and after
 * TestDatabase.CreateNew, Load checks the signature, the schema and the version before the
 * worksheets store the records. Other tests drive the forms, with Answering clicking through the
 * modal boxes they open while a button's click runs. The worksheet helpers share state through
 * SharedItems.Instance, and Program's current user is set by reflection before each form is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using Infragistics.Excel;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTree;
using NPOI.HSSF.UserModel;
using Xunit;

namespace PRILANIX.Tests
{
    /// <summary>
    /// Export and import files. The forms' handlers open file dialogs around their work, so the
    /// steps between the dialogs are taken here as the forms take them: the document built from the
    /// same calls, validated against the shipped schema, signed, saved; then loaded into a new
    /// database, verified, validated and saved through the same calls. The worksheet data forms
    /// themselves are run where a test answers their boxes (ExportWorksheetData,
    /// ImportWorksheetData).
    /// </summary>
    public class ExchangeTests
    {
        /// <summary>
        /// Namespace of the root element and of every schema added to a document; Load adds the
        /// import schema under it as well, so the root is validated against it.
        /// </summary>
        private const string Ns = "http://prilanix.example/PRILANIXExport";
        /// <summary>
        /// The XML Schema instance namespace; the root binds it to the xsi prefix so a nil value
        /// can be written and later found by the qualified name "xsi:nil".
        /// </summary>
        private const string Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// Two worksheets get rows, are exported into one signed file, a tampered copy must fail
        /// verification, and the genuine file is imported into an empty database and read back.
        /// </summary>
        [Fact]
        public void WorksheetDataRoundTrip()
        {
            IpccDataTable table;
            IWorksheet glass = TestDatabase.OpenWorksheet("worksheet_2A3", "2.A.3", GasId.CO2, out table);
            // AddRow takes column and value pairs; the second row sets no cullet_ratio, which is
            // why only row 0's ratio is asserted later.
            AddRow(table, "glass_produced", 1000.0, "ef_value", 0.2, "cullet_ratio", 0.25);
            AddRow(table, "glass_produced", 500.0, "ef_value", 0.2);
            glass.SaveIpccDataTable(table);
            // Open writes to the same out variable, so from here table is the effluent table;
            // glass has already saved its rows.
            IWorksheet effluent = Open("worksheet_4D1_eff1", "4.D.1", GasId.N2O, out table);
            AddRow(table, "population", 1000.0, "protein", 25.0, "f_npr", 0.16, "f_noncon", 1.1, "f_indcom", 1.25);
            effluent.SaveIpccDataTable(table);

            // FormExportWorksheetData.Export: header, each category's worksheets, skip list.
            XmlDocument doc = NewDocument("PRILANIXExport", "IPCC2006Export.xsd");
            Append(doc, "inventoryYear", "2020");
            Append(doc, "countryCode", SharedItems.Instance.Country.Code);
            Append(doc, "tiers", null);
            // Each worksheet appends its own records for the given code under the root, after
            // tiers and before the skip list, as the export form orders them.
            glass.FillXmlRootElement(doc.DocumentElement, "2.A.3");
            effluent.FillXmlRootElement(doc.DocumentElement, "4.D.1");
            Append(doc, "skipIpccCodeList", null);
            string file = Save(doc, "worksheets");

            // Every element whose text is exactly 1000 becomes 2000 in the copy; the signature no
            // longer matches its content, so VerifyXml must return false.
            File.WriteAllText(file + ".altered", File.ReadAllText(file).Replace(">1000<", ">2000<"));
            XmlDocument altered = new XmlDocument();
            altered.Load(file + ".altered");
            Assert.False(Program.VerifyXml(altered));

            // FormImportWorksheetData: the codes of the file, then each record to its worksheet.
            TestDatabase.CreateNew("worksheets-import");
            // The file built against the export schema is checked here against the import schema.
            doc = Load(file, "PRILANIXExport.xsd");
            // Distinct codes in document order, here "2.A.3" then "4.D.1"; each worksheet is
            // handed this list along with its record.
            ArrayList ipccList = new ArrayList();
            foreach (XmlNode node in doc.DocumentElement.GetElementsByTagName("ipccCode"))
                if (!ipccList.Contains(node.InnerText))
                    ipccList.Add(node.InnerText);
            Assert.Equal(new ArrayList { "2.A.3", "4.D.1" }, ipccList);
            // ReadToFollowing stops at each record element, and ReadSubtree keeps the inner reader
            // inside that record.
            XmlNodeReader nodeReader = new XmlNodeReader(doc);
            while (nodeReader.ReadToFollowing("record"))
            {
                XmlReader reader = nodeReader.ReadSubtree();
                while (reader.Read())
                {
                    // Each element inside the record is offered to WSManager by local name; when
                    // it returns null the element is passed over, otherwise that worksheet reads
                    // its data from the same reader.
                    IWorksheet ws = reader.NodeType == XmlNodeType.Element ? WSManager.CreateWSByXmlElementName(reader.LocalName) : null;
                    if (ws != null)
                        ws.SaveXmlRecord(reader, ipccList, code => { });
                }
                // Closing the subtree reader leaves the outer reader at the record's end tag, so
                // the next ReadToFollowing starts after this record.
                reader.Close();
            }

            Open("worksheet_2A3", "2.A.3", GasId.CO2, out table);
            // Row order must survive the round trip: 1000 first, then 500.
            Assert.Equal(new[] { 1000.0, 500.0 }, new[] { (double)table.Rows[0]["glass_produced"], (double)table.Rows[1]["glass_produced"] });
            Assert.Equal(0.25, (double)table.Rows[0]["cullet_ratio"], 9);
            Open("worksheet_4D1_eff1", "4.D.1", GasId.N2O, out table);
            // Exactly one effluent row: the import neither dropped nor duplicated it.
            Assert.Equal(1, table.Rows.Count);
            Assert.Equal(1.1, (double)table.Rows[0]["f_noncon"], 9);
        }

        /// <summary>
        /// A 1.C transport amount is exported with the 1.C.1.a category and imported by calling the
        /// worksheet directly on its element.
        /// </summary>
        [Fact]
        public void CarbonCaptureRoundTrip()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_1C", "1.C.1.a", GasId.CO2, out table);
            // InitializeInventoryData makes the inventory's rows for this worksheet and Reload
            // reads them in; AcceptChanges marks them unchanged, so the transported edit is saved
            // as a modification of an existing row.
            ws.InitializeInventoryData(SharedItems.Instance.CurrentInventory);
            table = TestDatabase.Reload(ws, "worksheet_1C");
            table.AcceptChanges();
            table.Select("ipcc_code = '1.C.1.a'")[0]["transported"] = 1000.0;
            ws.SaveIpccDataTable(table);

            // FormExportWorksheetData.Export with 1.C ticked: the leaf rows carry aggregated 'N'.
            XmlDocument doc = NewDocument("PRILANIXExport", "IPCC2006Export.xsd");
            Append(doc, "inventoryYear", "2020");
            Append(doc, "countryCode", SharedItems.Instance.Country.Code);
            Append(doc, "tiers", null);
            ws.FillXmlRootElement(doc.DocumentElement, "1.C.1.a");
            Append(doc, "skipIpccCodeList", null);
            string file = Save(doc, "worksheets-1C");

            // FormImportWorksheetData: the record saved by its worksheet in a new database.
            TestDatabase.CreateNew("worksheets-1C-import");
            doc = Load(file, "PRILANIXExport.xsd");
            XmlNodeReader nodeReader = new XmlNodeReader(doc);
            // No record loop here: the reader goes straight to the worksheet1C element and only
            // that subtree is saved.
            nodeReader.ReadToFollowing("worksheet1C");
            WSManager.CreateWSByXmlElementName("worksheet1C").SaveXmlRecord(nodeReader.ReadSubtree(), new ArrayList { "1.C.1.a" }, code => { });

            Open("worksheet_1C", "1.C.1.a", GasId.CO2, out table);
            DataRow row = table.Select("ipcc_code = '1.C.1.a'")[0];
            Assert.Equal(1000.0, (double)row["transported"], 9);
            // The imported leaf row keeps the aggregated flag 'N' it was exported with.
            Assert.Equal("N", row["aggregated"]);
        }

        /// <summary>
        /// A fuel row and a 1.C.3 capture row with a remark are exported through the form, then
        /// imported through the form into a 2021 database whose reference approach already holds
        /// data.
        /// </summary>
        [Fact]
        public void CarbonCaptureRemarkImports()
        {
            IpccDataTable table;
            User user = TestDatabase.CreateNew("capture-remark");
            IWorksheet fuel = Open("worksheet_1A", "1.A.1.b", GasId.CO2, out table);
            // Fuel 11 from the fuel manager, 1000 consumed with conversion factor 40.4; this row
            // must arrive unchanged in the second database.
            AddRow(table, "fuel", Managers.MngFuel.GetItem(11), "a_consumption", 1000.0, "b_conversion_factor", 40.4);
            fuel.SaveIpccDataTable(table);
            IWorksheet capture = Open("worksheet_1C", "1.C.3", GasId.CO2, out table);
            capture.InitializeInventoryData(SharedItems.Instance.CurrentInventory);
            table = TestDatabase.Reload(capture, "worksheet_1C");
            table.AcceptChanges();
            table.Select("ipcc_code = '1.C.3'")[0]["injected"] = 50.0;
            table.Select("ipcc_code = '1.C.3'")[0]["fugitive"] = 2.0;
            capture.SaveIpccDataTable(table);
            // ws1C keeps its remark under an empty ipcc_code.
            capture.WorksheetRemark = "Injection site of the north field";
            capture.SaveWorksheetRemark();
            // The form exports the ticked 1.A.1 and 1.C categories into a file whose name carries
            // the process id.
            string file = ExportWorksheetData(user, "capture-remark", "1.A.1", "1.C");

            // Into 2021, whose 1.C rows are made and whose reference approach holds an import.
            user = TestDatabase.CreateNew("capture-remark-import", 2021);
            // The capture worksheet object is reused on the 2021 database: its 1.C rows are made
            // first, so the import writes into existing rows.
            capture.InitializeInventoryData(SharedItems.Instance.CurrentInventory);
            ReferenceApproachData data = new ReferenceApproachData();
            data.InitializeInventoryData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            data.FillData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            // An import of 5 is saved in the first reference approach row before the file is
            // imported, so the test can see what the import does to it.
            data.DataTable.Rows[0]["import"] = 5.0;
            data.SaveData();
            ImportWorksheetData(user, file);

            Open("worksheet_1A", "1.A.1.b", GasId.CO2, out table);
            Assert.Equal(1000.0, (double)table.Rows[0]["a_consumption"], 9);
            Open("worksheet_1C", "1.C.3", GasId.CO2, out table);
            DataRow row = table.Select("ipcc_code = '1.C.3'")[0];
            Assert.Equal(new[] { 50.0, 2.0 }, new[] { (double)row["injected"], (double)row["fugitive"] });
            // The remark is read from the reopened table, not from the worksheet object that set
            // it in the first database.
            Assert.Equal("Injection site of the north field", table.WorksheetRemark);
            // The reference approach of the file was never filled, so it empties 2021's.
            data.FillData(SharedItems.Instance.CurrentInventory, SharedItems.Instance.Country);
            Assert.Equal(DBNull.Value, data.DataTable.Rows[0]["import"]);
        }

        /// <summary>
        /// A compost remark, stored by that worksheet in its own way, is exported and imported into
        /// a 2021 database.
        /// </summary>
        [Fact]
        public void CompostRemarkImports()
        {
            IpccDataTable table;
            User user = TestDatabase.CreateNew("compost-remark");
            // ws4B keeps its remark in worksheet_remark_ext.
            IWorksheet compost = Open("worksheet_4B", "4.B", GasId.CH4, out table);
            // The text contains a semicolon, so a remark cut or split at it would fail the
            // assertion below.
            compost.WorksheetRemark = "Compost remark E2; windrow site";
            compost.SaveWorksheetRemark();
            string file = ExportWorksheetData(user, "compost-remark", "4.B");

            user = TestDatabase.CreateNew("compost-remark-import", 2021);
            ImportWorksheetData(user, file);

            Open("worksheet_4B", "4.B", GasId.CH4, out table);
            Assert.Equal("Compost remark E2; windrow site", table.WorksheetRemark);
        }

        /// <summary>
        /// Open burning rows of three gases are exported and imported into the same year, then a
        /// failing file is imported and must leave rows and tier as they were.
        /// </summary>
        [Fact]
        public void OpenBurningGasRowsImport()
        {
            IpccDataTable table;
            User user = TestDatabase.CreateNew("open-burning");
            // Fossil liquid waste (type 6, component 16 of the code lists) in the grid of each gas.
            short[] gases = { GasId.CO2, GasId.CH4, GasId.N2O };
            foreach (short gas in gases)
            {
                IWorksheet ws = Open("worksheet_4C2_2", "4.C.2", gas, out table);
                table.AcceptChanges();
                DataRow row = table.Select("waste_component_id = 16")[0];
                row["amount"] = 1.0;
                // The factor differs per gas: 6500 plus the gas id, so CO2's grid shows 6501 and a
                // row imported into the wrong gas's grid would change a snapshot.
                row["factor"] = 6500.0 + gas;
                ws.SaveIpccDataTable(table);
            }
            // Snapshots of each gas's grid, one string per gas, taken before any import for
            // comparison afterwards.
            string[] grids = gases.Select(Grid4C2).ToArray();
            Assert.Contains("16: 1 6501", grids[0]);
            string file = ExportWorksheetData(user, "open-burning", "4.C.2");

            // Into the same year.
            ImportWorksheetData(user, file);

            Assert.Equal(grids, gases.Select(Grid4C2).ToArray());

            // A file that moves 2.A.2 to tier 2, then fails on a 4.C.2 precursor with a decimal
            // comma, after the ticked 4.C.2 was cleared: the stored rows and the tier stay.
            Tier lime = Managers.MngIpccCategory.GetItem("2.A.2").CurrentTier;
            // Built against the import schema; Save validates this document too, so the comma
            // value passes the schema and only the import itself rejects it.
            XmlDocument doc = NewDocument("PRILANIXExport", "PRILANIXExport.xsd");
            Append(doc, "inventoryYear", "2020");
            Append(doc, "countryCode", SharedItems.Instance.Country.Code);
            Append(doc, "tiers", null).InnerXml = "<tier><ipccCode>2.A.2</ipccCode><tierId>2</tierId></tier>";
            // The NOx value "1,5" has a decimal comma, which the import is expected to fail on
            // after it has cleared the ticked 4.C.2 data and read the tier.
            Append(doc, "record", null).InnerXml = "<precursor><ipccCode>4.C.2</ipccCode><emissionsNOX>1,5</emissionsNOX>"
                + "<emissionsCO>1</emissionsCO><emissionsNMVOC>1</emissionsNMVOC><emissionsSO2>1</emissionsSO2></precursor>";
            Append(doc, "skipIpccCodeList", null);
            ImportWorksheetData(user, Save(doc, "open-burning-failing"));

            Assert.Equal(grids, gases.Select(Grid4C2).ToArray());
            // Assert.Same requires the very same tier object, not only an equal one.
            Assert.Same(lime, Managers.MngIpccCategory.GetItem("2.A.2").CurrentTier);
        }

        /// <summary>
        /// A GWP type with one value and one nil value is exported and imported the way the GWP
        /// forms do.
        /// </summary>
        [Fact]
        public void GwpRoundTrip()
        {
            TestDatabase.CreateNew("gwp");
            GwpType type = GwpType.Insert("Exchange test");
            new GwpValue { GwpType = type, GasId = GasId.CH4, Value = 28 }.Save();
            // A null value is written below as an empty element with xsi:nil set to true instead
            // of text.
            new GwpValue { GwpType = type, GasId = GasId.N2O, Value = null }.Save();
            type.FillGwpValues();

            // FormExportGWP.Export: one gwpType with its gwpValue elements.
            XmlDocument doc = NewDocument("PRILANIXExportGwp", "GWP.xsd");
            XmlElement gwpType = Append(doc, "gwpType", null);
            gwpType.AppendChild(doc.CreateElement("gwpTypeName")).InnerText = type.GwpTypeName;
            foreach (GwpValue value in type.GwpValues)
            {
                XmlElement gwpValue = (XmlElement)gwpType.AppendChild(doc.CreateElement("gwpValue"));
                gwpValue.AppendChild(doc.CreateElement("gasId")).InnerText = value.GasId.ToString();
                XmlElement element = (XmlElement)gwpValue.AppendChild(doc.CreateElement("value"));
                // Values are written culture-invariant, so 28 is stored as text without locale
                // formatting.
                if (value.Value != null)
                    element.InnerText = Utilities.ToCultureInvariantString(value.Value);
                else
                    element.SetAttribute("nil", Xsi, "true");
            }
            string file = Save(doc, "gwp");

            // FormImportGWP: AddTreeNodes reads each value, btnImport_Click inserts the type and saves them.
            TestDatabase.CreateNew("gwp-import");
            doc = Load(file, "GWP.xsd");
            XmlElement imported = (XmlElement)doc.GetElementsByTagName("gwpType")[0];
            // The type name is the first child of gwpType; it must not exist yet in the new
            // database.
            Assert.False(GwpType.Exists(imported.FirstChild.InnerText));
            type = GwpType.Insert(imported.FirstChild.InnerText);
            foreach (XmlElement xeGwpValue in imported.GetElementsByTagName("gwpValue"))
            {
                // Reads by position: the first child is the gas id and the next sibling its value,
                // so the element order of the file matters here.
                GwpValue gv = new GwpValue { GwpType = type, GasId = Convert.ToInt16(xeGwpValue.FirstChild.InnerText) };
                // The qualified name "xsi:nil" is found because NewDocument bound the xsi prefix
                // on the root.
                if (xeGwpValue.FirstChild.NextSibling.Attributes["xsi:nil"] == null)
                    gv.Value = Convert.ToDouble(xeGwpValue.FirstChild.NextSibling.InnerText);
                gv.Save();
            }
            type.FillGwpValues();
            Assert.Equal(28.0, type.GetGwpValue(GasId.CH4));
            // The nil value was never given a number, so no N2O value exists for the imported
            // type.
            Assert.False(type.HasGwpValue(GasId.N2O));
        }

        /// <summary>
        /// A GWP value with a decimal point must keep its fraction when the import form reads it
        /// under a culture whose decimal separator is a comma.
        /// </summary>
        [Fact]
        public void GwpFractionImportsOnACommaLocale()
        {
            TestDatabase.CreateNew("gwp-comma");
            XmlDocument doc = NewDocument("PRILANIXExportGwp", "GWP.xsd");
            XmlElement gwpType = Append(doc, "gwpType", null);
            gwpType.AppendChild(doc.CreateElement("gwpTypeName")).InnerText = "Comma locale";
            XmlElement gwpValue = (XmlElement)gwpType.AppendChild(doc.CreateElement("gwpValue"));
            gwpValue.AppendChild(doc.CreateElement("gasId")).InnerText = GasId.CH4.ToString();
            gwpValue.AppendChild(doc.CreateElement("value")).InnerText = "27.9";
            doc = Load(Save(doc, "gwp-comma"), "GWP.xsd");

            // FormImportGWP.AddTreeNodes on a machine whose decimal separator is a comma: the value
            // its leaf keeps is the one btnImport_Click saves.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma, so the text "27.9" read with the
            // current culture would not give 27.9.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                using (FormImportGWP form = new FormImportGWP())
                {
                    // AddTreeNodes is private, so it is called by reflection with the loaded
                    // document.
                    typeof(FormImportGWP).GetMethod("AddTreeNodes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { doc });
                    Gas ch4 = Managers.MngGas.GetItem(GasId.CH4);
                    // The leaf's key joins the type name, the gas's group id and the gas id, for
                    // CH4 in the "Comma locale" type.
                    UltraTreeNode leaf = ((UltraTree)form.Controls.Find("tree", true)[0]).GetNodeByKey("Comma locale_gas_group_" + ch4.GroupId + "_gwp_value_" + ch4.Id);
                    Assert.Equal(27.9, (double)((GwpValue)leaf.DataKey).Value, 9);
                }
            }
            finally
            {
                // The thread's culture is restored in finally, so tests that run later on this
                // thread keep the original separator.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Refrigeration data for one gas is exported with all four data objects and the 2.F.1
        /// elements are imported into a new database.
        /// </summary>
        [Fact]
        public void FGasesRoundTrip()
        {
            TestDatabase.CreateNew("fgases");
            Country country = SharedItems.Instance.Country;
            Gas gas = Managers.MngGas.GetItem(GasId.HFC134a);
            Gas2F1Data data = new Gas2F1Data(country, Managers.MngIpccCategory.GetItem("2.F.1.a"), gas);
            data.IntroYear = 1995;
            data.GrowthRate = 0.05;
            data.Lifetime = 15;
            data.EmissionFactor = 0.1;
            data.Save();

            // FormExportFGases.Export: country, then per gas the 2.F.1.a/b, 2.F.2 and 2.F.3 data.
            XmlDocument doc = NewDocument("PRILANIXExportFGasesData", "FGases.xsd");
            XmlElement elCountry = Append(doc, "country", null);
            elCountry.AppendChild(doc.CreateElement("countryCode")).InnerText = country.Code;
            elCountry.AppendChild(doc.CreateElement("countryName")).InnerText = country.Name;
            XmlElement elGas = (XmlElement)elCountry.AppendChild(doc.CreateElement("fGasData"));
            elGas.AppendChild(doc.CreateElement("gasId")).InnerText = gas.Id.ToString();
            // Each data object constructed from country, category and gas carries what the
            // database holds for them, as the read-back below shows; the 2.F.1.b, 2.F.2 and 2.F.3
            // ones have nothing set here.
            elGas.AppendChild(new Gas2F1Data(country, Managers.MngIpccCategory.GetItem("2.F.1.a"), gas).ToXmlElement(doc));
            elGas.AppendChild(new Gas2F1Data(country, Managers.MngIpccCategory.GetItem("2.F.1.b"), gas).ToXmlElement(doc));
            elGas.AppendChild(new Gas2F2Data(country, Managers.MngIpccCategory.GetItem("2.F.2"), gas).ToXmlElement(doc));
            elGas.AppendChild(new Gas2F3Data(country, Managers.MngIpccCategory.GetItem("2.F.3"), gas).ToXmlElement(doc));
            string file = Save(doc, "fgases");

            // FormImportFGases: each fGas2F*Data element read into its data object and saved.
            TestDatabase.CreateNew("fgases-import");
            doc = Load(file, "FGases.xsd");
            // Only fGas2F1Data elements are imported, both the 2.F.1.a and the 2.F.1.b one, each
            // through the constructor that reads child nodes.
            foreach (XmlElement element in doc.GetElementsByTagName("fGas2F1Data"))
                new Gas2F1Data(element.ChildNodes).Save();
            data = new Gas2F1Data(SharedItems.Instance.Country, Managers.MngIpccCategory.GetItem("2.F.1.a"), Managers.MngGas.GetItem(GasId.HFC134a));
            Assert.Equal((short?)1995, data.IntroYear);
            Assert.Equal(0.05, data.GrowthRate, 9);
            Assert.Equal((short)15, data.Lifetime);
            // read on a machine whose decimal separator is a comma
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            // The same element read again under de-DE must still give 0.05.
            try { Assert.Equal(0.05, new Gas2F1Data(doc.GetElementsByTagName("fGas2F1Data")[0].ChildNodes).GrowthRate, 9); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
        }

        /// <summary>
        /// A glass emission is aggregated into both NAI tables, which are exported to a two-sheet
        /// workbook and read back with the HSSF reader.
        /// </summary>
        [Fact]
        public void NaiWorkbook()
        {
            IpccDataTable table;
            IWorksheet glass = TestDatabase.OpenWorksheet("worksheet_2A3", "2.A.3", GasId.CO2, out table);
            AddRow(table, "glass_produced", 1000.0, "ef_value", 0.2);
            glass.SaveIpccDataTable(table);

            // FormExportNai.btnExcel_Click: each table filled, bound to a grid and exported to its sheet.
            NaiExport1 nai1 = new NaiExport1();
            nai1.Initialize();
            nai1.FillData();
            NaiExport2 nai2 = new NaiExport2();
            nai2.Initialize();
            nai2.FillData();
            // 1000 t * 0.2 = 0.2 Gg CO2 in 2A (2.A.3), in sector 2 and in the total.
            Assert.Equal(0.2, (double)nai1.Select("ipcc_code = '2A'")[0]["em_co2"], 9);
            Assert.Equal(0.2, (double)nai1.Select("ipcc_code = '2'")[0]["em_co2"], 9);
            Assert.Equal(0.2, (double)nai1.Select("ipcc_code = 'total'")[0]["em_co2"], 9);
            Workbook wk = new Workbook();
            UltraGridExcelExporter exporter = new UltraGridExcelExporter();
            foreach (DataTable nai in new DataTable[] { nai1, nai2 })
            {
                // The sheet count is read before Add, so the sheets are named "Table 0" and "Table
                // 1".
                Worksheet sheet = wk.Worksheets.Add("Table " + wk.Worksheets.Count);
                sheet.GetCell("A1").Value = "Inventory year: 2020";
                UltraGrid grid = new UltraGrid();
                grid.DataSource = nai;
                // Exported from row 1, column 0, below the caption written to A1.
                exporter.Export(grid, sheet, 1, 0);
            }
            string file = Path.Combine(Path.GetTempPath(), "prilanix-nai.xls");
            wk.Save(file);

            using (FileStream stream = File.OpenRead(file))
            {
                HSSFWorkbook opened = new HSSFWorkbook(stream);
                Assert.Equal(2, opened.NumberOfSheets);
                Assert.Equal("Inventory year: 2020", opened.GetSheetAt(0).GetRow(0).GetCell(0).StringCellValue);
                // A loose bound: the first sheet must hold more rows than half the first table's
                // rows.
                Assert.True(opened.GetSheetAt(0).LastRowNum > nai1.Rows.Count / 2);
            }
        }

        /// <summary>
        /// The NAI form exports through its Excel button, and table 2's header rows must name the
        /// gas groups and gas columns.
        /// </summary>
        [Fact]
        public void NaiWorkbookGasGroups()
        {
            // The NAI window opened from the main window, then Export to Excel (both tables).
            GridTests.StartSession(TestDatabase.CreateNew("nai-gas-groups"));
            FormExportNai form = new FormExportNai();
            // The process id keeps runs in parallel processes from writing the same file.
            string file = Path.Combine(Path.GetTempPath(), "prilanix-" + System.Diagnostics.Process.GetCurrentProcess().Id + "-nai-groups.xls");
            // Deleted first, so the file opened below can only be the one this export wrote.
            File.Delete(file);
            try
            {
                form.Show();
                // Answering types the file name into the save dialog the button opens and confirms
                // the boxes that follow.
                Answering(file, ((Button)form.Controls.Find("btnExcel", true)[0]).PerformClick);
            }
            finally
            {
                form.Close();
            }

            using (FileStream stream = File.OpenRead(file))
            {
                // Row 2 names the gas over its columns (HFC-23, HFC-134, Other; CF4, C2F6, Other; SF6), row 3 the columns
                var sheet2 = new HSSFWorkbook(stream).GetSheet("NAI Reporting Table 2");
                // Row index 1 is the sheet's row 2; columns 0, 1, 4 and 7 are the first columns of
                // the empty corner and of the HFC, PFC and SF6 groups.
                Assert.Equal(new[] { "", "HFC", "PFC", "SF6" }, new[] { 0, 1, 4, 7 }.Select(c => sheet2.GetRow(1).GetCell(c).StringCellValue));
                // Carriage returns are stripped so the cell's line break compares as a single
                // newline.
                Assert.Equal("CF4\n(Gg)", sheet2.GetRow(2).GetCell(4).StringCellValue.Replace("\r", ""));
            }
        }

        /// <summary>
        /// FormExportWorksheetData as the user runs it: the categories ticked in its tree, Export, the
        /// file named in the save dialog.
        /// </summary>
        private static string ExportWorksheetData(User user, string name, params string[] ipccCodes)
        {
            // The file name carries the process id and is deleted first, so the existence check
            // below proves this export wrote it.
            string file = Path.Combine(Path.GetTempPath(), "prilanix-" + System.Diagnostics.Process.GetCurrentProcess().Id + "-" + name + ".xml");
            File.Delete(file);
            // currentUser is a static property of Program, hence the null target; the form reads
            // its user from there.
            typeof(Program).GetProperty("currentUser").SetValue(null, user);
            using (FormExportWorksheetData form = new FormExportWorksheetData())
            {
                form.Show();
                UltraTree tree = (UltraTree)form.Controls.Find("treeCategories", true)[0];
                foreach (string ipccCode in ipccCodes)
                    tree.GetNodeByKey(ipccCode).CheckedState = CheckState.Checked;
                Answering(file, ((Button)form.Controls.Find("btnExport", true)[0]).PerformClick);
            }
            Assert.True(File.Exists(file));
            return file;
        }

        /// <summary>
        /// FormImportWorksheetData as the user runs it: the file opened, the categories left ticked,
        /// Import, the question answered Yes.
        /// </summary>
        private static void ImportWorksheetData(User user, string file)
        {
            // The user is set as in ExportWorksheetData before the form is made.
            typeof(Program).GetProperty("currentUser").SetValue(null, user);
            using (FormImportWorksheetData form = new FormImportWorksheetData())
            {
                form.Show();
                // Open answers the file dialog with the file; Import then gets Yes to its question
                // and OK to its message.
                Answering(file, ((Button)form.Controls.Find("btnOpen", true)[0]).PerformClick);
                Answering(file, ((Button)form.Controls.Find("btnImport", true)[0]).PerformClick);
            }
        }

        /// <summary>
        /// Runs a step of a form, answering the boxes it opens as the user does: a file dialog gets
        /// the file, a question Yes, a message OK.
        /// </summary>
        internal static void Answering(string file, Action step)
        {
            // A Windows Forms timer ticks on the UI thread; it still fires while step is blocked
            // inside a modal dialog's own message loop, which is how the boxes get answered.
            Timer answer = new Timer { Interval = 100 };
            answer.Tick += (sender, e) =>
            {
                // A copy of the open forms, since clicking a button closes its form and changes
                // Application.OpenForms during the loop.
                foreach (Form open in new List<Form>(Application.OpenForms.Cast<Form>()))
                {
                    if (!open.Modal)
                        continue;
                    List<Control> controls = new List<Control>();
                    // Flattens the form's control tree: i = -1 adds the form's own controls, and
                    // each later index adds the children of a control already in the list, which
                    // grows as the loop runs.
                    for (int i = -1; i < controls.Count; i++)
                        controls.AddRange((i < 0 ? open : controls[i]).Controls.Cast<Control>());
                    // The file name box is an editable plain ComboBox, so derived combo types and
                    // drop-down lists are passed over.
                    ComboBox fileName = controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList);
                    if (fileName != null)
                        fileName.Text = file;
                    // Accelerator marks are removed before comparing, so "&Yes" matches "Yes".
                    controls.OfType<Button>().First(b => new[] { "Yes", "OK", "Open", "Save" }.Contains(b.Text.Replace("&", ""))).PerformClick();
                }
            };
            answer.Start();
            try
            {
                step();
            }
            finally
            {
                // Disposing the timer stops it, so it cannot click in a later test's dialogs.
                answer.Dispose();
            }
        }

        /// <summary>The rows of the 4.C.2 grid of a gas: component, amount and factor.</summary>
        private static string Grid4C2(short gas)
        {
            IpccDataTable table;
            Open("worksheet_4C2_2", "4.C.2", gas, out table);
            // One entry per row as "component: amount factor", joined with "; ", for example "16:
            // 1 6501".
            return string.Join("; ", table.Rows.Cast<DataRow>().Select(row => row["waste_component_id"] + ": " + row["amount"] + " " + row["factor"]));
        }

        private static IWorksheet Open(string worksheet, string ipccCode, short gasId, out IpccDataTable table)
        {
            // Category, gas and worksheet name go into the shared state before the worksheet is
            // created and reloaded, so both see this selection.
            SharedItems.Instance.IpccCategory = Managers.MngIpccCategory.GetItem(ipccCode);
            SharedItems.Instance.Gas = Managers.MngGas.GetItem(gasId);
            SharedItems.Instance.Worksheet = worksheet;
            IWorksheet ws = WSManager.CreateWSByName(worksheet);
            table = TestDatabase.Reload(ws, worksheet);
            return ws;
        }

        private static void AddRow(IpccDataTable table, params object[] values)
        {
            DataRow row = table.NewRow();
            // Values come in name and value pairs, so an even number of arguments is needed.
            for (int i = 0; i < values.Length; i += 2)
                row[(string)values[i]] = values[i + 1];
            table.Rows.Add(row);
        }

        private static string Schema(string name)
        {
            // Schemas are looked up in an xsd folder beside the running test assembly.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xsd", name);
        }

        /// <summary>The forms' header: the root in the export namespace with Version.</summary>
        private static XmlDocument NewDocument(string rootName, string schema)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            doc.Schemas.Add(Ns, Schema(schema));
            XmlElement root = doc.CreateElement(rootName, Ns);
            // The xsi prefix is bound on the root, so nil attributes written further down use it.
            root.SetAttribute("xmlns:xsi", Xsi);
            doc.AppendChild(root);
            // Version is always the root's first child, before the elements each test appends.
            Append(doc, "Version", Program.exportVersion);
            return doc;
        }

        private static XmlElement Append(XmlDocument doc, string name, string text)
        {
            // Created without a namespace, unlike the root.
            XmlElement element = doc.CreateElement(name);
            if (text != null)
                element.InnerText = text;
            // Appended at the end of the root, so the order of Append calls is the element order
            // of the file.
            return (XmlElement)doc.DocumentElement.AppendChild(element);
        }

        private static void Validate(XmlDocument doc)
        {
            // Only errors throw; warnings are passed over, and the schemas must have been added to
            // doc.Schemas before this call.
            doc.Validate((sender, e) => { if (e.Severity == XmlSeverityType.Error) throw e.Exception; });
        }

        /// <summary>Validated, signed and saved as the export forms do.</summary>
        private static string Save(XmlDocument doc, string name)
        {
            Validate(doc);
            // Validation runs before signing, in the order the export forms take.
            Program.SignXml(doc);
            string file = Path.Combine(Path.GetTempPath(), "prilanix-" + name + ".xml");
            doc.Save(file);
            return file;
        }

        /// <summary>Loaded, verified, validated and version-checked as the import forms do.</summary>
        private static XmlDocument Load(string file, string schema)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading the file fetches no external resources.
            doc.XmlResolver = null;
            doc.Load(file);
            // The signature is checked before the schema is added and the document validated.
            Assert.True(Program.VerifyXml(doc));
            doc.Schemas.Add(Ns, Schema(schema));
            Validate(doc);
            // The file's Version text must equal the program's export version, as the import forms
            // require.
            Assert.Equal(Program.exportVersion, doc.DocumentElement.GetElementsByTagName("Version")[0].InnerText);
            return doc;
        }
    }
}
