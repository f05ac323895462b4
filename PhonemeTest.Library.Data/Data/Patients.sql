-- Schema of the patient database Patients.sdf (SQLite, as the SQL Server Compact stand-in opens it).
-- Deleting a patient deletes its sessions, and deleting a session deletes its data.
CREATE TABLE DBVersion (
    SchemaVersion int NOT NULL
);
INSERT INTO DBVersion (SchemaVersion) VALUES (100);

CREATE TABLE Patient (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    CreationDate datetime,
    PatientNumber nvarchar(100),
    FirstName nvarchar(100),
    LastName nvarchar(100),
    Gender int,
    DateOfBirth datetime,
    Address1 nvarchar(100),
    Address2 nvarchar(100),
    City nvarchar(100),
    PostalCode nvarchar(100),
    HomePhone nvarchar(100),
    WorkPhone nvarchar(100),
    Email nvarchar(100),
    GuidString nvarchar(100),
    LastSessionId int
);

CREATE TABLE Session (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    fkPatientId int NOT NULL REFERENCES Patient (Id) ON DELETE CASCADE,
    CreationDate datetime
);

CREATE TABLE SessionData (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    fkSessionId int NOT NULL REFERENCES Session (Id) ON DELETE CASCADE,
    Data image
);
