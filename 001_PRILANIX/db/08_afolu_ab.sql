-- AFOLU 3.A and 3.B: rows the livestock and land worksheets need beyond 03_categories.sql.
-- The 3.A calculations sheet (regions, animals, manure systems) is also entered under the 3.A.2
-- categories: worksheet_3A2 and worksheet_3A2_CH4 read their regions by the 3.A.2 codes.
INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) VALUES ('3.A.2.a.i', 'worksheet_3A_calculations', 0, 3, 0);
INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) VALUES ('3.A.2.a.ii', 'worksheet_3A_calculations', 0, 3, 0);
INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) VALUES ('3.A.2.b', 'worksheet_3A_calculations', 0, 3, 0);
INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) VALUES ('3.A.2.c', 'worksheet_3A_calculations', 0, 3, 0);
INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) VALUES ('3.A.2.d', 'worksheet_3A_calculations', 0, 3, 0);
INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) VALUES ('3.A.2.e', 'worksheet_3A_calculations', 0, 3, 0);
INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) VALUES ('3.A.2.f', 'worksheet_3A_calculations', 0, 3, 0);
INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) VALUES ('3.A.2.g', 'worksheet_3A_calculations', 0, 3, 0);
INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) VALUES ('3.A.2.h', 'worksheet_3A_calculations', 0, 3, 0);
INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) VALUES ('3.A.2.i', 'worksheet_3A_calculations', 0, 3, 0);
INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) VALUES ('3.A.2.j', 'worksheet_3A_calculations', 0, 3, 0);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.A.2.a.i', 'worksheet_3A_calculations', 2, 40);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.A.2.a.ii', 'worksheet_3A_calculations', 2, 40);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.A.2.b', 'worksheet_3A_calculations', 2, 40);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.A.2.c', 'worksheet_3A_calculations', 2, 40);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.A.2.d', 'worksheet_3A_calculations', 2, 40);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.A.2.e', 'worksheet_3A_calculations', 2, 40);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.A.2.f', 'worksheet_3A_calculations', 2, 40);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.A.2.g', 'worksheet_3A_calculations', 2, 40);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.A.2.h', 'worksheet_3A_calculations', 2, 40);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.A.2.i', 'worksheet_3A_calculations', 2, 40);
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) VALUES ('3.A.2.j', 'worksheet_3A_calculations', 2, 40);
-- Initial and final land type of each 3.B category (cl_land_type ids: 1 forest land, 2 cropland,
-- 3 grassland, 4 wetlands, 5 settlements, 6 other land); -1 is any land type.
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.1.a', 1, 1);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.1.b.i', 2, 1);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.1.b.ii', 3, 1);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.1.b.iii', 4, 1);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.1.b.iv', 5, 1);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.1.b.v', 6, 1);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.2.a', 2, 2);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.2.b.i', 1, 2);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.2.b.ii', 3, 2);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.2.b.iii', 4, 2);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.2.b.iv', 5, 2);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.2.b.v', 6, 2);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.3.a', 3, 3);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.3.b.i', 1, 3);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.3.b.ii', 2, 3);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.3.b.iii', 4, 3);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.3.b.iv', 5, 3);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.3.b.v', 6, 3);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.4.a.i', 4, 4);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.4.a.ii', 4, 4);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.4.b.i', -1, 4);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.4.b.ii', -1, 4);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.4.b.iii', -1, 4);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.5.a', 5, 5);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.5.b.i', 1, 5);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.5.b.ii', 2, 5);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.5.b.iii', 3, 5);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.5.b.iv', 4, 5);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.5.b.v', 6, 5);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.6.a', 6, 6);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.6.b.i', 1, 6);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.6.b.ii', 2, 6);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.6.b.iii', 3, 6);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.6.b.iv', 4, 6);
INSERT INTO ipcc_3B_conversion (ipcc_code, land_type_id_initial, land_type_id_final) VALUES ('3.B.6.b.v', 5, 6);
-- The area entry and annual area tables are entered under every land category, as under 3.B.4.
INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) SELECT ipcc_code, 'worksheet_3B_AET', -2, 2, 0 FROM prilanix WHERE ipcc_code LIKE '3.B._.%' AND ipcc_code NOT LIKE '3.B.4.%' AND final = 'Y';
INSERT INTO ipcc_worksheet_ass (ipcc_code, worksheet, ord, activity_unit_id, tier_id) SELECT ipcc_code, 'worksheet_3B_AAT', -1, 2, 0 FROM prilanix WHERE ipcc_code LIKE '3.B._.%' AND ipcc_code NOT LIKE '3.B.4.%' AND final = 'Y';
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) SELECT ipcc_code, 'worksheet_3B_AET', 1, 40 FROM prilanix WHERE ipcc_code LIKE '3.B._.%' AND ipcc_code NOT LIKE '3.B.4.%' AND final = 'Y';
INSERT INTO ipcc_gas_ass (ipcc_code, worksheet, gas_id, em_unit_id) SELECT ipcc_code, 'worksheet_3B_AAT', 1, 40 FROM prilanix WHERE ipcc_code LIKE '3.B._.%' AND ipcc_code NOT LIKE '3.B.4.%' AND final = 'Y';
-- Above-ground biomass of natural forests is given per ecological zone: its climate region is the
-- zone's (the forest land type form reads region_id of every row).
UPDATE cl_above_ground_biomass SET region_id = (SELECT MIN(z.clim_region_id) FROM ass_clim_region_eco_zone z WHERE z.eco_zone_id = cl_above_ground_biomass.eco_zone_id) WHERE region_id IS NULL;
