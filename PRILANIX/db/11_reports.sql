-- Reports: the categories of the energy sectoral table (IPCC 2006 Guidelines, Vol. 2, reporting table 1), all
-- energy categories in the order of the category tree; international bunkers and multilateral operations are
-- its memo items, as in the summary table.
CREATE TABLE est_ipcc_ass (
    ipcc_code TEXT(15) COLLATE NOCASE,
    memo_item TEXT(255) COLLATE NOCASE,
    legend TEXT(255) COLLATE NOCASE
);
INSERT INTO est_ipcc_ass (ipcc_code, memo_item, legend) SELECT ipcc_code, CASE WHEN ipcc_code IN ('1.A.3.a.i', '1.A.3.d.i', '1.A.5.c') THEN 'Y' ELSE 'N' END, NULL FROM prilanix WHERE ipcc_code = '1' OR ipcc_code LIKE '1.%';
-- The key of a known value (no notation key): activities whose a_nk is empty are looked up under an empty
-- abbreviation.
INSERT INTO notation_keys (notation_key_id, notation_key, definition, explanation) VALUES (1, '', 'Known', '');
-- The categories of the key category analysis and the uncertainty report (IPCC 2006 Guidelines, Vol. 1, Table 4.1).
INSERT INTO kca_category (ipcc_code) SELECT ipcc_code FROM prilanix WHERE ipcc_code IN ('1.A.1', '1.A.2', '1.A.3.a', '1.A.3.b', '1.A.3.c', '1.A.3.d', '1.A.3.e', '1.A.4', '1.A.5', '1.B.1', '1.B.2', '1.C', '2.A.1', '2.A.2', '2.A.3', '2.A.4', '2.A.5', '2.B.1', '2.B.2', '2.B.3', '2.B.4', '2.B.5', '2.B.6', '2.B.7', '2.B.8', '2.B.9', '2.B.10', '2.C.1', '2.C.2', '2.C.3', '2.C.4', '2.C.5', '2.C.6', '2.C.7', '2.D', '2.E', '2.F.1', '2.F.2', '2.F.3', '2.F.4', '2.F.5', '2.F.6', '2.G', '2.H');
INSERT INTO kca_category (ipcc_code) SELECT ipcc_code FROM prilanix WHERE ipcc_code IN ('3.A.1', '3.A.2', '3.B.1.a', '3.B.1.b', '3.B.2.a', '3.B.2.b', '3.B.3.a', '3.B.3.b', '3.B.4.a', '3.B.4.b', '3.B.5.a', '3.B.5.b', '3.B.6.a', '3.B.6.b', '3.C.1', '3.C.2', '3.C.3', '3.C.4', '3.C.5', '3.C.6', '3.C.7', '3.D.1', '4.A', '4.B', '4.C', '4.D');
-- The rows "Total National Emissions and Removals" and "International Bunkers" of the summary tables: the categories
-- of sectors 1 to 5 without the memo items, and international aviation and water-borne navigation.
INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) SELECT DISTINCT 'total', ipcc_code_agg FROM ipcc_agglist WHERE ipcc_code IN ('1', '2', '3', '4', '5') AND ipcc_code_agg NOT IN ('1.A.3.a.i', '1.A.3.d.i', '1.A.5.c');
INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) SELECT DISTINCT 'bunkers', ipcc_code_agg FROM ipcc_agglist WHERE ipcc_code_agg IN ('1.A.3.a.i', '1.A.3.d.i');
-- The categories of the energy background tables (IPCC 2006 Guidelines, Vol. 2, reporting tables 1.1 to 1.4): 1 fuel
-- combustion by stationary sources, 2 transport (international aviation and navigation as memo items), 3 fugitive
-- emissions, 4 carbon dioxide transport and storage.
INSERT INTO ebt_ipcc_ass (ipcc_code, memo_item, report_id) SELECT ipcc_code, 'N', 1 FROM prilanix WHERE ipcc_code LIKE '1.A.1%' OR ipcc_code LIKE '1.A.2%' OR ipcc_code LIKE '1.A.4%' OR ipcc_code IN ('1.A.5', '1.A.5.a', '1.A.5.b');
INSERT INTO ebt_ipcc_ass (ipcc_code, memo_item, report_id) SELECT ipcc_code, CASE WHEN ipcc_code IN ('1.A.3.a.i', '1.A.3.d.i') THEN 'Y' ELSE 'N' END, 2 FROM prilanix WHERE ipcc_code LIKE '1.A.3%';
INSERT INTO ebt_ipcc_ass (ipcc_code, memo_item, report_id) SELECT ipcc_code, 'N', 3 FROM prilanix WHERE ipcc_code LIKE '1.B%';
INSERT INTO ebt_ipcc_ass (ipcc_code, memo_item, report_id) SELECT ipcc_code, 'N', 4 FROM prilanix WHERE ipcc_code LIKE '1.C%';
-- Background report 4.1 fills its rows of 4.A.1 to 4.A.3 (managed, unmanaged and uncategorised sites) as it visits them.
INSERT INTO report_category_ass (report_name, ipcc_code) VALUES ('br_waste_41', '4.A.1');
INSERT INTO report_category_ass (report_name, ipcc_code) VALUES ('br_waste_41', '4.A.2');
INSERT INTO report_category_ass (report_name, ipcc_code) VALUES ('br_waste_41', '4.A.3');
-- The categories of the tables of national communications (Revised 1996 IPCC Guidelines, Vol. 1, reporting
-- table 7A; bunkers as memo items) and the categories of the IPCC 2006 Guidelines each one sums (Vol. 1, Chapter 8,
-- Table 8.2). 5C and 5D and the further links come from the upgrade data; the total and the bunkers take the rows
-- "total" and "bunkers" of ipcc_agglist.
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('1', NULL, 'Energy', 1, 10, 'N', 'N');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('1A', '1', 'Fuel Combustion Activities', 2, 20, 'N', 'N');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('1A1', '1A', 'Energy Industries', 3, 30, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('1A2', '1A', 'Manufacturing Industries and Construction', 3, 40, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('1A3', '1A', 'Transport', 3, 50, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('1A4', '1A', 'Other Sectors', 3, 60, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('1A5', '1A', 'Other', 3, 70, 'Y', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('1B', '1', 'Fugitive Emissions from Fuels', 2, 80, 'N', 'N');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('1B1', '1B', 'Solid Fuels', 3, 90, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('1B2', '1B', 'Oil and Natural Gas', 3, 100, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('2', NULL, 'Industrial Processes', 1, 110, 'N', 'N');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('2A', '2', 'Mineral Products', 2, 120, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('2B', '2', 'Chemical Industry', 2, 130, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('2C', '2', 'Metal Production', 2, 140, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('2D', '2', 'Other Production', 2, 150, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('2E', '2', 'Production of Halocarbons and Sulphur Hexafluoride', 2, 160, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('2F', '2', 'Consumption of Halocarbons and Sulphur Hexafluoride', 2, 170, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('2G', '2', 'Other', 2, 180, 'Y', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('3', NULL, 'Solvent and Other Product Use', 1, 190, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('4', NULL, 'Agriculture', 1, 200, 'N', 'N');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('4A', '4', 'Enteric Fermentation', 2, 210, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('4B', '4', 'Manure Management', 2, 220, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('4C', '4', 'Rice Cultivation', 2, 230, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('4D', '4', 'Agricultural Soils', 2, 240, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('4E', '4', 'Prescribed Burning of Savannas', 2, 250, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('4F', '4', 'Field Burning of Agricultural Residues', 2, 260, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('4G', '4', 'Other', 2, 270, 'Y', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('5', NULL, 'Land-Use Change and Forestry', 1, 280, 'N', 'N');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('5A', '5', 'Changes in Forest and Other Woody Biomass Stocks', 2, 290, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('5B', '5', 'Forest and Grassland Conversion', 2, 300, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('5C', '5', 'Abandonment of Managed Lands', 2, 310, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('5D', '5', 'CO2 Emissions and Removals from Soil', 2, 320, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('5E', '5', 'Other', 2, 330, 'Y', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('6', NULL, 'Waste', 1, 340, 'N', 'N');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('6A', '6', 'Solid Waste Disposal on Land', 2, 350, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('6B', '6', 'Wastewater Handling', 2, 360, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('6C', '6', 'Waste Incineration', 2, 370, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('6D', '6', 'Other', 2, 380, 'Y', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('7', NULL, 'Other', 1, 390, 'Y', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('1A3ai', '1A3', 'International Aviation (Bunkers)', 4, 400, 'N', 'Y');
INSERT INTO ipcc1996 (ipcc_code, ipcc_parent, ipcc_name, ipcc_level, ipcc_ord, ipcc_other, final) VALUES ('1A3di', '1A3', 'International Marine (Bunkers)', 4, 410, 'N', 'Y');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('1', 'N', 'Y');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('1A', 'N', 'Y');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('1A1', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('1A2', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('1A3', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('1A4', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('1A5', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('1B', 'N', 'Y');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('1B1', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('1B2', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('2', 'N', 'Y');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('2A', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('2B', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('2C', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('2D', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('2E', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('2F', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('2G', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('3', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('4', 'N', 'Y');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('4A', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('4B', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('4C', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('4D', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('4E', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('4F', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('4G', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('5', 'N', 'Y');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('5A', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('5B', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('5E', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('6', 'N', 'Y');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('6A', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('6B', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('6C', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('6D', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('7', 'N', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('1A3ai', 'Y', 'N');
INSERT INTO nai_ipcc_ass (ipcc_code, memo_item, aggregated) VALUES ('1A3di', 'Y', 'N');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('1', '1');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('1A', '1.A');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('1A1', '1.A.1');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('1A2', '1.A.2');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('1A3', '1.A.3');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('1A4', '1.A.4');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('1A5', '1.A.5');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('1B', '1.B');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('1B1', '1.B.1');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('1B2', '1.B.2');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2', '2');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2A', '2.A');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2B', '2.B');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2C', '2.C');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2D', '2.H.1');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2E', '2.B.9');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2F', '2.F');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('2G', '2.D.1');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('3', '2.D.3');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('4', '3.A');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('4A', '3.A.1');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('4B', '3.A.2');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('4C', '3.C.7');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('4D', '3.C.4');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('4E', '3.C.1.c');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('4F', '3.C.1.b');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5', '3.B');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5A', '3.B.1.a');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('5E', '3.D');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('6', '4');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('6A', '4.A');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('6B', '4.D');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('1A3ai', '1.A.3.a.i');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('1A3di', '1.A.3.d.i');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('total', 'total');
INSERT INTO nai_ipcc_96_06_ass (ipcc_code, ipcc_code_06) VALUES ('bunkers', 'bunkers');
