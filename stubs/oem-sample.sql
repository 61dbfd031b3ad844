-- Sample data for the OEM client library stand-in (stubs/OemClientLibrary): one table per view
-- call. Make the file and point the stand-in at it:
--   sqlite3 /tmp/oem.db < stubs/oem-sample.sql
--   export OEM_STUB_DB=/tmp/oem.db
-- Operators (id, name, password): 1 System Engineer / engineer, 2 Site Manager / manager,
-- 3 Reception / reception.
CREATE TABLE Operators (OperatorID INTEGER PRIMARY KEY, Name TEXT, Password TEXT, Level INTEGER);
INSERT INTO Operators VALUES (1, 'System Engineer', 'engineer', 3), (2, 'Site Manager', 'manager', 2), (3, 'Reception', 'reception', 1);

CREATE TABLE Departments (DepartmentID INTEGER PRIMARY KEY, Name TEXT);
INSERT INTO Departments VALUES (1, 'Sales'), (2, 'Workshop'), (3, 'Office');

CREATE TABLE Doors (DoorID INTEGER PRIMARY KEY, Name TEXT, Address INTEGER, Synchronising INTEGER);
INSERT INTO Doors VALUES (1, 'Front entrance', 1001, 0), (2, 'Goods in', 1002, 0), (3, 'Server room', 1003, 1);

CREATE TABLE DoorGroups (DoorGroupID INTEGER PRIMARY KEY, Name TEXT, DoorIDs TEXT);
INSERT INTO DoorGroups VALUES (1, 'Ground floor', '1,2'), (2, 'Secure', '3');

CREATE TABLE Timezones (TimezoneID INTEGER PRIMARY KEY, Name TEXT);
INSERT INTO Timezones VALUES (1, 'Working hours'), (2, 'Any time');

CREATE TABLE TimezoneBlocks (TimezoneID INTEGER, Day TEXT, StartTime TEXT, EndTime TEXT);
INSERT INTO TimezoneBlocks VALUES (1, 'Mon', '08:00', '18:00'), (1, 'Tue', '08:00', '18:00'), (1, 'Wed', '08:00', '18:00'),
  (1, 'Thu', '08:00', '18:00'), (1, 'Fri', '08:00', '17:00'), (2, 'Every day', '00:00', '24:00');

CREATE TABLE AccessLevels (AccessLevelID INTEGER PRIMARY KEY, Name TEXT);
INSERT INTO AccessLevels VALUES (1, 'Staff'), (2, 'All areas');

CREATE TABLE AccessLevelDetails (AccessLevelID INTEGER, DoorID INTEGER, TimezoneID INTEGER);
INSERT INTO AccessLevelDetails VALUES (1, 1, 1), (1, 2, 1), (2, 1, 2), (2, 2, 2), (2, 3, 2);

CREATE TABLE Users (UserID INTEGER PRIMARY KEY, FirstName TEXT, Surname TEXT, DepartmentID INTEGER, Picture BLOB);
INSERT INTO Users VALUES
  (1, 'Ann', 'Archer', 1, X'89504E470D0A1A0A0000000D494844520000001000000010080200000090916836000000224944415478DA63F880044E6868C0112E718641A8811845C8E28351C3683C0C0A0D001FF2F41090BD454A0000000049454E44AE426082'),
  (2, 'Bob', 'Baker', 2, X'89504E470D0A1A0A0000000D4948445200000010000000100802000000909168360000001C4944415478DA63F845226018E41A34A24E6045A31AE8AB6188A62500BCE5851F452641B20000000049454E44AE426082'),
  (3, 'Cat', 'Carter', 3, NULL);

CREATE TABLE UserAccessLevels (UserID INTEGER, AccessLevelID INTEGER);
INSERT INTO UserAccessLevels VALUES (1, 1), (2, 1), (3, 2);

CREATE TABLE UserIndividualAccess (UserID INTEGER, DoorID INTEGER, TimezoneID INTEGER);
INSERT INTO UserIndividualAccess VALUES (2, 3, 1);

CREATE TABLE CardTypes (CardTypeID INTEGER PRIMARY KEY, Name TEXT);
INSERT INTO CardTypes VALUES (1, 'Proximity card'), (2, 'Key fob');

CREATE TABLE CardTemplates (CardTemplateID INTEGER PRIMARY KEY, Name TEXT);
INSERT INTO CardTemplates VALUES (1, 'Staff badge'), (2, 'Visitor badge');

CREATE TABLE Cards (CardNumber INTEGER PRIMARY KEY, UserID INTEGER, CardTypeID INTEGER);
INSERT INTO Cards VALUES (10001, 1, 1), (10002, 1, 2), (10003, 2, 1), (10004, 3, 1);

CREATE TABLE CustomDayTypes (CustomDayTypeID INTEGER PRIMARY KEY, Name TEXT);
INSERT INTO CustomDayTypes VALUES (1, 'Bank holiday'), (2, 'Shutdown');

CREATE TABLE CustomDays (Date TEXT, CustomDayTypeID INTEGER);
INSERT INTO CustomDays VALUES ('2026-12-25', 1), ('2026-12-28', 2);

CREATE TABLE IoBoards (IoBoardID INTEGER PRIMARY KEY, Name TEXT);
INSERT INTO IoBoards VALUES (1, 'Plant room board');

CREATE TABLE IoBoardInputs (IoBoardID INTEGER, InputNumber INTEGER, Name TEXT);
INSERT INTO IoBoardInputs VALUES (1, 1, 'Fire alarm'), (1, 2, 'Door contact');

CREATE TABLE IoBoardOutputs (IoBoardID INTEGER, OutputNumber INTEGER, Name TEXT);
INSERT INTO IoBoardOutputs VALUES (1, 1, 'Siren'), (1, 2, 'Beacon');

CREATE TABLE ReportGroups (ReportGroupID INTEGER PRIMARY KEY, Name TEXT);
INSERT INTO ReportGroups VALUES (1, 'Daily'), (2, 'Security');

CREATE TABLE TimesheetUsersDetail (Year INTEGER, UserID INTEGER, Hours REAL);
INSERT INTO TimesheetUsersDetail VALUES (2025, 1, 1650.5), (2026, 1, 1702.0), (2026, 2, 1588.25);

CREATE TABLE OemSettings (Setting TEXT);
INSERT INTO OemSettings VALUES ('AllowUserEdits=true'), ('EventRetentionDays=90');
