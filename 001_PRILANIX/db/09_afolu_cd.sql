-- AFOLU 3.C aggregate sources and 3.D harvested wood products: rows their worksheets need.
-- 3.C.1 other biomass burning gives kg dm * g/kg = grams of gas.
INSERT INTO unit (unit_id, [name], abbr) VALUES (60, 'Gram', 'g');
INSERT INTO unit_convert (unit_id_from, unit_id_to, factor) VALUES (60, 40, 1e-09);
INSERT INTO unit_convert (unit_id_from, unit_id_to, factor) VALUES (60, 4, 1e-06);
INSERT INTO unit_convert (unit_id_from, unit_id_to, factor) VALUES (60, 12, 0.001);
INSERT INTO unit_convert (unit_id_from, unit_id_to, factor) VALUES (60, 60, 1.0);
-- Gases of 3.C.1 biomass burning the worksheets take factors for (CH4, N2O, NOx, CO), in kg (3C1_2) and g (3C1_3).
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.a', 'worksheet_3C1_2', 2, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.a', 'worksheet_3C1_2', 3, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.a', 'worksheet_3C1_2', 70, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.a', 'worksheet_3C1_2', 71, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.a', 'worksheet_3C1_3', 70, 60);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.a', 'worksheet_3C1_3', 71, 60);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.b', 'worksheet_3C1_2', 2, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.b', 'worksheet_3C1_2', 3, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.b', 'worksheet_3C1_2', 70, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.b', 'worksheet_3C1_2', 71, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.b', 'worksheet_3C1_3', 70, 60);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.b', 'worksheet_3C1_3', 71, 60);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.c', 'worksheet_3C1_2', 2, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.c', 'worksheet_3C1_2', 3, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.c', 'worksheet_3C1_2', 70, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.c', 'worksheet_3C1_2', 71, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.c', 'worksheet_3C1_3', 70, 60);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.c', 'worksheet_3C1_3', 71, 60);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.d', 'worksheet_3C1_2', 2, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.d', 'worksheet_3C1_2', 3, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.d', 'worksheet_3C1_2', 70, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.d', 'worksheet_3C1_2', 71, 12);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.d', 'worksheet_3C1_3', 70, 60);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.C.1.d', 'worksheet_3C1_3', 71, 60);
-- Final land type of each 3.C.1 category (-1: wetlands, settlements and other land), read by the 3.C.1 worksheets.
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.C.1.a', -1, 1);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.C.1.b', -1, 2);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.C.1.c', -1, 3);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.C.1.d', -1, -1);
