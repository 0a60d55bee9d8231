-- The active diagnoses with their ICD-9 and ICD-10 codes.
IF OBJECT_ID(N'[dbo].[ZalveRen_Diagnosis_View]', N'V') IS NOT NULL DROP VIEW [dbo].[ZalveRen_Diagnosis_View]
GO
CREATE VIEW [dbo].[ZalveRen_Diagnosis_View] AS
SELECT [Code], [Description], [ICD9], [ICD9Description], [ICD10], [ICD10Description]
FROM [dbo].[Diagnosis]
WHERE [Inactive] = 0
