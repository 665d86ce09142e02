-- Schema and seed of the workstation database (BaseData\ATf.db3), made by the build with sqlite3.
-- Tables mapped by 008's entities (EF Core), then the tables read through raw SQL.
CREATE TABLE ecgreport (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    pid TEXT, name TEXT, gender TEXT, age INTEGER, ageUnit TEXT,
    examinationCategory INTEGER, examinationItem INTEGER, examinationDoctor TEXT, examinationTime TEXT,
    hospitalSection TEXT, ward TEXT, bedNo TEXT, birthdate TEXT, patientSource TEXT,
    applicationNo TEXT, applicationDept TEXT, applicationDoctor TEXT, applicationTime TEXT,
    height INTEGER, weight REAL, bloodPressure TEXT, hospitalNo TEXT, examinationDept TEXT,
    examinationRoom TEXT, examinationPurpose TEXT, clinicalDiagnosis TEXT, race TEXT, drug TEXT,
    prevDiag TEXT, fileName TEXT, filePath TEXT, checkStatus INTEGER, isDeleted INTEGER
);
CREATE TABLE ecgdiagnosis (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    rid INTEGER NOT NULL, hr INTEGER, p INTEGER, rr INTEGER, pr INTEGER, qrs INTEGER, qt INTEGER, qtc INTEGER,
    pAxis INTEGER, qrsAxis INTEGER, tAxis INTEGER, rv5 REAL, sv1 REAL,
    pBegin INTEGER, pEnd INTEGER, qBegin INTEGER, sEnd INTEGER, tBegin INTEGER, tEnd INTEGER,
    minnesotaCode TEXT, diagnosticResult TEXT, diagnosticDoctor TEXT, diagnosticTime TEXT, loginUser TEXT,
    startMs INTEGER, lead INTEGER, speed REAL, limbGain REAL, chestGain REAL, autoGainFlag INTEGER,
    layout TEXT, templateSpeed REAL, templateGain REAL, templateIndex TEXT, templatePos TEXT, verify INTEGER
);
CREATE TABLE user (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    username TEXT, password TEXT, realname TEXT, sign INTEGER, enabled INTEGER,
    introduction TEXT, signature TEXT, createTime TEXT, updateTime TEXT
);
CREATE TABLE basedict (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    category TEXT, label TEXT, value TEXT, sort INTEGER NOT NULL
);
CREATE TABLE log (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    type TEXT, title TEXT, remote_addr TEXT, request_uri TEXT, method TEXT, parameters TEXT,
    exception TEXT, operate_date TEXT, duration TEXT, userId TEXT, result TEXT
);
CREATE TABLE advancefeature (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    name TEXT, isEnable INTEGER
);
CREATE TABLE CASE_BASECODE (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    LANGID TEXT, PARENTID INTEGER, BASECODE INTEGER, EXPLAIN TEXT, PINYIN TEXT, STATUS INTEGER
);
CREATE TABLE level_0 (
    caseId INTEGER PRIMARY KEY, name TEXT, title TEXT
);
CREATE TABLE level_1 (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    caseId INTEGER, parentId INTEGER, lcid TEXT, number INTEGER, title TEXT, explain TEXT, pinyin TEXT, typeMdt INTEGER
);

-- One account of each kind (sign 0 super admin, 1 admin, 2 user); password 123456 (ClientKey.GetMD5).
INSERT INTO user (username, password, realname, sign, enabled, createTime, updateTime) VALUES
    ('superadmin', 'e10adc3949ba59abbe56e057f20f883e', 'Super Admin', 0, 1, '2026-01-01 00:00:00', '2026-01-01 00:00:00'),
    ('admin1', 'e10adc3949ba59abbe56e057f20f883e', 'Admin', 1, 1, '2026-01-01 00:00:00', '2026-01-01 00:00:00'),
    ('doctor', 'e10adc3949ba59abbe56e057f20f883e', 'Doctor', 2, 1, '2026-01-01 00:00:00', '2026-01-01 00:00:00');

-- The advanced features that SoftwareSettings switches (its check boxes chkBox<name>).
INSERT INTO advancefeature (name, isEnable) VALUES
    ('VCG', 0), ('FCG', 0), ('TVCG', 0), ('HRV', 0), ('VLP', 0), ('QTD', 0), ('RhythmAnalysis', 0);

-- Case phrases for the diagnosis picker.
INSERT INTO level_0 (caseId, name, title) VALUES (1, 'Rhythm', '心律'), (2, 'RhythmEn', 'Rhythm');
INSERT INTO level_1 (caseId, parentId, lcid, number, title, explain, pinyin, typeMdt) VALUES
    (101, 1, 'Chinese_Simplified', 1, '窦性心律', '窦性心律', 'dxxl', 1),
    (102, 1, 'Chinese_Simplified', 2, '正常心电图', '正常心电图', 'zcxdt', 1),
    (201, 2, 'English_United_States', 1, 'Sinus rhythm', 'Sinus rhythm', '', 1),
    (202, 2, 'English_United_States', 2, 'Normal ECG', 'Normal ECG', '', 1);
