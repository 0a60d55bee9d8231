-- The version of each table script installed in this database.
IF OBJECT_ID(N'[dbo].[SQLScriptVersioning]', N'U') IS NULL
CREATE TABLE [dbo].[SQLScriptVersioning] (
    [Script Name] varchar(128) NOT NULL PRIMARY KEY,
    [Script Version] varchar(10) NOT NULL
)
