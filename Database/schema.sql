-- The tables and columns that the library uses, in their plainest form, with no rows.
-- Master ids are varchar: the code reads them with GetString.
CREATE TABLE login_master (user_name varchar(50), password varchar(50), category varchar(50), block bit);
CREATE TABLE category_master (category_id varchar(10), category_name varchar(100), category_comm varchar(50));
CREATE TABLE city_master (city_id varchar(10), city_name varchar(100), country_id varchar(10));
CREATE TABLE country_master (country_id varchar(10), country_name varchar(100));
CREATE TABLE currency_master (currency_id varchar(10), currency_name varchar(100), currency_symbol varchar(10));
CREATE TABLE origin_master (origin_id varchar(10), origin_name varchar(100), origin_code varchar(20));
CREATE TABLE purchaser_master (purchaser_id varchar(10), purchaser_name varchar(100), purchaser_code varchar(20));
CREATE TABLE seive_master (seive_id varchar(10), seive_name varchar(100));
CREATE TABLE stonetype_master (stonetype_id varchar(10), stonetype_name varchar(100), stonetype_code varchar(20));
CREATE TABLE tbl_settings (setting_id int, setting_date_format int, setting_page_limit int);
CREATE TABLE tbl_users (user_id int, username varchar(50), user_fullname varchar(100), user_firstname varchar(50),
    user_lastname varchar(50), user_phone varchar(30), user_fax varchar(30), user_email varchar(100), user_status int,
    user_disable_date datetime, account_last_login datetime, user_groups varchar(100));
CREATE TABLE tbl_groups (group_id int, group_permissions varchar(48));
