-- IPPU 2.A to 2.D: calculation types the worksheets offer (worksheet_2A1 starts with 3, worksheet_2B5a with 1)
INSERT INTO calculation_types_for_worksheet (ipcc_code, worksheet, calc_type_id) VALUES ('2.A.1', 'worksheet_2A1', 3);
INSERT INTO calculation_types_for_worksheet (ipcc_code, worksheet, calc_type_id) VALUES ('2.A.1', 'worksheet_2A1', 4);
INSERT INTO calculation_types_for_worksheet (ipcc_code, worksheet, calc_type_id) VALUES ('2.B.5', 'worksheet_2B5a', 1);
INSERT INTO calculation_types_for_worksheet (ipcc_code, worksheet, calc_type_id) VALUES ('2.B.5', 'worksheet_2B5a', 2);
-- 2.B.7 offers trona used (5, its default) or soda ash produced (6); 2.B.8.c EDC (7, its default) or VCM (8).
INSERT INTO calculation_types_for_worksheet (ipcc_code, worksheet, calc_type_id) VALUES ('2.B.7', 'worksheet_2B7', 5);
INSERT INTO calculation_types_for_worksheet (ipcc_code, worksheet, calc_type_id) VALUES ('2.B.7', 'worksheet_2B7', 6);
INSERT INTO calculation_types_for_worksheet (ipcc_code, worksheet, calc_type_id) VALUES ('2.B.8.c', 'worksheet_2B8c', 7);
INSERT INTO calculation_types_for_worksheet (ipcc_code, worksheet, calc_type_id) VALUES ('2.B.8.c', 'worksheet_2B8c', 8);
-- IPCC default factors of 2.B and 2.C (2006 IPCC Guidelines, Vol. 3, chapters 3 and 4).
-- Ammonia, per tonne NH3 (Table 3.1).
INSERT INTO default_ef_2B1 (ef_id, proc_type, proc_name, fuel_req, fuel_req_val, cc_factor, co_factor, ef_value) VALUES (1, 'Modern plants - Europe', 'Conventional reforming - natural gas', 30.2, 30.2, 15.3, 1, 1.694);
INSERT INTO default_ef_2B1 (ef_id, proc_type, proc_name, fuel_req, fuel_req_val, cc_factor, co_factor, ef_value) VALUES (2, 'Modern plants - Europe', 'Excess air reforming - natural gas', 29.7, 29.7, 15.3, 1, 1.666);
INSERT INTO default_ef_2B1 (ef_id, proc_type, proc_name, fuel_req, fuel_req_val, cc_factor, co_factor, ef_value) VALUES (3, 'Modern plants - Europe', 'Autothermal reforming - natural gas', 30.2, 30.2, 15.3, 1, 1.694);
INSERT INTO default_ef_2B1 (ef_id, proc_type, proc_name, fuel_req, fuel_req_val, cc_factor, co_factor, ef_value) VALUES (4, 'Modern plants - Europe', 'Partial oxidation', 36.0, 36.0, 21.0, 1, 2.772);
INSERT INTO default_ef_2B1 (ef_id, proc_type, proc_name, fuel_req, fuel_req_val, cc_factor, co_factor, ef_value) VALUES (5, 'European average (mix of modern and older plants)', 'Average value - natural gas', 37.5, 37.5, 15.3, 1, 2.104);
INSERT INTO default_ef_2B1 (ef_id, proc_type, proc_name, fuel_req, fuel_req_val, cc_factor, co_factor, ef_value) VALUES (6, 'European average (mix of modern and older plants)', 'Average value - partial oxidation', 42.5, 42.5, 21.0, 1, 3.273);
-- Caprolactam (Table 3.5), glyoxal and glyoxylic acid (Table 3.6), kg N2O per tonne; ids 3 and 4 as the 2.17 upgrade sets them.
INSERT INTO default_ef_2B4 (ef_id, [value], chemical, prod_process, remark) VALUES (1, 9.0, 'Caprolactam', 'Raschig process', '±40%');
INSERT INTO default_ef_2B4 (ef_id, [value], chemical, prod_process, remark) VALUES (3, 100, 'Glyoxal', 'Glyoxal production (80% N2O abatement)', '±10%');
INSERT INTO default_ef_2B4 (ef_id, [value], chemical, prod_process, remark) VALUES (4, 20, 'Glyoxylic acid', 'Glyoxylic acid production (80% N2O abatement)', '±10%');
-- Carbides: CO2 in t, CH4 in kg per tonne of petroleum coke (1, RMU) or of carbide (2, CBP) (Tables 3.7 and 3.8).
INSERT INTO default_ef_2B5 (ef_id, carbid, process, gas_id, calc_type_id, [value], remark) VALUES (1, 'Silicon', 'Petroleum coke use', 1, 1, 2.30, 't CO2/t petroleum coke');
INSERT INTO default_ef_2B5 (ef_id, carbid, process, gas_id, calc_type_id, [value], remark) VALUES (2, 'Silicon', 'Carbide produced', 1, 2, 2.62, 't CO2/t carbide');
INSERT INTO default_ef_2B5 (ef_id, carbid, process, gas_id, calc_type_id, [value], remark) VALUES (3, 'Silicon', 'Petroleum coke use', 2, 1, 10.2, 'kg CH4/t petroleum coke');
INSERT INTO default_ef_2B5 (ef_id, carbid, process, gas_id, calc_type_id, [value], remark) VALUES (4, 'Silicon', 'Carbide produced', 2, 2, 11.6, 'kg CH4/t carbide');
INSERT INTO default_ef_2B5 (ef_id, carbid, process, gas_id, calc_type_id, [value], remark) VALUES (5, 'Calcium', 'Petroleum coke use', 1, 1, 1.70, 't CO2/t petroleum coke');
INSERT INTO default_ef_2B5 (ef_id, carbid, process, gas_id, calc_type_id, [value], remark) VALUES (6, 'Calcium', 'Carbide produced', 1, 2, 1.09, 't CO2/t carbide');
-- Soda ash, t CO2 per tonne of trona or of natural soda ash (Equations 3.14 and 3.15).
INSERT INTO default_ef_2B7 (ef_id, calc_type_desc, [value], calc_type_id) VALUES (1, 'Trona used', 0.097, 5);
INSERT INTO default_ef_2B7 (ef_id, calc_type_desc, [value], calc_type_id) VALUES (2, 'Soda ash produced', 0.138, 6);
-- Methanol, t CO2 per tonne methanol by feedstock (Table 3.12).
INSERT INTO default_ef_2B8a (ef_id, process, ef_nat_gas, ef_nat_gas_co2, ef_oil, ef_coal, ef_lignite) VALUES (1, 'Conventional steam reforming, without primary reformer (default)', 0.67, NULL, NULL, NULL, NULL);
INSERT INTO default_ef_2B8a (ef_id, process, ef_nat_gas, ef_nat_gas_co2, ef_oil, ef_coal, ef_lignite) VALUES (2, 'Conventional steam reforming, with primary reformer', 0.497, NULL, NULL, NULL, NULL);
INSERT INTO default_ef_2B8a (ef_id, process, ef_nat_gas, ef_nat_gas_co2, ef_oil, ef_coal, ef_lignite) VALUES (3, 'Conventional steam reforming, Lurgi conventional process', 0.385, NULL, NULL, NULL, NULL);
INSERT INTO default_ef_2B8a (ef_id, process, ef_nat_gas, ef_nat_gas_co2, ef_oil, ef_coal, ef_lignite) VALUES (4, 'Conventional steam reforming, Lurgi low pressure process', 0.267, NULL, NULL, NULL, NULL);
INSERT INTO default_ef_2B8a (ef_id, process, ef_nat_gas, ef_nat_gas_co2, ef_oil, ef_coal, ef_lignite) VALUES (5, 'Combined steam reforming, Lurgi combined process', 0.396, NULL, NULL, NULL, NULL);
INSERT INTO default_ef_2B8a (ef_id, process, ef_nat_gas, ef_nat_gas_co2, ef_oil, ef_coal, ef_lignite) VALUES (6, 'Conventional steam reforming with integrated ammonia production', 1.02, NULL, NULL, NULL, NULL);
INSERT INTO default_ef_2B8a (ef_id, process, ef_nat_gas, ef_nat_gas_co2, ef_oil, ef_coal, ef_lignite) VALUES (7, 'Partial oxidation process', NULL, NULL, 1.376, 5.285, 5.394);
-- Ethylene by steam cracking: t CO2 (Table 3.14) and kg CH4 (Table 3.16) per tonne ethylene.
INSERT INTO default_ef_2B8b (ef_id, feedstock, ef_value, gas_id) VALUES (1, 'Naphtha', 1.73, 1);
INSERT INTO default_ef_2B8b (ef_id, feedstock, ef_value, gas_id) VALUES (2, 'Gas oil', 2.29, 1);
INSERT INTO default_ef_2B8b (ef_id, feedstock, ef_value, gas_id) VALUES (3, 'Ethane', 0.95, 1);
INSERT INTO default_ef_2B8b (ef_id, feedstock, ef_value, gas_id) VALUES (4, 'Propane', 1.04, 1);
INSERT INTO default_ef_2B8b (ef_id, feedstock, ef_value, gas_id) VALUES (5, 'Butane', 1.07, 1);
INSERT INTO default_ef_2B8b (ef_id, feedstock, ef_value, gas_id) VALUES (6, 'Other', 1.73, 1);
INSERT INTO default_ef_2B8b (ef_id, feedstock, ef_value, gas_id) VALUES (7, 'All feedstocks', 3, 2);
-- EDC/VCM, balanced process (default): t CO2 per tonne EDC (7) or VCM (8) (Table 3.17), kg CH4 (Table 3.18).
INSERT INTO default_ef_2B8c (ef_id, process, non_comb, comb, total, calc_type_id, gas_id) VALUES (1, 'Balanced process (default)', 0.0002, 0.191, 0.191, 7, 1);
INSERT INTO default_ef_2B8c (ef_id, process, non_comb, comb, total, calc_type_id, gas_id) VALUES (2, 'Balanced process (default)', 0.0003, 0.294, 0.294, 8, 1);
INSERT INTO default_ef_2B8c (ef_id, process, non_comb, comb, total, calc_type_id, gas_id) VALUES (3, 'Balanced process (default)', NULL, NULL, 0.0226, 7, 2);
INSERT INTO default_ef_2B8c (ef_id, process, non_comb, comb, total, calc_type_id, gas_id) VALUES (4, 'Balanced process (default)', NULL, NULL, 0.0226, 8, 2);
-- Ethylene oxide: t CO2 (Table 3.19) and kg CH4 (Table 3.20) per tonne ethylene oxide.
INSERT INTO default_ef_2B8d (ef_id, process, cat_sel, fs_consumption, ef_value, gas_id) VALUES (1, 'Air process (default)', 70, NULL, 0.863, 1);
INSERT INTO default_ef_2B8d (ef_id, process, cat_sel, fs_consumption, ef_value, gas_id) VALUES (2, 'Air process', 75, NULL, 0.663, 1);
INSERT INTO default_ef_2B8d (ef_id, process, cat_sel, fs_consumption, ef_value, gas_id) VALUES (3, 'All processes', NULL, NULL, 1.79, 2);
-- Acrylonitrile, direct ammoxidation of propylene: t CO2 and kg CH4 per tonne acrylonitrile (Tables 3.21 and 3.22).
INSERT INTO default_ef_2B8e (ef_id, process, ef_value, gas_id) VALUES (1, 'Direct ammoxidation of propylene (default)', 1.00, 1);
INSERT INTO default_ef_2B8e (ef_id, process, ef_value, gas_id) VALUES (2, 'Direct ammoxidation of propylene (default)', 0.18, 2);
-- Carbon black: t CO2 (Table 3.23) and kg CH4 (Table 3.24) per tonne carbon black.
INSERT INTO default_ef_2B8f (ef_id, process, fs_prim, fs_sec, total, gas_id) VALUES (1, 'Furnace black process (default)', 1.96, 0.66, 2.62, 1);
INSERT INTO default_ef_2B8f (ef_id, process, fs_prim, fs_sec, total, gas_id) VALUES (2, 'Thermal black process', 1.53, 0.66, 2.19, 1);
INSERT INTO default_ef_2B8f (ef_id, process, fs_prim, fs_sec, total, gas_id) VALUES (3, 'Acetylene black process', 0.91, 0.66, 1.57, 1);
INSERT INTO default_ef_2B8f (ef_id, process, fs_prim, fs_sec, total, gas_id) VALUES (4, 'Furnace black process (default)', NULL, NULL, 28.7, 2);
INSERT INTO default_ef_2B8f (ef_id, process, fs_prim, fs_sec, total, gas_id) VALUES (5, 'Thermal black process', NULL, NULL, 28.7, 2);
INSERT INTO default_ef_2B8f (ef_id, process, fs_prim, fs_sec, total, gas_id) VALUES (6, 'Acetylene black process', NULL, NULL, 0.06, 2);
-- HCFC-22: kg HFC-23 per kg HCFC-22 produced (Table 3.28); fugitive emissions 0.5% of production (Tier 1).
INSERT INTO default_ef_2B9 (ef_id, technology, ef_value, ipcc_code) VALUES (1, 'Old, unoptimised plants', 0.04, '2.B.9.a');
INSERT INTO default_ef_2B9 (ef_id, technology, ef_value, ipcc_code) VALUES (2, 'Plants of recent design, not specifically optimised', 0.03, '2.B.9.a');
INSERT INTO default_ef_2B9 (ef_id, technology, ef_value, ipcc_code) VALUES (3, 'Fugitive emissions (Tier 1 default)', 0.005, '2.B.9.b');
-- Metal industry (chapter 4): t CO2 per tonne of product (unit 8), kg per tonne of product (unit 74).
INSERT INTO unit (unit_id, [name], abbr) VALUES (74, 'Kilogram per tonne', 'kg/t');
-- Iron and steel (Tables 4.1 and 4.2).
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (1, 'Steel', 'Basic oxygen furnace (BOF)', 1.46, 'Table 4.1', 8, '2.C.1', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (2, 'Steel', 'Electric arc furnace (EAF)', 0.08, 'Table 4.1', 8, '2.C.1', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (3, 'Steel', 'Open hearth furnace (OHF)', 1.72, 'Table 4.1', 8, '2.C.1', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (4, 'Steel', 'Global average (85% BOF, 15% EAF)', 1.06, 'Table 4.1', 8, '2.C.1', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (5, 'Pig iron', 'Pig iron not processed into steel', 1.35, 'Table 4.1', 8, '2.C.1', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (6, 'Direct reduced iron', 'Direct reduced iron (DRI)', 0.70, 'Table 4.1', 8, '2.C.1', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (7, 'Sinter', 'Sinter production', 0.20, 'Table 4.1', 8, '2.C.1', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (8, 'Pellet', 'Pellet production', 0.03, 'Table 4.1', 8, '2.C.1', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (9, 'Sinter', 'Sinter production', 0.07, 'Table 4.2', 74, '2.C.1', 2);
-- Ferroalloys (Tables 4.5 and 4.7).
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (10, 'Ferrosilicon', 'Ferrosilicon 45% Si', 2.5, 'Table 4.5', 8, '2.C.2', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (11, 'Ferrosilicon', 'Ferrosilicon 65% Si', 3.6, 'Table 4.5', 8, '2.C.2', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (12, 'Ferrosilicon', 'Ferrosilicon 75% Si', 4.0, 'Table 4.5', 8, '2.C.2', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (13, 'Ferrosilicon', 'Ferrosilicon 90% Si', 4.8, 'Table 4.5', 8, '2.C.2', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (14, 'Ferromanganese', 'Ferromanganese (7% C)', 1.3, 'Table 4.5', 8, '2.C.2', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (15, 'Ferromanganese', 'Ferromanganese (1% C)', 1.5, 'Table 4.5', 8, '2.C.2', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (16, 'Silicomanganese', 'Silicomanganese', 1.4, 'Table 4.5', 8, '2.C.2', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (17, 'Silicon metal', 'Silicon metal', 5.0, 'Table 4.5', 8, '2.C.2', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (18, 'Silicon metal', 'Silicon metal', 1.2, 'Table 4.7', 74, '2.C.2', 2);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (19, 'Ferrosilicon', 'Ferrosilicon 90% Si', 1.1, 'Table 4.7', 74, '2.C.2', 2);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (20, 'Ferrosilicon', 'Ferrosilicon 75% Si', 1.0, 'Table 4.7', 74, '2.C.2', 2);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (21, 'Ferrosilicon', 'Ferrosilicon 65% Si', 1.0, 'Table 4.7', 74, '2.C.2', 2);
-- Aluminium: CO2 (Table 4.10) and PFCs by technology (Table 4.15).
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (22, 'Prebake', 'Prebake', 1.6, 'Table 4.10', 8, '2.C.3', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (23, 'Soderberg', 'Soderberg', 1.7, 'Table 4.10', 8, '2.C.3', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (24, 'Prebake', 'Centre worked prebake (CWPB)', 0.4, 'Table 4.15', 74, '2.C.3', 61);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (25, 'Prebake', 'Side worked prebake (SWPB)', 1.6, 'Table 4.15', 74, '2.C.3', 61);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (26, 'Soderberg', 'Vertical stud Soderberg (VSS)', 0.8, 'Table 4.15', 74, '2.C.3', 61);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (27, 'Soderberg', 'Horizontal stud Soderberg (HSS)', 0.4, 'Table 4.15', 74, '2.C.3', 61);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (28, 'Prebake', 'Centre worked prebake (CWPB)', 0.04, 'Table 4.15', 74, '2.C.3', 62);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (29, 'Prebake', 'Side worked prebake (SWPB)', 0.4, 'Table 4.15', 74, '2.C.3', 62);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (30, 'Soderberg', 'Vertical stud Soderberg (VSS)', 0.04, 'Table 4.15', 74, '2.C.3', 62);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (31, 'Soderberg', 'Horizontal stud Soderberg (HSS)', 0.03, 'Table 4.15', 74, '2.C.3', 62);
-- Magnesium: CO2 of primary production by raw material, SF6 of casting (section 4.5, Tier 1).
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (32, 'Primary production', 'Dolomite', 5.13, 'Section 4.5', 8, '2.C.4', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (33, 'Primary production', 'Magnesite', 2.83, 'Section 4.5', 8, '2.C.4', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (34, 'Casting', 'All casting', 1.0, 'Section 4.5', 74, '2.C.4', 72);
-- Lead (Table 4.21) and zinc (Table 4.24).
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (35, 'Lead', 'Imperial smelting furnace (ISF)', 0.59, 'Table 4.21', 8, '2.C.5', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (36, 'Lead', 'Direct smelting (DS)', 0.25, 'Table 4.21', 8, '2.C.5', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (37, 'Lead', 'Treatment of secondary raw materials', 0.2, 'Table 4.21', 8, '2.C.5', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (38, 'Lead', 'Default (80% ISF, 20% secondary)', 0.52, 'Table 4.21', 8, '2.C.5', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (39, 'Zinc', 'Waelz kiln', 3.66, 'Table 4.24', 8, '2.C.6', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (40, 'Zinc', 'Pyrometallurgical (ISF)', 0.43, 'Table 4.24', 8, '2.C.6', 1);
INSERT INTO default_ef_2C (ef_id, ef_type, ef_desc, ef_value, remark, ef_unit_id, ipcc_code, gas_id) VALUES (41, 'Zinc', 'Default', 1.72, 'Table 4.24', 8, '2.C.6', 1);
