-- Waste 4.A to 4.D: rows and tables their worksheets need (IPCC 2006 Guidelines, Vol. 5).
-- Bulk MSW (component 17 of composition type 1); k of bulk waste and of sewage sludge (Table 3.3), DOC of
-- sewage sludge and industrial waste (Table 2.5).
INSERT INTO wcl_msw_components (ID, waste_composition_type_id, waste_component_id, component_id, component, visible, description) VALUES (17, 1, 17, 17, 'Bulk MSW', 1, NULL);
INSERT INTO wcl_methane_generation_rate (id, climate_zone_id, component_id, default_value, values_range) VALUES (29, 1, 17, 0.05, NULL);
INSERT INTO wcl_methane_generation_rate (id, climate_zone_id, component_id, default_value, values_range) VALUES (30, 2, 17, 0.09, NULL);
INSERT INTO wcl_methane_generation_rate (id, climate_zone_id, component_id, default_value, values_range) VALUES (31, 3, 17, 0.065, NULL);
INSERT INTO wcl_methane_generation_rate (id, climate_zone_id, component_id, default_value, values_range) VALUES (32, 4, 17, 0.17, NULL);
INSERT INTO wcl_methane_generation_rate (id, climate_zone_id, component_id, default_value, values_range) VALUES (33, 1, 13, 0.06, NULL);
INSERT INTO wcl_methane_generation_rate (id, climate_zone_id, component_id, default_value, values_range) VALUES (34, 2, 13, 0.185, NULL);
INSERT INTO wcl_methane_generation_rate (id, climate_zone_id, component_id, default_value, values_range) VALUES (35, 3, 13, 0.085, NULL);
INSERT INTO wcl_methane_generation_rate (id, climate_zone_id, component_id, default_value, values_range) VALUES (36, 4, 13, 0.4, NULL);
INSERT INTO wcl_doc_fraction (id, component_id, default_value, values_range) VALUES (8, 13, 0.05, '0.04 - 0.05');
INSERT INTO wcl_doc_fraction (id, component_id, default_value, values_range) VALUES (9, 12, 0.15, NULL);
-- Components of the incineration (4.C.1) and open burning (4.C.2) worksheets, in the order they are listed.
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (1, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (2, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (3, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (4, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (5, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (6, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (7, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (8, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (9, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (10, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (11, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (17, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (13, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (12, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (14, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (15, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (16, 'worksheet_4C1_1', '4.C.1');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (1, 'worksheet_4C2_2', '4.C.2');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (2, 'worksheet_4C2_2', '4.C.2');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (3, 'worksheet_4C2_2', '4.C.2');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (4, 'worksheet_4C2_2', '4.C.2');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (5, 'worksheet_4C2_2', '4.C.2');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (6, 'worksheet_4C2_2', '4.C.2');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (7, 'worksheet_4C2_2', '4.C.2');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (8, 'worksheet_4C2_2', '4.C.2');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (9, 'worksheet_4C2_2', '4.C.2');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (10, 'worksheet_4C2_2', '4.C.2');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (11, 'worksheet_4C2_2', '4.C.2');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (17, 'worksheet_4C2_2', '4.C.2');
INSERT INTO ipcc_waste_component_ass (waste_component_id, worksheet, ipcc_code) VALUES (16, 'worksheet_4C2_2', '4.C.2');
-- Treatment and discharge systems of wastewater with their MCF (Tables 6.3 and 6.8).
CREATE TABLE default_4D_treatment (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    treatment_group TEXT(255) COLLATE NOCASE,
    treatment_type TEXT(255) COLLATE NOCASE,
    comment MEMO COLLATE NOCASE,
    mcf DOUBLE
);
INSERT INTO default_4D_treatment (id, treatment_group, treatment_type, comment, mcf) VALUES (1, 'Untreated system', 'Sea, river and lake discharge', 'Rivers with high organics loadings can turn anaerobic', 0.1);
INSERT INTO default_4D_treatment (id, treatment_group, treatment_type, comment, mcf) VALUES (2, 'Untreated system', 'Stagnant sewer', 'Open and warm', 0.5);
INSERT INTO default_4D_treatment (id, treatment_group, treatment_type, comment, mcf) VALUES (3, 'Untreated system', 'Flowing sewer (open or closed)', 'Fast moving, clean', 0.0);
INSERT INTO default_4D_treatment (id, treatment_group, treatment_type, comment, mcf) VALUES (4, 'Treated system', 'Centralized, aerobic treatment plant', 'Must be well managed', 0.0);
INSERT INTO default_4D_treatment (id, treatment_group, treatment_type, comment, mcf) VALUES (5, 'Treated system', 'Centralized, aerobic treatment plant', 'Not well managed, overloaded', 0.3);
INSERT INTO default_4D_treatment (id, treatment_group, treatment_type, comment, mcf) VALUES (6, 'Treated system', 'Anaerobic digester for sludge', 'CH4 recovery is not considered here', 0.8);
INSERT INTO default_4D_treatment (id, treatment_group, treatment_type, comment, mcf) VALUES (7, 'Treated system', 'Anaerobic reactor', 'CH4 recovery is not considered here', 0.8);
INSERT INTO default_4D_treatment (id, treatment_group, treatment_type, comment, mcf) VALUES (8, 'Treated system', 'Anaerobic shallow lagoon', 'Depth less than 2 metres', 0.2);
INSERT INTO default_4D_treatment (id, treatment_group, treatment_type, comment, mcf) VALUES (9, 'Treated system', 'Anaerobic deep lagoon', 'Depth more than 2 metres', 0.8);
INSERT INTO default_4D_treatment (id, treatment_group, treatment_type, comment, mcf) VALUES (10, 'Treated system', 'Septic system', 'Half of BOD settles in anaerobic tank', 0.5);
INSERT INTO default_4D_treatment (id, treatment_group, treatment_type, comment, mcf) VALUES (11, 'Treated system', 'Latrine', 'Dry climate, ground water table lower than latrine, small family (3-5 persons)', 0.1);
INSERT INTO default_4D_treatment (id, treatment_group, treatment_type, comment, mcf) VALUES (12, 'Treated system', 'Latrine', 'Dry climate, ground water table lower than latrine, communal (many users)', 0.5);
INSERT INTO default_4D_treatment (id, treatment_group, treatment_type, comment, mcf) VALUES (13, 'Treated system', 'Latrine', 'Wet climate/flush water use, ground water table higher than latrine', 0.7);
INSERT INTO default_4D_treatment (id, treatment_group, treatment_type, comment, mcf) VALUES (14, 'Treated system', 'Latrine', 'Regular sediment removal for fertilizer', 0.1);
-- Industry types with their wastewater generated (m3/t) and COD (kg/m3) (Table 6.9).
CREATE TABLE default_4D2_industry (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    industry_type TEXT(255) COLLATE NOCASE,
    ww_generated DOUBLE,
    cod DOUBLE
);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (1, 'Alcohol refining', 24, 11);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (2, 'Beer & malt', 6.3, 2.9);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (3, 'Coffee', NULL, 9);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (4, 'Dairy products', 7, 2.7);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (5, 'Fish processing', NULL, 2.5);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (6, 'Meat & poultry', 13, 4.1);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (7, 'Organic chemicals', 67, 3);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (8, 'Petroleum refineries', 0.6, 1.0);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (9, 'Plastics & resins', 0.6, 3.7);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (10, 'Pulp & paper (combined)', 162, 9);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (11, 'Soap & detergents', NULL, NULL);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (12, 'Starch production', 9, 10);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (13, 'Sugar refining', NULL, 3.2);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (14, 'Vegetable oils', 3.1, NULL);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (15, 'Vegetables, fruits & juices', 20, 5.0);
INSERT INTO default_4D2_industry (id, industry_type, ww_generated, cod) VALUES (16, 'Wine & vinegar', 23, 1.5);
-- Incineration and open burning: CH4 and N2O as amount (Gg) * EF (kg/Gg) in kg, CO2 in Gg.
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('4.C.1', 'worksheet_4C1_1', 3, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('4.C.2', 'worksheet_4C2_2', 1, 40);
-- Amount of waste as wet weight (11) or as dry matter (12) for each gas of incineration and open burning.
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (11, '4.C.1', 'worksheet_4C1_1', 1);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (12, '4.C.1', 'worksheet_4C1_1', 1);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (11, '4.C.1', 'worksheet_4C1_1', 2);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (12, '4.C.1', 'worksheet_4C1_1', 2);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (11, '4.C.1', 'worksheet_4C1_1', 3);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (12, '4.C.1', 'worksheet_4C1_1', 3);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (11, '4.C.2', 'worksheet_4C2_2', 1);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (12, '4.C.2', 'worksheet_4C2_2', 1);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (11, '4.C.2', 'worksheet_4C2_2', 2);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (12, '4.C.2', 'worksheet_4C2_2', 2);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (11, '4.C.2', 'worksheet_4C2_2', 3);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (12, '4.C.2', 'worksheet_4C2_2', 3);
-- Regional MSW generation (t/cap/yr) and percent disposed to SWDS of each subregion, country_code '' for the
-- region's default (IPCC 2006 Vol. 5 Table 2.1).
INSERT INTO wcl_msw_waste_per_capita (id, subregion_id, country_code, default_value) VALUES (1, 1, '', 0.37);
INSERT INTO wcl_msw_waste_per_capita (id, subregion_id, country_code, default_value) VALUES (2, 2, '', 0.21);
INSERT INTO wcl_msw_waste_per_capita (id, subregion_id, country_code, default_value) VALUES (3, 3, '', 0.27);
INSERT INTO wcl_msw_waste_per_capita (id, subregion_id, country_code, default_value) VALUES (4, 4, '', 0.41);
INSERT INTO wcl_msw_waste_per_capita (id, subregion_id, country_code, default_value) VALUES (5, 5, '', 0.29);
INSERT INTO wcl_msw_waste_per_capita (id, subregion_id, country_code, default_value) VALUES (6, 6, '', 0.38);
INSERT INTO wcl_msw_waste_per_capita (id, subregion_id, country_code, default_value) VALUES (7, 7, '', 0.64);
INSERT INTO wcl_msw_waste_per_capita (id, subregion_id, country_code, default_value) VALUES (8, 8, '', 0.52);
INSERT INTO wcl_msw_waste_per_capita (id, subregion_id, country_code, default_value) VALUES (9, 9, '', 0.56);
INSERT INTO wcl_msw_waste_per_capita (id, subregion_id, country_code, default_value) VALUES (10, 10, '', 0.65);
INSERT INTO wcl_msw_waste_per_capita (id, subregion_id, country_code, default_value) VALUES (11, 11, '', 0.21);
INSERT INTO wcl_msw_waste_per_capita (id, subregion_id, country_code, default_value) VALUES (12, 12, '', 0.26);
INSERT INTO wcl_msw_waste_per_capita (id, subregion_id, country_code, default_value) VALUES (13, 13, '', 0.49);
INSERT INTO wcl_msw_waste_per_capita (id, subregion_id, country_code, default_value) VALUES (14, 14, '', 0.69);
INSERT INTO wcl_msw_disposed_to_swds (id, subregion_id, country_code, default_value) VALUES (1, 1, '', 55);
INSERT INTO wcl_msw_disposed_to_swds (id, subregion_id, country_code, default_value) VALUES (2, 2, '', 74);
INSERT INTO wcl_msw_disposed_to_swds (id, subregion_id, country_code, default_value) VALUES (3, 3, '', 59);
INSERT INTO wcl_msw_disposed_to_swds (id, subregion_id, country_code, default_value) VALUES (4, 4, '', 85);
INSERT INTO wcl_msw_disposed_to_swds (id, subregion_id, country_code, default_value) VALUES (5, 5, '', 69);
INSERT INTO wcl_msw_disposed_to_swds (id, subregion_id, country_code, default_value) VALUES (6, 6, '', 90);
INSERT INTO wcl_msw_disposed_to_swds (id, subregion_id, country_code, default_value) VALUES (7, 7, '', 47);
INSERT INTO wcl_msw_disposed_to_swds (id, subregion_id, country_code, default_value) VALUES (8, 8, '', 85);
INSERT INTO wcl_msw_disposed_to_swds (id, subregion_id, country_code, default_value) VALUES (9, 9, '', 47);
INSERT INTO wcl_msw_disposed_to_swds (id, subregion_id, country_code, default_value) VALUES (10, 10, '', 58);
INSERT INTO wcl_msw_disposed_to_swds (id, subregion_id, country_code, default_value) VALUES (11, 11, '', 50);
INSERT INTO wcl_msw_disposed_to_swds (id, subregion_id, country_code, default_value) VALUES (12, 12, '', 54);
INSERT INTO wcl_msw_disposed_to_swds (id, subregion_id, country_code, default_value) VALUES (13, 13, '', 83);
INSERT INTO wcl_msw_disposed_to_swds (id, subregion_id, country_code, default_value) VALUES (14, 14, '', 85);
-- Dry matter content (fraction of wet weight), total carbon content (fraction of dry weight) and fossil carbon
-- fraction (fraction of total carbon) of the MSW components, for CO2 (Vol. 5 Table 2.4).
INSERT INTO default_4C_dry_matter_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 1, 0.9, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_dry_matter_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 2, 0.8, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_dry_matter_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 3, 0.4, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_dry_matter_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 4, 0.85, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_dry_matter_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 5, 0.4, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_dry_matter_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 6, 0.4, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_dry_matter_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 7, 0.84, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_dry_matter_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 8, 1.0, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_dry_matter_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 9, 1.0, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_dry_matter_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 10, 1.0, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_dry_matter_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 11, 0.9, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_carbon_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 1, 0.46, 0.42, 0.5, 'Table 2.4');
INSERT INTO default_4C_carbon_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 2, 0.5, 0.25, 0.5, 'Table 2.4');
INSERT INTO default_4C_carbon_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 3, 0.38, 0.2, 0.5, 'Table 2.4');
INSERT INTO default_4C_carbon_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 4, 0.5, 0.46, 0.54, 'Table 2.4');
INSERT INTO default_4C_carbon_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 5, 0.49, 0.45, 0.55, 'Table 2.4');
INSERT INTO default_4C_carbon_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 6, 0.7, 0.54, 0.9, 'Table 2.4');
INSERT INTO default_4C_carbon_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 7, 0.67, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_carbon_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 8, 0.75, 0.67, 0.85, 'Table 2.4');
INSERT INTO default_4C_carbon_content (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 11, 0.03, 0.0, 0.05, 'Table 2.4');
INSERT INTO default_4C_fossil_carbon_fraction (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 1, 0.01, 0.0, 0.05, 'Table 2.4');
INSERT INTO default_4C_fossil_carbon_fraction (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 2, 0.2, 0.0, 0.5, 'Table 2.4');
INSERT INTO default_4C_fossil_carbon_fraction (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 5, 0.0, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_fossil_carbon_fraction (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 6, 0.1, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_fossil_carbon_fraction (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 7, 0.2, NULL, NULL, 'Table 2.4');
INSERT INTO default_4C_fossil_carbon_fraction (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 8, 1.0, 0.95, 1.0, 'Table 2.4');
INSERT INTO default_4C_fossil_carbon_fraction (gas_id, waste_composition_type_id, waste_component_id, [value], range_from, range_to, remark) VALUES (1, 1, 11, 1.0, 0.5, 1.0, 'Table 2.4');
-- Factors of incineration (4.C.1) and open burning (4.C.2): oxidation factor for CO2, CH4 and N2O emission factors
-- in kg per Gg of waste (Vol. 5 Tables 5.2 to 5.4).
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (1, 1, 'Incineration', 1, 1.0, 'Oxidation factor (Table 5.2)', '4.C.1');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (2, 1, 'Incineration', 2, 1.0, 'Oxidation factor (Table 5.2)', '4.C.1');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (3, 1, 'Incineration', 3, 1.0, 'Oxidation factor (Table 5.2)', '4.C.1');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (4, 1, 'Open burning', 1, 0.58, 'Oxidation factor (Table 5.2)', '4.C.2');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (5, 3, 'Open burning', 1, 150.0, 'kg N2O/Gg dry weight (Table 5.4)', '4.C.2');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (6, 2, 'Open burning', 1, 6500.0, 'kg CH4/Gg wet weight (section 5.4.2)', '4.C.2');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (7, 2, 'Semi-continuous incineration, stoker', 1, 6.0, 'kg CH4/Gg wet weight (Table 5.3)', '4.C.1');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (8, 2, 'Semi-continuous incineration, fluidised bed', 1, 188.0, 'kg CH4/Gg wet weight (Table 5.3)', '4.C.1');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (9, 2, 'Batch type incineration, stoker', 1, 60.0, 'kg CH4/Gg wet weight (Table 5.3)', '4.C.1');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (10, 2, 'Batch type incineration, fluidised bed', 1, 237.0, 'kg CH4/Gg wet weight (Table 5.3)', '4.C.1');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (11, 2, 'Continuous incineration, stoker', 1, 0.2, 'kg CH4/Gg wet weight (Table 5.3)', '4.C.1');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (12, 2, 'Continuous incineration, fluidised bed', 1, 0.0, 'kg CH4/Gg wet weight (Table 5.3)', '4.C.1');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (13, 3, 'Continuous and semi-continuous incinerators', 1, 47.0, 'kg N2O/Gg wet weight (Table 5.4)', '4.C.1');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (14, 3, 'Batch type incinerators', 1, 67.0, 'kg N2O/Gg wet weight (Table 5.4)', '4.C.1');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (15, 3, 'All types of incineration', 2, 100.0, 'kg N2O/Gg wet weight (Table 5.4)', '4.C.1');
INSERT INTO default_4C_factor (ID, gas_id, mgmt_type, waste_composition_type_id, [value], remark, ipcc_code) VALUES (16, 3, 'Sewage sludge incineration', 3, 900.0, 'kg N2O/Gg wet weight (Table 5.4)', '4.C.1');
-- Emission factor of N2O from discharged wastewater, kg N2O-N/kg N (Vol. 5 Table 6.11).
INSERT INTO default_effluent_4D1 (id, [name], definition, [value], [range]) VALUES (1, 'EF effluent', 'Emission factor for N2O emissions from discharged wastewater', 0.005, '0.0005 - 0.25');
-- 4.A itself carries the worksheets of solid waste disposal: it sums itself, and sector 4 sums it (rows of the
-- state before the upgrade, which only adds 4.A.1 to 4.A.3 beside them).
INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) VALUES ('4.A', '4.A');
INSERT INTO ipcc_agglist (ipcc_code, ipcc_code_agg) VALUES ('4', '4.A');
-- MSW composition of each subregion, percent of wet weight (Vol. 5 Table 2.3; components as wcl_msw_components).
-- Africa is the mean of the African subregions of the table where they give a value, Oceania the row of Australia and
-- New Zealand (the data of Table 2.1's Oceania). Component 11 (other) of subregions 7 and 11 to 14 comes from the
-- upgrade data; the 4.A sheets take it as the rest to 100 of components 1 to 6.
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (1, 1, 18.8);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (1, 2, 3.5);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (1, 3, 26.2);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (1, 4, 3.5);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (1, 7, 1.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (1, 8, 14.3);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (1, 9, 2.7);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (1, 10, 3.1);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (1, 11, 7.4);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (2, 1, 11.3);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (2, 2, 2.5);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (2, 3, 40.3);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (2, 4, 7.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (2, 7, 0.8);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (2, 8, 6.4);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (2, 9, 3.8);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (2, 10, 3.5);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (2, 11, 21.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (3, 1, 12.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (3, 2, 2.7);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (3, 3, 43.5);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (3, 4, 9.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (3, 7, 0.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (3, 8, 7.2);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (3, 9, 3.3);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (3, 10, 4.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (3, 11, 16.3);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (4, 1, 18.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (4, 2, 2.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (4, 3, 41.1);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (4, 4, 9.8);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (4, 7, 0.6);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (4, 8, 6.3);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (4, 9, 1.3);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (4, 10, 2.2);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (4, 11, 5.4);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (5, 1, 15.2);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (5, 2, 1.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (5, 3, 42.4);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (5, 4, 7.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (5, 7, 1.1);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (5, 8, 4.4);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (5, 9, 2.5);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (5, 10, 2.1);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (5, 11, 4.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (6, 1, 21.8);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (6, 2, 4.7);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (6, 3, 30.1);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (6, 4, 7.5);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (6, 7, 1.4);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (6, 8, 6.2);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (6, 9, 3.6);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (6, 10, 10.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (6, 11, 0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (7, 1, 30.6);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (7, 2, 2.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (7, 3, 23.8);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (7, 4, 10.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (7, 8, 13.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (7, 9, 7.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (7, 10, 8.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (8, 1, 17.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (8, 3, 36.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (8, 4, 10.6);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (8, 11, 0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (9, 1, 27.5);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (9, 3, 24.2);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (9, 4, 11.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (9, 11, 0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (10, 1, 23.2);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (10, 2, 3.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (10, 3, 33.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (10, 4, 6.2);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (10, 7, 1.4);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (10, 8, 8.5);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (10, 9, 4.6);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (10, 10, 6.5);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (10, 11, 9.8);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (11, 1, 13.7);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (11, 2, 2.6);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (11, 3, 43.8);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (11, 4, 13.5);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (11, 7, 1.8);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (11, 8, 6.7);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (11, 9, 2.6);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (11, 10, 3.7);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (12, 1, 17.1);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (12, 2, 2.6);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (12, 3, 44.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (12, 4, 4.7);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (12, 7, 0.7);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (12, 8, 10.8);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (12, 9, 2.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (12, 10, 3.3);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (13, 1, 17.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (13, 2, 5.1);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (13, 3, 46.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (13, 4, 2.4);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (13, 7, 1.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (13, 8, 9.9);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (13, 9, 5.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (13, 10, 5.7);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (14, 1, 30.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (14, 3, 36.0);
INSERT INTO wcl_msw_composition (subregion_id, component_id, default_value) VALUES (14, 4, 24.0);
