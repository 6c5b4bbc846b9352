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
-- Amount of waste as wet weight (4) or as dry matter (5) for each gas of incineration and open burning.
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (4, '4.C.1', 'worksheet_4C1_1', 1);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (5, '4.C.1', 'worksheet_4C1_1', 1);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (4, '4.C.1', 'worksheet_4C1_1', 2);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (5, '4.C.1', 'worksheet_4C1_1', 2);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (4, '4.C.1', 'worksheet_4C1_1', 3);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (5, '4.C.1', 'worksheet_4C1_1', 3);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (4, '4.C.2', 'worksheet_4C2_2', 1);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (5, '4.C.2', 'worksheet_4C2_2', 1);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (4, '4.C.2', 'worksheet_4C2_2', 2);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (5, '4.C.2', 'worksheet_4C2_2', 2);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (4, '4.C.2', 'worksheet_4C2_2', 3);
INSERT INTO calculation_types_ass (calc_type_ID, ipcc_code, worksheet, gas_id) VALUES (5, '4.C.2', 'worksheet_4C2_2', 3);
