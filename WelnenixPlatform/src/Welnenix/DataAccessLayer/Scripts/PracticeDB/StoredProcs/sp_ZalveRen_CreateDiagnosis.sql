-- Adds a diagnosis for an ICD-10 code unless the code exists.
IF OBJECT_ID(N'[dbo].[sp_ZalveRen_CreateDiagnosis]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[sp_ZalveRen_CreateDiagnosis]
GO
CREATE PROCEDURE [dbo].[sp_ZalveRen_CreateDiagnosis]
    @Code varchar(8),
    @Description varchar(60),
    @ICD10 varchar(10),
    @ICD10Description varchar(255)
AS
BEGIN
SET NOCOUNT ON
IF NOT EXISTS (SELECT * FROM [dbo].[Diagnosis] WHERE [Code] = @Code)
    INSERT INTO [dbo].[Diagnosis] ([Code], [Inactive], [Description], [ICD10], [ICD10Description])
    VALUES (@Code, 0, @Description, @ICD10, @ICD10Description)
END
