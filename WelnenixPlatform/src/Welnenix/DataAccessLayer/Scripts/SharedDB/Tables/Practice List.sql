-- The practices shown in the practice list, newest opened first.
-- VERSION 18.008.001
IF OBJECT_ID(N'[dbo].[Practice List]', N'U') IS NULL
CREATE TABLE [dbo].[Practice List] (
    [Practice Name] varchar(60) NOT NULL DEFAULT '',
    [Last Opened Date] datetime NULL,
    [Database Name] varchar(128) NOT NULL
)
