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
