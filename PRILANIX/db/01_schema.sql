-- Schema of a new inventory database (database version 2.54).
-- Run by DatabaseManager.CreateDatabase in file-name order; statements end with ";" at the end of a line.
-- Tables and columns are those the program's SQL names; tables created by the upgrade scripts keep their DDL.

CREATE TABLE [3B_matrix] (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE afolu_annual_area (
    area_change DOUBLE,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    land_type_id_initial INT,
    land_type_id_final INT,
    land_type_custom_id_initial INT,
    land_type_custom_id_final INT
);
CREATE TABLE afolu_area_entry (
    area DOUBLE,
    tyear DOUBLE,
    country_code TEXT(255) COLLATE NOCASE,
    land_type_custom_id_initial INT,
    land_type_custom_id_final INT,
    land_type_id_initial INT,
    land_type_id_final INT
);
CREATE TABLE afolu_soc_ref (
    soc_ref DOUBLE,
    country_code TEXT(255) COLLATE NOCASE,
    climate_region_id INT,
    soil_type_id INT
);
CREATE TABLE ag_biomass_for_cropland (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    region_id INT,
    region_name TEXT(255) COLLATE NOCASE,
    eco_region_id INT,
    eco_region_name TEXT(255) COLLATE NOCASE,
    cropland_type_id INT,
    cropland_type_extension DOUBLE,
    above_ground_biomass DOUBLE,
    [range] TEXT(255) COLLATE NOCASE,
    error DOUBLE,
    [references] TEXT(255) COLLATE NOCASE
);
CREATE TABLE ass_clim_region_eco_zone (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    eco_zone_id INT,
    clim_region_id INT
);
CREATE TABLE ass_region_climate_domain (
    climate_domain_id INT,
    region_id INT
);
CREATE TABLE ass_vegetation_type_climate_region (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    climate_region_id INT,
    vegetation_type_id INT
);
CREATE TABLE calculation_type (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    abbreviation TEXT(255) COLLATE NOCASE,
    description MEMO COLLATE NOCASE
);
CREATE TABLE calculation_types_ass (
    calc_type_ID INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    worksheet TEXT(255) COLLATE NOCASE,
    gas_id SMALLINT
);
CREATE TABLE calculation_types_for_worksheet (
    ipcc_code TEXT(15) COLLATE NOCASE,
    worksheet TEXT(255) COLLATE NOCASE,
    calc_type_id INT
);
CREATE TABLE cl_3C4_3_input_types (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    input_type TEXT(255) COLLATE NOCASE,
    input_type_abbr DOUBLE,
    emission_factor_abbr TEXT(255) COLLATE NOCASE,
    input_type_id INT
);
CREATE TABLE cl_above_ground_biomass (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    eco_zone_id INT,
    region_id INT,
    continent_type_id INT,
    age_class_id INT,
    plantation YESNO,
    plant_type_id INT,
    [value] DOUBLE,
    [interval] TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_above_ground_net_biomass (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    eco_zone_id INT,
    region_id INT,
    continent_type_id INT,
    age_class_id INT,
    plantation YESNO,
    plant_type_id INT,
    [value] DOUBLE,
    interval_low DOUBLE,
    interval_high DOUBLE,
    [reference] TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_age_class (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    age_class TEXT(255) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE cl_bcef_types (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    bcef_name TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_bcef_values (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    climate_region_id INT,
    forest_type_id INT,
    bcef_id INT,
    level_id INT,
    [value] DOUBLE,
    [interval] TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_biomass_burning_type (
    ID INT PRIMARY KEY,
    ipcc_code TEXT(15) COLLATE NOCASE,
    burning_type TEXT(255) COLLATE NOCASE,
    burning_type_id INT
);
CREATE TABLE cl_carbon_fraction (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    climate_domain_id INT,
    part_of_tree TEXT(255) COLLATE NOCASE,
    [fraction] DOUBLE,
    [interval] TEXT(255) COLLATE NOCASE,
    [reference] TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_climate_domain (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    domain TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_climate_region (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    region TEXT(255) COLLATE NOCASE,
    gsl_domain_id INT,
    domain_id INT
);
CREATE TABLE cl_continent_type (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    [type] TEXT(255) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE cl_dos_emission_factor (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    climate_domain_id INT,
    ef_value DOUBLE,
    [interval] TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_eco_zone (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    [zone] TEXT(255) COLLATE NOCASE,
    code TEXT(255) COLLATE NOCASE,
    zone_criteria TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_factor_type (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    land_type_id INT,
    factory_type TEXT(255) COLLATE NOCASE,
    description MEMO COLLATE NOCASE
);
CREATE TABLE cl_fertilizers (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    fertilizer TEXT(255) COLLATE NOCASE,
    fertilizer_id INT,
    description MEMO COLLATE NOCASE
);
CREATE TABLE cl_forest_spieces (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    spiece TEXT(255) COLLATE NOCASE,
    leaf_type_id INT,
    ord SMALLINT
);
CREATE TABLE cl_growing_stock_level (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    gsl_domain_id INT,
    [interval] TEXT(255) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE,
    ord SMALLINT
);
CREATE TABLE cl_land_type (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    type_name TEXT(255) COLLATE NOCASE,
    abbr TEXT(255) COLLATE NOCASE,
    enabled_custom_types YESNO,
    land_type_id_initial INT,
    land_type_id_final INT
);
CREATE TABLE cl_leaf_type (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    leaf_type TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_lime_type (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    [name] TEXT(30) COLLATE NOCASE
);
CREATE TABLE cl_litter_stock (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    climate_region_id INT,
    leaf_type_id INT,
    litter DOUBLE,
    [range] TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_livestock_category (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    category_name TEXT(255) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE cl_mms (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    [system] TEXT(255) COLLATE NOCASE,
    definition MEMO COLLATE NOCASE
);
CREATE TABLE cl_mms_nitrogen_loss (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    mms_id INT,
    livestock_category_id INT,
    loss DOUBLE,
    [range] TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_n2o_emission_types (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    description MEMO COLLATE NOCASE,
    emission_type_id INT,
    emission_factor_abbr TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_nutrient_type (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    nutrient_type TEXT(255) COLLATE NOCASE,
    description MEMO COLLATE NOCASE
);
CREATE TABLE cl_perrenial_cropland_type (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cropland_type TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_ratio (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    eco_zone_id INT,
    forest_spiece_id INT,
    ag_biomass TEXT(255) COLLATE NOCASE,
    ratio DOUBLE,
    [interval] TEXT(255) COLLATE NOCASE,
    [reference] TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_reference_carbon_stock (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    soil_type_id INT,
    climate_region_id INT,
    def_value DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE cl_rice_ecosystem (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    description MEMO COLLATE NOCASE,
    rice_ecosys_id INT,
    ecosystem TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_soil_type (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    abbr TEXT(255) COLLATE NOCASE,
    full_name TEXT(255) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE cl_table_2_4 (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    land_type_id INT,
    climate_domain_id INT,
    vegetation TEXT(255) COLLATE NOCASE,
    subcategory TEXT(255) COLLATE NOCASE,
    mean DOUBLE,
    se DOUBLE,
    [references] TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_table_2_6 (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    land_type_id INT,
    climate_domain_id INT,
    vegetation TEXT(255) COLLATE NOCASE,
    subcategory TEXT(255) COLLATE NOCASE,
    mean DOUBLE,
    sd DOUBLE,
    [references] TEXT(255) COLLATE NOCASE
);
CREATE TABLE cl_table_3_6_4 (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    fuel_id SMALLINT,
    gas_id SMALLINT,
    ef_value DOUBLE
);
CREATE TABLE cl_table_3_6_9 (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    aircraft_group TEXT(30) COLLATE NOCASE,
    aircraft_type TEXT(30) COLLATE NOCASE,
    ef_type TEXT(2) COLLATE NOCASE,
    gas_id SMALLINT,
    ef_value DOUBLE
);
CREATE TABLE cl_vegetation_type (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    vegetation_type TEXT(255) COLLATE NOCASE,
    description MEMO COLLATE NOCASE
);
CREATE TABLE country (
    country_code TEXT(255) COLLATE NOCASE,
    country_name TEXT(255) COLLATE NOCASE,
    region_id INT
);
CREATE TABLE custom_cropland_type (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    custom_name TEXT(255) COLLATE NOCASE,
    clt_id_init INT,
    clt_id_final INT,
    country_code TEXT(255) COLLATE NOCASE,
    managed YESNO,
    climate_region_id INT,
    soil_type_id INT,
    perennial_crops DOUBLE,
    annual_cropland DOUBLE,
    cropland_type_id INT,
    factor_type_id INT,
    rice_ecosystem DOUBLE,
    rschf_land_use DOUBLE,
    rschf_tillage DOUBLE,
    rschf_input DOUBLE,
    annual_ef DOUBLE,
    reference_carbon_stock DOUBLE,
    harvest_cycle DOUBLE,
    biomass_carbon_loss DOUBLE,
    biomass_accumulation_rate DOUBLE,
    biomass_carbon_stock DOUBLE,
    carbon_fraction DOUBLE,
    initial_area DOUBLE,
    land_type_custom_id INT
);
CREATE TABLE custom_forest_land_type (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    custom_name TEXT(255) COLLATE NOCASE,
    clt_id_init INT,
    clt_id_final INT,
    country_code TEXT(255) COLLATE NOCASE,
    managed YESNO,
    initial_area DOUBLE,
    abandoned DOUBLE,
    climate_region_id INT,
    soil_type_id INT,
    eco_zone_id INT,
    plantation YESNO,
    forest_type_id INT,
    plantation_type_id INT,
    continent_type_id INT,
    age_class_id INT,
    growing_stock_level_id INT,
    carbon_fraction DOUBLE,
    ratio DOUBLE,
    bcef DOUBLE,
    emission_factor DOUBLE,
    above_ground_biomass DOUBLE,
    above_ground_growth_biomass DOUBLE,
    rschf_land_use DOUBLE,
    rschf_tillage DOUBLE,
    rschf_input DOUBLE,
    litter DOUBLE,
    reference_carbon_stock DOUBLE
);
CREATE TABLE custom_grassland_type (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    custom_name TEXT(255) COLLATE NOCASE,
    clt_id_init INT,
    country_code TEXT(255) COLLATE NOCASE,
    managed YESNO,
    initial_area DOUBLE,
    clt_id_final INT,
    climate_region_id INT,
    soil_type_id INT,
    improved_grassland DOUBLE,
    vegetation_type_id INT,
    expansion_factor DOUBLE,
    annual_ef DOUBLE,
    rschf_land_use DOUBLE,
    rschf_tillage DOUBLE,
    rschf_input DOUBLE,
    reference_carbon_stock DOUBLE,
    biomass_stock_woody DOUBLE,
    carbon_fraction_herb DOUBLE,
    carbon_fraction_woody DOUBLE,
    biomass_stock_herb DOUBLE,
    biomass_stock_herb_after DOUBLE,
    biomass_stock_woody_after DOUBLE
);
CREATE TABLE custom_mms (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    default_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    [system] TEXT(255) COLLATE NOCASE,
    definition MEMO COLLATE NOCASE,
    selected YESNO DEFAULT 0
);
CREATE TABLE custom_other_land_type (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    custom_name TEXT(255) COLLATE NOCASE,
    clt_id_init INT,
    country_code TEXT(255) COLLATE NOCASE,
    managed YESNO,
    initial_area DOUBLE,
    clt_id_final INT,
    climate_region_id INT,
    soil_type_id INT,
    rschf_land_use DOUBLE,
    rschf_tillage DOUBLE,
    rschf_input DOUBLE,
    annual_ef DOUBLE,
    reference_carbon_stock DOUBLE,
    biomass_carbon_loss DOUBLE,
    biomass_accumulation_rate DOUBLE,
    biomass_carbon_stock DOUBLE,
    biomass_stock DOUBLE,
    carbon_fraction DOUBLE
);
CREATE TABLE custom_regions (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    custom_region TEXT(255) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE,
    country_code TEXT(255) COLLATE NOCASE,
    temperature DOUBLE
);
CREATE TABLE custom_settlement_type (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    custom_name TEXT(255) COLLATE NOCASE,
    clt_id_init INT,
    country_code TEXT(255) COLLATE NOCASE,
    managed YESNO,
    initial_area DOUBLE,
    climate_region_id INT,
    soil_type_id INT,
    rschf_land_use DOUBLE,
    rschf_tillage DOUBLE,
    rschf_input DOUBLE,
    annual_ef DOUBLE,
    reference_carbon_stock DOUBLE,
    biomass_carbon_loss DOUBLE,
    biomass_accumulation_rate DOUBLE,
    biomass_carbon_stock DOUBLE,
    biomass_stock DOUBLE,
    carbon_fraction DOUBLE,
    clt_id_final INT
);
CREATE TABLE custom_wetland_type (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    custom_name TEXT(255) COLLATE NOCASE,
    clt_id_init INT,
    country_code TEXT(255) COLLATE NOCASE,
    managed YESNO,
    initial_area DOUBLE,
    wetland_type TEXT(255) COLLATE NOCASE,
    clt_id_final INT,
    climate_region_id INT,
    soil_type_id INT,
    default_co2_ef_value_poor DOUBLE,
    default_co2_ef_value_rich DOUBLE,
    default_biomass_stock DOUBLE,
    default_cf_dry_matter DOUBLE,
    default_cf_air_dry_weight DOUBLE,
    default_cf_air_dry_volume DOUBLE,
    default_n2o_ef_value DOUBLE,
    biomass_stock_before DOUBLE
);
CREATE TABLE db_properties (
    db_version TEXT(255) COLLATE NOCASE,
    backup_last_run DATETIME,
    country_code TEXT(255) COLLATE NOCASE,
    gwp_type_id INT,
    start_year SMALLINT,
    end_year SMALLINT,
    base_year SMALLINT
);
CREATE TABLE default_4C_carbon_content (
    gas_id SMALLINT,
    waste_composition_type_id INT,
    waste_component_id INT,
    [value] DOUBLE,
    range_from DOUBLE,
    range_to DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_4C_dry_matter_content (
    gas_id SMALLINT,
    waste_composition_type_id INT,
    waste_component_id INT,
    [value] DOUBLE,
    range_from DOUBLE,
    range_to DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_4C_factor (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    gas_id SMALLINT,
    mgmt_type TEXT(255) COLLATE NOCASE,
    waste_composition_type_id INT,
    [value] DOUBLE,
    remark MEMO COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE default_4C_fossil_carbon_fraction (
    gas_id SMALLINT,
    waste_composition_type_id INT,
    waste_component_id INT,
    [value] DOUBLE,
    range_from DOUBLE,
    range_to DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_animal_mass_3A2 (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    gas_id SMALLINT,
    livestock_category_id INT,
    livestock_category_custom DOUBLE,
    region_id INT,
    region_custom DOUBLE,
    [value] DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_annual_emission_factor (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    climate_region_id INT,
    default_value DOUBLE,
    error_range DOUBLE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE default_biomass_accumulation_rate (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    climate_region_id INT,
    default_value DOUBLE,
    error_range DOUBLE
);
CREATE TABLE default_biomass_carbon_loss (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    climate_region_id INT,
    default_value DOUBLE,
    error_range DOUBLE
);
CREATE TABLE default_biomass_carbon_stock (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    climate_region_id INT,
    default_value DOUBLE,
    error_range DOUBLE
);
CREATE TABLE default_biomass_stock_grassland (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    climate_region_id INT,
    default_value DOUBLE,
    error_range DOUBLE
);
CREATE TABLE default_carbon_fraction_grassland (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    carbon_fraction_weight DOUBLE,
    carbon_fraction_volume DOUBLE
);
CREATE TABLE default_cf_2G2b (
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    ws_row_legend_id INT,
    ef_value DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_co2_emission_factor_for_grassland (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    default_value DOUBLE,
    uncertainty TEXT(255) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE,
    [reference] TEXT(255) COLLATE NOCASE
);
CREATE TABLE default_ef_1A (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    fuel_id SMALLINT,
    gas_id SMALLINT,
    [value] DOUBLE,
    lower_limit DOUBLE,
    upper_limit DOUBLE,
    unit_id SMALLINT,
    parameter TEXT(255) COLLATE NOCASE,
    description MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_1B (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    mining_depth TEXT(255) COLLATE NOCASE,
    [value] DOUBLE,
    lower_limit DOUBLE,
    upper_limit DOUBLE,
    unit_id SMALLINT
);
CREATE TABLE default_ef_1B1ai3 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    [value] DOUBLE,
    inventory_year SMALLINT,
    closure_interval TEXT(255) COLLATE NOCASE
);
CREATE TABLE default_ef_1B2 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    [value] DOUBLE,
    lower_limit DOUBLE,
    upper_limit DOUBLE,
    unit_id SMALLINT,
    category TEXT(255) COLLATE NOCASE,
    subcategory TEXT(255) COLLATE NOCASE,
    emission_source TEXT(255) COLLATE NOCASE,
    country TEXT(255) COLLATE NOCASE
);
CREATE TABLE default_ef_2A1 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    carbonate TEXT(255) COLLATE NOCASE,
    mineral_name TEXT(255) COLLATE NOCASE,
    formula_weight DOUBLE,
    ef_value DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_2A2 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    lime_type TEXT(255) COLLATE NOCASE,
    s_ratio DOUBLE,
    def_content DOUBLE,
    remark MEMO COLLATE NOCASE,
    cao_content TEXT(255) COLLATE NOCASE,
    mgo_content TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE
);
CREATE TABLE default_ef_2A3 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    glass_type TEXT(255) COLLATE NOCASE,
    co2_ef_value DOUBLE,
    cullet_ratio DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_2B1 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    proc_type TEXT(255) COLLATE NOCASE,
    proc_name TEXT(255) COLLATE NOCASE,
    fuel_req DOUBLE,
    fuel_req_val DOUBLE,
    cc_factor DOUBLE,
    co_factor DOUBLE,
    ef_value DOUBLE
);
CREATE TABLE default_ef_2B2 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    prod_process TEXT(255) COLLATE NOCASE,
    [value] DOUBLE
);
CREATE TABLE default_ef_2B3 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    [type] TEXT(20) COLLATE NOCASE,
    prod_process TEXT(255) COLLATE NOCASE,
    [value] DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_2B4 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    [value] DOUBLE,
    chemical TEXT(255) COLLATE NOCASE,
    prod_process TEXT(255) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_2B5 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    carbid TEXT(255) COLLATE NOCASE,
    process TEXT(255) COLLATE NOCASE,
    gas_id SMALLINT,
    calc_type_id INT,
    [value] DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_2B6 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    product TEXT(255) COLLATE NOCASE,
    [value] DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_2B7 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    calc_type_desc TEXT(255) COLLATE NOCASE,
    [value] DOUBLE,
    calc_type_id INT
);
CREATE TABLE default_ef_2B8a (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    process TEXT(255) COLLATE NOCASE,
    ef_nat_gas DOUBLE,
    ef_nat_gas_co2 DOUBLE,
    ef_oil DOUBLE,
    ef_coal DOUBLE,
    ef_lignite DOUBLE
);
CREATE TABLE default_ef_2B8b (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    feedstock TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    gas_id SMALLINT
);
CREATE TABLE default_ef_2B8c (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    process TEXT(255) COLLATE NOCASE,
    non_comb DOUBLE,
    comb DOUBLE,
    total DOUBLE,
    calc_type_id INT,
    gas_id SMALLINT
);
CREATE TABLE default_ef_2B8d (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    process TEXT(255) COLLATE NOCASE,
    cat_sel DOUBLE,
    fs_consumption DOUBLE,
    ef_value DOUBLE,
    gas_id SMALLINT
);
CREATE TABLE default_ef_2B8e (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    process TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    gas_id SMALLINT
);
CREATE TABLE default_ef_2B8f (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    process TEXT(255) COLLATE NOCASE,
    fs_prim DOUBLE,
    fs_sec DOUBLE,
    total DOUBLE,
    gas_id SMALLINT
);
CREATE TABLE default_ef_2B9 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    technology TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE default_ef_2C (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    ef_type TEXT(255) COLLATE NOCASE,
    ef_desc TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    remark MEMO COLLATE NOCASE,
    ef_unit_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT
);
CREATE TABLE default_ef_2C3_t2 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    technology TEXT(10) COLLATE NOCASE,
    ef_type TEXT(30) COLLATE NOCASE,
    ef_value DOUBLE,
    ef_uncertainty TEXT(10) COLLATE NOCASE
);
CREATE TABLE default_ef_2D (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    lubricant TEXT(255) COLLATE NOCASE,
    [fraction] DOUBLE,
    odu_factor DOUBLE,
    remark MEMO COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE default_ef_2E (
    gas_id SMALLINT,
    ef_value DOUBLE,
    remark MEMO COLLATE NOCASE,
    unit_id SMALLINT
);
CREATE TABLE default_ef_2E_t2 (
    ef_id INTEGER PRIMARY KEY AUTOINCREMENT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    ef_type TEXT(10) COLLATE NOCASE,
    bp_gas_id SMALLINT,
    ef_value DOUBLE
);
CREATE TABLE default_ef_2G1 (
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    data_type TEXT(255) COLLATE NOCASE,
    region TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_2G2a (
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    ef_value DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_2G2b (
    ef_value DOUBLE,
    remark MEMO COLLATE NOCASE,
    ws_row_legend_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT
);
CREATE TABLE default_ef_2G2c2 (
    factor_type TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_2G3 (
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    ef_value DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_3A2 (
    gas_id SMALLINT,
    mms_id INT,
    livestock_category_id INT,
    definition MEMO COLLATE NOCASE,
    custom_definition TEXT(255) COLLATE NOCASE,
    [value] DOUBLE,
    uncertainty TEXT(255) COLLATE NOCASE,
    source TEXT(255) COLLATE NOCASE
);
CREATE TABLE default_ef_3C1 (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    gas_id SMALLINT,
    category TEXT(255) COLLATE NOCASE,
    [value] DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_3C2 (
    gas_id SMALLINT,
    lime_type TEXT(255) COLLATE NOCASE,
    [value] DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_3C3 (
    gas_id SMALLINT,
    [value] DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_3C4 (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    emission_factor_abbr TEXT(255) COLLATE NOCASE,
    [value] DOUBLE,
    uncertainty TEXT(255) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE,
    gas_id SMALLINT
);
CREATE TABLE default_ef_3C5 (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    emission_factor_abbr TEXT(255) COLLATE NOCASE,
    [value] DOUBLE,
    uncertainty TEXT(255) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_3C7_12 (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    ecosystem_id INT,
    water_regime TEXT(255) COLLATE NOCASE,
    [value] DOUBLE,
    uncertainty TEXT(255) COLLATE NOCASE
);
CREATE TABLE default_ef_3C7_13 (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    gas_id SMALLINT,
    water_regime TEXT(255) COLLATE NOCASE,
    [value] DOUBLE,
    uncertainty TEXT(255) COLLATE NOCASE
);
CREATE TABLE default_ef_3C7_14 (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    organic_amendment TEXT(255) COLLATE NOCASE,
    [value] DOUBLE,
    uncertainty TEXT(255) COLLATE NOCASE
);
CREATE TABLE default_ef_4B (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    [value] DOUBLE,
    gas_id SMALLINT,
    bio_treatment_type_id INT,
    waste_basis_id INT,
    range_from DOUBLE,
    range_to DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_ent_ferm_cattle (
    livestock_category_id INT,
    region_id INT,
    [value] DOUBLE,
    regional_characteristics TEXT(255) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_ent_ferm_livestock (
    livestock_category_id INT,
    value_developed DOUBLE,
    value_developing DOUBLE,
    liveweight TEXT(255) COLLATE NOCASE,
    uncertainty TEXT(255) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_ef_manure_mng_14 (
    livestock_category_id INT,
    custom_livestock_type TEXT(255) COLLATE NOCASE,
    LE10 DOUBLE, [11] DOUBLE, [12] DOUBLE, [13] DOUBLE, [14] DOUBLE, [15] DOUBLE, [16] DOUBLE, [17] DOUBLE, [18] DOUBLE, [19] DOUBLE, [20] DOUBLE, [21] DOUBLE, [22] DOUBLE, [23] DOUBLE, [24] DOUBLE, [25] DOUBLE, [26] DOUBLE, [27] DOUBLE,
    GE28 DOUBLE,
    remark MEMO COLLATE NOCASE,
    region_id INT
);
CREATE TABLE default_ef_manure_mng_15 (
    livestock_category_id INT,
    country_type TEXT(255) COLLATE NOCASE,
    custom_livestock TEXT(255) COLLATE NOCASE,
    value_cool DOUBLE,
    value_temperate DOUBLE,
    value_warm DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_effluent_4D1 (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    [name] TEXT(255) COLLATE NOCASE,
    definition MEMO COLLATE NOCASE,
    [value] DOUBLE,
    [range] TEXT(255) COLLATE NOCASE
);
CREATE TABLE default_emission_factor_for_grassland_ass (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    climate_zone_id INT,
    nutrient_type_id INT,
    default_co2_ef_for_grassland_id INT,
    default_n2o_ef_for_grassland_id INT,
    default_cf_for_grassland_id INT
);
CREATE TABLE default_excretion_rate_3A2 (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    gas_id SMALLINT,
    livestock_category_id INT,
    livestock_category_custom DOUBLE,
    region_id INT,
    region_custom DOUBLE,
    [value] DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_expansion_factor_for_grassland (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    vegetation_type_id INT,
    default_value DOUBLE,
    n DOUBLE,
    error DOUBLE
);
CREATE TABLE default_frac_gas_ms (
    gas_id SMALLINT,
    mms_id INT,
    livestock_category_id INT,
    [value] DOUBLE,
    [range] TEXT(255) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE default_harvest_maturity_cycle (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    climate_region_id INT,
    default_value DOUBLE,
    error_range DOUBLE
);
CREATE TABLE default_n2o_emission_factor_for_grassland (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    default_value DOUBLE,
    uncertainty TEXT(255) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE,
    [reference] TEXT(255) COLLATE NOCASE
);
CREATE TABLE default_relative_stock_change_factor_cropland (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    factor_type_id INT,
    [level] INT,
    temperature_regime TEXT(255) COLLATE NOCASE,
    moisture_regime TEXT(255) COLLATE NOCASE,
    ipcc_default DOUBLE,
    error DOUBLE
);
CREATE TABLE default_relative_stock_change_factor_grassland (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    factor_type_id INT,
    improved DOUBLE,
    [level] INT,
    climate_regime TEXT(255) COLLATE NOCASE,
    ipcc_default DOUBLE,
    error DOUBLE
);
CREATE TABLE default_uf_2G2b (
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    ws_row_legend_id INT,
    ef_value DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE ebt_1C (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    captured DOUBLE,
    import DOUBLE,
    export DOUBLE,
    inventory_id INT
);
CREATE TABLE ebt_cells (
    cell_key TEXT(255) COLLATE NOCASE,
    report_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    disabled TEXT(255) COLLATE NOCASE
);
CREATE TABLE ebt_documentation (
    documentation MEMO COLLATE NOCASE,
    report_id INT,
    inventory_id INT
);
CREATE TABLE ebt_ipcc_ass (
    activity_unit TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    memo_item TEXT(255) COLLATE NOCASE,
    legend TEXT(255) COLLATE NOCASE,
    report_id INT,
    activity_description TEXT(255) COLLATE NOCASE,
    activity_conversion DOUBLE,
    activity_table TEXT(255) COLLATE NOCASE
);
CREATE TABLE est_cells (
    ipcc_code TEXT(15) COLLATE NOCASE,
    cell_key TEXT(255) COLLATE NOCASE,
    disabled TEXT(1) COLLATE NOCASE
);
CREATE TABLE est_documentation (
    inventory_id INT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE fuel (
    fuel_id SMALLINT PRIMARY KEY,
    [name] TEXT(255) COLLATE NOCASE,
    fuel_type_id SMALLINT,
    default_ncv DOUBLE,
    ncv_lower DOUBLE,
    ncv_upper DOUBLE,
    note MEMO COLLATE NOCASE
);
CREATE TABLE fuel_carbon_content (
    cc_default DOUBLE,
    cc_lower DOUBLE,
    cc_upper DOUBLE,
    fuel_id SMALLINT
);
CREATE TABLE fuel_refapp (
    fuel_id SMALLINT,
    refapp_unit TEXT(255) COLLATE NOCASE,
    refapp_primary DOUBLE,
    refapp_excluded DOUBLE,
    refapp_bunkers DOUBLE
);
CREATE TABLE fuel_type (
    fuel_type_id SMALLINT PRIMARY KEY,
    [name] TEXT(255) COLLATE NOCASE
);
CREATE TABLE fuel_type_adu (
    fuel_type_id SMALLINT,
    ad_u_lower DOUBLE,
    ad_u_upper DOUBLE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE fuel_type_efu (
    fuel_type_id SMALLINT,
    gas_id SMALLINT,
    ef_u_lower DOUBLE,
    ef_u_upper DOUBLE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE gas (
    gas_id SMALLINT PRIMARY KEY,
    gas_group_id SMALLINT,
    [name] TEXT(255) COLLATE NOCASE,
    formulae TEXT(255) COLLATE NOCASE,
    gwp DOUBLE
);
CREATE TABLE gas_2F1_data (
    intro_year SMALLINT,
    growth_rate DOUBLE,
    lifetime SMALLINT,
    ef_value DOUBLE,
    destroyed DOUBLE,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT
);
CREATE TABLE gas_2F2_data (
    intro_year SMALLINT,
    ef_first_year DOUBLE,
    ef_other_year DOUBLE,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT
);
CREATE TABLE gas_2F3_data (
    intro_year SMALLINT,
    growth_rate DOUBLE,
    lifetime SMALLINT,
    ef_value DOUBLE,
    destroyed DOUBLE,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT
);
CREATE TABLE gas_group (
    gas_group_id SMALLINT PRIMARY KEY,
    [name] TEXT(255) COLLATE NOCASE,
    ord SMALLINT
);
CREATE TABLE gwp_type (
    gwp_type_id INTEGER PRIMARY KEY AUTOINCREMENT,
    gwp_type_name TEXT(255) COLLATE NOCASE,
    allow_edit YESNO DEFAULT 1
);
CREATE TABLE gwp_value (
    gwp_value DOUBLE,
    gwp_type_id INT,
    gas_id SMALLINT,
    gas_name TEXT(255) COLLATE NOCASE,
    gas_abbr TEXT(255) COLLATE NOCASE
);
CREATE TABLE hwp_approach (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    approach TEXT(255) COLLATE NOCASE
);
CREATE TABLE hwp_defaults (
    default_value DOUBLE,
    [key] TEXT(50) COLLATE NOCASE
);
CREATE TABLE hwp_growth_rate (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    region_id INT,
    subregion TEXT(255) COLLATE NOCASE,
    country_code TEXT(255) COLLATE NOCASE,
    default_value DOUBLE
);
CREATE TABLE hwp_parameters (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    start_year SMALLINT,
    swp_half_life DOUBLE,
    pp_half_life DOUBLE,
    cf_sawnwood DOUBLE,
    cf_wbp DOUBLE,
    cf_pp DOUBLE,
    cf_charcoal DOUBLE,
    cf_bark DOUBLE,
    include_oir YESNO,
    approach INT,
    hwp_growth_rate DOUBLE
);
CREATE TABLE inventory (
    inventory_id INTEGER PRIMARY KEY AUTOINCREMENT,
    [year] SMALLINT,
    closed TEXT(1) COLLATE NOCASE DEFAULT 'N'
);
CREATE TABLE ipcc1996 (
    ipcc_code TEXT(15) COLLATE NOCASE,
    ipcc_parent TEXT(15) COLLATE NOCASE,
    ipcc_name TEXT(255) COLLATE NOCASE,
    ipcc_level SMALLINT,
    ipcc_ord SMALLINT,
    ipcc_other TEXT(255) COLLATE NOCASE,
    final TEXT(255) COLLATE NOCASE
);
CREATE TABLE ipcc_3B_conversion (
    ipcc_code TEXT(15) COLLATE NOCASE,
    land_type_id_initial INT,
    land_type_id_final INT
);
CREATE TABLE ipcc_agglist (
    ipcc_code TEXT(15) COLLATE NOCASE,
    ipcc_code_agg TEXT(15) COLLATE NOCASE
);
CREATE TABLE ipcc_gas_ass (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    em_unit_id SMALLINT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    worksheet TEXT(255) COLLATE NOCASE
);
CREATE TABLE ipcc_guidelines_texts (
    text_value TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE ipcc_tier_ass (
    ipcc_code TEXT(15) COLLATE NOCASE,
    tier_id SMALLINT,
    PRIMARY KEY (ipcc_code, tier_id)
);
CREATE TABLE ipcc_waste_component_ass (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    waste_component_id INT,
    worksheet TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE ipcc_worksheet_ass (
    activity_unit_id SMALLINT,
    worksheet TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    tier_id SMALLINT DEFAULT 0,
    ord SMALLINT
);
CREATE TABLE kca_category (
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE livestock (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    livestock_type_id INT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    livestock_category_id INT,
    amount DOUBLE,
    mass DOUBLE,
    excretion_rate DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE livestock_category_ipcc_ass (
    ipcc_code TEXT(15) COLLATE NOCASE,
    livestock_category_id INT
);
CREATE TABLE livestock_import (
    xml_id INT,
    local_id INT
);
CREATE TABLE livestock_type (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    livestock_category_id INT,
    livestock_type TEXT(255) COLLATE NOCASE
);
CREATE TABLE nai_documentation (
    documentation MEMO COLLATE NOCASE,
    report_id INT,
    inventory_id INT
);
CREATE TABLE nai_ipcc_96_06_ass (
    ipcc_code TEXT(15) COLLATE NOCASE,
    ipcc_code_06 TEXT(15) COLLATE NOCASE
);
CREATE TABLE nai_ipcc_ass (
    ipcc_code TEXT(15) COLLATE NOCASE,
    memo_item TEXT(255) COLLATE NOCASE,
    aggregated TEXT(255) COLLATE NOCASE
);
CREATE TABLE notation_keys (
    notation_key_id SMALLINT PRIMARY KEY,
    notation_key TEXT(255) COLLATE NOCASE,
    definition MEMO COLLATE NOCASE,
    explanation MEMO COLLATE NOCASE
);
CREATE TABLE precursors (
    ipcc_code TEXT(15) COLLATE NOCASE,
    inventory_id INT,
    em_nox DOUBLE,
    em_co DOUBLE,
    em_nmvoc DOUBLE,
    em_so2 DOUBLE
);
CREATE TABLE prilanix (
    tier_id SMALLINT DEFAULT 0,
    ipcc_code TEXT(15) COLLATE NOCASE,
    ipcc_ord SMALLINT,
    ipcc_name TEXT(255) COLLATE NOCASE,
    ef_source TEXT(255) COLLATE NOCASE,
    ipcc_parent TEXT(15) COLLATE NOCASE,
    ipcc_level SMALLINT,
    ipcc_other TEXT(255) COLLATE NOCASE,
    final TEXT(255) COLLATE NOCASE,
    [group] TEXT(255) COLLATE NOCASE
);
CREATE TABLE region (
    region_id INTEGER PRIMARY KEY AUTOINCREMENT,
    region_name TEXT(255) COLLATE NOCASE
);
CREATE TABLE regions_import (
    local_id INT,
    xml_id INT
);
CREATE TABLE report_category_ass (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    report_name TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE report_legend (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    legend_row TEXT(255) COLLATE NOCASE,
    report_name TEXT(255) COLLATE NOCASE
);
CREATE TABLE report_remark (
    remark MEMO COLLATE NOCASE,
    report_name TEXT(255) COLLATE NOCASE,
    inventory_id INT
);
CREATE TABLE report_row_extend (
    ipcc_code TEXT(15) COLLATE NOCASE,
    extended_text TEXT(255) COLLATE NOCASE,
    report_name TEXT(255) COLLATE NOCASE
);
CREATE TABLE row_legend (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    description MEMO COLLATE NOCASE
);
CREATE TABLE row_legend_4_ws (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    worksheet TEXT(255) COLLATE NOCASE,
    row_legend_id INT
);
CREATE TABLE selected_calculation_type (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    worksheet TEXT(255) COLLATE NOCASE,
    gas_id SMALLINT,
    calculation_type_id INT
);
CREATE TABLE short_sum_documentation (
    documentation MEMO COLLATE NOCASE,
    inventory_id INT
);
CREATE TABLE short_sum_ipcc_ass (
    memo_item TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE subcategory_1B2 (
    subcategory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    category TEXT(255) COLLATE NOCASE,
    subcategory TEXT(255) COLLATE NOCASE
);
CREATE TABLE sum_documentation (
    inventory_id INT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE sum_ipcc_ass (
    memo_item TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE temperature (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    [type] TEXT(255) COLLATE NOCASE,
    temperature DOUBLE,
    display_val TEXT(255) COLLATE NOCASE
);
CREATE TABLE tier (
    id SMALLINT PRIMARY KEY,
    [name] TEXT(20) COLLATE NOCASE
);
CREATE TABLE ua_documentation (
    documentation MEMO COLLATE NOCASE,
    inventory_id_base INT,
    inventory_id_t INT
);
CREATE TABLE uncertainty_ad (
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    worksheet TEXT(255) COLLATE NOCASE,
    ad_u_lower DOUBLE,
    ad_u_upper DOUBLE
);
CREATE TABLE uncertainty_ad_ext (
    ad_u_lower DOUBLE,
    ad_u_upper DOUBLE,
    country_code TEXT(255) COLLATE NOCASE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    worksheet TEXT(255) COLLATE NOCASE
);
CREATE TABLE uncertainty_ef (
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    worksheet TEXT(255) COLLATE NOCASE,
    gas_id SMALLINT,
    ef_u_lower DOUBLE,
    ef_u_upper DOUBLE
);
CREATE TABLE uncertainty_ef_ext (
    ef_u_lower DOUBLE,
    ef_u_upper DOUBLE,
    country_code TEXT(255) COLLATE NOCASE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    worksheet TEXT(255) COLLATE NOCASE,
    gas_id SMALLINT
);
CREATE TABLE unit (
    unit_id SMALLINT PRIMARY KEY,
    [name] TEXT(255) COLLATE NOCASE,
    abbr TEXT(255) COLLATE NOCASE
);
CREATE TABLE unit_convert (
    factor DOUBLE,
    unit_id_from INT,
    unit_id_to INT
);
CREATE TABLE user (
    user_id INTEGER PRIMARY KEY AUTOINCREMENT,
    login TEXT(255) COLLATE NOCASE,
    superuser TEXT(255) COLLATE NOCASE,
    set_passwd TEXT(255) COLLATE NOCASE,
    inventory_id INT,
    hint TEXT(255) COLLATE NOCASE,
    password TEXT(255) COLLATE NOCASE
);
CREATE TABLE user_ipcc_ass (
    ipcc_code TEXT(15) COLLATE NOCASE,
    user_id INT
);
CREATE TABLE w3A_mms_import (
    local_id INT,
    xml_id INT
);
CREATE TABLE wass_calc_type_waste_component (
    calc_type_id INT,
    waste_component_id INT
);
CREATE TABLE wass_region_subregion (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    region_id INT,
    subregion TEXT(255) COLLATE NOCASE
);
CREATE TABLE waste_defaults (
    default_value DOUBLE,
    [key] TEXT(50) COLLATE NOCASE
);
CREATE TABLE waste_parameters (
    subregion_id INT,
    starting_year SMALLINT,
    doc_fraction DOUBLE,
    delay_time DOUBLE,
    ch4_fraction DOUBLE,
    conversion_factor DOUBLE,
    oxidation_factor DOUBLE,
    paper_iw DOUBLE,
    wood_iw DOUBLE,
    doc_food DOUBLE,
    doc_garden DOUBLE,
    doc_paper DOUBLE,
    doc_wood DOUBLE,
    doc_textiles DOUBLE,
    doc_nappies DOUBLE,
    doc_sewage_sludge DOUBLE,
    doc_industrial_waste DOUBLE,
    doc_bulk_msw DOUBLE,
    mgr_food DOUBLE,
    mgr_garden DOUBLE,
    mgr_paper DOUBLE,
    mgr_wood DOUBLE,
    mgr_textiles DOUBLE,
    mgr_nappies DOUBLE,
    mgr_sewage_sludge DOUBLE,
    mgr_industrial_waste DOUBLE,
    mgr_bulk_msw DOUBLE,
    bulk_msw DOUBLE,
    act_data DOUBLE,
    climate_zone_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE wcl_biological_treatment_type (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    treatment_type TEXT(255) COLLATE NOCASE
);
CREATE TABLE wcl_climate_zone (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    climate_zone TEXT(255) COLLATE NOCASE
);
CREATE TABLE wcl_doc_fraction (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    default_value DOUBLE,
    values_range DOUBLE,
    component_id INT
);
CREATE TABLE wcl_methane_generation_rate (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    climate_zone_id INT,
    component_id INT,
    default_value DOUBLE,
    values_range DOUBLE
);
CREATE TABLE wcl_msw_components (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    waste_composition_type_id INT,
    component TEXT(255) COLLATE NOCASE,
    component_id INT,
    visible YESNO,
    waste_component_id INT,
    description MEMO COLLATE NOCASE
);
CREATE TABLE wcl_msw_composition (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    subregion_id INT,
    component_id INT,
    default_value DOUBLE
);
CREATE TABLE wcl_msw_disposed_to_swds (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    subregion_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    default_value DOUBLE
);
CREATE TABLE wcl_msw_waste_per_capita (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    subregion_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    default_value DOUBLE
);
CREATE TABLE wcl_oxidation_factors (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    type_of_site DOUBLE,
    default_value DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE wcl_swds_type (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    swds_type TEXT(255) COLLATE NOCASE,
    mcf DOUBLE,
    distrib_msw DOUBLE,
    distrib_industrial DOUBLE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE wcl_waste_basis (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    waste_basis TEXT(255) COLLATE NOCASE
);
CREATE TABLE wcl_waste_composition_type (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    composition_type TEXT(255) COLLATE NOCASE,
    composition_type_id INT,
    waste_composition_type_id INT,
    description MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_1A (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    inventory_id INT,
    fuel_id SMALLINT,
    a_consumption DOUBLE,
    a_consumption_unit TEXT(255) COLLATE NOCASE,
    b_conversion_factor DOUBLE,
    d_co2_ef DOUBLE,
    f_ch4_ef DOUBLE,
    h_n2o_ef DOUBLE,
    documentation MEMO COLLATE NOCASE,
    z_co2_capture DOUBLE,
    nk_co2 TEXT(255) COLLATE NOCASE,
    nk_ch4 TEXT(255) COLLATE NOCASE,
    nk_n2o TEXT(255) COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_1A3a_2_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    fuel_id SMALLINT,
    conv_factor DOUBLE,
    consumption DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_1A3a_2_t2_data (
    record_id INT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    fuel_id SMALLINT,
    gas_id SMALLINT,
    ef_value DOUBLE,
    e_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    PRIMARY KEY (record_id, gas_id)
);
CREATE TABLE worksheet_1A3a_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    fuel_id SMALLINT,
    aircraft_type TEXT(30) COLLATE NOCASE,
    lto INT,
    fc DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_1A3a_t2_data (
    record_id INT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    ef_value DOUBLE,
    e_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    PRIMARY KEY (record_id, gas_id)
);
CREATE TABLE worksheet_1A3bvi (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    amount DOUBLE,
    ef_value DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_1A_data (
    inventory_id INT,
    conversion_factor_type TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_1B1_1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    category TEXT(255) COLLATE NOCASE,
    subcategory TEXT(255) COLLATE NOCASE,
    a_coal_produced DOUBLE,
    documentation MEMO COLLATE NOCASE,
    notation_key TEXT(255) COLLATE NOCASE,
    ad_u_lower DOUBLE,
    ad_u_upper DOUBLE
);
CREATE TABLE worksheet_1B1_1_data (
    record_id INT,
    gas_id SMALLINT,
    d_conversion_factor DOUBLE,
    notation_key TEXT(255) COLLATE NOCASE,
    ef_u_lower DOUBLE,
    ef_u_upper DOUBLE,
    b_emission_factor DOUBLE,
    c_emissions DOUBLE,
    recovered DOUBLE,
    b DOUBLE
);
CREATE TABLE worksheet_1B1_2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    a_methane_combusted DOUBLE,
    b_conversion_factor DOUBLE,
    comb_eff_factor DOUBLE,
    c_mass_factor DOUBLE,
    notation_key TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE,
    ad_u_lower DOUBLE,
    ad_u_upper DOUBLE
);
CREATE TABLE worksheet_1B1_3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    closure_interval TEXT(255) COLLATE NOCASE,
    a_number_of_mines SMALLINT,
    b_gassy_mines DOUBLE,
    c_emission_factor DOUBLE,
    d_conversion_factor DOUBLE,
    recovered DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_1B1_4 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id SMALLINT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    a_transformed DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    em_co2 DOUBLE,
    nk_co2 TEXT(255) COLLATE NOCASE,
    em_ch4 DOUBLE,
    nk_ch4 TEXT(255) COLLATE NOCASE,
    em_n2o DOUBLE,
    nk_n2o TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE,
    ad_u_lower DOUBLE,
    ad_u_upper DOUBLE
);
CREATE TABLE worksheet_1B2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    category TEXT(255) COLLATE NOCASE,
    subcategory TEXT(255) COLLATE NOCASE,
    a_activity DOUBLE,
    unit_ad TEXT(255) COLLATE NOCASE,
    b_co2_ef DOUBLE,
    d_ch4_ef DOUBLE,
    f_n2o_ef DOUBLE,
    documentation MEMO COLLATE NOCASE,
    nk_co2 TEXT(255) COLLATE NOCASE,
    nk_ch4 TEXT(255) COLLATE NOCASE,
    nk_n2o TEXT(255) COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_1C (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    injected DOUBLE,
    fugitive DOUBLE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    transported DOUBLE,
    documentation MEMO COLLATE NOCASE,
    aggregated TEXT(255) COLLATE NOCASE DEFAULT 'N',
    ad_u_lower DOUBLE,
    ad_u_upper DOUBLE
);
CREATE TABLE worksheet_2A1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    cement_type TEXT(255) COLLATE NOCASE,
    cement_produced DOUBLE,
    clinker_fraction DOUBLE,
    clinker_produced DOUBLE,
    ef_value DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_2A1_cem (
    inventory_id INT,
    import DOUBLE,
    export DOUBLE,
    ef_value DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_2A1_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    clinker_type TEXT(30) COLLATE NOCASE,
    produced DOUBLE,
    ef_value DOUBLE,
    cf_md DOUBLE,
    cf_mcl DOUBLE,
    cf_cd DOUBLE,
    cf_fd DOUBLE,
    cf_efc DOUBLE,
    cf_efcl DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    cf_ckd DOUBLE
);
CREATE TABLE worksheet_2A2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    lime_type TEXT(255) COLLATE NOCASE,
    lime_produced DOUBLE,
    ef_value DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_2A2_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    [plant] TEXT(60) COLLATE NOCASE,
    lime_type_id INT,
    produced DOUBLE,
    ef_value1 DOUBLE,
    ef_value2 DOUBLE,
    cf_md DOUBLE,
    cf_ml DOUBLE,
    cf_cd DOUBLE,
    cf_fd DOUBLE,
    cf_x DOUBLE,
    cf_y DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    cf_lkd DOUBLE,
    c_h DOUBLE
);
CREATE TABLE worksheet_2A3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    glass_produced DOUBLE,
    ef_value DOUBLE,
    avg_cullet_ratio DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_2A4 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    type_of_use TEXT(255) COLLATE NOCASE,
    carbonate_consumed DOUBLE,
    ef_value DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2A4_related (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    ipcc_code_target TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    type_of_use TEXT(255) COLLATE NOCASE,
    carbonate_consumed DOUBLE,
    ef_value DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    ad_u_lower DOUBLE,
    ad_u_upper DOUBLE,
    ef_u_lower DOUBLE,
    ef_u_upper DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2B1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    amm_produced DOUBLE,
    fuel_req DOUBLE,
    cc_factor DOUBLE,
    co_factor DOUBLE,
    urea_produced DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_2B2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    na_produced DOUBLE,
    ef_value DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_2B2_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    produced DOUBLE,
    ef_value DOUBLE,
    destruction DOUBLE,
    utilisation DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_2B3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    aa_produced DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2B3_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    produced DOUBLE,
    ef_value DOUBLE,
    destruction DOUBLE,
    utilisation DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_2B4 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    chemical TEXT(255) COLLATE NOCASE,
    ch_produced DOUBLE,
    ef_value DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2B4_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    technology TEXT(60) COLLATE NOCASE,
    chemical TEXT(30) COLLATE NOCASE,
    produced DOUBLE,
    ef_value DOUBLE,
    destruction DOUBLE,
    utilisation DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_2B5_data (
    record_id INT,
    gas_id SMALLINT,
    ef_value DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_2B5a (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    carbide TEXT(255) COLLATE NOCASE,
    activity DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2B5b (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    activity DOUBLE,
    ef_value DOUBLE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    inventory_id INT,
    gas_id SMALLINT,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2B5c (
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_2B6 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    product TEXT(255) COLLATE NOCASE,
    produced DOUBLE,
    ef_value DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2B6_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    [plant] TEXT(60) COLLATE NOCASE,
    product TEXT(60) COLLATE NOCASE,
    amount DOUBLE,
    carbon_content DOUBLE,
    carbon_oxidation DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_2B7 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    activity DOUBLE,
    ef_value DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_2B8a (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    meth_produced DOUBLE,
    proc_type TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2B8b (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    feedstock TEXT(255) COLLATE NOCASE,
    eth_produced DOUBLE,
    ef_value DOUBLE,
    geo_factor DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2B8b_geo_factors (
    gf_id INTEGER PRIMARY KEY AUTOINCREMENT,
    factor DOUBLE,
    remark MEMO COLLATE NOCASE,
    region TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_2B8c (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    proc_type TEXT(255) COLLATE NOCASE,
    produced DOUBLE,
    ef_value DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2B8d (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    proc_type TEXT(255) COLLATE NOCASE,
    produced DOUBLE,
    ef_value DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2B8e (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    proc_type TEXT(255) COLLATE NOCASE,
    produced DOUBLE,
    ef_value DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2B8f (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    proc_type TEXT(255) COLLATE NOCASE,
    produced DOUBLE,
    ef_value DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2B9 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    produced DOUBLE,
    ef_value DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2B9a_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    produced DOUBLE,
    untreated DOUBLE,
    cbe DOUBLE,
    cbe_factor DOUBLE,
    fbe DOUBLE,
    fbe_factor DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_2B9ab (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    prod_type TEXT(255) COLLATE NOCASE,
    produced DOUBLE,
    ef_value DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2C (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    activity_type TEXT(255) COLLATE NOCASE,
    produced DOUBLE,
    ef_value DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2C3_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    technology TEXT(10) COLLATE NOCASE,
    produced DOUBLE,
    anode DOUBLE,
    coefficient DOUBLE,
    efficiency DOUBLE,
    weight_frac DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_2C4_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    [plant] TEXT(60) COLLATE NOCASE,
    amount DOUBLE,
    ef_value DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_2D (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    activity DOUBLE,
    c_content DOUBLE,
    odu_factor DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2E (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    appcu_fraction DOUBLE,
    man_capacity DOUBLE,
    ef_value DOUBLE,
    pv_fraction DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2E4_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    density DOUBLE,
    inv_end_prev DOUBLE,
    purchase DOUBLE,
    charge_installed DOUBLE,
    charge_sold DOUBLE,
    inv_end DOUBLE,
    recovered DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    [plant] TEXT(60) COLLATE NOCASE
);
CREATE TABLE worksheet_2E_manager (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    [plant] TEXT(60) COLLATE NOCASE,
    heel DOUBLE,
    cons_cvd DOUBLE,
    cons_etching DOUBLE,
    ec_cvd DOUBLE,
    ec_etching DOUBLE,
    dec_cvd DOUBLE,
    dec_etching DOUBLE,
    documentation MEMO COLLATE NOCASE,
    cons_total DOUBLE,
    ec_total DOUBLE,
    dec_total DOUBLE
);
CREATE TABLE worksheet_2E_manager_bp (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    [plant] TEXT(60) COLLATE NOCASE,
    gas_id SMALLINT,
    dec_cvd DOUBLE,
    dec_etching DOUBLE,
    dec_total DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2E_t2a (
    record_id INT PRIMARY KEY,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    use_rate DOUBLE,
    documentation MEMO COLLATE NOCASE,
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_2E_t2a_bpg (
    record_id INT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    bp_gas_id SMALLINT,
    ef_value DOUBLE,
    documentation MEMO COLLATE NOCASE,
    e_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    PRIMARY KEY (record_id, bp_gas_id)
);
CREATE TABLE worksheet_2E_t2b (
    record_id INT PRIMARY KEY,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    use_rate_cvd DOUBLE,
    use_rate_etching DOUBLE,
    documentation MEMO COLLATE NOCASE,
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_2E_t2b_bpg (
    record_id INT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    bp_gas_id SMALLINT,
    ef_value_cvd DOUBLE,
    ef_value_etching DOUBLE,
    documentation MEMO COLLATE NOCASE,
    e_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    PRIMARY KEY (record_id, bp_gas_id)
);
CREATE TABLE worksheet_2F1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    [year] SMALLINT DEFAULT 0,
    inventory_id INT,
    production DOUBLE,
    import DOUBLE,
    export DOUBLE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2F2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    [year] SMALLINT DEFAULT 0,
    inventory_id INT,
    consumption_closed DOUBLE,
    consumption_open DOUBLE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2F3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    [year] SMALLINT DEFAULT 0,
    a_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    production DOUBLE,
    import DOUBLE,
    export DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    inventory_id INT
);
CREATE TABLE worksheet_2F456 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    quantity DOUBLE,
    prev_quantity DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE,
    cur DOUBLE,
    prev DOUBLE
);
CREATE TABLE worksheet_2F6_2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    application_type TEXT(255) COLLATE NOCASE,
    sales DOUBLE,
    ef_manufacture DOUBLE,
    bank DOUBLE,
    leakage_rate DOUBLE,
    disposal DOUBLE,
    ef_disposal DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2G1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    data_type TEXT(255) COLLATE NOCASE,
    activity DOUBLE,
    activity_nk TEXT(255) COLLATE NOCASE,
    activity_ef_value DOUBLE,
    activity_e_nk TEXT(255) COLLATE NOCASE,
    sec_activity DOUBLE,
    sec_activity_nk TEXT(255) COLLATE NOCASE,
    sec_activity_ef_value DOUBLE,
    sec_activity_e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2G1c_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    equipment TEXT(60) COLLATE NOCASE,
    capacity DOUBLE,
    remaining DOUBLE,
    retired DOUBLE,
    recovery_eff DOUBLE,
    recovered DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_2G2a (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    quantity DOUBLE,
    q_nk TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2G2a_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    [system] TEXT(60) COLLATE NOCASE,
    stored_start DOUBLE,
    stored_end DOUBLE,
    purchased_prod DOUBLE,
    purchased_awacs DOUBLE,
    returned_site DOUBLE,
    transferred DOUBLE,
    returned_suppl DOUBLE,
    recycled DOUBLE,
    destroyed DOUBLE,
    charge_system DOUBLE,
    charge_new DOUBLE,
    charge_retiring DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_2G2b (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    ws_row_legend_id INT,
    quantity DOUBLE,
    q_nk TEXT(255) COLLATE NOCASE,
    uf_value DOUBLE,
    cf_value DOUBLE,
    ef_value DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2G2b_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    process TEXT(60) COLLATE NOCASE,
    charge DOUBLE,
    ef_value DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_2G2c1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    application_type TEXT(255) COLLATE NOCASE,
    activity DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2G2c2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    purchased_value DOUBLE,
    assembly_ef_value DOUBLE,
    windows_capacity DOUBLE,
    leakage_ef_value DOUBLE,
    end_lifetime_value DOUBLE,
    recovery_factor DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2G2c3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    prev_activity DOUBLE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    application_type TEXT(255) COLLATE NOCASE,
    activity DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_2G3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    prev_quantity DOUBLE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    application_type TEXT(255) COLLATE NOCASE,
    quantity DOUBLE,
    ef_value DOUBLE,
    q_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3A1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    livestock_id INT,
    q_nk TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3A2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    actvt_data_id INT,
    ef_value DOUBLE,
    q_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE,
    inventory_id INT
);
CREATE TABLE worksheet_3A2_CH4 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    animal_id INT,
    ef_value DOUBLE,
    q_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3A_animals (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    ws3A_region_id INT,
    livestock_id INT,
    livestock_amount DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3A_calculations (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_3A_mms (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    animal_id INT,
    custom_mms_id INT,
    fract_manure DOUBLE,
    fract_loss DOUBLE,
    n_bedding_ms DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3A_napplied (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3A_params (
    compost_applied DOUBLE,
    sewage_sludge_applied DOUBLE,
    other_organic DOUBLE,
    manure_feed DOUBLE,
    manure_fuel DOUBLE,
    manure_construction DOUBLE,
    n_to_flooded_rice DOUBLE,
    country_code TEXT(255) COLLATE NOCASE,
    inventory_id INT
);
CREATE TABLE worksheet_3A_regions (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    custom_region_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE,
    inventory_id INT
);
CREATE TABLE worksheet_3B1_1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    clt_id_final INT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B1_2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    clt_id_final INT,
    annual_wood_removal DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B1_3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    clt_id_final INT,
    fw_removal_whole DOUBLE,
    fw_removal_parts DOUBLE,
    density DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B1_4 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    clt_id_final INT,
    disturbance DOUBLE,
    fd DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B1_5 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    clt_id_final INT,
    area DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B1_6 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    clt_id_final INT,
    vegetation TEXT(255) COLLATE NOCASE,
    dead_wood_new DOUBLE,
    dead_wood_old DOUBLE,
    time_period SMALLINT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B1_7 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    clt_id_final INT,
    time_period SMALLINT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B2_1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    clt_id_final INT,
    growth_rate DOUBLE,
    cs_removed DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B2_2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    clt_id_final INT,
    time_period SMALLINT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B2_3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    clt_id_final INT,
    area DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B2_4 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    clt_id_final INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    growth_rate DOUBLE,
    cs_removed DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B2_4_GL (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    clt_id_final INT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    vegetation TEXT(255) COLLATE NOCASE,
    clt_id_init INT,
    growth_rate DOUBLE,
    cs_removed DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B2_5 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    clt_id_final INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    vegetation TEXT(255) COLLATE NOCASE,
    dead_wood_new DOUBLE,
    dead_wood_old DOUBLE,
    time_period SMALLINT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B2_6 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    clt_id_final INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    time_period SMALLINT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B3_1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    clt_id_final INT,
    time_period SMALLINT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B3_2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    clt_id_final INT,
    area DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B3_3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    clt_id_final INT,
    vegetation TEXT(255) COLLATE NOCASE,
    growth_rate DOUBLE,
    cs_removed DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B3_4 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    clt_id_final INT,
    vegetation TEXT(255) COLLATE NOCASE,
    dead_wood_new DOUBLE,
    dead_wood_old DOUBLE,
    time_period SMALLINT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B3_5 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    clt_id_final INT,
    time_period SMALLINT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B4_1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    land_type_id_initial INT,
    clt_id_init INT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    clt_id_final INT,
    area_rich DOUBLE,
    area_poor DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_3B4_2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    land_type_id_initial INT,
    clt_id_init INT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    clt_id_final INT,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_3B4_3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    land_type_id_initial INT,
    clt_id_init INT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    clt_id_final INT,
    extracted_peat DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_3B4_4 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    clt_id_init INT,
    clt_id_final INT,
    area_rich DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_3B4_5 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    land_type_id_initial INT,
    clt_id_init INT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    clt_id_final INT,
    area_rich DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_3B4_6 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    land_type_id_initial INT,
    clt_id_init INT,
    clt_id_final INT,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_3B5_1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    clt_id_final INT,
    inventory_id INT,
    area DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B5_2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    clt_id_final INT,
    inventory_id INT,
    growth_rate DOUBLE,
    cs_removed DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B5_2_GL (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    vegetation TEXT(255) COLLATE NOCASE,
    clt_id_final INT,
    growth_rate DOUBLE,
    cs_removed DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B5_3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    clt_id_final INT,
    inventory_id INT,
    vegetation TEXT(255) COLLATE NOCASE,
    dead_wood_new DOUBLE,
    dead_wood_old DOUBLE,
    time_period SMALLINT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B5_4 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    clt_id_final INT,
    inventory_id INT,
    time_period SMALLINT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B6_1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    clt_id_final INT,
    growth_rate DOUBLE,
    cs_removed DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B6_1_GL (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    vegetation TEXT(255) COLLATE NOCASE,
    clt_id_init INT,
    clt_id_final INT,
    growth_rate DOUBLE,
    cs_removed DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B6_2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    clt_id_final INT,
    time_period SMALLINT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B6_3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    clt_id_init INT,
    inventory_id INT,
    clt_id_final INT,
    area DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3B_AAT (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3B_AET (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3C1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    land_type_id_final INT,
    land_type_custom_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    land_type_id_initial INT,
    area DOUBLE,
    fuel_mass DOUBLE,
    comb_factor DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    burning_type_id INT,
    inventory_id INT
);
CREATE TABLE worksheet_3C1_1 (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3C1_2 (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3C1_3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    description MEMO COLLATE NOCASE,
    amount DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    burning_type_id INT
);
CREATE TABLE worksheet_3C1_3_data (
    record_id INT,
    gas_id SMALLINT,
    ef_value DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3C1_data (
    record_id INT,
    gas_id SMALLINT,
    ef_value DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_3C2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    land_type_id INT,
    custom_land_type_id INT,
    gas_id SMALLINT,
    amount DOUBLE,
    q_nk TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE,
    inventory_id INT,
    lime_type TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_3C3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    land_type_id INT,
    custom_land_type_id INT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    amount DOUBLE,
    q_nk TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3C4_1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    emission_type_id INT,
    fertilizer_id INT,
    gas_id SMALLINT,
    amount DOUBLE,
    q_nk TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3C4_2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    land_type_id_final INT,
    land_type_custom_id INT,
    ef_value DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_3C4_3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    input_type_id INT,
    gas_id SMALLINT,
    q_nk TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3C5 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    land_type_id_final INT,
    land_type_custom_id INT,
    f_sn DOUBLE,
    f_on DOUBLE,
    f_prp DOUBLE,
    f_cr DOUBLE,
    f_som DOUBLE,
    frac_leach DOUBLE,
    ef_value5 DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk2 TEXT(255) COLLATE NOCASE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    frac_gasf DOUBLE,
    frac_gasm DOUBLE,
    ef_value4 DOUBLE,
    e_nk1 TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_3C5_1 (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3C5_2 (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3C6_1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    actvt_data_id INT,
    gas_id SMALLINT,
    q_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    s DOUBLE,
    nitrogen_fraction DOUBLE,
    ef_value DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_3C6_2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    q_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE,
    actvt_data_id INT,
    gas_id SMALLINT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    s DOUBLE,
    nitrogen_fraction DOUBLE,
    ef_value DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_3C7 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    land_type_id_final INT,
    land_type_custom_id INT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    rice_ecosys_id INT,
    area DOUBLE,
    cult_period DOUBLE,
    ef_c DOUBLE,
    sfw DOUBLE,
    sfp DOUBLE,
    roa DOUBLE,
    cfoa DOUBLE,
    sfsr DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_3D1_afa (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3D1_data (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    hwp_year SMALLINT,
    rw_prod DOUBLE,
    country_code TEXT(255) COLLATE NOCASE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    rw_imp DOUBLE,
    rw_exp DOUBLE,
    sw_imp DOUBLE,
    wbp_imp DOUBLE,
    pp_imp DOUBLE,
    wp_imp DOUBLE,
    chips_imp DOUBLE,
    char_imp DOUBLE,
    res_imp DOUBLE,
    sw_prod DOUBLE,
    sw_exp DOUBLE,
    wbp_prod DOUBLE,
    wbp_exp DOUBLE,
    oir_prod DOUBLE,
    pp_prod DOUBLE,
    pp_exp DOUBLE,
    ir_prod DOUBLE,
    ir_imp DOUBLE,
    ir_exp DOUBLE,
    chips_exp DOUBLE,
    res_exp DOUBLE,
    wp_exp DOUBLE,
    char_exp DOUBLE,
    oir_imp DOUBLE,
    oir_exp DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_3D1_pa (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3D1_results (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3D1_sca (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3D1_v1a (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3D1_v1b (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3D1_v2a (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3D1_v2b (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3D1_v3 (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3D1_v4 (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_3D1_v5 (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_4A_calc (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_4A_calc_base (
    process_start INT,
    country_code TEXT(255) COLLATE NOCASE,
    component_id INT
);
CREATE TABLE worksheet_4A_deposit (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    w_year SMALLINT,
    sludge DOUBLE,
    documentation MEMO COLLATE NOCASE,
    country_code TEXT(255) COLLATE NOCASE,
    food DOUBLE,
    garden DOUBLE,
    paper DOUBLE,
    wood DOUBLE,
    textile DOUBLE,
    nappies DOUBLE,
    inert DOUBLE,
    ad DOUBLE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_4A_hwp (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_4A_industrial (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    gdp DOUBLE,
    waste_gen_rate DOUBLE,
    perc_to_swds DOUBLE,
    country_code TEXT(255) COLLATE NOCASE,
    w_year SMALLINT,
    total_industrial DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_4A_industrial_base (
    country_code TEXT(255) COLLATE NOCASE,
    gdp DOUBLE,
    waste_gen_rate DOUBLE,
    perc_to_swds DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_4A_MCF (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    w_composition_type_id INT,
    w_year SMALLINT,
    swds1_dist DOUBLE,
    swds2_dist DOUBLE,
    swds3_dist DOUBLE,
    swds4_dist DOUBLE,
    swds5_dist DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_4A_mcf_base (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    w_composition_type_id INT,
    swds1_mcf DOUBLE,
    swds2_mcf DOUBLE,
    swds3_mcf DOUBLE,
    swds4_mcf DOUBLE,
    swds5_mcf DOUBLE,
    swds1_dist DOUBLE,
    swds2_dist DOUBLE,
    swds3_dist DOUBLE,
    swds4_dist DOUBLE,
    swds5_dist DOUBLE,
    doc_mcf TEXT(255) COLLATE NOCASE,
    doc_dist TEXT(255) COLLATE NOCASE,
    country_code TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_4A_MSW (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    population DOUBLE,
    waste_per_capita DOUBLE,
    perc_to_swds DOUBLE,
    food DOUBLE,
    garden DOUBLE,
    paper DOUBLE,
    wood DOUBLE,
    textile DOUBLE,
    nappies DOUBLE,
    other DOUBLE,
    country_code TEXT(255) COLLATE NOCASE,
    w_year SMALLINT,
    total_msw DOUBLE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_4A_msw_base (
    country_code TEXT(255) COLLATE NOCASE,
    population DOUBLE,
    waste_per_capita DOUBLE,
    perc_to_swds DOUBLE,
    food DOUBLE,
    garden DOUBLE,
    paper DOUBLE,
    wood DOUBLE,
    textile DOUBLE,
    nappies DOUBLE,
    other DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_4A_recovery (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    w_year SMALLINT,
    recovery DOUBLE,
    documentation MEMO COLLATE NOCASE,
    country_code TEXT(255) COLLATE NOCASE,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_4A_results (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    w_year SMALLINT,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_4A_storedC (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_4B (
    record_id INT,
    gas_id SMALLINT,
    ef_value DOUBLE,
    recovered_ch4 DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_4B_base (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    country_code TEXT(255) COLLATE NOCASE,
    bio_treatment_type_id INT,
    waste_composition_type TEXT(255) COLLATE NOCASE,
    waste_component TEXT(255) COLLATE NOCASE,
    waste_basis_id INT,
    amount DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_4C1_1 (
    record_id INT,
    gas_id SMALLINT,
    dry_matter_content DOUBLE,
    carbon_fraction DOUBLE,
    carbon_fraction_fossil DOUBLE,
    factor DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_4C1_1_base (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    composition_type_custom TEXT(60) COLLATE NOCASE,
    component_custom TEXT(60) COLLATE NOCASE,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    composition_type_id INT,
    component_id INT,
    amount_incinerated DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_4C1_2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    waste_type TEXT(255) COLLATE NOCASE,
    fixed YESNO,
    amount_incinerated DOUBLE,
    carbon_content DOUBLE,
    oxidation_factor DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_4C1_3 (
    a_nk TEXT(255) COLLATE NOCASE,
    amount DOUBLE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_4C2 (
    record_id INT,
    gas_id SMALLINT,
    dm_content DOUBLE,
    dm_c_fraction DOUBLE,
    fossil_c_fraction DOUBLE,
    factor DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_4C2_1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    population DOUBLE,
    p_fract DOUBLE,
    msw_p DOUBLE,
    b_fract DOUBLE,
    day DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_4C2_2 (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_4C2_base (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    composition_type_custom TEXT(60) COLLATE NOCASE,
    component_custom TEXT(60) COLLATE NOCASE,
    waste_composition_type_id INT,
    waste_component_id INT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    amount DOUBLE,
    a_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_4D1_EF (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    custom_name TEXT(255) COLLATE NOCASE,
    ef_id INT,
    system_type TEXT(255) COLLATE NOCASE,
    custom_comment TEXT(255) COLLATE NOCASE,
    b0 DOUBLE,
    mcf DOUBLE,
    documentation MEMO COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE,
    gas_id SMALLINT,
    a_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_4D1_eff1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    ef_value DOUBLE,
    ww_plants DOUBLE,
    e_nk TEXT(255) COLLATE NOCASE,
    inventory_id INT,
    population DOUBLE,
    protein DOUBLE,
    f_npr DOUBLE,
    f_noncon DOUBLE,
    f_indcom DOUBLE,
    n_sludge DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_4D1_eff2 (
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);
CREATE TABLE worksheet_4D1_Emissions (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    tow_id INT,
    ef_id INT,
    Ui DOUBLE,
    Tij DOUBLE,
    sludge DOUBLE,
    recovery DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_4D1_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    country_code TEXT(3) COLLATE NOCASE,
    gas_id SMALLINT,
    income_group TEXT(60) COLLATE NOCASE,
    treatment_type TEXT(60) COLLATE NOCASE,
    Ui DOUBLE,
    TiJ DOUBLE,
    ef_value DOUBLE,
    tow DOUBLE,
    sludge DOUBLE,
    recovery DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_4D1_Tow (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    region TEXT(255) COLLATE NOCASE,
    tow_id INT,
    population DOUBLE,
    bod DOUBLE,
    i_factor DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    gas_id SMALLINT,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_4D2_1 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    sector TEXT(255) COLLATE NOCASE,
    sector_id INT,
    product TEXT(255) COLLATE NOCASE,
    ww_generated DOUBLE,
    cod DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_4D2_2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    treatment_type TEXT(255) COLLATE NOCASE,
    b0 DOUBLE,
    mcf DOUBLE,
    treatment_type_id INT,
    documentation MEMO COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_4D2_3 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    sludge_removed DOUBLE,
    recovered DOUBLE,
    documentation MEMO COLLATE NOCASE,
    sector_id INT,
    treatment_type_id INT,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_4D2_t2 (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    country_code TEXT(3) COLLATE NOCASE,
    gas_id SMALLINT,
    sector TEXT(60) COLLATE NOCASE,
    treatment_type TEXT(80) COLLATE NOCASE,
    ef_value DOUBLE,
    tow DOUBLE,
    sludge_removed DOUBLE,
    recovered DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(2) COLLATE NOCASE DEFAULT '',
    e_nk TEXT(2) COLLATE NOCASE DEFAULT ''
);
CREATE TABLE worksheet_calculation_type (
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    worksheet TEXT(255) COLLATE NOCASE,
    calculation_type_id INT,
    country_code TEXT(255) DEFAULT '000' COLLATE NOCASE
);
CREATE TABLE worksheet_other (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    source TEXT(255) COLLATE NOCASE,
    activity DOUBLE,
    activity_unit TEXT(255) COLLATE NOCASE,
    ef_value DOUBLE,
    documentation MEMO COLLATE NOCASE,
    a_nk TEXT(255) COLLATE NOCASE,
    e_nk TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_reduction (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    captured DOUBLE,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    gas_id SMALLINT,
    reduced DOUBLE,
    documentation MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_ref_approach (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    fuel_id SMALLINT,
    prod DOUBLE,
    import DOUBLE,
    export DOUBLE,
    bunkers DOUBLE,
    stock_change DOUBLE,
    conv_factor DOUBLE,
    carbon_content DOUBLE,
    fraction_oxidised DOUBLE,
    documentation MEMO COLLATE NOCASE,
    inventory_id INT,
    unit TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_ref_approach_auxiliary (
    record_id INTEGER PRIMARY KEY AUTOINCREMENT,
    inventory_id INT,
    fuel_id SMALLINT,
    estimated_quantities DOUBLE,
    conversion_factor DOUBLE,
    carbon_content DOUBLE,
    documentation MEMO COLLATE NOCASE,
    unit TEXT(255) COLLATE NOCASE
);
CREATE TABLE worksheet_remark (
    inventory_id INT,
    worksheet TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE,
    remark MEMO COLLATE NOCASE
);
CREATE TABLE worksheet_remark_ext (
    remark MEMO COLLATE NOCASE,
    inventory_id INT,
    country_code TEXT(255) COLLATE NOCASE,
    worksheet TEXT(255) COLLATE NOCASE,
    ipcc_code TEXT(15) COLLATE NOCASE
);

-- The four saved queries of the Access database, as views (columns as their callers read them).
CREATE VIEW convert_query AS
SELECT DISTINCT p.ipcc_code AS ipcc_code, p.ipcc_name AS ipcc_name, p.ipcc_ord AS ipcc_ord, a.gas_id AS gas_id,
       g.formulae AS formulae,
       COALESCE((SELECT uc.factor FROM unit_convert uc WHERE uc.unit_id_from = a.em_unit_id AND uc.unit_id_to = 40), 1.0) AS unit_factor,
       v.gwp_value AS gwp_value, v.gwp_type_id AS gwp_type_id
FROM prilanix p
     INNER JOIN ipcc_gas_ass a ON a.ipcc_code = p.ipcc_code
     INNER JOIN gas g ON g.gas_id = a.gas_id
     INNER JOIN gwp_value v ON v.gas_id = a.gas_id;
CREATE VIEW qCustomLandTypes AS
SELECT 1 AS lt_id, ID, country_code, custom_name FROM custom_forest_land_type
UNION ALL SELECT 2, ID, country_code, custom_name FROM custom_cropland_type
UNION ALL SELECT 3, ID, country_code, custom_name FROM custom_grassland_type
UNION ALL SELECT 4, ID, country_code, custom_name FROM custom_wetland_type
UNION ALL SELECT 5, ID, country_code, custom_name FROM custom_settlement_type
UNION ALL SELECT 6, ID, country_code, custom_name FROM custom_other_land_type;
CREATE VIEW q_cl_carbon_fraction_of_dry_matter AS
SELECT cf.climate_domain_id AS climate_domain_id, cr.id AS climate_region_id, cf.part_of_tree AS part_of_tree,
       cf.[fraction] AS [fraction], cf.[interval] AS [interval], cf.[reference] AS [reference]
FROM cl_carbon_fraction cf INNER JOIN cl_climate_region cr ON cr.domain_id = cf.climate_domain_id;
CREATE VIEW q_cl_above_ground_biomass AS
SELECT a.eco_zone_id AS eco_zone_id, z.[zone] AS [zone], ce.clim_region_id AS clim_region_id, a.region_id AS region_id,
       r.region_name AS region_name, a.continent_type_id AS continent_type_id, ct.[type] AS [type],
       a.[value] AS [value], a.[interval] AS [interval]
FROM cl_above_ground_biomass a
     INNER JOIN cl_eco_zone z ON z.id = a.eco_zone_id
     INNER JOIN ass_clim_region_eco_zone ce ON ce.eco_zone_id = a.eco_zone_id
     LEFT JOIN region r ON r.region_id = a.region_id
     LEFT JOIN cl_continent_type ct ON ct.id = a.continent_type_id;
