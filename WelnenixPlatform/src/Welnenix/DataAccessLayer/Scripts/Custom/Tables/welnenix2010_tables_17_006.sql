-- The tables of a new practice database: the columns that the program reads and writes.
CREATE TABLE [dbo].[CalvaRo Version] (
    [Version] varchar(10) NOT NULL
)
GO
CREATE TABLE [dbo].[NDCWelnenix Version] (
    [Version] varchar(10) NOT NULL
)
GO
CREATE TABLE [dbo].[Practice] (
    [Print Report Header] smallint NOT NULL DEFAULT 0
)
GO
INSERT INTO [dbo].[Practice] ([Print Report Header]) VALUES (0)
GO
CREATE TABLE [dbo].[Practice Setting] (
    [Setting ID] int NOT NULL PRIMARY KEY,
    [Value] varchar(255) NOT NULL DEFAULT ''
)
GO
CREATE TABLE [dbo].[Login History] (
    [Unique ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [User Code] varchar(20) NOT NULL,
    [Login Date] datetime NOT NULL DEFAULT GETDATE(),
    [Success] smallint NOT NULL DEFAULT 0,
    [Machine] varchar(64) NOT NULL DEFAULT ''
)
GO
CREATE TABLE [dbo].[Font Setting] (
    [Report Type] int NOT NULL,
    [Report Section] int NOT NULL,
    [Rpt Font Face] varchar(32) NOT NULL DEFAULT '',
    [Rpt Font Itlc] smallint NOT NULL DEFAULT 0,
    [Rpt Font Char] smallint NOT NULL DEFAULT 0,
    PRIMARY KEY ([Report Type], [Report Section])
)
GO
CREATE TABLE [dbo].[ObjectStorage] (
    [Id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Class] varchar(100) NOT NULL,
    [Name] varchar(255) NOT NULL,
    [Owner] varchar(20) NOT NULL DEFAULT '',
    [LastUpdateUser] varchar(20) NOT NULL DEFAULT '',
    [LastUpdated] datetime NULL,
    [Data] nvarchar(max) NULL
)
GO
CREATE TABLE [dbo].[Insurance] (
    [Code] varchar(5) NOT NULL PRIMARY KEY,
    [Name] varchar(60) NOT NULL DEFAULT '',
    [Type] int NOT NULL DEFAULT 0,
    [Category] varchar(5) NOT NULL DEFAULT '',
    [DiagnosisCodeSet] varchar(10) NULL,
    [DiagnosisCodeSetOverrideDate] datetime NULL
)
GO
CREATE TABLE [dbo].[Diagnosis] (
    [Code] varchar(8) NOT NULL PRIMARY KEY,
    [Inactive] smallint NOT NULL DEFAULT 0,
    [Description] varchar(60) NOT NULL DEFAULT '',
    [ICD9] varchar(10) NULL,
    [ICD9Description] varchar(255) NULL,
    [ICD10] varchar(10) NULL,
    [ICD10Description] varchar(255) NULL,
    [Graphics Category] int NOT NULL DEFAULT 0
)
GO
CREATE TABLE [dbo].[Guarantor] (
    [Code] varchar(12) NOT NULL PRIMARY KEY,
    [Last Name] varchar(30) NOT NULL DEFAULT '',
    [First Name] varchar(30) NOT NULL DEFAULT '',
    [Middle Initial] varchar(1) NOT NULL DEFAULT '',
    [Home Email] varchar(60) NOT NULL DEFAULT '',
    [Work Email] varchar(60) NOT NULL DEFAULT ''
)
GO
CREATE TABLE [dbo].[Patient] (
    [Chart Number] varchar(12) NOT NULL PRIMARY KEY,
    [Last Name] varchar(30) NOT NULL DEFAULT '',
    [First Name] varchar(30) NOT NULL DEFAULT '',
    [Middle Initial] varchar(1) NOT NULL DEFAULT '',
    [Home Email] varchar(60) NOT NULL DEFAULT '',
    [Work Email] varchar(60) NOT NULL DEFAULT '',
    [Guarantor] varchar(12) NULL,
    [Patient Code] varchar(5) NOT NULL DEFAULT '',
    [Patient Type] varchar(5) NOT NULL DEFAULT '',
    [Hold Code] varchar(5) NOT NULL DEFAULT '',
    [Collection Status] varchar(5) NOT NULL DEFAULT ''
)
GO
CREATE TABLE [dbo].[Patient Image] (
    [Unique ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Chart Number] varchar(12) NOT NULL,
    [Name] varchar(60) NOT NULL DEFAULT '',
    [Image Date] datetime NOT NULL DEFAULT GETDATE(),
    [Image Size] int NOT NULL DEFAULT 0,
    [Dimensions] varchar(20) NOT NULL DEFAULT '',
    [Image] varbinary(max) NULL
)
GO
CREATE TABLE [dbo].[EDI Receiver] (
    [Code] varchar(10) NOT NULL PRIMARY KEY,
    [Name] varchar(60) NOT NULL DEFAULT '',
    [Submitter ID 1] varchar(60) NOT NULL DEFAULT '',
    [Submit Password 1] varchar(60) NOT NULL DEFAULT '',
    [URL] varchar(255) NOT NULL DEFAULT ''
)
GO
CREATE TABLE [dbo].[Remittance List] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Amount] varchar(20) NULL,
    [Date] varchar(30) NULL,
    [AccountNo] varchar(30) NULL,
    [InternalMemo] varchar(255) NULL,
    [CustomerMessage] varchar(255) NULL,
    [ConfirmationId] varchar(60) NULL,
    [ePayMethod] varchar(30) NULL,
    [ccType] varchar(30) NULL,
    [TransactionType] varchar(30) NULL,
    [MakedActNum] varchar(30) NULL,
    [AccountNumber] varchar(30) NULL,
    [CheckNumber] varchar(30) NULL
)
GO
CREATE TABLE [dbo].[Provider] (
    [Code] varchar(5) NOT NULL PRIMARY KEY,
    [Name] varchar(60) NOT NULL DEFAULT '',
    [Last Name] varchar(30) NOT NULL DEFAULT '',
    [First Name] varchar(30) NOT NULL DEFAULT '',
    [Middle Initial] varchar(1) NOT NULL DEFAULT ''
)
GO
CREATE TABLE [dbo].[Transaction Code] (
    [Code] varchar(8) NOT NULL PRIMARY KEY,
    [Type] int NOT NULL DEFAULT 0
)
GO
-- [Insurance Responsible]: 0 the patient side owes the balance, 1..3 the insurance of that priority.
CREATE TABLE [dbo].[Billing Header] (
    [Billing] int NOT NULL PRIMARY KEY,
    [Chart] varchar(12) NOT NULL,
    [Provider] varchar(5) NOT NULL DEFAULT '',
    [Location] varchar(5) NOT NULL DEFAULT '',
    [Facility] varchar(5) NOT NULL DEFAULT '',
    [Billing Status] varchar(5) NOT NULL DEFAULT '',
    [Collection Status] varchar(5) NOT NULL DEFAULT '',
    [Date Created] datetime NOT NULL DEFAULT GETDATE(),
    [Last Printed] datetime NULL,
    [Insurance Responsible] smallint NOT NULL DEFAULT 0,
    [Bill Insurance] smallint NOT NULL DEFAULT 0,
    [Prim Accept Assign] smallint NOT NULL DEFAULT 0,
    [Sec Accept Assign] smallint NOT NULL DEFAULT 0,
    [Tert Accept Assign] smallint NOT NULL DEFAULT 0,
    [Prim Ins Payment] money NOT NULL DEFAULT 0,
    [Sec Ins Payment] money NOT NULL DEFAULT 0,
    [Tert Ins Payment] money NOT NULL DEFAULT 0
)
GO
-- The insurances of a billing by [Priority] 1 primary, 2 secondary, 3 tertiary.
CREATE TABLE [dbo].[Billing Insurance] (
    [Billing] int NOT NULL,
    [Priority] smallint NOT NULL,
    [Insurance] varchar(5) NOT NULL,
    [Insured Is] int NOT NULL DEFAULT 0,
    [Insured ID] varchar(30) NOT NULL DEFAULT '',
    [Insured Policy] varchar(30) NOT NULL DEFAULT '',
    PRIMARY KEY ([Billing], [Priority])
)
GO
-- A charge line has [Sub Item] 0; its payments and adjustments are the sub items of the same [Item].
CREATE TABLE [dbo].[Billing Detail] (
    [Unique ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Billing] int NOT NULL,
    [Item] int NOT NULL,
    [Sub Item] int NOT NULL DEFAULT 0,
    [Transaction Code] varchar(8) NOT NULL DEFAULT '',
    [Service Date 1] datetime NULL,
    [Units] numeric(10,2) NOT NULL DEFAULT 1,
    [Charge] money NOT NULL DEFAULT 0,
    [Extended] money NOT NULL DEFAULT 0,
    [Provider Code] varchar(5) NOT NULL DEFAULT '',
    [Modifier 1] varchar(2) NOT NULL DEFAULT '',
    [Modifier 2] varchar(2) NOT NULL DEFAULT '',
    [Modifier 3] varchar(2) NOT NULL DEFAULT '',
    [Modifier 4] varchar(2) NOT NULL DEFAULT '',
    [Diagnosis 1] varchar(8) NOT NULL DEFAULT '',
    [Diagnosis 2] varchar(8) NOT NULL DEFAULT '',
    [Diagnosis 3] varchar(8) NOT NULL DEFAULT '',
    [Diagnosis 4] varchar(8) NOT NULL DEFAULT '',
    [Diagnosis 5] varchar(8) NOT NULL DEFAULT '',
    [Diagnosis 6] varchar(8) NOT NULL DEFAULT '',
    [Diagnosis 7] varchar(8) NOT NULL DEFAULT '',
    [Diagnosis 8] varchar(8) NOT NULL DEFAULT '',
    [Diagnosis 9] varchar(8) NOT NULL DEFAULT '',
    [Diagnosis 10] varchar(8) NOT NULL DEFAULT '',
    [Diagnosis 11] varchar(8) NOT NULL DEFAULT '',
    [Diagnosis 12] varchar(8) NOT NULL DEFAULT '',
    [Detail Note] varchar(255) NOT NULL DEFAULT ''
)
GO
CREATE TABLE [dbo].[History Header] (
    [Billing] int NOT NULL,
    [Type] int NOT NULL
)
GO
CREATE TABLE [dbo].[Collection Note] (
    [Billing] int NOT NULL,
    [LastUpdateUser] varchar(20) NOT NULL DEFAULT '',
    [LastUpdateDate] datetime NULL
)
GO
CREATE TABLE [dbo].[Collection Status] (
    [Code] varchar(5) NOT NULL PRIMARY KEY,
    [Description] varchar(60) NOT NULL DEFAULT ''
)
GO
CREATE TABLE [dbo].[Collection Letter Queue] (
    [Chart] varchar(12) NOT NULL,
    [Letter Type] int NOT NULL,
    [Date Added] datetime NOT NULL DEFAULT GETDATE(),
    [Added By] varchar(20) NOT NULL DEFAULT '',
    PRIMARY KEY ([Chart], [Letter Type])
)
GO
CREATE TABLE [dbo].[Collection Assignmnt] (
    [Collection Asgnmt ID] int NOT NULL PRIMARY KEY,
    [Billing] int NOT NULL,
    [User Assigned] varchar(20) NOT NULL DEFAULT '',
    [Chart] varchar(12) NOT NULL DEFAULT '',
    [Responsible Party - Patient] varchar(12) NOT NULL DEFAULT '',
    [Responsible Party - Guarantor] varchar(12) NOT NULL DEFAULT '',
    [Responsible Party - Insurance] varchar(5) NOT NULL DEFAULT '',
    [Responsible Is] int NOT NULL DEFAULT 0,
    [Balance Type] char(1) NOT NULL,
    [Date Assigned] datetime NOT NULL DEFAULT GETDATE(),
    [Assigned By] varchar(20) NOT NULL DEFAULT '',
    [Amount] money NOT NULL DEFAULT 0,
    [Date Completed] datetime NULL,
    [Completed By] varchar(20) NOT NULL DEFAULT '',
    [End Amount] money NOT NULL DEFAULT 0,
    [Complete Reason] int NOT NULL DEFAULT 0,
    [User Reassigned] varchar(20) NOT NULL DEFAULT '',
    [Insurance Responsible] int NOT NULL DEFAULT 0
)
GO
CREATE TABLE [dbo].[Worklist Task] (
    [Work Task ID] int NOT NULL PRIMARY KEY,
    [Billing] int NOT NULL,
    [Balance Type] char(1) NOT NULL,
    [Task Code] varchar(10) NOT NULL DEFAULT '',
    [Date Assigned] datetime NOT NULL DEFAULT GETDATE(),
    [Assigned By] varchar(20) NOT NULL DEFAULT '',
    [Date Due] datetime NULL,
    [Date Completed] datetime NULL,
    [Completed By] varchar(20) NOT NULL DEFAULT ''
)
GO
-- The A/R tool's work tables: one row per open charge line, per user; filled by sp_InsuranceAging / sp_PatientAging.
CREATE TABLE [dbo].[WrkInsuranceAging] (
    [User] varchar(20) NOT NULL,
    [Row Deleted] smallint NOT NULL DEFAULT 0,
    [Billing Num] int NOT NULL,
    [Item] int NOT NULL,
    [Sub Item] int NOT NULL,
    [Detail ID] int NOT NULL,
    [Chart Num] varchar(12) NOT NULL,
    [Last Name] varchar(30) NULL,
    [First Name] varchar(30) NULL,
    [Middle Initial] varchar(1) NULL,
    [BillTotalCharges] money NOT NULL DEFAULT 0,
    [BillTotalPayments] money NOT NULL DEFAULT 0,
    [Full Billing Total] money NOT NULL DEFAULT 0,
    [BillCreated] datetime NULL,
    [LastPrinted] datetime NULL,
    [Provider Code] varchar(5) NULL,
    [Aging Bucket] int NOT NULL,
    [Balance] money NOT NULL DEFAULT 0,
    [Responsible Insurance] varchar(5) NOT NULL,
    [Name] varchar(60) NULL,
    [Which Insurance Is Responsible] int NOT NULL,
    [Insured Is] int NOT NULL DEFAULT 0,
    [Insured ID] varchar(30) NULL,
    [Insured Policy] varchar(30) NULL
)
GO
CREATE TABLE [dbo].[WrkPatientAging] (
    [User] varchar(20) NOT NULL,
    [Row Deleted] smallint NOT NULL DEFAULT 0,
    [Billing Num] int NOT NULL,
    [Item] int NOT NULL,
    [Sub Item] int NOT NULL,
    [Detail ID] int NOT NULL,
    [Chart Num] varchar(12) NOT NULL,
    [Last Name] varchar(30) NULL,
    [First Name] varchar(30) NULL,
    [Middle Initial] varchar(1) NULL,
    [BillTotalCharges] money NOT NULL DEFAULT 0,
    [BillTotalPayments] money NOT NULL DEFAULT 0,
    [Full Billing Total] money NOT NULL DEFAULT 0,
    [BillCreated] datetime NULL,
    [LastPrinted] datetime NULL,
    [Provider Code] varchar(5) NULL,
    [Aging Bucket] int NOT NULL,
    [Balance] money NOT NULL DEFAULT 0,
    [Responsible Patient Chart Number] varchar(12) NULL,
    [Responsible Guarantor Code] varchar(12) NULL,
    [Responsible Code] varchar(12) NOT NULL,
    [Responsible Is] int NOT NULL DEFAULT 0,
    [Responsible Patient First Name] varchar(30) NULL,
    [Responsible Patient Middle Initial] varchar(1) NULL,
    [Responsible Patient Last Name] varchar(30) NULL,
    [Responsible Guarantor First Name] varchar(30) NULL,
    [Responsible Guarantor Middle Initial] varchar(1) NULL,
    [Responsible Guarantor Last Name] varchar(30) NULL
)
GO
CREATE TABLE [dbo].[Appointment] (
    [Unique ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Chart Number] varchar(12) NOT NULL,
    [Start Time] datetime NOT NULL,
    [Repeat ID] int NULL
)
