-- IPPU 2.E to 2.G: row legends of the particle accelerator processes (2.G.2.b, tier 1 and tier 2;
-- the tier 2 worksheet takes row legends 4 to 7, and the use factor of process 10 is that of the
-- research accelerators) and the disposal row of 2.G.1.c.
INSERT INTO row_legend (ID, description) VALUES (5, 'Industrial accelerators (low voltage)');
INSERT INTO row_legend (ID, description) VALUES (6, 'Medical accelerators (radiotherapy)');
INSERT INTO row_legend (ID, description) VALUES (7, 'Research accelerators');
INSERT INTO row_legend (ID, description) VALUES (8, 'Disposal of electrical equipment');
INSERT INTO row_legend_4_ws (id, ipcc_code, worksheet, row_legend_id) VALUES (7, '2.G.2.b', 'worksheet_2G2b', 4);
INSERT INTO row_legend_4_ws (id, ipcc_code, worksheet, row_legend_id) VALUES (8, '2.G.2.b', 'worksheet_2G2b', 5);
INSERT INTO row_legend_4_ws (id, ipcc_code, worksheet, row_legend_id) VALUES (9, '2.G.2.b', 'worksheet_2G2b', 6);
INSERT INTO row_legend_4_ws (id, ipcc_code, worksheet, row_legend_id) VALUES (10, '2.G.2.b', 'worksheet_2G2b', 7);
-- Teragram: the unit of the tier 1 electronics product (EF in kg/m2 times capacity in Gm2) of 2.E.1 and 2.E.4.
INSERT INTO unit (unit_id, [name], abbr) VALUES (71, 'Teragram', 'Tg');
INSERT INTO unit_convert (unit_id_from, unit_id_to, factor) VALUES (71, 40, 1000.0);
INSERT INTO unit_convert (unit_id_from, unit_id_to, factor) VALUES (71, 4, 1000000.0);
INSERT INTO unit_convert (unit_id_from, unit_id_to, factor) VALUES (71, 12, 1000000000.0);
INSERT INTO unit_convert (unit_id_from, unit_id_to, factor) VALUES (71, 71, 1.0);
-- The tier 1 electronics default factors are looked up by category and listed in ef_id order.
ALTER TABLE default_ef_2E ADD COLUMN ipcc_code TEXT(15) COLLATE NOCASE;
ALTER TABLE default_ef_2E ADD COLUMN ef_id INT;
-- Tier 1 default emission factors of the electronics industry (2006 IPCC Guidelines, Vol. 3, Table 6.2:
-- semiconductors in kg per m2 of silicon, TFT flat panel displays and photovoltaics in g per m2 of
-- substrate; heat transfer fluids 0.3 kg per m2 of silicon). The gas drop down of the worksheet lists them.
INSERT INTO unit (unit_id, [name], abbr) VALUES (72, 'Kilogram per square metre', 'kg/m2');
INSERT INTO unit (unit_id, [name], abbr) VALUES (73, 'Gram per square metre', 'g/m2');
INSERT INTO default_ef_2E (ef_id, ipcc_code, gas_id, ef_value, unit_id, remark) VALUES (1, '2.E.1', 61, 0.9, 72, '2006 IPCC Guidelines, Table 6.2');
INSERT INTO default_ef_2E (ef_id, ipcc_code, gas_id, ef_value, unit_id, remark) VALUES (2, '2.E.1', 62, 1.0, 72, '2006 IPCC Guidelines, Table 6.2');
INSERT INTO default_ef_2E (ef_id, ipcc_code, gas_id, ef_value, unit_id, remark) VALUES (3, '2.E.1', 36, 0.04, 72, '2006 IPCC Guidelines, Table 6.2');
INSERT INTO default_ef_2E (ef_id, ipcc_code, gas_id, ef_value, unit_id, remark) VALUES (4, '2.E.1', 63, 0.05, 72, '2006 IPCC Guidelines, Table 6.2');
INSERT INTO default_ef_2E (ef_id, ipcc_code, gas_id, ef_value, unit_id, remark) VALUES (5, '2.E.1', 73, 0.04, 72, '2006 IPCC Guidelines, Table 6.2');
INSERT INTO default_ef_2E (ef_id, ipcc_code, gas_id, ef_value, unit_id, remark) VALUES (6, '2.E.1', 72, 0.2, 72, '2006 IPCC Guidelines, Table 6.2');
INSERT INTO default_ef_2E (ef_id, ipcc_code, gas_id, ef_value, unit_id, remark) VALUES (7, '2.E.2', 61, 0.5, 73, '2006 IPCC Guidelines, Table 6.2');
INSERT INTO default_ef_2E (ef_id, ipcc_code, gas_id, ef_value, unit_id, remark) VALUES (8, '2.E.2', 73, 0.9, 73, '2006 IPCC Guidelines, Table 6.2');
INSERT INTO default_ef_2E (ef_id, ipcc_code, gas_id, ef_value, unit_id, remark) VALUES (9, '2.E.2', 72, 4.0, 73, '2006 IPCC Guidelines, Table 6.2');
INSERT INTO default_ef_2E (ef_id, ipcc_code, gas_id, ef_value, unit_id, remark) VALUES (10, '2.E.3', 61, 5.0, 73, '2006 IPCC Guidelines, Table 6.2');
INSERT INTO default_ef_2E (ef_id, ipcc_code, gas_id, ef_value, unit_id, remark) VALUES (11, '2.E.3', 62, 0.2, 73, '2006 IPCC Guidelines, Table 6.2');
INSERT INTO default_ef_2E (ef_id, ipcc_code, gas_id, ef_value, unit_id, remark) VALUES (12, '2.E.4', 67, 0.3, 72, '2006 IPCC Guidelines, Table 6.2');
-- IPCC default factors of 2.G (2006 IPCC Guidelines, Vol. 3, chapter 8). Electrical equipment, SF6, Tier 1
-- (Table 8.2): manufacture as a fraction of SF6 consumption (data type 1), use as a fraction of the nameplate
-- capacity per year (data type 2).
INSERT INTO default_ef_2G1 (ipcc_code, gas_id, data_type, region, ef_value, remark) VALUES ('2.G.1.a', 72, '1', 'Europe', 0.085, 'Table 8.2');
INSERT INTO default_ef_2G1 (ipcc_code, gas_id, data_type, region, ef_value, remark) VALUES ('2.G.1.a', 72, '1', 'Japan', 0.29, 'Table 8.2');
INSERT INTO default_ef_2G1 (ipcc_code, gas_id, data_type, region, ef_value, remark) VALUES ('2.G.1.b', 72, '2', 'Europe', 0.026, 'Table 8.2');
INSERT INTO default_ef_2G1 (ipcc_code, gas_id, data_type, region, ef_value, remark) VALUES ('2.G.1.b', 72, '2', 'Japan', 0.007, 'Table 8.2');
-- Military applications: AWACS, kg SF6 per aircraft per year (section 8.3.1).
INSERT INTO default_ef_2G2a (ipcc_code, gas_id, ef_value, remark) VALUES ('2.G.2.a', 72, 740, 'AWACS, kg SF6 per aircraft per year');
-- Particle accelerators, Tier 1 (section 8.3.2): SF6 charge in kg per accelerator, emission factor as a
-- fraction of the charge per year; the use factor only for research accelerators (row legend link 10).
INSERT INTO default_cf_2G2b (ipcc_code, gas_id, ws_row_legend_id, ef_value, remark) VALUES ('2.G.2.b', 72, 7, 1300, 'kg SF6 per accelerator');
INSERT INTO default_cf_2G2b (ipcc_code, gas_id, ws_row_legend_id, ef_value, remark) VALUES ('2.G.2.b', 72, 8, 115, 'kg SF6 per accelerator');
INSERT INTO default_cf_2G2b (ipcc_code, gas_id, ws_row_legend_id, ef_value, remark) VALUES ('2.G.2.b', 72, 9, 0.5, 'kg SF6 per accelerator');
INSERT INTO default_cf_2G2b (ipcc_code, gas_id, ws_row_legend_id, ef_value, remark) VALUES ('2.G.2.b', 72, 10, 2400, 'kg SF6 per accelerator');
INSERT INTO default_ef_2G2b (ef_value, remark, ws_row_legend_id, ipcc_code, gas_id) VALUES (0.07, 'Fraction of the charge per year', 7, '2.G.2.b', 72);
INSERT INTO default_ef_2G2b (ef_value, remark, ws_row_legend_id, ipcc_code, gas_id) VALUES (0.013, 'Fraction of the charge per year', 8, '2.G.2.b', 72);
INSERT INTO default_ef_2G2b (ef_value, remark, ws_row_legend_id, ipcc_code, gas_id) VALUES (2.0, 'Fraction of the charge per year', 9, '2.G.2.b', 72);
INSERT INTO default_ef_2G2b (ef_value, remark, ws_row_legend_id, ipcc_code, gas_id) VALUES (0.07, 'Fraction of the charge per year', 10, '2.G.2.b', 72);
INSERT INTO default_uf_2G2b (ipcc_code, gas_id, ws_row_legend_id, ef_value, remark) VALUES ('2.G.2.b', 72, 10, 0.33, 'Fraction of research accelerators using SF6');
-- Soundproof windows (section 8.3.3): 33% of the SF6 filled is emitted at assembly, 1% of the stock leaks per year.
INSERT INTO default_ef_2G2c2 (factor_type, ef_value, remark) VALUES ('assembly', 0.33, 'Fraction of SF6 purchased');
INSERT INTO default_ef_2G2c2 (factor_type, ef_value, remark) VALUES ('leakage', 0.01, 'Fraction of the stock per year');
-- N2O from product uses (section 8.4): all N2O used is emitted.
INSERT INTO default_ef_2G3 (ipcc_code, gas_id, ef_value, remark) VALUES ('2.G.3.a', 3, 1.0, 'All N2O used is emitted');
INSERT INTO default_ef_2G3 (ipcc_code, gas_id, ef_value, remark) VALUES ('2.G.3.b', 3, 1.0, 'All N2O used is emitted');
