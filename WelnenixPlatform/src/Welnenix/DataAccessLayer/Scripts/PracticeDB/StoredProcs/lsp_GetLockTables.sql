-- The other sessions that hold locks on either table; no row means nobody is using them.
IF OBJECT_ID(N'[dbo].[lsp_GetLockTables]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[lsp_GetLockTables]
GO
CREATE PROCEDURE [dbo].[lsp_GetLockTables]
    @Table1 sysname,
    @Table2 sysname
AS
BEGIN
SET NOCOUNT ON
SELECT DISTINCT request_session_id FROM sys.dm_tran_locks
WHERE resource_database_id = DB_ID() AND request_session_id <> @@SPID
  AND resource_associated_entity_id IN (OBJECT_ID(@Table1), OBJECT_ID(@Table2))
END
