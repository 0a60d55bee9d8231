-- Makes sure the index the patient find uses (by name) is there.
IF OBJECT_ID(N'[dbo].[lsp_PatCustFieldsUpdateFindIndexes]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[lsp_PatCustFieldsUpdateFindIndexes]
GO
CREATE PROCEDURE [dbo].[lsp_PatCustFieldsUpdateFindIndexes]
AS
BEGIN
SET NOCOUNT ON
IF NOT EXISTS (SELECT * FROM sys.indexes WHERE [name] = N'IX_Patient_Name' AND [object_id] = OBJECT_ID(N'[dbo].[Patient]'))
    CREATE INDEX [IX_Patient_Name] ON [dbo].[Patient] ([Last Name], [First Name])
END
