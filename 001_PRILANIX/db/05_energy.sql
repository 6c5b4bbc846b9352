-- Energy seed: Tier 1 default CH4 emission factors of coal mining (2006 IPCC Guidelines, Vol. 2, 4.1.3.2),
-- in m3 per tonne of coal: low, average and high, with the range as limits.
INSERT INTO default_ef_1B (ipcc_code, gas_id, mining_depth, [value], lower_limit, upper_limit, unit_id) VALUES ('1.B.1.a.i.1', 2, 'Low (< 200 m)', 10, 10, 25, 13);
INSERT INTO default_ef_1B (ipcc_code, gas_id, mining_depth, [value], lower_limit, upper_limit, unit_id) VALUES ('1.B.1.a.i.1', 2, 'Average', 18, 10, 25, 13);
INSERT INTO default_ef_1B (ipcc_code, gas_id, mining_depth, [value], lower_limit, upper_limit, unit_id) VALUES ('1.B.1.a.i.1', 2, 'High (> 400 m)', 25, 10, 25, 13);
INSERT INTO default_ef_1B (ipcc_code, gas_id, mining_depth, [value], lower_limit, upper_limit, unit_id) VALUES ('1.B.1.a.i.2', 2, 'Low', 0.9, 0.9, 4, 13);
INSERT INTO default_ef_1B (ipcc_code, gas_id, mining_depth, [value], lower_limit, upper_limit, unit_id) VALUES ('1.B.1.a.i.2', 2, 'Average', 2.5, 0.9, 4, 13);
INSERT INTO default_ef_1B (ipcc_code, gas_id, mining_depth, [value], lower_limit, upper_limit, unit_id) VALUES ('1.B.1.a.i.2', 2, 'High', 4, 0.9, 4, 13);
INSERT INTO default_ef_1B (ipcc_code, gas_id, mining_depth, [value], lower_limit, upper_limit, unit_id) VALUES ('1.B.1.a.ii.1', 2, 'Low (overburden < 25 m)', 0.3, 0.3, 2, 13);
INSERT INTO default_ef_1B (ipcc_code, gas_id, mining_depth, [value], lower_limit, upper_limit, unit_id) VALUES ('1.B.1.a.ii.1', 2, 'Average', 1.2, 0.3, 2, 13);
INSERT INTO default_ef_1B (ipcc_code, gas_id, mining_depth, [value], lower_limit, upper_limit, unit_id) VALUES ('1.B.1.a.ii.1', 2, 'High (overburden > 50 m)', 2, 0.3, 2, 13);
INSERT INTO default_ef_1B (ipcc_code, gas_id, mining_depth, [value], lower_limit, upper_limit, unit_id) VALUES ('1.B.1.a.ii.2', 2, 'Low', 0, 0, 0.2, 13);
INSERT INTO default_ef_1B (ipcc_code, gas_id, mining_depth, [value], lower_limit, upper_limit, unit_id) VALUES ('1.B.1.a.ii.2', 2, 'Average', 0.1, 0, 0.2, 13);
INSERT INTO default_ef_1B (ipcc_code, gas_id, mining_depth, [value], lower_limit, upper_limit, unit_id) VALUES ('1.B.1.a.ii.2', 2, 'High', 0.2, 0, 0.2, 13);
