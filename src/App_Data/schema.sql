CREATE TABLE IF NOT EXISTS companys (id INTEGER PRIMARY KEY, name TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS departments (id INTEGER PRIMARY KEY, company_id INTEGER, name TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS classrooms (id INTEGER PRIMARY KEY, company_id INTEGER, department_id INTEGER, name TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS users (id INTEGER PRIMARY KEY, username TEXT NOT NULL, password TEXT, role INTEGER, company_id INTEGER);
CREATE TABLE IF NOT EXISTS userdepts (id INTEGER PRIMARY KEY, company_id INTEGER, user_id INTEGER, department_id INTEGER);
CREATE TABLE IF NOT EXISTS domainconfigs (id INTEGER PRIMARY KEY, domain_name TEXT, ip_address TEXT);
CREATE TABLE IF NOT EXISTS ipcameraconfigs (id INTEGER PRIMARY KEY, company_id INTEGER, department_id INTEGER, classroom_id INTEGER, camera_name TEXT NOT NULL, camera_ip TEXT, record_path TEXT);
-- user sa, password sa (SHA-256 in Base64)
INSERT OR IGNORE INTO users VALUES (1, 'sa', 'TPaCmqk3KOjzyX35E/sb+pX+WBDikzoFlD+DEqmNnPI=', 0, 0);
