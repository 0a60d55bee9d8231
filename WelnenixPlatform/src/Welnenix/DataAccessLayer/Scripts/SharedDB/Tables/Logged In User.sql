-- The users logged in to a practice database.
-- VERSION 18.008.001
IF OBJECT_ID(N'[dbo].[Logged In User]', N'U') IS NULL
CREATE TABLE [dbo].[Logged In User] (
    [User Code] varchar(20) NOT NULL,
    [Login Time] datetime NOT NULL DEFAULT GETDATE(),
    [Machine] varchar(64) NOT NULL DEFAULT '',
    [Database Name] varchar(128) NOT NULL
)
