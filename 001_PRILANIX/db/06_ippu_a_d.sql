-- IPPU 2.A to 2.D: calculation types the worksheets offer (worksheet_2A1 starts with 3, worksheet_2B5a with 1)
INSERT INTO calculation_types_for_worksheet (ipcc_code, worksheet, calc_type_id) VALUES ('2.A.1', 'worksheet_2A1', 3);
INSERT INTO calculation_types_for_worksheet (ipcc_code, worksheet, calc_type_id) VALUES ('2.A.1', 'worksheet_2A1', 7);
INSERT INTO calculation_types_for_worksheet (ipcc_code, worksheet, calc_type_id) VALUES ('2.B.5', 'worksheet_2B5a', 1);
INSERT INTO calculation_types_for_worksheet (ipcc_code, worksheet, calc_type_id) VALUES ('2.B.5', 'worksheet_2B5a', 2);
